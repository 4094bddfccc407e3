/*
 * Forwards each ISystemsDashboardExtensionsBase member to the static SystemsDashboardExtensions
 * helpers, except three Guid properties that return this namespace's grouping constants, so
 * dashboard providers receive the extensions as an instance.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard;
using ISystemDashboard = VideoOS.Common.Interfaces.ISystemDashboard;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// Wrapper on static extensions basically allow them to be tested
    /// </summary>
    public class SystemsDashboardExtensionsWrapper : VideoOS.UI.Common.WPF.Dashboard.Interfaces.ISystemsDashboardExtensionsBase
    {
        /// <summary>
        /// Each forwarder adds no logic beyond optional argument checks, so behavior matches the
        /// static helpers.
        /// </summary>
        public string GetDisplayName(int eventSourceId)
        {
            return SystemsDashboardExtensions.GetDisplayName(eventSourceId);
        }

        public bool IsCamera(ISystemDashboard systemDashboardConfiguration)
        {
            systemDashboardConfiguration.NullCheck();
            return SystemsDashboardExtensions.IsCamera(systemDashboardConfiguration);
        }

        /// <summary>
        /// String overloads classify a tile service type name instead of a configuration object.
        /// </summary>
        public bool IsCamera(string tileServiceType)
        {
            return SystemsDashboardExtensions.IsCamera(tileServiceType);
        }

        public bool IsServer(ISystemDashboard systemDashboardConfiguration)
        {
            return SystemsDashboardExtensions.IsServer(systemDashboardConfiguration);
        }

        public bool IsServer(string tileServiceType)
        {
            return SystemsDashboardExtensions.IsServer(tileServiceType);
        }

        public string LookupCategoryName(ISystemDashboard dashboardConfiguration, IEnumerable<IConfigurableEntity> entitySet)
        {
            // Only the configuration's StateSourceType is passed on, so the argument is checked
            // for null before it is dereferenced.
            dashboardConfiguration.NullCheck();
            return SystemsDashboardExtensions.LookupCategoryName(dashboardConfiguration.StateSourceType, entitySet);
        }

        public bool RequiresSingleSourceIdToBeNonNull(Guid stateSourceType)
        {
            var result = SystemsDashboardExtensions.RequiresSingleSourceIdToBeNonNull(stateSourceType);
            return result;
        }

        public Guid[] TypesThatRequireNonNullInstanceId => SystemsDashboardExtensions.TypesThatRequireNonNullInstanceId;

        /// <summary>
        /// The Guid constants come from this namespace's CameraGroupings and ServerGroupings
        /// classes, while the two collection properties below forward to the static helpers.
        /// </summary>
        public Guid AllServersType => VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType.ServerGroupings.AllServers;

        public IEnumerable<ServerType> CameraGroupings => SystemsDashboardExtensions.CameraGroupings;

        public IEnumerable<ServerType> ServerGroupings => SystemsDashboardExtensions.ServerGroupings;

        /// <summary>
        /// Fully qualified because inside this class the simple name CameraGroupings resolves to
        /// the property declared above.
        /// </summary>
        public Guid SingleCameraGroupType => VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType.CameraGroupings.SingleCameraGroup;

        public Guid SingleCameraType => VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType.CameraGroupings.SingleCamera;
    }
}
