/*
 * Sets up the dashboard window: it puts the version in the title, opens the port picker once
 * shortly after start-up, and subscribes to the serial handler's finish event. On each such event
 * it reads the latest message, moves onto the UI thread, decodes the message and fills the seven
 * data boxes. Choosing a port stops the current handler and starts a new one on that port.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Collections.Generic;
using ScottPlot;

using diagnostic_dashboard;

namespace diagnostic_dashboard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private SerialHandler cur_port;
        private DispatcherTimer once_timer = new DispatcherTimer();
        private bool did_once;

        private string fake_msg = "0193 1 75 300 112 1 13 0 1623 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 13 0 238 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"";
        
        public MainWindow()
        {
            InitializeComponent();
            cur_port = new SerialHandler();
            did_once = false;

            // The picker is opened from a timer tick rather than from the constructor, so it runs
            // only after construction has finished.
            once_timer.Tick += DoOnce;
            once_timer.Interval = TimeSpan.FromMilliseconds(50);
            once_timer.Start();

            string ver_message = $"DSP-C Diagnostics Dashboard - {Constants.SW_VERSION}";
            this.Title = ver_message;

            SerialHandler.SerEventFinish += main_DataParse;

            Plots.Initialize();

            status_lb.Items.Clear();
            cur_port.fake_Rx(fake_msg);
        }

        private void DoOnce(object? sender, EventArgs e)
        {
            // This flag guards against a second tick arriving before Stop takes effect.
            if (!did_once)
            {
                did_once = true;
                SerialHandler.ShowWindow(this);
                once_timer.Stop();
            }
        }


        private void HandleLinkClick(object sender, RoutedEventArgs e)
        {
            string target_link = ((System.Windows.Documents.Hyperlink)sender).NavigateUri.ToString();
            try
            {
                ProcessStartInfo si = new ProcessStartInfo()
                {
                    FileName = target_link,
                    UseShellExecute = true
                };
                Process.Start(si);
            }
            catch (Exception) { }
            e.Handled = true;
        }

        private void ComPress(object sender, RoutedEventArgs e)
        {
            SerialHandler.ShowWindow(this);
            e.Handled = true;
        }

        public void SwapSerial(string port)
        {
            // The old handler is stopped before the new one is created, so the previous port is
            // released first.
            SerialHandler.Stop(cur_port);
            cur_port = new SerialHandler(port);
            SerialHandler.Start(cur_port);
            label_serialport.Content = cur_port.GetName();
        }

        private void main_DataParse()
        {
            // The event may be raised off the UI thread. Invoke runs the parse on the dispatcher
            // and waits for it, because the parse updates controls.
            Application.Current.Dispatcher.Invoke(marshal_DataParse);
        }
        private void marshal_DataParse()
        {
            string new_str = cur_port.Get_Message();
            Console.WriteLine("|||[DEBUG]||| " + new_str);


            List<object> MSGList = new List<object>();
            MSGList = MessageStream.Decode(new_str);
         
            
            // Entry i of the decoded list goes to box i. Any other count, including an empty
            // decode, leaves every box unchanged.
            if (MSGList.Count == 7)
            {
                DataBoxes.Update(0, MSGList[0]);
                DataBoxes.Update(1, MSGList[1]);
                DataBoxes.Update(2, MSGList[2]);
                DataBoxes.Update(3, MSGList[3]);
                DataBoxes.Update(4, MSGList[4]);
                DataBoxes.Update(5, MSGList[5]);
                DataBoxes.Update(6, MSGList[6]);
            }
            
        }
    }
}
