/*
 * Builds the list of entities a reporting dashboard can be set up with, for one request. The
 * entities come from server types, camera groupings, server groupings, individual servers, camera
 * groups and cameras. ConfigurableEntitySet plugs a table of localized names and the "deleted"
 * labels into its base class. GetConfigurableEntities then fills one shared list through a fixed
 * sequence of base-class Add steps. It localizes that list last, and the service type list from
 * PerformanceRuleServiceTypes feeds both server-related steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    public class ConfigurableEntitySet : ConfigurableEntitySetBase
    {
        /// <summary>
        /// Maps grouping and service type IDs to their display names: a category name and a
        /// single-server type name. Both log service types map to the same strings. The constructor
        /// hands this shared static table to the base class.
        /// </summary>
        internal static IDictionary<Guid, LocalizedTypeNames> IdToLocalizedStringsDictionary = new Dictionary<Guid, LocalizedTypeNames>
        {
            { CameraGroupings.AllCameras, new LocalizedTypeNames { CategoryName = Strings.AllCameras, ServerTypeName = Strings.AllCameras } },
            { CameraGroupings.SingleCamera, new LocalizedTypeNames { CategoryName = Strings.SingleCamera, ServerTypeName = Strings.SingleCamera } },
            { CameraGroupings.SingleCameraGroup, new LocalizedTypeNames { CategoryName = Strings.SingleCameraGroup, ServerTypeName = Strings.SingleCameraGroup } },

            { VideoOS.EventServer.Communication.ServiceTypes.ServiceType_EventServerService, new LocalizedTypeNames { CategoryName = Strings.AllEventServers, ServerTypeName = Strings.EventServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_LegacyLogService, new LocalizedTypeNames { CategoryName = Strings.AllLogServers, ServerTypeName = Strings.LogServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_LicensePlateRecognitionService, new LocalizedTypeNames { CategoryName = Strings.AllLprServers, ServerTypeName = Strings.LprServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_LogService, new LocalizedTypeNames { CategoryName = Strings.AllLogServers, ServerTypeName = Strings.LogServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_GatewayService, new LocalizedTypeNames { CategoryName = Strings.AllGatewayServices, ServerTypeName = Strings.GatewayService } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_ManagementService, new LocalizedTypeNames { CategoryName = Strings.AllManagementServers, ServerTypeName = Strings.ManagementServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_MobileService, new LocalizedTypeNames { CategoryName = Strings.AllMobileServers, ServerTypeName = Strings.MobileServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_RecordingService, new LocalizedTypeNames { CategoryName = Strings.AllRecordingServers, ServerTypeName = Strings.RecordingServer } },
            { VideoOS.Common.Services.ServiceTypes.ServiceType_FailoverService, new LocalizedTypeNames { CategoryName = Strings.AllFailoverServers, ServerTypeName = Strings.FailoverServer } },
            { VideoOS.EventServer.Communication.ServiceTypes.ServiceType_ServiceChannel, new LocalizedTypeNames { CategoryName = Strings.AllServiceChannelServers, ServerTypeName = Strings.ServiceChannelServer } },
            { VideoOS.EventServer.Communication.ServiceTypes.ServiceType_TransactService, new LocalizedTypeNames { CategoryName = Strings.AllTransactionServers, ServerTypeName = Strings.TransactionServer } },
            { new Guid("A9F27A6A-9488-44E3-AC0B-0CB1C86CCD2A"), new LocalizedTypeNames { CategoryName = Strings.AllReportServers, ServerTypeName = Strings.ReportServer} },

            { VideoOS.Common.Services.ServiceTypes.ServiceType_AlarmsService, new LocalizedTypeNames { CategoryName = Strings.AllAlarmsServices, ServerTypeName = Strings.AlarmsService } },

            { ServerGroupings.AllServers, new LocalizedTypeNames { CategoryName = Strings.AllServers, ServerTypeName = Strings.AllServers } }
        };

        #region Constructors

        /// <summary>
        /// Supplies the base class with the dashboard services, the localized name table and the
        /// labels for servers and devices that no longer exist.
        /// </summary>
        public ConfigurableEntitySet(
            IDashboardDataProviderCommon dashboardDataProviderCommon,
            ISystemsDashboardExtensionsBase systemsDashboardExtensionsBase)
            : base(
                dashboardDataProviderCommon,
                systemsDashboardExtensionsBase,
                IdToLocalizedStringsDictionary,
                Strings.DeletedServer,
                Strings.DeletedDevice)
        {
        }

        #endregion

        #region Implementation of IConfigurableEntitySet

        /// <summary>
        /// Gathers every entity kind into one list, checks its IDs and localizes the list before
        /// returning it.
        /// </summary>
        public override IEnumerable<IConfigurableEntity> GetConfigurableEntities(
            ConfigurableEntityRequest request)
        {
            // The getter builds a new array on each read, so this call gets its own copy. That
            // copy is passed to both AddServerTypes and AddAllServers.
            var serverTypeIdsToExclude = PerformanceRuleServiceTypes.RuleServiceTypes;

            // A grouping with no ServerTypeId is mapped to Guid.Empty rather than skipped. The
            // projection is lazy and is only enumerated inside AddCameraGroupings.
            var camGroupings = SystemsDashboardExtensions.CameraGroupings.Select(c =>
            {
                if (c.ServerTypeId == null) return Guid.Empty;
                return c.ServerTypeId.Value;
            });
            var serverGroupings = SystemsDashboardExtensions.ServerGroupings;

            var filterList = request.GetFilterList();

            // Camera groups are fetched only when the Category flags include CameraGrouping or
            // Reportable. For example, a request whose Category has only the Reportable bit set
            // still loads them. Duplicate filter IDs are removed before the lookup, and a null
            // filter list passes null through.
            var cameraGroups = ((int) request.Category & (int) ConfigurableEntityCategory.CameraGrouping) ==
                               (int) ConfigurableEntityCategory.CameraGrouping ||
                               ((int) request.Category & (int) ConfigurableEntityCategory.Reportable) ==
                               (int) ConfigurableEntityCategory.Reportable
                ? DashboardDataProvider.GetCameraGroups(
                    filterList?.Select(i => new Guid(i)).Distinct().ToArray())
                : null;
            // The groups are materialized once, so AddAllCameraGroups and AddAllCameras share one
            // array instead of each enumerating the source. When no groups were requested, the
            // value stays null.
            var cameraGroupArray = cameraGroups as CameraGroup[] ?? cameraGroups?.ToArray();
            var configurableEntityList = new List<ConfigurableEntity>();

            // by category   
            AddServerTypes(request, configurableEntityList, serverTypeIdsToExclude);
            // Every Add step appends to the same list, so the order of these calls sets the order
            // of entities in the result.
            AddCameraGroupings(request, configurableEntityList, camGroupings);
            AddServerGroupings(request, configurableEntityList, serverGroupings);

            // by server
            AddAllServers(request, configurableEntityList, serverTypeIdsToExclude);

            // by camera group
            AddAllCameraGroups(request, configurableEntityList, cameraGroupArray);
            AddAllCameras(request, configurableEntityList, cameraGroupArray);

            // double check that all instance and type ids are distinct
            var allIds = configurableEntityList.Where(e => !e.InstanceId.Equals(Guid.Empty))
                .Select(e => e.InstanceId)
                .Union(configurableEntityList.Where(e => !e.TypeId.Equals(Guid.Empty)).Select(e => e.TypeId));
            if (allIds.Count() != allIds.Distinct().Count())
            {
                throw new InvalidDataException(
                    "There were non-distinct entity IDs in a list that ought to contain only unique IDs");
            }

            // Localization runs only after every Add step, so it covers entities from all
            // categories.
            LocalizeConfigurableEntities(configurableEntityList);

            return configurableEntityList;
        }

        #endregion
    }
}
