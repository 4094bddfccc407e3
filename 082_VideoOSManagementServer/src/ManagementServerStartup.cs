/*
 * Stores, reads and deletes system dashboard tile configurations for the management server, and
 * also forwards System Monitor events and defines a tile state contract. The static methods on
 * SystemDashboardConfiguration check their parameters and System Monitor permissions, call a
 * SystemDashboardConfigurationComponent, and log each write under a new session id.
 * SystemDashboardConfigurationGeneric adapts these methods to the generic object interface by
 * converting between property arrays and the typed tile, with event types carried as a
 * semicolon-separated string. State sources are read by id or by type and converted the same way.
 * System Monitor events are first put on a queue and later sent to the server in one bulk call,
 * with communication errors mapped to server exceptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.Server
{
#region DashBoard

    /// <summary>
    /// Looks up security tokens that have already been stored.
    /// </summary>
    internal class TokenValidator: TokenHandlerBase, IDisposable
    {
        /// <summary>
        /// One logger instance is shared by every validator and passed to the base constructor, so
        /// all token checks log under the same category.
        /// </summary>
        private static readonly ILogger Logger = DebugLogging.LoggerFactory.CreateLogger("SecurityTokenHandler");

        /// <summary>
        /// Context that supplies the security token component for each lookup; it is kept for the
        /// validator's whole lifetime.
        /// </summary>
        private IGeminiRequestContext requestContext;

        /// <summary>
        /// Initializes a new instance of the TokenValidator class.
        /// </summary>
        public TokenValidator(IGeminiRequestContext requestContext) : base(Logger)
        {
            this.requestContext = requestContext;
        }

        /// <summary>
        /// Left empty so the base class never stores a token through this validator; tokens are
        /// only looked up, through FindToken.
        /// </summary>
        protected override void AddToken(SecurityToken securityToken)
        {
            //cannot save a token, as the has already been saved
        }

        /// <summary>
        /// Stops the base's token purge timer: a validator lives for one check.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Each lookup opens a fresh security token component, queries it by id and disposes it
        /// before returning, so no component outlives a single call; whatever QueryToken yields,
        /// including no match, goes back to the base unchanged.
        /// </summary>
        protected override SecurityToken FindToken(string tokenId)
        {
            using (ISecurityTokenComponent securityTokenComponent = requestContext.CreateSecurityTokenComponent())
            {
                var securityToken = securityTokenComponent.QueryToken(tokenId);
                
                return securityToken;
            }
        }
    }

    /// <summary>
    /// Holds one dashboard tile's settings and offers static operations that check input and System
    /// Monitor permissions before passing the tile to SystemDashboardConfigurationComponent.
    /// </summary>
    internal sealed class SystemDashboardConfiguration
    {
        /// <summary>
        /// Event type numbers for the tile; the generic layer carries them as text such as
        /// "3;7;12;".
        /// </summary>
        internal IList<int> EventTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Guid in text form naming the grouping of state sources; ValidateParameters parses it to
        /// decide whether SingleStateSourceId is required, must be empty, or is left unchecked.
        /// </summary>
        internal string StateSourceType
        {
            get;
            set;
        }

        internal string SingleStateSourceId
        {
            get;
            set;
        }

        /// <summary>
        /// Tile id, also used as the generic object id; every operation that takes it rejects
        /// values below 1.
        /// </summary>
        internal int DashboardTileId
        {
            get;
            set;
        }

        internal string DashboardTileName
        {
            get;
            set;
        }

        internal int Position
        {
            get;
            set;
        }

        /// <summary>
        /// Read path for several tiles: it checks GENERIC_READ and then returns whatever array the
        /// component yields for the ids, without checking the ids themselves.
        /// </summary>
        internal static SystemDashboardConfiguration[] QuerySystemDashboardConfigurationByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            SystemDashboardConfiguration[] systemDashboardConfigs = null;

            CheckSecurityPermissionsAndThrow(requestContext, "GENERIC_READ");

            using (SystemDashboardConfigurationComponent viewCountStateRuleComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                systemDashboardConfigs = viewCountStateRuleComponent.QuerySystemDashboardConfigurationByIds(ids);
            }

            return systemDashboardConfigs;
        }

        /// <summary>
        /// Parameters are checked before permissions, so bad input raises an argument error even
        /// for a caller without write access. The stored write happens before the session is
        /// logged. The returned object is the one built here from the arguments, not one read back
        /// from storage.
        /// </summary>
        internal static SystemDashboardConfiguration CreateSystemDashboardConfig(IGeminiRequestContext requestContext, int configId, IList<int> eventTypes, string stateSourceType, string singleStateSourceId, string name, int position)
        {
            ValidateParameters(configId, name, stateSourceType, singleStateSourceId);

            //Security
            CheckSecurityPermissionsAndThrow(requestContext, "GENERIC_WRITE");

            SystemDashboardConfiguration systemDashboardConfiguration = new SystemDashboardConfiguration
                                                            {
                                                                DashboardTileId = configId,
                                                                EventTypes = eventTypes,
                                                                DashboardTileName = name,
                                                                SingleStateSourceId = singleStateSourceId,
                                                                StateSourceType = stateSourceType,
                                                                Position = position,
                                                            };
            // One session id links the stored change to the log entry below, which records the
            // caller's account and address; if the component call throws, no log entry is written.
            Guid sessionId = Guid.NewGuid();

            using (SystemDashboardConfigurationComponent viewCountStateRuleComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                viewCountStateRuleComponent.CreateSystemDashboardConfiguration(systemDashboardConfiguration, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return systemDashboardConfiguration;
        }

        /// <summary>
        /// Follows the same steps as creation: validate, check GENERIC_WRITE, build a full tile
        /// from the arguments, then call the component's update with a new session id and log that
        /// session.
        /// </summary>
        internal static SystemDashboardConfiguration UpdateSystemDashboardConfiguration(IGeminiRequestContext requestContext, int configId, IList<int> eventTypes, string stateSourceType, string singleStateSourceId, string name, int position)
        {
            ValidateParameters(configId, name, stateSourceType, singleStateSourceId);

            //Security
            CheckSecurityPermissionsAndThrow(requestContext, "GENERIC_WRITE");

            SystemDashboardConfiguration systemDashboardConfiguration = new SystemDashboardConfiguration
                                                        {
                                                            DashboardTileId = configId,
                                                            EventTypes = eventTypes,
                                                            DashboardTileName = name,
                                                            SingleStateSourceId = singleStateSourceId,
                                                            StateSourceType = stateSourceType,
                                                            Position = position,
                                                        };
            Guid sessionId = Guid.NewGuid();

            using (SystemDashboardConfigurationComponent viewCountStateRuleComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                viewCountStateRuleComponent.UpdateSystemDashboardConfigurationData(systemDashboardConfiguration, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return systemDashboardConfiguration;
        }

        /// <summary>
        /// Ids below 1 are rejected before any permission check or storage access. For example, a
        /// null id string reaches this method as 0 through the generic layer's conversion.
        /// </summary>
        internal static void DeleteSystemDashboardConfig(IGeminiRequestContext requestContext, int configId)
        {
            if (configId < 1)
            {
                throw new ArgumentNullException("configId", VmoResources.VMO62002);
            }

            //Security
            CheckSecurityPermissionsAndThrow(requestContext, "GENERIC_WRITE");

            // Fresh session id shared by the delete call and the log entry, as in creation.
            Guid sessionId = Guid.NewGuid();
            
            using (SystemDashboardConfigurationComponent viewCountStateRuleComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                viewCountStateRuleComponent.DeleteSystemDashboardConfig(configId, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Read counterpart of delete: it rejects ids below 1, requires GENERIC_READ, and returns
        /// the component's result from inside the using block, so the component is disposed as the
        /// method returns.
        /// </summary>
        internal static SystemDashboardConfiguration QuerySystemDashboardConfigById(IGeminiRequestContext requestContext, int configId)
        {
            if (configId < 1)
            {
                throw new ArgumentNullException("configId", VmoResources.VMO62002);
            }

            //Security
            CheckSecurityPermissionsAndThrow(requestContext, "GENERIC_READ");

            using (SystemDashboardConfigurationComponent viewCountStateRuleComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                return viewCountStateRuleComponent.QueryCountersStateRulesDataById(configId);
            }
        }

        /// <summary>
        /// Shared by create and update, so both accept exactly the same inputs.
        /// </summary>
        private static void ValidateParameters(int configId, string name, string stateSourceType, string singleStateSourceId)
        {
            if (configId < 1)
            {
                throw new ArgumentNullException("configId", VmoResources.VMO62002);
            }

            Validation.CheckName(name, "SystemDashboardConfiguration.Name");

            // Guid.Parse throws on a null or malformed stateSourceType, so a tile without a valid
            // source type never gets past validation.
            Guid stateType = Guid.Parse(stateSourceType);
            // For a single camera or a single camera group, the source id must be a valid object
            // id. For all servers, it must be empty. Any other grouping leaves singleStateSourceId
            // unchecked.
            if (stateType.Equals(CameraGroupings.SingleCamera) || stateType.Equals(CameraGroupings.SingleCameraGroup))
            {
                Validation.CheckObjectId(singleStateSourceId, "SystemDashboardConfiguration.SingleStateSourceId", false);
            }
            else if (stateType.Equals(ServerGroupings.AllServers))
            {
                // Example: with StateSourceType set to AllServers, a SingleStateSourceId of "" or
                // null passes, while any non-empty id is rejected.
                if (!string.IsNullOrEmpty(singleStateSourceId))
                {
                    throw new ArgumentNullException("singleStateSourceId", VmoResources.VMO62001);
                }
            }
        }

        /// <summary>
        /// Every tile operation in this class asks the security manager whether the caller holds
        /// the given action on the System Monitor namespace at the root path "\\"; a false answer
        /// becomes UnauthorizedAccessException before any storage access.
        /// </summary>
        private static void CheckSecurityPermissionsAndThrow(IGeminiRequestContext requestContext, string securityAction)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, securityAction, "\\"))
            {
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
        }
    }

    /// <summary>
    /// Implementation of the generic object interface for System Dashboard Configuration.
    /// Reuses the SystemDashboardConfiguration class methods.
    /// </summary>
    [EntityName("SystemDashboardConfiguration")]
    internal class SystemDashboardConfigurationGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// The id text is converted with the invariant culture: "5" becomes 5, non-numeric text
        /// throws FormatException, and a null id becomes 0, which the typed query rejects. A null
        /// query result is returned as null.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToSystemDashboardConfigGenericObject2(SystemDashboardConfiguration.QuerySystemDashboardConfigById(requestContext,Convert.ToInt32(id, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Passes the id strings through unchanged and converts each returned tile; the permission
        /// check happens in the typed query.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToSystemDashboardConfigGenericObject2s(SystemDashboardConfiguration.QuerySystemDashboardConfigurationByIds(requestContext, ids));
        }

        /// <summary>
        /// Only the SystemDashboardConfiguration entity under a ManagementServer parent is served;
        /// any other combination gets null rather than an empty array.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            if (parentEntityName == "ManagementServer" && entityName == "SystemDashboardConfiguration")
            {
                return QuerySystemDashboardConfigIds(requestContext);
            }
            return null;
        }

        /// <summary>
        /// Checks read access through SecurityManagerService.CheckPermission rather than the
        /// HasObjectPermission call used by the typed methods, then returns the component's id list
        /// as it is.
        /// </summary>
        private static string[] QuerySystemDashboardConfigIds(IGeminiRequestContext requestContext)
        {
            requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, "GENERIC_READ");

            string[] result;
            using (SystemDashboardConfigurationComponent systemDashboardConfigurationComponent = requestContext.CreateComponent<SystemDashboardConfigurationComponent>())
            {
                result = systemDashboardConfigurationComponent.QuerySystemDashboardConfigIds();
            }
                
            return result;
        }

        /// <summary>
        /// The properties are first turned into a typed tile, and then all its fields go to the
        /// creation method, which validates and stores them. Missing properties arrive as defaults,
        /// so an absent Id becomes 0 and is rejected.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            SystemDashboardConfiguration systemDashboardConfig = ConvertToSystemDashboardConfig(properties);
            systemDashboardConfig = SystemDashboardConfiguration.CreateSystemDashboardConfig(requestContext, systemDashboardConfig.DashboardTileId, systemDashboardConfig.EventTypes, systemDashboardConfig.StateSourceType, systemDashboardConfig.SingleStateSourceId, systemDashboardConfig.DashboardTileName, systemDashboardConfig.Position);
            return ConvertToSystemDashboardConfigGenericObject2(systemDashboardConfig);
        }

        /// <summary>
        /// The tile to change is chosen by the Id property inside the object's properties, not by
        /// the generic object's own id.
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            SystemDashboardConfiguration systemDashboardConfig = ConvertToSystemDashboardConfig(genericObject.Properties);
            systemDashboardConfig = SystemDashboardConfiguration.UpdateSystemDashboardConfiguration(requestContext, systemDashboardConfig.DashboardTileId, systemDashboardConfig.EventTypes, systemDashboardConfig.StateSourceType, systemDashboardConfig.SingleStateSourceId, systemDashboardConfig.DashboardTileName, systemDashboardConfig.Position);
            return ConvertToSystemDashboardConfigGenericObject2(systemDashboardConfig);
        }

        /// <summary>
        /// Uses the same id conversion as QueryObject2, so a null id reaches the typed delete as 0
        /// and is rejected there.
        /// </summary>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            SystemDashboardConfiguration.DeleteSystemDashboardConfig(requestContext, Convert.ToInt32(id, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts the elements in order; a null element becomes a null entry in the result rather
        /// than being dropped.
        /// </summary>
        private static GenericObject2[] ConvertToSystemDashboardConfigGenericObject2s(SystemDashboardConfiguration[] config)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            foreach (SystemDashboardConfiguration systemDashboardConfig in config)
            {
                genericObjects.Add(ConvertToSystemDashboardConfigGenericObject2(systemDashboardConfig));
            }
            return genericObjects.ToArray();
        }

        private static GenericObject2 ConvertToSystemDashboardConfigGenericObject2(SystemDashboardConfiguration config)
        {
            if (config == null)
            {
                //when object is null return null
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();

            // These property names must match the ones read in ConvertToSystemDashboardConfig for
            // a fetched object to be sent back as an update; DashboardId is written here but not
            // read back.
            properties.Add(new ObjectProperty2("Id", config.DashboardTileId));
            properties.Add(new ObjectProperty2("Name", config.DashboardTileName));
            properties.Add(new ObjectProperty2("DashboardId", config.DashboardTileId));
            properties.Add(new ObjectProperty2("SingleStateSourceId", config.SingleStateSourceId));
            properties.Add(new ObjectProperty2("StateSourceType", config.StateSourceType));
            properties.Add(new ObjectProperty2("Position", config.Position));
            // Each event type is written in the invariant culture and followed by a semicolon, so
            // [3, 7, 12] becomes "3;7;12;" and an empty list becomes ""; the parser below skips
            // the trailing empty piece.
            StringBuilder builder = new StringBuilder();
            foreach (int type in config.EventTypes)
            {
                builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0};", type);
            }
            properties.Add(new ObjectProperty2("EventTypes", builder.ToString()));

            // The generic id is the tile id as invariant text, matching the parsing in
            // QueryObject2 and DeleteObject2.
            return new GenericObject2(config.DashboardTileId.ToString(System.Globalization.CultureInfo.InvariantCulture), "SystemDashboardConfiguration", properties.ToArray(), null);
        }

        /// <summary>
        /// Only properties that are present are copied. The rest keep their type defaults: 0 for
        /// ints, and null for strings and EventTypes. The typed methods' validation decides whether
        /// those defaults are accepted.
        /// </summary>
        private static SystemDashboardConfiguration ConvertToSystemDashboardConfig(ObjectProperty2[] properties)
        {
            SystemDashboardConfiguration systemDashboardConfig = new SystemDashboardConfiguration();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                systemDashboardConfig.DashboardTileId = GenericObjectHelper2.GetProperty<Int32>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                systemDashboardConfig.DashboardTileName = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "SingleStateSourceId"))
            {
                systemDashboardConfig.SingleStateSourceId = GenericObjectHelper2.GetProperty<string>(properties, "SingleStateSourceId");
            }

            if (GenericObjectHelper2.Contains(properties, "StateSourceType"))
            {
                systemDashboardConfig.StateSourceType = GenericObjectHelper2.GetProperty<string>(properties, "StateSourceType");
            }

            if (GenericObjectHelper2.Contains(properties, "EventTypes"))
            {
                // Example: "3;7;;x;12" splits into five pieces; the empty piece and "x" are
                // skipped, leaving [3, 7, 12]. A present but empty string gives an empty list
                // rather than null.
                string[] strArr = GenericObjectHelper2.GetProperty<string>(properties, "EventTypes").Split(';');
                systemDashboardConfig.EventTypes = new List<int>();

                foreach (string str in strArr)
                {
                    int no;

                    if (!string.IsNullOrEmpty(str) && Int32.TryParse(str, out no))
                    {
                        systemDashboardConfig.EventTypes.Add(no);
                    }
                }
            }

            if (GenericObjectHelper2.Contains(properties, "Position"))
            {
                systemDashboardConfig.Position = GenericObjectHelper2.GetProperty<Int32>(properties, "Position");
            }
            
            return systemDashboardConfig;
        }
    }

    /// <summary>
    /// Holds one monitored state source as returned by SystemMonitorStateSourceComponent; only
    /// SourceId and Name are passed on to generic objects.
    /// </summary>
    internal sealed class SystemMonitorStateSource
    {
        internal string SourceId
        {
            get;
            set;
        }

        internal string Name
        {
            get;
            set;
        }

        internal int DataCollectorId
        {
            get;
            set;
        }

        internal string ServiceName
        {
            get;
            set;
        }
        
        /// <summary>
        /// A null id array throws before any component is created; an empty array goes through to
        /// the component.
        /// </summary>
        internal static SystemMonitorStateSource[] QuerySystemMonitorSourcesByIds(IGeminiRequestContext requestContext, string[] sourceIds)
        {
            if (sourceIds == null)
            {
                throw new ArgumentNullException("sourceIds", "Sources ids should be specified");
            }

            using (SystemMonitorStateSourceComponent systemMonitorStateSourceComponent = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                return systemMonitorStateSourceComponent.QuerySystemMonitorSourcesByIds(sourceIds);
            }
        }

        /// <summary>
        /// Same pattern as the id query, keyed by source type strings instead.
        /// </summary>
        internal static SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(IGeminiRequestContext requestContext, string[] sourceTypes)
        {
            if (sourceTypes == null)
            {
                throw new ArgumentNullException("sourceTypes", "Sources ids should be specified");
            }

            using (SystemMonitorStateSourceComponent systemMonitorStateSourceComponent = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                return systemMonitorStateSourceComponent.QuerySystemMonitorSourcesByTypes(sourceTypes);
            }
        }
    }

    /// <summary>
    /// Converts system monitor state sources to generic objects.
    /// Reuses the SystemMonitorStateSource class methods.
    /// </summary>
    internal class SystemMonitorStateSourceGeneric
    {
        /// <summary>
        /// Null state sources become null entries at their positions in the result.
        /// </summary>
        private static GenericObject2[] ConvertToSystemMonitorStateSourceGenericObject2s(SystemMonitorStateSource[] systemMonitorStateSource)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            foreach (SystemMonitorStateSource stateSource in systemMonitorStateSource)
            {
                genericObjects.Add(ConvertToSystemMonitorStateSourceGenericObject2(stateSource));
            }
            return genericObjects.ToArray();
        }

        private static GenericObject2 ConvertToSystemMonitorStateSourceGenericObject2(SystemMonitorStateSource systemMonitorStateSource)
        {
            if (systemMonitorStateSource == null)
            {
                //when object is null return null
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();

            properties.Add(new ObjectProperty2("Id", systemMonitorStateSource.SourceId));
            properties.Add(new ObjectProperty2("Name", systemMonitorStateSource.Name));

            // The generic id is the SourceId string itself, used without any conversion.
            return new GenericObject2(systemMonitorStateSource.SourceId, "SystemMonitorStateSource", properties.ToArray(), null);
        }

        /// <summary>
        /// Entry point that queries typed sources and converts them to generic objects in one step.
        /// </summary>
        internal static GenericObject2[] QuerySystemMonitorStateSourcesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            return ConvertToSystemMonitorStateSourceGenericObject2s(SystemMonitorStateSource.QuerySystemMonitorSourcesByIds(requestContext, ids));
        }

        internal static GenericObject2[] QuerySystemMonitorStateSourcesByTypes(IGeminiRequestContext requestContext, string[] types)
        {
            return ConvertToSystemMonitorStateSourceGenericObject2s(SystemMonitorStateSource.QuerySystemMonitorStateSourcesByTypes(requestContext, types));
        }

    }

    /// <summary>
    /// Sends System Monitor events in two stages: the trigger methods only queue an event, and
    /// ProcessQueuedEvents delivers an array of events to the server under a system context.
    /// </summary>
    internal sealed class SystemMonitorEvent
    {
        /// <summary>
        /// Queues a system monitor event for the given source.
        /// </summary>
        public static void TriggerSystemMonitorEvent(IGeminiRequestContext geminiRequestContext, Guid systemMonitorEventId, Guid sourceId)
        {
            EnqueueSystemMonitorEvent(geminiRequestContext, systemMonitorEventId, sourceId, false);
        }
                
        /// <summary>
        /// Same as TriggerSystemMonitorEvent, except that the queued event is flagged as a device
        /// event.
        /// </summary>
        public static void TriggerSystemMonitorEventDevice(IGeminiRequestContext geminiRequestContext, Guid systemMonitorEventId, Guid sourceId)
        {
            EnqueueSystemMonitorEvent(geminiRequestContext, systemMonitorEventId, sourceId, true);
        }
        
        private static void EnqueueSystemMonitorEvent(IGeminiRequestContext geminiRequestContext, Guid systemMonitorEventId, Guid sourceId, bool isDeviceEvent)
        {
            // Only the event id, the source id and the device flag vary; custom data is always
            // empty and no metadata devices or groups are attached.
            PluginEventInfo pluginEventInfo = new PluginEventInfo()
                                                {
                                                    PluginEventId = systemMonitorEventId,
                                                    SourceId = sourceId,
                                                    CustomData = "",
                                                    MetadataDeviceIds = null,
                                                    MetadataDeviceGroupIds = null,
                                                    IsDeviceEvent = isDeviceEvent
                                                };

            // The item is handed to the System Monitor event queue service; nothing is sent to the
            // server from this method.
            geminiRequestContext.GetSystemMonitorEventQueueService().EventQueue.EnqueueItem(pluginEventInfo);
        }
        
        /// <summary>
        /// Runs under a newly created system context rather than the caller's, so the call info
        /// sent with the events carries that context's SID, account name and address. The whole
        /// array goes out in a single TriggerPluginEventBulk call.
        /// </summary>
        internal static void ProcessQueuedEvents(PluginEventInfo[] events)
        {
            using (var systemRequestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                VideoOS.Server.Webservice.Shared.ServerWebServiceManager tracker = null;

                try
                {
                    tracker = systemRequestContext.GetService<ServerClientService>().GetClient();
                    // The last delegate given to CallWithRetry maps exceptions from the bulk call
                    // to this server's exception types.
                    tracker.CallWithRetry(
                        (client) =>
                        {
                            client.TriggerPluginEventBulk(events, new BasicCallContextInfo(systemRequestContext.AuthenticatedUserSid, systemRequestContext.UserDomainAccountName, systemRequestContext.RemoteIPAddress));
                        }, null,
                        (ex, act) =>
                        {
                            // Exception types are compared exactly rather than with is, so a
                            // FaultException<T> or other subclass falls through to the final
                            // branch. EndpointNotFoundException is listed on its own because it
                            // derives from CommunicationException. Only communication failures
                            // keep the original message and inner exception.
                            if (ex.GetType() == typeof(FaultException))
                            {
                                throw new RecordingServerCommunicationException();
                            }
                            else if (ex.GetType() == typeof(CommunicationException) || ex.GetType() == typeof(EndpointNotFoundException))
                            {
                                throw new ManagementServerServiceUnavailableException(ex.Message, ex);
                            }
                            else
                            {
                                throw new RecordingServerCommunicationException();
                            }
                        } 
                    );
                }
                finally
                {
                    // The client is handed back to ServerClientService in finally, so it is
                    // released whether the call succeeds or the handler throws.
                    systemRequestContext.GetService<ServerClientService>().ReleaseClient(tracker);
                }
            }
        }
    }
#endregion

#region DashBoard Contract

    /// <summary>
    /// Data contract class for the system monitor system dashboard widget tile data
    /// </summary>
    [DataContract]
    public class CurrentState
    {
        /// <summary>
        /// Members marked DataMember make up the tile state that data contract serialization sends
        /// to clients.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public int StateType { get; set; }

        [DataMember]
        public VideoOS.WebService.Common.DataCollectorService.CounterState State { get; set; }

        [DataMember]
        public DateTime UpdateTime { get; set; }

        [DataMember]
        public double TriggerValue { get; set; }
        
        /// <summary>
        /// Has no DataMember attribute, so data contract serialization leaves this value out.
        /// </summary>
        public int DataCollectorId { get; set; }

        /// <summary>
        /// The argument order differs from the property order: triggerValue comes before
        /// updateTime, so callers must not swap these two arguments.
        /// </summary>
        public CurrentState(Guid id, Guid parentId, int type, VideoOS.WebService.Common.DataCollectorService.CounterState state, double triggerValue, DateTime updateTime, int dataCollectorId)
        {
            Id = id;
            ParentId = parentId;
            StateType = type;
            State = state;
            UpdateTime = updateTime;
            TriggerValue = triggerValue;
            DataCollectorId = dataCollectorId;
        }
    }

    [global::System.Serializable]
    public class InvalidServerException : Exception
    {
        public InvalidServerException() { }
        public InvalidServerException(string message) : base(message) { }
        public InvalidServerException(string message, Exception ex) : base(message, ex) { }
        /// <summary>
        /// Together with the Serializable attribute, this constructor lets formatter-based
        /// serialization rebuild the exception from stored data.
        /// </summary>
        protected InvalidServerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Follows the same constructor pattern as InvalidServerException, for a camera that is not
    /// accepted.
    /// </summary>
    [global::System.Serializable]
    public class InvalidCameraException : Exception
    {
        public InvalidCameraException() { }
        public InvalidCameraException(string message) : base(message) { }
        public InvalidCameraException(string message, Exception ex) : base(message, ex) { }
        protected InvalidCameraException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Follows the same constructor pattern as InvalidServerException, for an event type that is
    /// not accepted.
    /// </summary>
    [global::System.Serializable]
    public class InvalidEventTypeException : Exception
    {
        public InvalidEventTypeException() { }
        public InvalidEventTypeException(string message) : base(message) { }
        public InvalidEventTypeException(string message, Exception ex) : base(message, ex) { }
        protected InvalidEventTypeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
#endregion
}
