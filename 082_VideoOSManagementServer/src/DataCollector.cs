/*
 * Serves the data collector calls by forwarding each one to a server component. Most calls open a
 * data collection component, make one call and dispose it; GetMachines uses the performance state
 * rule config component, and the state calls go through PerformanceStateRuleConfig. A collector
 * first registers and gets back an int id, which the configuration, service application, machine
 * property and state rule calls then take as dataCollectorId. Nothing is cached here, so every
 * call reads or writes through a newly created component.
 */
using System.Linq;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The data collectors' business object: the data collector service's calls, over the data collection
    /// component and the performance state rules.
    /// </summary>
    internal static class DataCollector
    {
        internal static int RegisterDataCollector(IGeminiRequestContext requestContext, string applicationId, string hostName, int version)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                // The component's int is returned unchanged.
                return component.RegisterDataCollector(applicationId, hostName, version);
            }
        }

        /// <summary>
        /// Takes the previous application id besides the new one, and the component does all the
        /// matching between them.
        /// </summary>
        internal static int RegisterDataCollectorNewApplicationId(IGeminiRequestContext requestContext, string applicationId, string oldApplicationId, string hostName, int version)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                return component.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName, version);
            }
        }

        /// <summary>
        /// Configuration is read from a new component on every call.
        /// </summary>
        internal static DataCollectorConfiguration GetDataCollectorConfiguration(IGeminiRequestContext requestContext, int dataCollectorId)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                return component.GetDataCollectorConfiguration(dataCollectorId);
            }
        }

        internal static void AddPerformanceCounterData(IGeminiRequestContext requestContext, PerformanceCounterData counterData)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                component.AddPerformanceCounterData(counterData);
            }
        }

        /// <summary>
        /// Stores the data as AddPerformanceCounterData does (what else the refresh asks of the server stands
        /// nowhere in the tree; the server reads the collector's configuration anew on every call).
        /// </summary>
        internal static void AddPerformanceCounterDataWithConfigRefresh(IGeminiRequestContext requestContext, PerformanceCounterData counterData)
        {
            // Forwards to AddPerformanceCounterData, which creates and disposes its own component.
            AddPerformanceCounterData(requestContext, counterData);
        }

        internal static void MarkPerformanceCounterDataAsObsolete(IGeminiRequestContext requestContext, string[] instances)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                component.MarkPerformanceCounterDataAsObsolete(instances);
            }
        }

        internal static ServiceApplication[] GetServiceApplicationList(IGeminiRequestContext requestContext, int dataCollectorId)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                return component.GetServiceApplicationList(dataCollectorId);
            }
        }

        internal static void RegisterServiceApplications(IGeminiRequestContext requestContext, int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                component.RegisterServiceApplications(dataCollectorId, serviceApplications);
            }
        }

        internal static void UpdateMachineProperties(IGeminiRequestContext requestContext, int dataCollectorId, MachineProperty[] machineProperties)
        {
            using (IDataCollectionComponent component = requestContext.CreateDataCollectionComponent())
            {
                component.UpdateMachineProperties(dataCollectorId, machineProperties);
            }
        }

        /// <summary>
        /// The state rules that the collector itself evaluates (those the management server triggers are left out),
        /// as the rule updates that the server posts to the collectors carry them.
        /// </summary>
        internal static CounterStateRulesConfiguration GetCountersStateRulesConfiguration(IGeminiRequestContext requestContext, int dataCollectorId)
        {
            // The query takes null as its last argument. Each rule config is copied field by
            // field, with RuleName becoming Name, and both thresholds are cast to float, which
            // keeps about seven significant digits: 95.123456789 arrives as roughly 95.12346.
            return new CounterStateRulesConfiguration
            {
                CounterStateRules = PerformanceStateRuleConfig.QueryDatacollectorPerformanceStateRuleConfigByIds(requestContext, dataCollectorId, null)
                    .Select(c => new CounterStateRuleConfiguration
                    {
                        CategoryName = c.CategoryName,
                        CounterName = c.CounterName,
                        CounterRuleId = c.CounterRuleId,
                        CriticalThreshold = (float)c.CriticalThreshold,
                        WarningThreshold = (float)c.WarningThreshold,
                        TimeWindow = c.TimeWindow,
                        Name = c.RuleName
                    }).ToArray()
            };
        }

        internal static void RegisterStateChangeData(IGeminiRequestContext requestContext, CounterStateChangeData data)
        {
            // These three state calls open no component here; PerformanceStateRuleConfig handles
            // them with the request context.
            PerformanceStateRuleConfig.RegisterStateChange(requestContext, data);
        }

        internal static void DeleteStateData(IGeminiRequestContext requestContext, CounterStateChangeData data)
        {
            PerformanceStateRuleConfig.DeleteState(requestContext, data);
        }

        internal static void DeleteStateDataFromDatacollector(IGeminiRequestContext requestContext, int datacollectorId, string[] activePaths)
        {
            PerformanceStateRuleConfig.DeleteStateDataFromDatacollector(requestContext, datacollectorId, activePaths);
        }

        /// <summary>
        /// The data collectors' machines with the services on them.
        /// </summary>
        internal static System.Collections.Generic.List<DataCollectorParent> GetMachines(IGeminiRequestContext requestContext)
        {
            using (IPerformanceStateRuleConfigComponent component = requestContext.CreatePerformanceStateRuleConfigComponent())
            {
                // The list comes from the performance state rule config component, not from the
                // data collection one.
                return component.GetDataCollectorMachines();
            }
        }

        internal static HistoricSample[] QueryHistoricSamples(IGeminiRequestContext requestContext, HistoricSampleRequestData data)
        {
            // Unlike the other data collection calls, this one creates the concrete
            // DataCollectionComponent through the generic CreateComponent instead of
            // CreateDataCollectionComponent.
            using (DataCollectionComponent component = requestContext.CreateComponent<DataCollectionComponent>())
            {
                return component.QueryHistoricSamples(data);
            }
        }
    }
}
