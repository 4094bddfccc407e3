/*
 * Builds the list of configurable entities that a dashboard request asks for, drawing on the
 * server types, camera groupings and server groupings known to the system. GetConfigurableEntities
 * first narrows the server type list by license, then loads camera groups only when the request's
 * category flags need them. It fills one shared entity list through six helpers, passing each the
 * request mask. It then checks the collected non-empty IDs for duplicates and localizes the
 * entities before returning them. The static ID-to-names dictionary is handed to the base class at
 * construction and supplies the localized names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A set of all possible entities used to determine the health status of entities throughout the system
    /// </summary>
    public class ConfigurableEntitySet : ConfigurableEntitySetBase
    {
        /// <summary>
        /// Maps each well-known camera grouping, server grouping or service type ID to a category
        /// name and a per-server type name. Log service and legacy log service map to the same
        /// strings, so both appear under one log server name. The constructor passes this
        /// dictionary to the base class.
        /// </summary>
        internal static IDictionary<Guid, LocalizedTypeNames> IdToLocalizedStringsDictionary = 
            new Dictionary<Guid, LocalizedTypeNames>
            {
                {
                    WellKnownDevicesGroupIds.AllCameras,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.BuiltInGroupResources.AllCamerasName,
                        ServerTypeName = VideoOS.Common.Integration.Properties.BuiltInGroupResources.AllCamerasName
                    }
                },
                {
                    CameraGroupings.SingleCamera,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.SingleCamera,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.SingleCamera
                    }
                },
                {
                    CameraGroupings.SingleCameraGroup,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.SingleCameraGroup,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.SingleCameraGroup
                    }
                },
                {
                    ServiceTypes.ServiceType_EventServerService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllEventServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.EventServer
                    }
                },
                {
                    ServiceTypes.ServiceType_LogService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllLogServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.LogServer
                    }
                },
                {
                    ServiceTypes.ServiceType_LegacyLogService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllLogServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.LogServer
                    }
                },
                {
                    ServiceTypes.ServiceType_LicensePlateRecognitionService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllLPRServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.LPRServer
                    }
                },
                {
                    ServiceTypes.ServiceType_ManagementService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllManagementServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.ManagementServer
                    }
                },
                {
                    ServiceTypes.ServiceType_MobileService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllMobileServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.MobileServer
                    }
                },
                {
                    ServiceTypes.ServiceType_RecordingService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllRecordingServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.RecordingServer
                    }
                },
                {
                    ServiceTypes.ServiceType_FailoverService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllFailoverServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.FailoverServer
                    }
                },
                {
                    ServerGroupings.AllServers,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.AllServers
                    }
                },
                {
                    ServiceTypes.ServiceType_TransactService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllTransActServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.TransActServer
                    }
                },
                {
                    ServiceTypes.ServiceType_RegisteredService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllRegisteredServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.RegisteredServer
                    }
                },
                {
                    ServiceTypes.ServiceType_ReportService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllReportServers,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.ReportServer
                    }
                },
                {
                    ServiceTypes.ServiceType_GatewayService,
                    new LocalizedTypeNames
                    {
                        CategoryName = VideoOS.Common.Integration.Properties.Resources.AllGatewayServices,
                        ServerTypeName = VideoOS.Common.Integration.Properties.Resources.GatewayService
                    }
                }

            };
        #region Life Cycle

        /// <summary>
        /// Keeps no state of its own; it forwards the providers, the shared name dictionary and the
        /// picker texts for deleted servers and deleted devices to the base class.
        /// </summary>
        public ConfigurableEntitySet(IDashboardDataProviderCommon dashboardDataProviderCommon, ISystemsDashboardExtensionsBase systemsDashboardExtensionsBase)
          : base(dashboardDataProviderCommon, systemsDashboardExtensionsBase, IdToLocalizedStringsDictionary, Properties.Pickers.DeletedServer, Properties.Pickers.DeletedDevice)
        {
        }
        #endregion

        public override IEnumerable<IConfigurableEntity> GetConfigurableEntities(ConfigurableEntityRequest entityMask)
        {
            // Fails fast on a null request, before any license or data lookup runs.
            entityMask.NullCheck(nameof(entityMask));
            
            // Copies the rule service types into a new list, so the Remove below changes only this
            // request's list and not the shared collection.
            var serverTypes = new List<Guid>(PerformanceRuleServiceTypes.RuleServiceTypes);

            // When the failover feature is not licensed, failover servers are dropped here, so the
            // server-type and all-servers steps never receive that type.
            if (!HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover")).Result)
            {
                serverTypes.Remove(ServiceTypes.ServiceType_FailoverService);
            }

            // These filter IDs only limit which camera groups are loaded below; the server and
            // grouping helpers do not receive them.
            var deviceIds = entityMask.GetFilterList();

            // Union removes duplicate IDs. A camera grouping without a ServerTypeId contributes
            // Guid.Empty, and Union keeps at most one such empty ID.
            var cameraTypes = PerformanceRuleServiceTypes.RuleCameraTypes
                .Union(SystemsDashboardExtensions.CameraGroupings
                    .Select(c=> c.ServerTypeId.HasValue? c.ServerTypeId.Value : default(Guid))); 

            var serverGroupingTypes = SystemsDashboardExtensions.ServerGroupings;

            IEnumerable<CameraGroup> cameraGroups = null;
            // Category is a flag set, so each test masks out one flag. Camera groups are loaded if
            // either the all-cameras flag or the other-camera-devices flag is present; otherwise
            // cameraGroups stays null.
            if ((entityMask.Category & ConfigurableEntityCategory.AllCameras) == ConfigurableEntityCategory.AllCameras ||
                (entityMask.Category & ConfigurableEntityCategory.OtherCameraDevices) == ConfigurableEntityCategory.OtherCameraDevices)
            {
                // These are to be used for pickers
                cameraGroups = DashboardDataProvider.GetCameraGroups(
                    deviceIds?.Select(i => new Guid(i)).Distinct().ToArray());
            }
            // Stays null when no camera category was requested, and the camera-group and camera
            // helpers receive that null.
            CameraGroup[] cameraGroupings = null;
            if (cameraGroups != null)
            {
                // Reuses the sequence if it is already an array, and otherwise materializes it
                // once, so two helpers can read it without a second enumeration.
                cameraGroupings = cameraGroups as CameraGroup[] ?? cameraGroups.ToArray();
            }
            var entities = new List<ConfigurableEntity>();

            // Every helper appends to the same list, so entities appear in the order of these
            // calls: server types, camera groupings, server groupings, all servers, camera groups,
            // then cameras.
            AddServerTypes(entityMask, entities, serverTypes);
            AddCameraGroupings(entityMask, entities, cameraTypes);
            AddServerGroupings(entityMask, entities, serverGroupingTypes);
            // Gets the same license-filtered serverTypes as AddServerTypes, so a removed failover
            // type is absent from both.
            AddAllServers(entityMask, entities, serverTypes);
            AddAllCameraGroups(entityMask, entities, cameraGroupings);
            AddAllCameras(entityMask, entities, cameraGroupings);
            
            // Guid.Empty marks an unset ID, so entities without an instance ID are left out of the
            // check.
            var instanceIdList = entities.Where(e => !e.InstanceId.Equals(Guid.Empty)).Select(e => e.InstanceId);
            // Same as above for type IDs; an entity can contribute both its instance ID and its
            // type ID.
            var typeIdList = entities.Where(e => !e.TypeId.Equals(Guid.Empty)).Select(e => e.TypeId);
            // Example: instance IDs A and B plus type IDs T and Empty give A, B, T, since the
            // empty type ID was filtered out.
            var distinctIdsList = instanceIdList.Union(typeIdList);
            // Compares the sequence's count with its distinct count; any difference ends the
            // request with an exception instead of returning a list.
            if (distinctIdsList.Count() != distinctIdsList.Distinct().Count())
            {
                throw new InvalidDataException("There were non-distinct entity IDs in a list that ought to contain only unique IDs");
            }
            
            // Runs only after the ID check passes, and uses the dictionary passed to the base
            // class to fill in names on the collected entities.
            LocalizeConfigurableEntities(entities);

            // May be empty when the mask selects nothing. The list is never null here, because it
            // is created before the helpers run.
            return entities;
        }
    }
}
