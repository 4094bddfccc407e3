/*
 * Exposes the static SystemsDashboardExtensions helpers through the
 * ISystemsDashboardExtensionsBase interface, so they can be handed over as an instance, as
 * DashboardTilesProvider does with its base class. Each member forwards to the static member of
 * the same name. The overloads taking an ISystemDashboard null-check it and pass on only its
 * StateSourceType, so classification and category lookup depend on that string alone.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn
{
    public class SystemsDashboardExtensionsWrapper: ISystemsDashboardExtensionsBase
    {
        public string GetDisplayName(int eventSourceId) => SystemsDashboardExtensions.GetDisplayName(eventSourceId);

        public bool IsCamera(ISystemDashboard systemDashboardConfiguration)
        {
            // Rejects a null configuration before StateSourceType is read. The string overloads do
            // no such check.
            systemDashboardConfiguration.NullCheck();
            return SystemsDashboardExtensions.IsCamera(systemDashboardConfiguration.StateSourceType);
        }

        public bool IsCamera(string tileServiceType) => SystemsDashboardExtensions.IsCamera(tileServiceType);

        public bool IsServer(ISystemDashboard systemDashboardConfiguration)
        {
            systemDashboardConfiguration.NullCheck();
            return SystemsDashboardExtensions.IsServer(systemDashboardConfiguration.StateSourceType);
        }

        public bool IsServer(string tileServiceType) =>  SystemsDashboardExtensions.IsServer(tileServiceType);

        public string LookupCategoryName(ISystemDashboard dashboardConfiguration, IEnumerable<IConfigurableEntity> entitySet)
        {
            dashboardConfiguration.NullCheck();
            return SystemsDashboardExtensions.LookupCategoryName(dashboardConfiguration.StateSourceType, entitySet);
        }

        public bool RequiresSingleSourceIdToBeNonNull(Guid stateSourceType) => SystemsDashboardExtensions.RequiresSingleSourceIdToBeNonNull(stateSourceType);

        /// <summary>
        /// These properties read through to the static helpers on every access, so the wrapper
        /// holds no state of its own.
        /// </summary>
        public Guid[] TypesThatRequireNonNullInstanceId => SystemsDashboardExtensions.TypesThatRequireNonNullInstanceId;

        public Guid AllServersType => SystemsDashboardExtensions.AllServersType;

        public IEnumerable<ServerType> CameraGroupings => SystemsDashboardExtensions.CameraGroupings;

        public IEnumerable<ServerType> ServerGroupings => SystemsDashboardExtensions.ServerGroupings;

        public Guid SingleCameraGroupType => SystemsDashboardExtensions.SingleCameraGroupType;

        public Guid SingleCameraType => SystemsDashboardExtensions.SingleCameraType;
    }
}
