/*
 * Contract for applying a data collector configuration, patching its rules with server-sent
 * updates, and dropping rules whose counter paths became obsolete; it is also disposable.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal interface IRuleManager : IDisposable
    {
        void ApplyDatacollectorConfiguration(DataCollectorConfiguration configuration);
        void RefreshRuleConfigurationWithUpdates(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates, DataCollectorConfiguration configuration);
        void RemoveObsoleteRules(string[] obsoleteCounterPaths);
    }
}
