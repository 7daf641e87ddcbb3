/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace diagnostic_dashboard
{
    public delegate void MessageStored();
}
