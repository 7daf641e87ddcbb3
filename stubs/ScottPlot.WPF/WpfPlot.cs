// Stand-in for the WpfPlot control of the ScottPlot.WPF package, which NuGet here does not
// serve. It holds a ScottPlot.Plot (ScottPlot 5 core package) and shows it as a picture that
// the core package renders at the control's laid-out size.
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ScottPlot
{
    public class WpfPlot : UserControl
    {
        private readonly System.Windows.Controls.Image picture = new() { Stretch = Stretch.Fill };

        public Plot Plot { get; } = new();

        public WpfPlot()
        {
            Content = picture;
            // A plot set up before layout shows once the control has a size.
            SizeChanged += (sender, e) => Refresh();
        }

        /// <summary>
        /// Renders Plot into the control; does nothing until the control has been laid out.
        /// </summary>
        public void Refresh()
        {
            int width = (int)ActualWidth;
            int height = (int)ActualHeight;
            if (width < 1 || height < 1)
            {
                return;
            }

            BitmapImage bitmap = new();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(Plot.GetImageBytes(width, height, ImageFormat.Png));
            bitmap.EndInit();
            picture.Source = bitmap;
        }
    }
}
