/*
 * Declares lookups that return arrays of server or camera ids, each scoped by an instance id
 * string.
 */
using System;

namespace VideoOS.UI.Common.WPF.Dashboard.Interfaces
{
    /// <summary>
    /// IDashboardSourcesProvider interface
    /// </summary>
    public interface IDashboardSourcesProvider
    {
        Guid[] GetServers(string serverType, string instanceId);

        Guid[] GetCameras(string groupId, string instanceId);
    }
}
