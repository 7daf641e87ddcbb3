using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace diagnostic_dashboard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Variables
        readonly DispatcherTimer once_timer = new();
        /// <summary>
        /// Replaced on every port change in SwapSerial, so mode commands and message reads always
        /// go to the port selected last.
        /// </summary>
        private SerialHandler cur_port;
        private bool did_once;
        private bool mode_swap_cooldown;

        // Constructor
        public MainWindow()
        {
            InitializeComponent();

            // Setup Event Handlers    
            cur_port = new SerialHandler();
            did_once = false;

            // Timer for once events
            once_timer.Tick += DoOnce;
            // The port dialog is opened from a timer tick rather than the constructor, so it runs
            // only after the main window has been created and shown.
            once_timer.Interval = TimeSpan.FromMilliseconds(50);
            once_timer.Start();

            // Main Window GUI Setup
            Title = "DSP-C Diagnostics Dashboard - " + Constants.SW_VERSION;

            // Message Parsing Setup
            SerialHandler.SerEventFinish += main_DataParse;

            // Plot Setup
            Plots.Initialize();

            // Reset Messages
            status_lb.Items.Clear();

#if DEBUG
            // Debug builds replay sample unit lines, so the dashboard can be tried without a unit.
            Debugger debugger = new() { serialHandler = cur_port };
            debugger.fn_StartFakeRx();
#endif
        }

        // User Controls
        private void DoOnce(object? sender, EventArgs e)
        {
            // did_once makes the dialog open only once, even if another tick arrives before the
            // timer is stopped.
            if (!did_once)
            {
                did_once = true;
                SerialHandler.ShowWindow(this);
                once_timer.Stop();
            }
        }
        private void HandleLinkClick(object sender, RequestNavigateEventArgs e)
        {
            string link = ((System.Windows.Documents.Hyperlink)sender).NavigateUri.ToString();
            try
            {
                Process.Start(new ProcessStartInfo { FileName = link, UseShellExecute = true });
            }
            catch (Exception) { }

            // Marks the request handled whether or not the browser could be started; launch errors
            // are swallowed.
            e.Handled = true;
        }
        private void ComPress(object sender, RoutedEventArgs e)
        {
            SerialHandler.ShowWindow(this);
            e.Handled = true;
        }
        private void ModPress(object sender, RoutedEventArgs e)
        {
            // While the cooldown is on, extra presses send nothing, so the unit gets at most one
            // mode command every 3 s.
            if (mode_swap_cooldown)
            {
                e.Handled = true;
                return;
            }

            var btn = sender as Button;
            btn!.IsEnabled = false;
            mode_swap_cooldown = true;

            // The 3 s wait runs off the UI thread; the button must be re-enabled through the
            // Dispatcher.
            Task.Run(async () =>
            {
                await Task.Delay(3000);
                Dispatcher.Invoke(() =>
                {
                    btn.IsEnabled = true;
                });
                mode_swap_cooldown = false;

            });
            // The command goes out at once; only re-enabling waits for the delay.
            cur_port.port_DataTx("**m");
            e.Handled = true;
        }

        public void SwapSerial(string port)
        {
            // The old handler is stopped before the new one is created, so only one handler is
            // open at a time.
            SerialHandler.Stop(cur_port);
            cur_port = new SerialHandler(port);
            SerialHandler.Start(cur_port);
            label_serialport.Content = cur_port.GetName();
        }
        private void main_DataParse()
        {
            // Invoke runs parsing on the UI thread, since it updates controls, and blocks the
            // raising thread until it finishes.
            Application.Current.Dispatcher.Invoke(marshal_DataParse);          
        }
        private void marshal_DataParse()
        {
            // Grab Message
            string whole_message = cur_port.Get_Message();

            // Get array from parse
            List<object> decoded = MessageStream.Decode(whole_message);

            // Push to Data Boxes
            if (decoded.Count == Constants.MENU_CATEGORIES)
            {
                DataBoxes.Update(0, decoded[0]);
                DataBoxes.Update(1, decoded[1]);
                DataBoxes.Update(2, decoded[2]);
                DataBoxes.Update(3, decoded[3]);
                DataBoxes.Update(4, decoded[4]);
                DataBoxes.Update(5, decoded[5]);
                DataBoxes.Update(6, decoded[6]);
                DataBoxes.Update(7, 0);
            }
        }
    }
}
