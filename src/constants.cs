/*
 * Shared compile-time values; MainWindow shows SW_VERSION in its title and checks decoded counts
 * against MENU_CATEGORIES.
 */
namespace diagnostic_dashboard
{
    internal static class Constants
    {
        public const string SW_VERSION = "v1.2.0";
        public const int MAX_MSG_COUNT = 3;
        public const int MENU_CATEGORIES = 7;
    }
}
