using System.Windows;
using System.Windows.Threading;

namespace diagnostic_dashboard
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }

}
