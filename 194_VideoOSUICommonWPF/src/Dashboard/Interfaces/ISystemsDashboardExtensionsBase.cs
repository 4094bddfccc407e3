/*
 * Declares helpers that classify tile service types and dashboard configurations as server or
 * camera. It also maps ids to display names and category names, and exposes fixed type ids and
 * server or camera groupings.
 */
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

using System;
using System.Collections.Generic;

using ISystemDashboard = VideoOS.Common.Interfaces.ISystemDashboard;

namespace VideoOS.UI.Common.WPF.Dashboard.Interfaces
{
    public interface ISystemsDashboardExtensionsBase
    {
        bool IsServer(string tileServiceType);
        bool IsCamera(string tileServiceType);
        bool RequiresSingleSourceIdToBeNonNull(Guid stateSourceType);
        /// <summary>
        /// IsServer and IsCamera are overloaded: one form takes a service type string, the other a
        /// whole dashboard configuration.
        /// </summary>
        bool IsServer(VideoOS.Common.Interfaces.ISystemDashboard systemDashboardConfiguration);
        bool IsCamera(VideoOS.Common.Interfaces.ISystemDashboard systemDashboardConfiguration);
        String GetDisplayName(int eventSourceId);
        string LookupCategoryName(ISystemDashboard dashboardConfiguration, IEnumerable<IConfigurableEntity> entitySet);
        Guid[] TypesThatRequireNonNullInstanceId { get; }

        Guid SingleCameraType { get; }
        Guid SingleCameraGroupType { get; }
        Guid AllServersType { get; }
        IEnumerable<ServerType> ServerGroupings { get; }
        IEnumerable<ServerType> CameraGroupings { get; }
    }
}
