/*
 * Lists the serial ports present when the window opens. When Select is clicked, it passes the
 * chosen name to the main window, which swaps its serial handler, and then closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;

namespace diagnostic_dashboard
{
    /// <summary>
    /// Interaction logic for SerialWindow.xaml
    /// </summary>
    public partial class SerialWindow : Window
    {
        private static string current_port = "-1";
        /// <summary>
        /// Read from the application's first window when the class is first used; it is null if
        /// that window is not a MainWindow.
        /// </summary>
        private static MainWindow? main_refer = Application.Current.Windows[0] as MainWindow;

        public SerialWindow()
        {
            InitializeComponent();

            foreach (string this_port in SerialPort.GetPortNames())
            {
                sw_portlist.Items.Add(this_port);

            }

        }
        public static string Grab_CurPort()
        {
            return current_port;
        }


        private void sw_select_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens if no port is selected.
            if (sw_portlist.SelectedItem is string option_str)
            {
                main_refer.label_serialport.Content = option_str;
                main_refer.SwapSerial(option_str);
                this.Close();
            }
        }
    }
}
