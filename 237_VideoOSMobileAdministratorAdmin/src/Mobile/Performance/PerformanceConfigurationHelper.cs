/*
 * Declares an empty helper class with no members yet.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.Performance
{
    public class PerformanceConfigurationHelper
    {
    }
}
