/*
 * Registers message receivers with the platform EnvironmentManager and turns each incoming control
 * or server message into a call on an image server client, a command service, the event processor,
 * the access control manager or the visual element manager. Initialize must run before any of
 * these messages are handled, and SetupPluginConfigurationChanged adds two ordered receivers for
 * the configuration-changed indication, whose tokens TearDownPluginConfigurationChanged later
 * hands back. Most handlers catch and log their own exceptions and return null, but some PTZ and
 * lens handlers throw when no recorder service or login token is found. A few handlers answer with
 * data: an address string, a map response or a PTZ position. Most handlers also send a
 * TrackEventData telemetry record after doing their work.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.DB.DRARIVEL;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;
using VideoOS.Platform.Util;
using VideoOS.Central.Util;
using CommandService = VideoOS.Common.CommandApi.CommandService;
using VideoOS.Transact;
using Integration::VideoOS.Common.Integration.Drivers;
using PTZArgs = Integration::VideoOS.Common.Integration.Drivers.PtzArgs;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    using Configuration = VideoOS.Platform.Configuration;
    internal partial class ESMessageManager
    {
        /// <summary>
        /// Fixed event ids that the start and stop recording handlers pass to
        /// EventTriggerWithMetadata, together with the target device XML built by
        /// BuildEventMetaData. Changing either id changes which event the command service triggers.
        /// </summary>
        private readonly Guid START_RECORDING_ID = new Guid("85867627-B287-4439-9E55-A63701E1715B");
        private readonly Guid STOP_RECORDING_ID = new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A");

        /// <summary>
        /// Collaborators injected by the constructor. Its null checks mean that no handler has to
        /// test these fields for null.
        /// </summary>
        private readonly IVisualElementManager _visualElementManager;
        private readonly IMapPlugInManager _mapPlugInManager;
        private readonly IEventProcessor _eventProcessor;
        private readonly IServerController _serverController;
        private readonly ICommandServiceProvider _commandServiceProvider;
        private readonly IDrarivelMessageHandler _drarivelMessageHandler;
        private readonly ICurrentTokenProvider _currentTokenProvider;
        /// <summary>
        /// Tokens returned by RegisterOrderedReceiver in SetupPluginConfigurationChanged and handed
        /// back in TearDownPluginConfigurationChanged. They stay null until setup has run.
        /// </summary>
        private object _configurationChangedRegistreredReceiverBefore;
        private object _configurationChangedRegistreredReceiverAfter;

        /// <summary>
        /// Used only by PluginConfigurationChangedAfter, to reload a plugin's event types. In the
        /// shown code it is assigned only in the constructor.
        /// </summary>
        private VideoOS.EventServer.Common.Domain.Config.IConfigFilterManager _configFilterManager;

        /// <summary>
        /// Only stores the dependencies and registers nothing. Any null argument throws
        /// ArgumentNullException, which names the parameter.
        /// </summary>
        internal ESMessageManager(
            IVisualElementManager visualElementManager, 
            IMapPlugInManager mapPlugInManager, 
            IEventProcessor eventProcessor,
            IServerController serverController,
            ICommandServiceProvider commandServiceProvider,
            IDrarivelMessageHandler drarivelMessageHandler,
            ICurrentTokenProvider currentTokenProvider,
            IConfigFilterManager configFilterManager)
        {
            _visualElementManager = visualElementManager ?? throw new ArgumentNullException(nameof(visualElementManager));
            _mapPlugInManager = mapPlugInManager ?? throw new ArgumentNullException(nameof(mapPlugInManager));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _commandServiceProvider = commandServiceProvider ?? throw new ArgumentNullException(nameof(commandServiceProvider));
            _drarivelMessageHandler = drarivelMessageHandler ?? throw new ArgumentNullException(nameof(drarivelMessageHandler));
            _currentTokenProvider = currentTokenProvider ?? throw new ArgumentNullException(nameof(currentTokenProvider));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
        }

        /// <summary>
        /// Subscribes the handlers below to the EnvironmentManager, keyed by message id. Until this
        /// runs, none of these messages reach this class. Trigger, PTZ, lens, address, map, driver
        /// and output receivers are registered without a receiver hint. The recording, event and
        /// retired-message receivers use OnlyOnAnyTopic.
        /// </summary>
        public void Initialize()
        {
            EnvironmentManager.Instance.RegisterReceiver(TriggerHandler, new MessageIdFilter(VideoOS.Platform.Messaging.MessageId.Control.TriggerCommand));
            EnvironmentManager.Instance.RegisterReceiver(StartRecordingHandler, new MessageIdFilter(VideoOS.Platform.Messaging.MessageId.Control.StartRecordingCommand), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);
            EnvironmentManager.Instance.RegisterReceiver(StopRecordingHandler, new MessageIdFilter(VideoOS.Platform.Messaging.MessageId.Control.StopRecordingCommand), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);
            EnvironmentManager.Instance.RegisterReceiver(NewEventHandler, new MessageIdFilter("Server.NewEventCommand"), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);
            EnvironmentManager.Instance.RegisterReceiver(NewEventsHandler, new MessageIdFilter("Server.NewEventsCommand"), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);
            // The three retired message ids still get a receiver. A sender using one of them
            // produces an error log entry naming the replacement and a telemetry record flagged
            // true. Nothing else is done, and the receiver returns null.
            EnvironmentManager.Instance.RegisterReceiver((x, y, z) =>
            {
                EnvironmentManager.Instance.Log(true, nameof(ESMessageManager), $"Server.NewEventAsAlarmHandlerCommand message no longer supported by Event Server. Use Server.NewAlarmCommand instead.");
                new TrackEventData("Server.NewEventAsAlarmHandlerCommand", true, null).Send();
                return null;
            }, new MessageIdFilter("Server.NewEventAsAlarmHandlerCommand"), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);

            EnvironmentManager.Instance.RegisterReceiver((x, y, z) =>
            {
                EnvironmentManager.Instance.Log(true, nameof(ESMessageManager), $"Server.NewAlertAsAlarmHandlerCommand message no longer supported by Event Server. Use Server.NewEventCommand instead.");
                new TrackEventData("Server.NewAlertAsAlarmHandlerCommand", true, null).Send();
                return null;
            }, new MessageIdFilter("Server.NewAlertAsAlarmHandlerCommand"), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);

            EnvironmentManager.Instance.RegisterReceiver((x, y, z) =>
            {
                EnvironmentManager.Instance.Log(true, nameof(ESMessageManager), $"Server.NewAlarmAsEventCommand message no longer supported by Event Server.  Use Server.NewEventCommand instead.");
                new TrackEventData("Server.NewAlarmAsEventCommand", true, null).Send();
                return null;
            }, new MessageIdFilter("Server.NewAlarmAsEventCommand"), EnvironmentManager.MessageReceiverHint.OnlyOnAnyTopic);

            EnvironmentManager.Instance.RegisterReceiver(PTZMoveCommandHandler, new MessageIdFilter("Control.PTZMoveCommand"));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveAbsoluteCommandHandler, new MessageIdFilter("Control.PTZMoveAbsoluteCommand"));
            EnvironmentManager.Instance.RegisterReceiver(PTZGetAbsoluteRequestHandler, new MessageIdFilter("Control.PTZGetAbsoluteRequest"));
            EnvironmentManager.Instance.RegisterReceiver(PTZAUXCommandHandler, new MessageIdFilter("Control.PTZAUXCommand"));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveStartCommandHandler, new MessageIdFilter("Control.PTZMoveStartCommand"));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveStopCommandHandler, new MessageIdFilter("Control.PTZMoveStopCommand"));
            EnvironmentManager.Instance.RegisterReceiver(PTZCenterCommandHandler, new MessageIdFilter("Control.PTZCenterCommand"));
            EnvironmentManager.Instance.RegisterReceiver(LensCommandHandler, new MessageIdFilter("Control.LensCommand"));
            EnvironmentManager.Instance.RegisterReceiver(IpAdressRequestHandler, new MessageIdFilter("Server.GetIPAddresRequest"));
            EnvironmentManager.Instance.RegisterReceiver(GetMapRequestReceiver, new MessageIdFilter("Server.GetMapRequest"));
            EnvironmentManager.Instance.RegisterReceiver(DriverCommandHandler, new MessageIdFilter("Control.DriverCommand"));
            EnvironmentManager.Instance.RegisterReceiver(OutputActivateHandler, new MessageIdFilter("Control.OutputActivate"));
            EnvironmentManager.Instance.RegisterReceiver(OutputDeactivateHandler, new MessageIdFilter("Control.OutputDeactivate"));
        }

        /// <summary>
        /// Registers both halves of the configuration-changed handling on the same indication
        /// through the DRARIVEL message handler. PluginConfigurationChangedBefore gets order value
        /// 0 and PluginConfigurationChangedAfter gets order value 1000. The returned tokens are
        /// kept for teardown.
        /// </summary>
        public void SetupPluginConfigurationChanged()
        {
            _configurationChangedRegistreredReceiverBefore = _drarivelMessageHandler.RegisterOrderedReceiver(PluginConfigurationChangedBefore, "Server.ConfigurationChangedIndication", 0);
            _configurationChangedRegistreredReceiverAfter = _drarivelMessageHandler.RegisterOrderedReceiver(PluginConfigurationChangedAfter, "Server.ConfigurationChangedIndication", 1000);
        }

        /// <summary>
        /// Unregisters the two ordered receivers using the tokens saved by
        /// SetupPluginConfigurationChanged, so it belongs after that setup.
        /// </summary>
        public void TearDownPluginConfigurationChanged()
        {
            _drarivelMessageHandler.UnRegisterOrderedReceiver(_configurationChangedRegistreredReceiverBefore);
            _drarivelMessageHandler.UnRegisterOrderedReceiver(_configurationChangedRegistreredReceiverAfter);
        }

        /// <summary>
        /// Chooses an action from dest.Kind. A preset is activated, a matrix monitor is told to
        /// show a camera, an output or trigger event is fired with related object ids, and an
        /// access control command is executed. A null dest or any other kind does nothing. Every
        /// exception goes to ExceptionHandler, and the result is always null.
        /// </summary>
        private object TriggerHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                if (dest != null)
                {
                    if (dest.Kind == Kind.Preset)
                    {
                        // The image server client is looked up by the destination's server id. If
                        // no client is found, the preset is skipped without a log entry.
                        var imageServerCommunication = _serverController.GetImageServerClient(dest.ServerId.Id);
                        if (imageServerCommunication != null)
                        {
                            // The configuration item is read only to put its name in the log. A
                            // missing item logs an empty name.
                            Item presetItem = Configuration.Instance.GetItem(dest);
                            EnvironmentManager.Instance.Log(false, "DRARIVEL:Active Preset", presetItem != null ? presetItem.Name : "");
                            // Activation passes the preset's parent id and the preset's object id
                            // as a string.
                            imageServerCommunication.ActivatePTZEvent(dest.ParentId, dest.ObjectIdString);
                        }
                    }

                    else if (dest.Kind == Kind.Matrix)
                    {
                        // The camera shown on the matrix monitor comes from message.RelatedFQID.
                        // Without it, the handler only logs an error.
                        if (message.RelatedFQID != null)
                        {
                            CommandService commandService = _commandServiceProvider.GetCommandService(dest.ServerId);
                            if (commandService != null)
                            {
                                // The finally block returns the command service to the provider
                                // even if MatrixMonitorActivateCamera throws.
                                try
                                {
                                    commandService.MatrixMonitorActivateCamera(dest.ObjectId, message.RelatedFQID.ObjectId);
                                }
                                finally
                                {
                                    _commandServiceProvider.ReleaseCommandService(dest.ServerId, commandService);
                                }
                            }
                        }
                        else
                        {
                            EnvironmentManager.Instance.Log(true, "SendMessage(TriggerMessage)", "  Kind.Matrix: Related FQID does not contain a CameraId (is null)");
                        }
                    }

                    else if (dest.Kind == Kind.Output)
                    {
                        var imageServerCommunication = _serverController.GetImageServerClient(dest.ServerId.Id);
                        if (imageServerCommunication != null)
                        {
                            Item outputItem = Configuration.Instance.GetItem(dest);
                            EnvironmentManager.Instance.Log(false, "DRARIVEL:Active Output", outputItem != null ? outputItem.Name : "");

                            // The related object id is taken from message.RelatedFQID first, then
                            // from source. If neither is present, it stays Guid.Empty.
                            Guid objectId = Guid.Empty;
                            if (message.RelatedFQID != null)
                            {
                                objectId = message.RelatedFQID.ObjectId;
                            }
                            else if (source != null)
                            {
                                objectId = source.ObjectId;
                            }
                            imageServerCommunication.ActivateEvent(dest.ObjectId, objectId);
                        }
                    }

                    else if (dest.Kind == Kind.TriggerEvent)
                    {
                        var imageServerCommunication = _serverController.GetImageServerClient(dest.ServerId.Id);
                        if (imageServerCommunication != null)
                        {
                            Item eventTriggerItem = Configuration.Instance.GetItem(dest);
                            EnvironmentManager.Instance.Log(false, "DRARIVEL:Active Event", eventTriggerItem != null ? eventTriggerItem.Name : "");
                            Guid objectId = Guid.Empty;
                            if (message.RelatedFQID != null)
                            {
                                objectId = message.RelatedFQID.ObjectId;
                            }
                            else if (source != null)
                            {
                                objectId = source.ObjectId;
                            }
                            // When Data is a List of FQID, the list sent holds the related id
                            // first (if it is non-empty), then each listed id that is not a
                            // preset, not empty and not equal to that first id. For example,
                            // related A with Data [A, P (a preset), C] sends [A, C].
                            if (message.Data is List<FQID>)
                            {
                                List<Guid> objectIds = new List<Guid>();
                                if (objectId != Guid.Empty) objectIds.Add(objectId);
                                foreach (var fqid in (message.Data as List<FQID>))
                                {
                                    if (fqid.Kind == Kind.Preset) continue;
                                    if (fqid.ObjectId != Guid.Empty && fqid.ObjectId != objectId) objectIds.Add(fqid.ObjectId);
                                }
                                imageServerCommunication.ActivateEvent(dest.ObjectId, objectIds);
                            }
                            else
                            {
                                imageServerCommunication.ActivateEvent(dest.ObjectId, objectId);
                            }
                        }
                    }

                    else if (dest.Kind == AccessControlKind.AccessControlUnitKind ||
                             dest.Kind == AccessControlKind.AccessControlServerKind)
                    {
                        // For access control units and servers, Data holds the id of the command
                        // type to execute. A null Data does nothing.
                        if (message.Data != null)
                        {
                            var accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(dest.ServerId.Id);
                            if (accessControlSystem != null)
                            {
                                // Only elements that are AccessControlOperationableInstance can
                                // run commands. Any other element makes the as-cast yield null and
                                // is skipped.
                                var element = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(dest.ObjectId) as AccessControlOperationableInstance;
                                if (element != null)
                                {
                                    foreach (var ct in ((AccessControlOperationableType)element.AccessControlType).AccessControlCommandTypes)
                                    {
                                        // The ids are compared as text, so Data may be the id
                                        // object itself or a string with the same text. Every
                                        // command type that matches is executed.
                                        if (ct.Id.ToString() == message.Data.ToString())
                                        {
                                            // The command runs on behalf of the current Windows
                                            // user, plus the access control system's internal
                                            // admin user when one is returned for the destination
                                            // server.
                                            var allUsers = new List<VideoOS.Common.UserAuthentication.IUser>(new[] { WindowsUserFactory.Current });
                                            var internalAdmin = AccessControlManager.Instance.GetInternalAdminUserId(dest.ServerId.Id);
                                            if (internalAdmin != null)
                                            {
                                                allUsers.Add(internalAdmin);
                                            }

                                            AccessControlManager.Instance.ExecuteCommand(allUsers.ToArray(), accessControlSystem.GetAccessControlSystemManager().Id, element.Id, ct.Id);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("MessageTrigger", e);
            }
            return null;
        }

        /// <summary>
        /// Activates an output only when dest is of kind Output and an image server client exists
        /// for its server. The telemetry record is sent whether or not anything was activated or an
        /// exception was caught.
        /// </summary>
        private object OutputActivateHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                if (dest != null)
                {
                    if (dest.Kind == Kind.Output)
                    {
                        var imageServerCommunication = _serverController.GetImageServerClient(dest.ServerId.Id);
                        if (imageServerCommunication != null)
                        {
                            EnvironmentManager.Instance.Log(false, "DRARIVEL:Activate Output", dest.ObjectId.ToString());
                            imageServerCommunication.ActivateOutput(dest.ObjectId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("OutputActivate", e);
            }
            new TrackEventData("Control.OutputActivate").Send();
            return null;
        }

        /// <summary>
        /// Mirror of OutputActivateHandler that calls DeactivateOutput. It follows the same kind
        /// check, client lookup, exception logging and unconditional telemetry.
        /// </summary>
        private object OutputDeactivateHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                if (dest != null)
                {
                    if (dest.Kind == Kind.Output)
                    {
                        var imageServerCommunication = _serverController.GetImageServerClient(dest.ServerId.Id);
                        if (imageServerCommunication != null)
                        {
                            EnvironmentManager.Instance.Log(false, "DRARIVEL:Deactivate Output", dest.ObjectId.ToString());
                            imageServerCommunication.DeactivateOutput(dest.ObjectId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("OutputDeactivate", e);
            }
            new TrackEventData("Control.OutputDeactivate").Send();
            return null;
        }

        /// <summary>
        /// Triggers START_RECORDING_ID on the command service of dest's server. The only event
        /// argument is TargetDevices, which holds the XML naming dest. A null dest or a failed
        /// trigger ends in the catch and is logged. Telemetry is sent either way.
        /// </summary>
        private object StartRecordingHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                var eventArgs = new VideoOS.Shared.ServerAPI.KeyValue[1];
                eventArgs[0] = new VideoOS.Shared.ServerAPI.KeyValue();
                eventArgs[0].Key = "TargetDevices";
                // For one camera with object id G, the value is
                // <targetDevices><deviceIds><deviceId>G</deviceId></deviceIds><deviceGroupIds
                // /></targetDevices>, because no group ids are passed.
                eventArgs[0].Value = this.BuildEventMetaData(new FQID[] {dest}, null);

                // A null command service skips the trigger without a log entry.
                CommandService commandService = _commandServiceProvider.GetCommandService(dest.ServerId);
                if (commandService != null)
                {
                    commandService.EventTriggerWithMetadata(this.START_RECORDING_ID, eventArgs);
                    _commandServiceProvider.ReleaseCommandService(dest.ServerId, commandService);
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("StartRecording Message", e);
            }
            new TrackEventData(VideoOS.Platform.Messaging.MessageId.Control.StartRecordingCommand).Send();
            return null;
        }

        /// <summary>
        /// Same flow as StartRecordingHandler, with STOP_RECORDING_ID as the event id and its own
        /// exception tag and telemetry id.
        /// </summary>
        private object StopRecordingHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                var eventArgs = new VideoOS.Shared.ServerAPI.KeyValue[1];
                eventArgs[0] = new VideoOS.Shared.ServerAPI.KeyValue();
                eventArgs[0].Key = "TargetDevices";
                eventArgs[0].Value = this.BuildEventMetaData(new FQID[] {dest}, null);

                CommandService commandService = _commandServiceProvider.GetCommandService(dest.ServerId);
                if (commandService != null)
                {
                    commandService.EventTriggerWithMetadata(this.STOP_RECORDING_ID, eventArgs);
                    _commandServiceProvider.ReleaseCommandService(dest.ServerId, commandService);
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("StopRecording Message", e);

            }
            new TrackEventData(VideoOS.Platform.Messaging.MessageId.Control.StopRecordingCommand).Send();
            return null;
        }


        /// <summary>
        /// Data must be a BaseEvent. Anything else is ignored without logging, but the telemetry
        /// record is still sent.
        /// </summary>
        private object NewEventHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                var baseEvent = message.Data as BaseEvent;
                if (baseEvent != null)
                {
                    _eventProcessor.ProcessBaseEvent(baseEvent, true);
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("NewEventHandler", e);
            }
            new TrackEventData("Server.NewEventCommand").Send();
            return null;
        }

        /// <summary>
        /// Data must be an IEnumerable of BaseEvent. Otherwise the as-cast yields null, ToList
        /// throws ArgumentNullException, and the catch logs it. This handler sends no telemetry
        /// record.
        /// </summary>
        private object NewEventsHandler(Message message, FQID destination, FQID sender)
        {
            try
            {
                _eventProcessor.ProcessBaseEvents(
                    (message.Data as IEnumerable<BaseEvent>).ToList(), true);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("NewEventsHandler", e);
            }
            return null;
        }

        /// <summary>
        /// Finds the plugin definition for the kind of message.RelatedFQID. When one is found, the
        /// handler refreshes that plugin's configuration in the event server's configuration.
        /// SecurityAccess is flushed in both cases. A null RelatedFQID throws before the flush, and
        /// the catch only logs it.
        /// </summary>
        private object PluginConfigurationChangedBefore(Message message, FQID dest, FQID source)
        {
            try
            {
                var pluginDefinition = VideoOS.Platform.Util.PluginManager.GetPluginDefinitionFromKind(message.RelatedFQID.Kind);

                //Always Flush the configuration cache
                if (pluginDefinition != null)
                {
                    ((EsConfiguration)Configuration.Instance).RefreshConfiguration(pluginDefinition.Id);
                }
                SecurityAccess.Flush();
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, nameof(PluginConfigurationChangedBefore), e.Message, e);
            }
            return null;
        }

        /// <summary>
        /// Reloads the event filter types of the plugin named by the related kind and asks its map
        /// plugin type to check for updates. On a management server it also touches every plugin
        /// item under the definition's item nodes. Failures are logged and null is returned.
        /// </summary>
        private object PluginConfigurationChangedAfter(Message message, FQID dest, FQID source)
        {
            try
            {
                // check if standalone or corporate server
                ConfigHost configHost = null;
                // An empty default host guid leaves configHost null, which the later test treats
                // as not being a management server.
                Guid serverId = ServerConfigManager.Instance.DefaultHostGuid;
                if (serverId != Guid.Empty)
                {
                    configHost = ServerConfigManager.Instance.GetConfigHost(serverId);
                }

                // Refresh any cache, in this case: Event filter manager
                // We assume that any plugin defined event types might have changed too, anyway, if this processing does not
                // take place, we will be unable to store any events for new event types on a standalone system
                PluginDefinition pluginDefinition =
                    VideoOS.Platform.Util.PluginManager.GetPluginDefinitionFromKind(
                    message.RelatedFQID.Kind);
                // The update needs both a plugin definition for the kind and a map plugin handler
                // for it. If either lookup returns null, the handler does nothing beyond the
                // config host lookup.
                if (pluginDefinition != null)
                {
                    var pluginType = _mapPlugInManager.FindCorrectTypeEventHandler(message.RelatedFQID.Kind);
                    if (pluginType != null)
                    {
                        ESPlugInType esPlugInType = pluginType.MapPluginType as ESPlugInType;

                        // check for updates of configuration
                        esPlugInType.CheckForUpdates();

                        // Update event filter types
                        _configFilterManager.ReloadPluginEventTypes(pluginDefinition.Id, esPlugInType.TypeId);

                        // Only update plugin config on Management Server, Database is updated by the access control configuration service
                        // Check if standalone or management server
                        if (configHost != null && configHost.Type == ConfigHost.ServerType.ManagementServer)
                        {
                            // Touch events be recreated from client when configuration is received (Management Application)
                            if (pluginDefinition.ItemNodes != null)
                            {
                                // Each top-level item node starts a recursive walk in
                                // TouchAllPluginItems.
                                foreach (ItemNode itemNode in pluginDefinition.ItemNodes)
                                {
                                    TouchAllPluginItems(itemNode);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, nameof(PluginConfigurationChangedAfter), e.Message, e);
            }
            return null;
        }
        /// <summary>
        /// Answers a Server.GetMapRequest with the map element asked for, read as the current
        /// Windows user (the service), as the access control command above runs; the message
        /// communication has checked the asking user's authorization before handing the request on.
        /// </summary>
        private object GetMapRequestReceiver(Message message, FQID dest, FQID source)
        {
            // A request whose Data is not MapRequestData gets null as its answer.
            if (!(message.Data is MapRequestData request))
                return null;
            // This receiver has no try/catch, so an exception from GetElement, or from reading its
            // result, reaches the messaging layer instead of being logged here.
            var map = _visualElementManager.GetElement(new[] { WindowsUserFactory.Current }, request.MapId, request.VisualOwnerId);
            return new MapResponseData { Name = map.Name, DisplayXml = map.DisplayXML };
        }

        /// <summary>
        /// Builds a URL for the related item from its SchemeAddress, IPAddress and PortAddress
        /// properties, with HTTP as the default scheme. If there is no address, servers whose type
        /// starts with XPCO fall back to IpAddressLookup. Otherwise, and on any exception, the
        /// result is String.Empty.
        /// </summary>
        private object IpAdressRequestHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                if (message.RelatedFQID != null)
                {
                    var item = Configuration.Instance.GetItem(message.RelatedFQID);
                    if (item != null)
                    {
                        var scheme = Uri.UriSchemeHttp;
                        string address = null;
                        string port = null;
                        if (item.Properties.TryGetValue("SchemeAddress", out var schemeAddress))
                        {
                            scheme = schemeAddress;
                        }
                        if (item.Properties.TryGetValue("IPAddress", out var ipAddress))
                        {
                            address = ipAddress;
                        }
                        if (item.Properties.TryGetValue("PortAddress", out var portAddress))
                        {
                            port = portAddress;
                        }

                        if (address != null)
                        {
                            Uri r;
                            if (port != null)
                            {
                                // Only when a port property exists is the address first tried as
                                // an absolute URI. If it parses, it is returned in Uri's
                                // normalized text and the scheme and port properties are ignored.
                                if (Uri.TryCreate(address, UriKind.Absolute, out r))
                                {
                                    return r.ToString();
                                }
                                // A port that is not an integer falls back to a builder without a
                                // port, which uses the scheme's default port.
                                if (int.TryParse(port, out var portNumber))
                                {
                                    r = new UriBuilder(scheme, address, portNumber).Uri;
                                }
                                else
                                {
                                    r = new UriBuilder(scheme, address).Uri;
                                }
                            }
                            else
                            {
                                r = new UriBuilder(scheme, address).Uri;
                            }
                            return r.ToString();
                        }
                        // ServerType is compared by prefix, ignoring case, and the lookup uses the
                        // item's object id.
                        if (item.FQID.ServerId.ServerType.StartsWith("XPCO", StringComparison.OrdinalIgnoreCase))
                        {
                            return IpAddressLookup.GetCorporateIpAddress(item.FQID.ObjectId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, nameof(IpAdressRequestHandler), e.Message, e);
            }
            return String.Empty;
        }

        /// <summary>
        /// Starts a continuous PTZ move on dest using the recorder command service and the current
        /// login token for dest's server. Two payload types are accepted, and the GetType check
        /// requires the exact type, so subclasses match neither branch. Any other Data is ignored,
        /// but telemetry is still sent.
        /// </summary>
        private object PTZMoveStartCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data != null && message.Data.GetType() == typeof(PTZMoveStartCommandData))
            {
                var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
                string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);
                if (commandService != null && token != null)
                {
                    var ptzCommand = (PTZMoveStartCommandData)message.Data;

                    // The first payload type is reduced to a direction of -1, 0 or 1 per axis,
                    // with speed set to abs(axis × Speed). Example: Pan -0.5, Tilt 0 and Speed 0.8
                    // give Pan -1 with PanSpeed 0.4, and Tilt 0 with TiltSpeed 0.
                    PTZArgs ptzArgs = new PTZArgs();
                    ptzArgs.Pan = 0.0;
                    if (ptzCommand.Pan < 0)
                        ptzArgs.Pan = -1.0;
                    else if (ptzCommand.Pan > 0)
                        ptzArgs.Pan = 1.0;
                    ptzArgs.PanSpeed = Math.Abs(ptzCommand.Pan * ptzCommand.Speed);
                    ptzArgs.Tilt = 0.0;
                    if (ptzCommand.Tilt < 0)
                        ptzArgs.Tilt = -1.0;
                    else if (ptzCommand.Tilt > 0)
                        ptzArgs.Tilt = 1.0;
                    ptzArgs.TiltSpeed = Math.Abs(ptzCommand.Tilt * ptzCommand.Speed);
                    ptzArgs.Zoom = 0.0;
                    if (ptzCommand.Zoom < 0)
                        ptzArgs.Zoom = -1.0;
                    else if (ptzCommand.Zoom > 0)
                        ptzArgs.Zoom = 1.0;
                    ptzArgs.ZoomSpeed = Math.Abs(ptzCommand.Zoom * ptzCommand.Speed);

                    commandService.PTZMoveStart(token,dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                }
                else
                {
                    // This throw has no catch in the handler, so it reaches the messaging layer
                    // and the telemetry line is not reached.
                    throw new InvalidParameterDRARIVELException("No recording server or no login token found for deviceID=" + dest.ToString());
                }
            }
            //New PTZMove with higher precision speed values.
            else if (message.Data != null && message.Data.GetType() == typeof(PTZMoveStartCommandData2))
            {
                // The second payload type copies direction and speed per axis unchanged. Here a
                // missing service or token skips the move without throwing.
                var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
                string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);
                if (commandService != null && token != null)
                {
                    var ptzCommand = (PTZMoveStartCommandData2)message.Data;

                    PTZArgs ptzArgs = new PTZArgs();
                    ptzArgs.Pan = ptzCommand.Pan;
                    ptzArgs.PanSpeed = ptzCommand.PanSpeed;
                    ptzArgs.Tilt = ptzCommand.Tilt;
                    ptzArgs.TiltSpeed = ptzCommand.TiltSpeed;
                    ptzArgs.Zoom = ptzCommand.Zoom;
                    ptzArgs.ZoomSpeed = ptzCommand.ZoomSpeed;

                    commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                }
            }
            new TrackEventData("Control.PTZMoveStartCommand").Send(true);
            return null;
        }

        /// <summary>
        /// Stops PTZ movement on dest whatever Data holds. A missing service or token is skipped
        /// without logging.
        /// </summary>
        private object PTZMoveStopCommandHandler(Message message, FQID dest, FQID source)
        {
            var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
            string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);

            if (commandService != null && token != null)
            {
                commandService.PTZMoveStop(token, dest.ObjectId);
            }
            new TrackEventData("Control.PTZMoveStopCommand").Send();
            return null;
        }

        /// <summary>
        /// Passes the reference frame size, the center point and the zoom from PTZCenterCommandData
        /// straight to PTZCenter. A missing service or token is skipped without logging.
        /// </summary>
        private object PTZCenterCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data != null && message.Data.GetType() == typeof(PTZCenterCommandData))
            {
                var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
                string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);

                if (commandService != null && token != null)
                {
                    var ptzCommand = (PTZCenterCommandData)message.Data;
                    commandService.PTZCenter(token, dest.ObjectId, ptzCommand.RefWidth, ptzCommand.RefHeight, ptzCommand.CenterX, ptzCommand.CenterY, ptzCommand.Zoom);
                }
            }
            new TrackEventData("Control.PTZCenterCommand").Send();
            return null;
        }

        /// <summary>
        /// Moves to an absolute pan, tilt and zoom, using the single Speed value for all three
        /// axes. A missing service or token throws to the messaging layer, so telemetry is then
        /// skipped.
        /// </summary>
        private object PTZMoveAbsoluteCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data != null && message.Data.GetType() == typeof(PTZMoveAbsoluteCommandData))
            {
                var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
                string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);

                if (commandService != null && token != null)
                {
                    var ptzCommand = (PTZMoveAbsoluteCommandData)message.Data;

                    PTZArgs ptzArgs = new PTZArgs();
                    ptzArgs.Pan = ptzCommand.Pan;
                    ptzArgs.Tilt = ptzCommand.Tilt;
                    ptzArgs.Zoom = ptzCommand.Zoom;
                    ptzArgs.PanSpeed = ptzCommand.Speed;
                    ptzArgs.TiltSpeed = ptzCommand.Speed;
                    ptzArgs.ZoomSpeed = ptzCommand.Speed;

                    commandService.PTZMoveAbsolute(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                }
                else
                {
                    throw new InvalidParameterDRARIVELException("No recording server or no login token found for deviceID=" + dest.ToString());
                }
            }
            new TrackEventData("Control.PTZMoveAbsoluteCommand").Send(true);

            return null;
        }

        /// <summary>
        /// Reads the current absolute position and answers with a PTZGetAbsoluteRequestData holding
        /// pan, tilt and zoom converted from the service result. A missing service or token throws.
        /// The telemetry line runs only when the service returns a null position, and that case
        /// returns null.
        /// </summary>
        private object PTZGetAbsoluteRequestHandler(Message message, FQID dest, FQID source)
        {
            var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
            string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);

            if (commandService != null && token != null)
            {

                var ptzResult = commandService.PTZGetAbsolutePosition(token, dest.ObjectId);

                if (ptzResult != null)
                {
                    var commandServiceResponse = CommandService.ConvertPTZArgsFromService(ptzResult);
                                      
                    var ptzCommand = new PTZGetAbsoluteRequestData {
                        Pan = commandServiceResponse.Pan,
                        Tilt = commandServiceResponse.Tilt,
                        Zoom = commandServiceResponse.Zoom
                    };
                    return ptzCommand;
                }
            }
            else
            {
                throw new InvalidParameterDRARIVELException("No recording server or no login token found for deviceID=" + dest.ToString());
            }
            new TrackEventData("Control.PTZGetAbsoluteRequest").Send();
            return null;
        }

        /// <summary>
        /// Sends a driver command named from the AUX number and state. For example, AuxNumber 3
        /// with On true gives "PTZ_AUX_3_ON". Invariant culture keeps the number's text the same on
        /// every system locale. The argument block is fixed to auto focus with zero movement, and
        /// the command is sent asynchronously with no sync object.
        /// </summary>
        private object PTZAUXCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data != null && message.Data.GetType() == typeof(PTZAUXCommandData))
            {
                var auxCommandData = (PTZAUXCommandData) message.Data;
                var aux = auxCommandData.AuxNumber;
                var onOff = auxCommandData.On ? "_ON" : "_OFF";

                // Unlike the other PTZ handlers, this one uses the provider's parameterless
                // GetCommandService and no login token.
                var commandService = _commandServiceProvider.GetCommandService();
                var ptzArgs = new PTZArgs();
                ptzArgs.SetMovement("focus", 0.0);
                ptzArgs.SetSpeed("focus", 0.0);
                ptzArgs.SetAuto("focus", true);
                commandService.AsyncPTZSendDriverCommand(dest.ObjectId, ptzArgs.ToCommandServiceArgs(), "PTZ_AUX_" + aux.ToString(CultureInfo.InvariantCulture) + onOff, null /*syncObject */);
            }
            new TrackEventData("Control.PTZAUXCommand").Send();
            return null;
        }

        /// <summary>
        /// Maps a lens command string to PTZ arguments. Brightness, gain, iris and shutter use
        /// PTZMoveRelative with movement -1, 0 or 1 at speed 1, and focus commands use PTZMoveStart
        /// with an auto flag. Data that is not a string is ignored.
        /// </summary>
        private object LensCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data is string)
            {
                var command = (string)message.Data;
                var commandService = _commandServiceProvider.GetRecorderCommandService(dest);
                string token = _currentTokenProvider.GetCurrentToken(dest.ServerId);
                var ptzArgs = new PTZArgs();

                if (commandService != null && token != null)
                {
                    switch (command)
                    {
                        case "BrightnessDown":
                            ptzArgs.SetMovement("brightness", -1.0);
                            ptzArgs.SetSpeed("brightness", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "BrightnessReset":
                            ptzArgs.SetMovement("brightness", 0.0);
                            ptzArgs.SetSpeed("brightness", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "BrightnessUp":
                            ptzArgs.SetMovement("brightness", 1.0);
                            ptzArgs.SetSpeed("brightness", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        // FocusAuto clears movement and speed and turns auto on, while FocusStop
                        // clears them with auto off. FocusDown and FocusDownStart send the same
                        // arguments with movement +1, and FocusUp and FocusUpStart send movement
                        // -1.
                        case "FocusAuto":
                            ptzArgs.SetMovement("focus", 0.0);
                            ptzArgs.SetSpeed("focus", 0.0);
                            ptzArgs.SetAuto("focus", true);

                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "FocusDown":
                            ptzArgs.SetMovement("focus", 1.0);
                            ptzArgs.SetSpeed("focus", 1);
                            ptzArgs.SetAuto("focus", false);
                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "FocusDownStart":
                            ptzArgs.SetMovement("focus", 1.0);
                            ptzArgs.SetSpeed("focus", 1);
                            ptzArgs.SetAuto("focus", false);
                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "FocusStop":
                            ptzArgs.SetMovement("focus", 0.0);
                            ptzArgs.SetSpeed("focus", 0.0);
                            ptzArgs.SetAuto("focus", false);
                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "FocusUp":
                            ptzArgs.SetMovement("focus", -1.0);
                            ptzArgs.SetSpeed("focus", 1);
                            ptzArgs.SetAuto("focus", false);
                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "FocusUpStart":
                            ptzArgs.SetMovement("focus", -1.0);
                            ptzArgs.SetSpeed("focus", 1);
                            ptzArgs.SetAuto("focus", false);
                            commandService.PTZMoveStart(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "GainDown":
                            ptzArgs.SetMovement("gain", -1.0);
                            ptzArgs.SetSpeed("gain", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "GainReset":
                            ptzArgs.SetMovement("gain", 0.0);
                            ptzArgs.SetSpeed("gain", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "GainUp":
                            ptzArgs.SetMovement("gain", 1.0);
                            ptzArgs.SetSpeed("gain", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "IrisDown":
                            ptzArgs.SetMovement("iris", -1.0);
                            ptzArgs.SetSpeed("iris", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "IrisReset":
                            ptzArgs.SetMovement("iris", 0.0);
                            ptzArgs.SetSpeed("iris", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "IrisUp":
                            ptzArgs.SetMovement("iris", 1.0);
                            ptzArgs.SetSpeed("iris", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "ShutterDown":
                            ptzArgs.SetMovement("shutter", -1.0);
                            ptzArgs.SetSpeed("shutter", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "ShutterReset":
                            ptzArgs.SetMovement("shutter", 0.0);
                            ptzArgs.SetSpeed("shutter", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        case "ShutterUp":
                            ptzArgs.SetMovement("shutter", 1.0);
                            ptzArgs.SetSpeed("shutter", 1);
                            commandService.PTZMoveRelative(token, dest.ObjectId, CommandService.ConvertPTZArgsToService(ptzArgs));
                            break;
                        // An unknown command string throws to the messaging layer before the
                        // telemetry line, as does a missing service or token below.
                        default:
                            throw new InvalidParameterDRARIVELException("Invalid PTZ move relative operation: " + command);
                    }
                }
                else
                {
                    throw new InvalidParameterDRARIVELException("No recording server or no login token found for deviceID=" + dest.ToString());
                }
            }

            // The telemetry record carries the command text, or null when Data was not a string.
            new TrackEventData("Control.LensCommand", false, (message.Data is string ? ((string)message.Data) : null)).Send();

            return null;
        }

        /// <summary>
        /// Starts an asynchronous driver command on dest and answers later by posting a
        /// Control.DriverResponse message. On success the method returns straight after sending,
        /// and the response comes from the callback. On bad arguments, a missing service or an
        /// exception, it posts a failure response at once and sends telemetry.
        /// </summary>
        private object DriverCommandHandler(Message message, FQID dest, FQID source)
        {
            var data = message.Data as DriverCommandData;
            string messageText = "Incorrect arguments";
            if (data != null && dest != null)
            {
                CommandService commandService = _commandServiceProvider.GetCommandService(dest);

                try
                {
                    if (commandService != null)
                    {
                        // Success means a non-null response that does not start with "ERROR",
                        // ignoring case. "error: timeout" or null count as failure, and "OK"
                        // counts as success. The SyncObject is copied so that receivers can match
                        // each response to its request.
                        System.Action<string, object> responseHandler = (string response, object callBackData) =>
                        {
                            DriverCommandData theCommandData = callBackData as DriverCommandData;
                            if (theCommandData != null)
                            {
                                bool Success = (response != null && !response.StartsWith("ERROR", StringComparison.InvariantCultureIgnoreCase));

                                Message responseMessage = new Message("Control.DriverResponse", new DriverResponseData() { Response = response, SyncObject = theCommandData.SyncObject, Success = Success });

                                VideoOS.Platform.EnvironmentManager.Instance.PostMessage(responseMessage);
                            }
                        };

                        // data is passed as the callback state, which is how the lambda gets the
                        // SyncObject back. The return skips the failure path and the telemetry
                        // line.
                        commandService.AsyncSendDriverCommandWithResponse(dest.ObjectId, data.Command, data.Parameter, responseHandler, data);
                        return null;
                    }
                }
                catch (Exception e)
                {
                    // The exception text becomes the failure response's ErrorText in place of
                    // "Incorrect arguments".
                    messageText = e.Message;
                }
            }
            // When data itself was null, the SyncObject is null as well.
            Message failureResponseMessage = new Message("Control.DriverResponse", new DriverResponseData() { Response = null, SyncObject = data?.SyncObject, Success = false, ErrorText = messageText });

            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(failureResponseMessage);
            
            new TrackEventData("Control.DriverCommand").Send();

            return null;
        }

        /// <summary>
        /// Data is treated as a direction name. "Home" moves the camera to its home position, and
        /// every other name becomes an asynchronous relative move at unit speed. On the tilt axis
        /// +1 is Down and -1 is Up, on the pan axis -1 is Left, and on the zoom axis +1 is In.
        /// </summary>
        private object PTZMoveCommandHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data != null)
            {
                var command = (string)message.Data;
                CommandService commandService = _commandServiceProvider.GetCommandService(dest);
                if (command == "Home")
                {
                    commandService.AsyncPTZMoveHome(dest.ObjectId, null);
                    
                }
                else
                {
                    var ptzArgs = new PTZArgs();
                    // Diagonal names set two axes at once. For example, "DownLeft" gives Tilt 1
                    // and Pan -1, both at speed 1.
                    switch (command)
                    {
                        case "Down":
                            ptzArgs.Tilt = 1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            break;
                        case "DownLeft":
                            ptzArgs.Tilt = 1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            ptzArgs.Pan = -1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "DownRight":
                            ptzArgs.Tilt = 1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            ptzArgs.Pan = 1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "Left":
                            ptzArgs.Pan = -1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "Right":
                            ptzArgs.Pan = 1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "Up":
                            ptzArgs.Tilt = -1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            break;
                        case "UpLeft":
                            ptzArgs.Tilt = -1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            ptzArgs.Pan = -1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "UpRight":
                            ptzArgs.Tilt = -1.0;
                            ptzArgs.TiltSpeed = 1.0;
                            ptzArgs.Pan = 1.0;
                            ptzArgs.PanSpeed = 1.0;
                            break;
                        case "ZoomIn":
                            ptzArgs.Zoom = 1.0;
                            ptzArgs.ZoomSpeed = 1.0;
                            break;
                        case "ZoomOut":
                            ptzArgs.Zoom = -1.0;
                            ptzArgs.ZoomSpeed = 1.0;
                            break;
                    }
                    commandService.AsyncPTZMoveRelative(dest.ObjectId, ptzArgs.ToCommandServiceArgs(), null);
                }
            }
            new TrackEventData("Control.PTZMoveCommand").Send(true);
            
            return null;
        }

        /// <summary>
        /// Writes an XML document in memory under a rootUnused wrapper, with a deviceIds list (one
        /// deviceId per camera FQID) and a deviceGroupIds list (one deviceGroupId per group FQID).
        /// It reads the document back and returns the root's inner XML, so the declaration and the
        /// wrapper are left out. A null array gives an empty list element, and any exception
        /// returns String.Empty.
        /// </summary>
        private string BuildEventMetaData(FQID[] cameraFQID, FQID[] groupFQID)
        {
            try
            {
                System.IO.MemoryStream s = new System.IO.MemoryStream();
                System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(s, System.Text.Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("rootUnused");
                writer.WriteStartElement("targetDevices");
                writer.WriteStartElement("deviceIds");
                if (cameraFQID != null)
                {
                    for (int i = 0; i < cameraFQID.Length; i++)
                    {
                        writer.WriteElementString("deviceId", cameraFQID[i].ObjectId.ToString());
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("deviceGroupIds");
                if (groupFQID != null)
                {
                    for (int i = 0; i < groupFQID.Length; i++)
                    {
                        writer.WriteElementString("deviceGroupId", groupFQID[i].ObjectId.ToString());
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // The stream must be rewound after writing, or the reader would start at its end
                // and find no document.
                s.Position = 0;

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // The text is read back through SecureXmlReaderSettings.Settings before the inner
                // XML is taken.
                doc.Load(System.Xml.XmlReader.Create(s,SecureXmlReaderSettings.Settings));
                return doc.DocumentElement.InnerXml;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("BuildEventMetadata", e);
                return String.Empty;
            }
        }

        /// <summary>
        /// Calls TouchAllItems on the map plugin handler for this node's kind, then recurses into
        /// its child nodes. A node whose kind has no handler is skipped together with its whole
        /// subtree.
        /// </summary>
        private void TouchAllPluginItems(ItemNode itemNode)
        {

            var pluginType = _mapPlugInManager.FindCorrectTypeEventHandler(itemNode.ItemKind);
            if (pluginType != null)
            {
                pluginType.TouchAllItems();

                if (itemNode.ItemNodes != null)
                {
                    foreach (ItemNode child in itemNode.ItemNodes)
                    {
                        TouchAllPluginItems(child);
                    }
                }
            }
        }
    }
}
