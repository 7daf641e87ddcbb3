using System;
using System.Collections.Generic;
using System.Globalization;

namespace diagnostic_dashboard
{
    // Class that decodes the DSP-C unit's diagnostic lines
    public static class MessageStream
    {
        // The unit line: space-separated fields; the last is the location, in double quotes, and
        // may hold spaces. Field positions, from 0:
        //  0 sequence number         1 unit address, "!" appended while the track is occupied
        //  2 output frequency (Hz)   3 receive level              4 output power level
        // 18 track circuit length   26 ballast quality           27 track wire length
        // 30 fault flags, 8 hex digits: bit 0 the 5 V supply, bit 1 the 3.3 V supply,
        //    bit 2 the 1.8 V supply; all clear means healthy
        // 31 internal temperature   32 ambient temperature       35 software version
        // 36 serial number          37 operating mode            38 location
        private const int FIELDS_BEFORE_LOCATION = 38;
        // The output frequencies with an indicator LED, in the order of MainWindow.xaml
        private static readonly int[] LED_FREQUENCIES = { 75, 105, 135, 165, 195 };

        /// <summary>
        /// Returns the Constants.MENU_CATEGORIES items for DataBoxes.Update, in category order, or
        /// an empty list when the line is not a whole unit line.
        /// </summary>
        public static List<object> Decode(string message)
        {
            List<object> decoded = new();
            int location_start = message.IndexOf('"');
            int location_end = message.LastIndexOf('"');
            if (location_start < 0 || location_end == location_start)
            {
                return decoded;
            }
            string[] fields = message[..location_start].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < FIELDS_BEFORE_LOCATION
                || !double.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out double receive_level)
                || !uint.TryParse(fields[30], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint fault_flags))
            {
                return decoded;
            }
            string location = message[(location_start + 1)..location_end];
            int.TryParse(fields[2], out int frequency);

            // 0: Unit Information, in the order of MainWindow.xaml's rows
            decoded.Add(new string[]
            {
                fields[36], fields[35], fields[2], fields[31], fields[1].TrimEnd('!'), fields[0],
                fields[4], location, fields[27], fields[18], fields[32], fields[26],
            });
            // 1: 5 V, 3.3 V and 1.8 V supplies, true when OK
            decoded.Add(new bool[] { (fault_flags & 1) == 0, (fault_flags & 2) == 0, (fault_flags & 4) == 0 });
            // 2: operating mode
            decoded.Add(fields[37]);
            // 3: status message
            decoded.Add(fault_flags == 0 ? "" : "Sequence " + fields[0] + ": fault flags " + fields[30]);
            // 4: occupancy, 75 to 195 Hz and health LEDs
            bool[] leds = new bool[LED_FREQUENCIES.Length + 2];
            leds[0] = fields[1].EndsWith('!');
            for (int i = 0; i < LED_FREQUENCIES.Length; i++)
            {
                leds[i + 1] = LED_FREQUENCIES[i] == frequency;
            }
            leds[^1] = fault_flags == 0;
            decoded.Add(leds);
            // 5 and 6: receive level, for the track graph and the histogram
            decoded.Add(receive_level);
            decoded.Add(receive_level);
            return decoded;
        }
    }
}
