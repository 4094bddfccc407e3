/*
 * Keeps a per-subject flag recording whether a warning was logged, in a static dictionary shared
 * by every instance.
 */
namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters
{
    using System.Collections.Concurrent;

    public class WarningLoggedStateService : IWarningLoggedStateService
    {
        private static readonly ConcurrentDictionary<string, bool> WarningLogged = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// The first query for a subject stores the given value but returns false; later queries
        /// return what is stored.
        /// </summary>
        public bool IsLogged(string subject, bool value)
        {
            if (!WarningLogged.TryGetValue(subject, out var result))
            {
                WarningLogged.TryAdd(subject, value);
            }

            return result;
        }

        public void Add(string subject, bool value)
        {
            WarningLogged[subject] = value;
        }
    }
}
