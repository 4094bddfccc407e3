/*
 * Declares synchronous server calls that read the system dashboards of one server and their state
 * sources. State sources are selected either by an array of ids or by an array of type strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System;
using VideoOS.RemoteClient.Common.Interfaces;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// The system monitor calls of the server command controller.
    /// </summary>
    public interface ISystemDashboardCommunication
    {
        List<ISystemDashboard> GetSystemDashboards(Guid serverId, bool handleExceptions);

        List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(Guid serverId, string[] ids);

        List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(Guid serverId, string[] types);
    }
}
