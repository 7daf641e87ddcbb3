using System.IO.Ports;
using System.Windows;

namespace diagnostic_dashboard
{
    // Class that handles the serial link to the DSP-C unit
    public class SerialHandler
    {
        // Class Variables ===============================================
        /// <summary>
        /// Raised each time a whole line has been stored; handlers fetch it with Get_Message.
        /// </summary>
        public static event MessageStored? SerEventFinish;
        private readonly SerialPort? port;
        private readonly object rx_lock = new();
        private string rx_buffer = "";
        private string last_message = "";

        // Constructors
        /// <summary>
        /// The handler with no port: Start, Stop and port_DataTx do nothing.
        /// </summary>
        public SerialHandler()
        {
        }
        public SerialHandler(string port_name)
        {
            port = new SerialPort(port_name);
            port.DataReceived += port_DataRx;
        }

        // Port Control Methods ===============================================
        public static void ShowWindow(Window owner)
        {
            SerialWindow port_window = new() { Owner = owner };
            port_window.ShowDialog();
        }
        public static void Start(SerialHandler handler)
        {
            handler.port?.Open();
        }
        public static void Stop(SerialHandler handler)
        {
            handler.port?.Close();
        }
        public string GetName()
        {
            return port?.PortName ?? "-";
        }

        // Message Methods ===============================================
        public string Get_Message()
        {
            return last_message;
        }
        public void port_DataTx(string message)
        {
            if (port != null && port.IsOpen)
            {
                port.Write(message);
            }
        }
        public void fake_Rx(string message)
        {
            fn_Store(message);
        }
        private void port_DataRx(object sender, SerialDataReceivedEventArgs e)
        {
            // A read may hold part of a line or several lines: only whole lines are stored, the
            // rest waits for the next read.
            lock (rx_lock)
            {
                rx_buffer += port!.ReadExisting();
                int line_end;
                while ((line_end = rx_buffer.IndexOf('\n')) >= 0)
                {
                    string line = rx_buffer[..line_end].TrimEnd('\r');
                    rx_buffer = rx_buffer[(line_end + 1)..];
                    fn_Store(line);
                }
            }
        }
        private void fn_Store(string message)
        {
            // The event is raised synchronously, so handlers read this line before the next one
            // is stored.
            last_message = message;
            SerEventFinish?.Invoke();
        }
    }
}
