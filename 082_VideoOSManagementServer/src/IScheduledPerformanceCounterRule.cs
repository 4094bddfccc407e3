/*
 * Declares a public contract with one parameterless Update method that returns nothing, so callers
 * can refresh any implementing object without knowing its concrete type.
 */
using System.Security.Principal;
using VideoOS.Common.DriverResources;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Actions;
using VideoOS.Management.Server.References;
using VideoOS.Common.Integration;
using VideoOS.Management.Server.Service.SystemMonitor;
using VideoOS.Management.Server.Service.SystemMonitor.Cluster;
using VideoOS.Management.Server.Rules;
using VideoOS.Management.Server.Rules.RuleAction;
using VideoOS.Management.Server.Service.Management.Rules;
using VideoOS.Management.Server.Service.Management.Trigger;

namespace VideoOS.Management.Server
{
    public interface IScheduledPerformanceCounterRule
    {
        /// <summary>
        /// Takes no input and returns no value, so any effect must show up in the implementer's own
        /// state.
        /// </summary>
        void Update();
    }
}
