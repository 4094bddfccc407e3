using System;
using System.Collections.Generic;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component exposing functions for working with performance state rule configurations.
    /// </summary>
    internal interface IPerformanceStateRuleConfigComponent : IDisposable
    {
        /// <summary>
        /// Registers a state change
        /// </summary>
        /// <param name="stateChangeData">The state changes</param>
        /// <param name="lookupServerSourcesRequired">Indicates if source lookup is required before applying state changes</param>
        /// <returns>A result collection</returns>
        ResultCollection RegisterStateChange(CounterStateChangeData stateChangeData, bool lookupServerSourcesRequired);

        /// <summary>
        /// Provides a list of registered DataCollectorParent.
        /// </summary>
        List<DataCollectorParent> GetDataCollectorMachines();

        /// <summary>
        /// Query the counter state rule data for a specific counter id.
        /// </summary>
        /// <param name="counterRuleId">Standard counter id</param>
        /// <returns>The counter state rule data</returns>
        PerformanceStateRuleConfig QueryCountersStateRulesDataById(string counterRuleId);

        /// <summary>
        /// Sets newState on everything the rule covers and returns the resulting changes so they
        /// can be passed on.
        /// </summary>
        CounterStateChangeData[] SetStatesByRule(string counterRuleId, int newState);

        /// <summary>
        /// activePaths lists the paths the datacollector still has active; the others are the ones
        /// whose states are deleted.
        /// </summary>
        void DeleteStatesFromDatacollector(int datacollectorId, string[] activePaths);

        /// <summary>
        /// Get a list of datacollector ids that are actively monitoring activated storages
        /// </summary>
        /// <returns>A list of datacollector ids monitoring storage ids</returns>
        List<int> QueryActiveRecorders();
    }
}
