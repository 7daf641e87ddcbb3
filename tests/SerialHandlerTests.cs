/*
 * Runs SerialHandler against a pseudo-terminal pair and with no port. Lines written at the unit
 * end are split and announced one by one, a sent command reaches the unit end, a stopped handler
 * announces nothing, and fake_Rx stores and announces a line directly. Each test that subscribes
 * to SerEventFinish removes its handler in finally, so a failing test leaves no handler behind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using diagnostic_dashboard;
using Xunit;

namespace diagnostic_dashboard.Tests
{
    // SerEventFinish is static: every test that watches it is in this class, so none of them
    // runs in parallel with another.
    public class SerialHandlerTests
    {
        private const string LINE_1 = MessageStreamTests.UNIT_LINE;
        /// <summary>
        /// LINE_2 differs from LINE_1 in sequence number, occupancy mark, receive level and several
        /// other fields.
        /// </summary>
        private const string LINE_2 = "0194 1! 75 128 111 1 13 0 1600 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 12 0 241 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"";

        // The unit's end of the link: a socat pty pair, one end for the program, one for the unit.
        private sealed class UnitLink : IDisposable
        {
            private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            private readonly Process socat;
            public readonly string ProgramEnd;
            public readonly SerialPort Unit;

            public UnitLink()
            {
                Directory.CreateDirectory(folder);
                ProgramEnd = Path.Combine(folder, "program");
                string unit_end = Path.Combine(folder, "unit");
                // Each end is a symlink named in a fresh temporary folder, so runs do not clash
                // over paths.
                socat = Process.Start("socat", $"pty,raw,echo=0,link={ProgramEnd} pty,raw,echo=0,link={unit_end}");
                // The links appear only once the process has set them up, so the test waits up to
                // five seconds for both.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(ProgramEnd) && File.Exists(unit_end), 5000), "socat made no port pair");
                // The timeout makes ReadChar fail after five seconds instead of blocking forever
                // when no command arrives.
                Unit = new SerialPort(unit_end) { ReadTimeout = 5000 };
                Unit.Open();
            }

            public void Dispose()
            {
                Unit.Close();
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UnitLines_InOneWrite_AreEachStoredWholeAndAnnounced()
        {
            using UnitLink link = new();
            SerialHandler handler = new(link.ProgramEnd);
            List<string> received = new();
            // The event is raised on the port's receive thread, so the list is locked against the
            // test thread reading it.
            MessageStored on_line = () => { lock (received) received.Add(handler.Get_Message()); };
            SerialHandler.SerEventFinish += on_line;
            try
            {
                SerialHandler.Start(handler);
                // Both lines go in one write, so a single read may hold both and the handler must
                // split them at each newline.
                link.Unit.Write(LINE_1 + "\n" + LINE_2 + "\n");

                SpinWait.SpinUntil(() => { lock (received) return received.Count >= 2; }, 5000);
                // The extra wait lets any further event arrive, so the equality also shows that no
                // third line was announced.
                Thread.Sleep(200);
                lock (received) Assert.Equal(new[] { LINE_1, LINE_2 }, received);
            }
            finally
            {
                SerialHandler.SerEventFinish -= on_line;
                SerialHandler.Stop(handler);
            }
        }

        [Fact]
        public void ModeCommand_ReachesTheUnit_AndAStoppedHandlerHearsNothing()
        {
            using UnitLink link = new();
            SerialHandler handler = new(link.ProgramEnd);
            SerialHandler.Start(handler);
            handler.port_DataTx("**m");
            string command = "";
            while (command.Length < 3)
            {
                command += (char)link.Unit.ReadChar();
            }
            Assert.Equal("**m", command);

            SerialHandler.Stop(handler);
            int raised = 0;
            // Interlocked is used because any event would come from another thread.
            MessageStored on_line = () => Interlocked.Increment(ref raised);
            SerialHandler.SerEventFinish += on_line;
            try
            {
                link.Unit.Write(LINE_1 + "\n");
                Thread.Sleep(1000);
                Assert.Equal(0, raised);
            }
            finally
            {
                SerialHandler.SerEventFinish -= on_line;
            }
        }

        [Fact]
        public void HandlerWithNoPort_SendsNothing_AndFakeRxIsStoredAndAnnounced()
        {
            // The handler MainWindow starts with, which debug builds hand to the Debugger's feed.
            SerialHandler handler = new();
            // With no port, Start, port_DataTx and Stop must neither throw nor send.
            SerialHandler.Start(handler);
            handler.port_DataTx("**m");
            SerialHandler.Stop(handler);

            string? received = null;
            MessageStored on_line = () => received = handler.Get_Message();
            SerialHandler.SerEventFinish += on_line;
            try
            {
                handler.fake_Rx(LINE_2);
                Assert.Equal(LINE_2, received);
            }
            finally
            {
                SerialHandler.SerEventFinish -= on_line;
            }
        }
    }
}
