/*
 * Lists the serial port names found when the dialog opens and, on confirm, stores the chosen one
 * in a static field and hands it to the main window to reopen the connection. The static state
 * outlives each dialog, so Grab_CurPort returns the last chosen port, or "-1" before any choice.
 */
using System.IO.Ports;
using System.Windows;

namespace diagnostic_dashboard
{
    /// <summary>
    /// Interaction logic for SerialWindow.xaml
    /// </summary>
    public partial class SerialWindow : Window
    {
        // Variables
        private static string current_port = "-1";
        /// <summary>
        /// Set once for the class, taking the first application window as the main window.
        /// </summary>
        private static MainWindow? main_refer = Application.Current.Windows[0] as MainWindow;

        // Constructor
        public SerialWindow()
        {
            InitializeComponent();

            // Serial List
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                sw_portlist.Items.Add(port);
            }
        }
        public static string Grab_CurPort()
        {
            return current_port;
        }

        // Actions
        private void sw_select_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing and the dialog stays open.
            if (sw_portlist.SelectedItem is string SelectedPort)
            {
                current_port = SelectedPort;
                main_refer!.label_serialport.Content = SelectedPort;
                main_refer.SwapSerial(SelectedPort);
                Close();
            }

        }
    }
}
