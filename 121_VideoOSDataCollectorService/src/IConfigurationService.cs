/*
 * Contract for the configuration calls the rule manager makes: fetching rule settings for a
 * collector id, reading installer services, and deleting states for counter paths.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal interface IConfigurationService
    {
        CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId);
        Dictionary<string, string> InstallerServices { get; }
        void DeleteNonActiveStates(int dataCollectorId, string[] counterPath);
    }
}
