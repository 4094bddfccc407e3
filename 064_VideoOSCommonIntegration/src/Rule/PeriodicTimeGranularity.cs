/*
 * Internal enum giving timer granularity in seconds (0) or minutes (1).
 */
namespace VideoOS.Common.Integration.Rule
{
    enum PeriodicTimeGranularity
    {
        Seconds = 0,
        Minutes = 1
    }
}
