/*
 * Routes each decoded item to MainWindow's controls: Update casts the value to the type its
 * category carries and writes it into text boxes, a label, the status list or LED ellipses, or
 * passes it to Plots. Categories 0 to 6 match the positions in MessageStream.Decode's list, so a
 * caller passes each item with its index. Category 7 carries no data and redraws the graphs once
 * the others are in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace diagnostic_dashboard
{
    // Class that shows decoded unit data in MainWindow's controls
    internal static class DataBoxes
    {
        // Variables
        private static MainWindow? main_refer = Application.Current.Windows[0] as MainWindow;

        /// <summary>
        /// Shows one item of MessageStream.Decode; its category is its index there. Category 7
        /// redraws the graphs.
        /// </summary>
        public static void Update(int category, object value)
        {
            // The application's first window must be a MainWindow, or main is null and the first
            // control access throws.
            MainWindow main = main_refer!;
            switch (category)
            {
                case 0:
                    // The box order is the order of Decode's category 0 array, so texts[i] lands
                    // in its row: texts[0], field 36, is the serial number and texts[5], field 0,
                    // the sequence number.
                    TextBox[] boxes =
                    {
                        main.tb_unit_sn, main.tb_sw_ver, main.tb_output_freq, main.tb_internal_temp,
                        main.tb_unit_address, main.tb_seq_number, main.tb_output_power_level, main.tb_location,
                        main.tb_track_wire_length, main.tb_track_circuit_length, main.tb_ambient_temp, main.tb_ballast_quality,
                    };
                    string[] texts = (string[])value;
                    // The count comes from boxes, so the string array must hold at least twelve
                    // items.
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        boxes[i].Text = texts[i];
                    }
                    break;
                case 1:
                    fn_Colour(new[] { main.led_5v, main.led_3_3v, main.led_1_8v }, (bool[])value, Brushes.Red);
                    break;
                case 2:
                    main.tb_operating_mode.Content = value;
                    break;
                case 3:
                    // Newest message on top; the oldest drop off past MAX_MSG_COUNT.
                    if (value is string message && message.Length > 0)
                    {
                        main.status_lb.Items.Insert(0, message);
                        // After an insert the oldest item sits at index MAX_MSG_COUNT, so removing
                        // there keeps the newest MAX_MSG_COUNT messages.
                        while (main.status_lb.Items.Count > Constants.MAX_MSG_COUNT)
                        {
                            main.status_lb.Items.RemoveAt(Constants.MAX_MSG_COUNT);
                        }
                    }
                    break;
                case 4:
                    // The order matches Decode's category 4 array: occupancy, the five
                    // frequencies, then health.
                    Ellipse[] leds =
                    {
                        main.led_occupancy, main.led_75hz, main.led_105hz, main.led_135hz,
                        main.led_165hz, main.led_195hz, main.led_health,
                    };
                    fn_Colour(leds, (bool[])value, Brushes.Gray);
                    break;
                case 5:
                    Plots.Add_Track((double)value);
                    break;
                case 6:
                    Plots.Add_Histogram((double)value);
                    break;
                case 7:
                    Plots.Redraw();
                    break;
            }
        }

        // Lit LEDs turn green, the others take the unlit colour
        private static void fn_Colour(Ellipse[] leds, bool[] states, Brush unlit)
        {
            for (int i = 0; i < leds.Length; i++)
            {
                leds[i].Fill = states[i] ? Brushes.LimeGreen : unlit;
            }
        }
    }
}
