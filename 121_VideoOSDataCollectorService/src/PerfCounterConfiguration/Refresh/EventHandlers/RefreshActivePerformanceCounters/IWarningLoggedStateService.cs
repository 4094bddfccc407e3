/*
 * Tracks, by subject and value, whether a warning has already been logged.
 */
namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;

public interface IWarningLoggedStateService
{
    public bool IsLogged(string categoryName, bool value);
    void Add(string subject, bool value);
}
