/*
 * Holds the tracked installed services map, whose settable property lets the whole dictionary be
 * replaced.
 */
using System.Collections.Concurrent;

namespace VideoOS.DataCollector.Service.Persistence
{
    public class InstallerServicesRepository : IInstallerServicesRepository
    {
        public ConcurrentDictionary<string, string> Services { get; set; } =
            new ConcurrentDictionary<string, string>();
    }
}
