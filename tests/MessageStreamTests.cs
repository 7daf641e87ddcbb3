/*
 * Checks MessageStream.Decode on one sample unit line and on variants made by replacing part of
 * it: the full decode, the occupancy and fault indicators, and lines it must reject.
 */
using System.Collections.Generic;
using diagnostic_dashboard;
using Xunit;

namespace diagnostic_dashboard.Tests
{
    public class MessageStreamTests
    {
        // The first of Debugger's sample unit lines
        internal const string UNIT_LINE = "0193 1  75 300 112 1 13 0 1623 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 13 0 238 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"";

        [Fact]
        public void Decode_SampleLine_GivesTheFieldMapValues()
        {
            List<object> decoded = MessageStream.Decode(UNIT_LINE);

            Assert.Equal(7, decoded.Count);
            Assert.Equal(new[] { "21060020", "V2.03.0-a0", "75", "25", "1", "0193", "112", "ab track twenty three", "28", "545", "24", "1.1" }, (string[])decoded[0]);
            Assert.Equal(new[] { true, true, true }, (bool[])decoded[1]);
            Assert.Equal("00000001", decoded[2]);
            Assert.Equal("", decoded[3]);
            // Frequency 75 lights index 1, the 75 Hz LED, and clear fault flags light health at
            // index 6.
            Assert.Equal(new[] { false, true, false, false, false, false, true }, (bool[])decoded[4]);
            Assert.Equal(300.0, decoded[5]);
            Assert.Equal(300.0, decoded[6]);
        }

        [Fact]
        public void Decode_OccupiedAndFaultedLines_SetTheirIndicators()
        {
            List<object> occupied = MessageStream.Decode(UNIT_LINE.Replace("0193 1  75", "0194 1! 75"));
            Assert.True(((bool[])occupied[4])[0]);
            // The address still reads 1 because Decode trims the trailing !.
            Assert.Equal("1", ((string[])occupied[0])[4]);

            // Flags 5 set bits 0 and 2, so the 5 V and 1.8 V supplies fail and health goes off.
            List<object> faulted = MessageStream.Decode(UNIT_LINE.Replace("00000000", "00000005"));
            Assert.Equal(new[] { false, true, false }, (bool[])faulted[1]);
            Assert.False(((bool[])faulted[4])[6]);
            string status = (string)faulted[3];
            Assert.Contains("0193", status);
            Assert.Contains("00000005", status);
        }

        [Theory]
        [InlineData(UNIT_LINE, "")]
        [InlineData(" 0 0 V2.03.0-a0", " V2.03.0-a0")]
        [InlineData(" 75 300 ", " 75 abc ")]
        [InlineData(" 00000000 ", " 0000000G ")]
        public void Decode_NotAUnitLine_GivesAnEmptyList(string part, string replacement)
        {
            Assert.Empty(MessageStream.Decode(UNIT_LINE.Replace(part, replacement)));
        }
    }
}
