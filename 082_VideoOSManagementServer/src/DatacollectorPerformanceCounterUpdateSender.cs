/*
 * Turns performance state rule changes into per-data-collector batches of
 * CounterStateRulesConfigurationUpdate entries and posts each batch to the host of that data
 * collector. Each Post method builds a dictionary keyed by data collector id from one of two
 * inputs. A rule config gives one rule-level entry, with no counter path, for each machine
 * DataCollector.GetMachines returns. A rule source gives one entry for that source's own
 * collector. The dictionary then goes to SendUpdatesToDatacollectors, which matches keys to hosts
 * and sends one array per host, one host after another. The static builders only read their inputs
 * and the collector lists, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Management.Common;
using VideoOS.WebService.Common.DataCollectorService;
using CounterStateRulesConfigurationUpdate = VideoOS.WebService.Common.DataCollectorService.CounterStateRulesConfigurationUpdate;
using CounterStateRuleConfiguration = VideoOS.WebService.Common.DataCollectorService.CounterStateRuleConfiguration;

namespace VideoOS.Management.Server
{
    internal class DatacollectorPerformanceCounterUpdateSender: IPerformanceCounterUpdateSender
    {


        public async Task<bool> PostCreatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig)
        {
            // Deleted is false here, so every machine receives the rule as a current entry.
            var updates = GetExistingDataCollectorItems(requestContext, newConfig, false);
            return await SendUpdatesToDatacollectors(requestContext, updates);
        }

        public async Task<bool> PostCreatedSources(IGeminiRequestContext requestContext, RuleSource newSource)
        {
            Dictionary<int, List<CounterStateRulesConfigurationUpdate>> value = new Dictionary<int, List<CounterStateRulesConfigurationUpdate>>();
            // A source targets one collector, so the dictionary ends up with a single key, the
            // source's DataCollectorId, holding one entry with Deleted false; thresholds are cast
            // to float to match NewRuleConfig's parameters.
            AddRuleConfigToUpdates(newSource.CounterPath, newSource.DataCollectorId, false, newSource.CounterRuleId, (float)newSource.CriticalThreshold, (float)newSource.WarningThreshold, newSource.TimeWindow, newSource.Name, newSource.CategoryName, newSource.CounterName, ref value);
            return await SendUpdatesToDatacollectors(requestContext, value);
        }

        public async Task<bool> PostDeletedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig oldConfig)
        {
            // These are the same rule-level entries as creation, but with Deleted true, sent for
            // every machine.
            var updates = GetExistingDataCollectorItems(requestContext, oldConfig, true);
            return await SendUpdatesToDatacollectors(requestContext, updates);
        }

        public async Task<bool> PostDeletedSources(IGeminiRequestContext requestContext, RuleSource existingRuleSource)
        {
            Dictionary<int, List<CounterStateRulesConfigurationUpdate>> value = new Dictionary<int, List<CounterStateRulesConfigurationUpdate>>();
            // Mirrors PostCreatedSources with Deleted true, carrying the existing source's path,
            // rule id and thresholds.
            AddRuleConfigToUpdates(existingRuleSource.CounterPath, existingRuleSource.DataCollectorId, true, existingRuleSource.CounterRuleId, (float)existingRuleSource.CriticalThreshold, (float)existingRuleSource.WarningThreshold, existingRuleSource.TimeWindow, existingRuleSource.Name, existingRuleSource.CategoryName, existingRuleSource.CounterName, ref value);
            return await SendUpdatesToDatacollectors(requestContext, value);
        }

        public async Task<bool> PostUpdatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig, PerformanceStateRuleConfig oldConfig)
        {
            var updates = GetUpdates(requestContext, newConfig, oldConfig);
            return await SendUpdatesToDatacollectors(requestContext, updates);
        }

        public async Task<bool> PostUpdatedSources(IGeminiRequestContext requestContext, RuleSource newSource, RuleSource oldSource)
        {
            // If none of the tracked values changed, updates stays empty and
            // SendUpdatesToDatacollectors sends nothing.
            GetRuleSourceUpdates(newSource, oldSource, out var updates);
            return await SendUpdatesToDatacollectors(requestContext, updates);
        }
        /// <summary>
        /// Only the critical threshold, warning threshold and time window count as changes, so a
        /// new name, path or counter alone produces no update. Thresholds are compared with a 0.001
        /// tolerance: 80 to 80.0005 is no change, while 80 to 80.01 is. The single entry is built
        /// from newSource with Deleted false.
        /// </summary>
        public static void GetRuleSourceUpdates(RuleSource newSource, RuleSource oldSource, out Dictionary<int, List<CounterStateRulesConfigurationUpdate>> updates)
        {
            updates = new Dictionary<int, List<CounterStateRulesConfigurationUpdate>>();
            if (Math.Abs(newSource.CriticalThreshold - oldSource.CriticalThreshold) > 0.001 || Math.Abs(newSource.WarningThreshold - oldSource.WarningThreshold) > 0.001 || newSource.TimeWindow != oldSource.TimeWindow)
            {
                AddRuleConfigToUpdates(newSource.CounterPath, newSource.DataCollectorId, false, newSource.CounterRuleId, (float)newSource.CriticalThreshold, (float)newSource.WarningThreshold, newSource.TimeWindow, newSource.Name, newSource.CategoryName, newSource.CounterName, ref updates);
            }
        }

        /// <summary>
        /// Gets the updates from comparing a new performace state rule config with an old one
        /// </summary>
        /// <param name="requestContext">Used to get all data collector machines connected to this management server</param>
        /// <param name="newConfig">The new performance state rule config</param>
        /// <param name="oldConfig">The old performance state rule config</param>
        /// <returns>A dictionary with updates where the key is the 'data collector id' and the value is a list of updates</returns>
        public static Dictionary<int, List<CounterStateRulesConfigurationUpdate>> GetUpdates(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig, PerformanceStateRuleConfig oldConfig)
        {
            var updates = new Dictionary<int, List<CounterStateRulesConfigurationUpdate>>();
            var machines = DataCollector.GetMachines(requestContext);
            // Uses the same 0.001 threshold tolerance as the source comparison, and also counts a
            // flip of Disabled as a change.
            bool rulechanged = Math.Abs(newConfig.CriticalThreshold - oldConfig.CriticalThreshold) > 0.001 ||
                Math.Abs(newConfig.WarningThreshold - oldConfig.WarningThreshold) > 0.001 ||
                newConfig.TimeWindow != oldConfig.TimeWindow ||
                newConfig.Disabled != oldConfig.Disabled;

            // Settings of rule have changed, this applies to all datacollectos
            if (rulechanged)
            {
                // Each machine gets one rule-level entry with a null counter path. Deleted carries
                // newConfig.Disabled, so disabling a rule is sent as a deletion and enabling it as
                // a non-deleted entry.
                foreach (var m in machines)
                {
                    AddRuleConfigToUpdates(null, m.DataCollectorId, newConfig.Disabled, newConfig.CounterRuleId, (float)newConfig.CriticalThreshold, (float)newConfig.WarningThreshold, newConfig.TimeWindow, newConfig.RuleName, newConfig.CategoryName, newConfig.CounterName, ref updates);
                }
            }

            // When Disabled flips, each source of the rule is also sent to its own collector with
            // the same Deleted flag, so the source entries follow the rule's enabled state. One
            // collector can get both its rule entry and its source entries in one list, with the
            // rule entry first.
            if (newConfig.Disabled != oldConfig.Disabled)
            {
                // Sources are looked up by the old config's rule id, and their entry values come
                // from the stored source rather than from newConfig.
                var sources = RuleSource.QueryRuleSourceByCounterRuleId(requestContext, oldConfig.CounterRuleId);
                foreach (var source in sources)
                {
                    AddRuleConfigToUpdates(source.CounterPath, source.DataCollectorId, newConfig.Disabled, source.CounterRuleId, (float)source.CriticalThreshold, (float)source.WarningThreshold, source.TimeWindow, source.Name, source.CategoryName, source.CounterName, ref updates);
                }
            }

            return updates;
        }

        /// <summary>
        /// Hosts are fetched once per call, and dictionary keys with no matching host are skipped.
        /// Each send is awaited before the next one starts, so an exception from one host stops the
        /// rest and reaches the caller. Otherwise the result is always true.
        /// </summary>
        public async Task<bool> SendUpdatesToDatacollectors(IGeminiRequestContext requestContext, Dictionary<int, List<CounterStateRulesConfigurationUpdate>> updates)
        {
            var hosts = DataCollectorHost.GetDataCollectorHosts(requestContext, -1);

            foreach (var update in updates)
            {
                // If several hosts share this id, FirstOrDefault takes the first one.
                var host = hosts.FirstOrDefault(h => h.DataCollectorId == update.Key);
                if (host != null)
                {
                    await SendUpdatesAsync(requestContext, host.HostName, update.Value.ToArray());
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one entry per machine from the rule config alone, with a null counter path, and
        /// sets Deleted on every entry from the deleted argument.
        /// </summary>
        public static Dictionary<int, List<CounterStateRulesConfigurationUpdate>> GetExistingDataCollectorItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig config, bool deleted)
        {
            var machines = DataCollector.GetMachines(requestContext);
            var updates = new Dictionary<int, List<CounterStateRulesConfigurationUpdate>>();

            foreach (var m in machines)
            {
                AddRuleConfigToUpdates(null, m.DataCollectorId, deleted, config.CounterRuleId, (float)config.CriticalThreshold, (float)config.WarningThreshold, config.TimeWindow, config.RuleName, config.CategoryName, config.CounterName, ref updates);
            }

            return updates;
        }

        /// <summary>
        /// Appends one update to the list for dataCollectorId and creates that list on first use,
        /// so repeated calls for the same collector add up in call order. For example, two calls
        /// for collector 3 leave updates[3] holding two entries.
        /// </summary>
        private static void AddRuleConfigToUpdates(string sourcePath, int dataCollectorId, bool deleted, string ruleId, float critical, float warning, int time, string name, string categoryName, string counterName, ref Dictionary<int, List<CounterStateRulesConfigurationUpdate>> updates)
        {
            var list = new List<CounterStateRulesConfigurationUpdate>();
            if (updates.TryGetValue(dataCollectorId, out list))
            {
                // A key that maps to a null list gets a fresh list before the append, so Add is
                // never called on null.
                if (list == null)
                {
                    updates[dataCollectorId] = new List<CounterStateRulesConfigurationUpdate>();
                }
                updates[dataCollectorId].Add(new CounterStateRulesConfigurationUpdate
                {
                    Deleted = deleted,
                    RuleConfig = NewRuleConfig(sourcePath, ruleId, critical, warning, time, name, categoryName, counterName)
                });
            }
            else
            {
                updates.Add(dataCollectorId, new List<CounterStateRulesConfigurationUpdate>()
                {
                    new CounterStateRulesConfigurationUpdate
                    {
                        Deleted = deleted,
                        RuleConfig = NewRuleConfig(sourcePath, ruleId, critical, warning, time, name, categoryName, counterName)
                    }
                });
            }
        }

        /// <summary>
        /// Runs the synchronous LiveDataCollector post on a thread-pool thread and waits for it.
        /// Any exception from the post comes out through the await, and otherwise the result is
        /// true.
        /// </summary>
        private static async Task<bool> SendUpdatesAsync(IGeminiRequestContext requestContext, string hostName, CounterStateRulesConfigurationUpdate[] updates)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                LiveDataCollector.PostUpdatedCounterStateRuleConfigurations(requestContext, hostName, updates.ToArray());
            });
            return true;
        }

        /// <summary>
        /// Maps the flat arguments onto the config object. The path is null for rule-level entries
        /// and is the source's counter path for source entries.
        /// </summary>
        private static CounterStateRuleConfiguration NewRuleConfig(string path, string ruleId, float critical, float warning, int time, string name, string categoryName, string counterName)
        {
            return new CounterStateRuleConfiguration
            {
                CategoryName = categoryName,
                CounterName = counterName,
                CounterPath = path,
                CounterRuleId = ruleId,
                CriticalThreshold = critical,
                WarningThreshold = warning,
                TimeWindow = time,
                Name = name
            };
        }

    }
}
