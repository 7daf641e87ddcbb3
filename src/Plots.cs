/*
 * Keeps the receive level of each line and draws it in MainWindow's two graphs. Add_Track appends
 * to a data logger on the track plot, Add_Histogram appends to a list, and Redraw rebuilds the
 * histogram from the whole list and refreshes both controls. Initialize must run first, since it
 * creates the logger that Add_Track uses. Adding values does not repaint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ScottPlot;
using ScottPlot.Plottables;
using ScottPlot.Statistics;

namespace diagnostic_dashboard
{
    // Class that draws MainWindow's track graph and receive level histogram
    internal static class Plots
    {
        // Variables
        private const double HISTOGRAM_BIN_SIZE = 10;
        private static MainWindow? main_refer = Application.Current.Windows[0] as MainWindow;
        private static readonly List<double> histogram_levels = new();
        private static DataLogger track_levels = null!;

        public static void Initialize()
        {
            Plot track = main_refer!.track_Graph.Plot;
            track.Title("Track Receive Level");
            track.XLabel("Line");
            track.YLabel("Receive Level");
            // The logger grows as lines arrive and keeps them all in view.
            track_levels = track.Add.DataLogger();

            Plot histogram = main_refer.histogram_Graph.Plot;
            histogram.Title("Receive Level Histogram");
            histogram.XLabel("Receive Level");
            histogram.YLabel("Lines");
            Redraw();
        }
        public static void Add_Track(double receive_level)
        {
            track_levels.Add(receive_level);
        }
        public static void Add_Histogram(double receive_level)
        {
            histogram_levels.Add(receive_level);
        }
        public static void Redraw()
        {
            // The bins are rebuilt to span every level received so far.
            if (histogram_levels.Count > 0)
            {
                Plot histogram = main_refer!.histogram_Graph.Plot;
                // The start is rounded down to a multiple of the bin size: a lowest level of 287
                // gives floor(28.7) × 10 = 280.
                double lowest = Math.Floor(histogram_levels.Min() / HISTOGRAM_BIN_SIZE) * HISTOGRAM_BIN_SIZE;
                // The range ends one bin size past the maximum, so for levels 287 and 300 it runs
                // from 280 to 310.
                Histogram bins = Histogram.WithBinSize(HISTOGRAM_BIN_SIZE, lowest, histogram_levels.Max() + HISTOGRAM_BIN_SIZE);
                bins.AddRange(histogram_levels);
                // Clearing first leaves only the rebuilt histogram on the plot, not the ones drawn
                // before.
                histogram.Clear();
                histogram.Add.Histogram(bins);
                histogram.Axes.AutoScale();
                histogram.Axes.SetLimitsX(bins.Edges[0], bins.Edges[^1]);
            }
            main_refer!.track_Graph.Refresh();
            main_refer.histogram_Graph.Refresh();
        }
    }
}
