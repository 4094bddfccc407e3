/*
 * Declares an internal, disposable contract for components that take rule identifiers and return
 * monitor state grouped into SystemMonitorManager.MonitorStateGroupHelper objects.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// Inheriting IDisposable means every implementer must provide Dispose, so an owner can release
    /// it, for example with a using block.
    /// </summary>
    interface ISystemMonitorStateSourceComponent : IDisposable
    {
        /// <summary>
        /// Takes an array of rule identifier strings and returns a list of group helpers; what
        /// happens on a null or empty array is up to each implementer.
        /// </summary>
        List<SystemMonitorManager.MonitorStateGroupHelper> QueryMonitorStates(string[] ruleIds);
    }
}
