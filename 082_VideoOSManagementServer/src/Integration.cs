using VideoOS.Common.Integration;
using System;
using VideoOS.Utilities.Database;
using System.Collections.Generic;
using System.Configuration;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Common.Interfaces;
using System.Threading;
using System.Xml.XPath;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Linq;
using System.Collections;
using VideoOS.Platform.Settings;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Proxy.OwnDriver;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Server.Webservice.Shared;
using VideoOS.GisMapSharedData;
using VideoOS.Management.Server.Smart;
using VideoOS.Management.Server.Smart.ServiceRegistration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Responsible for all forward Core->External
    /// </summary>
    internal static class Integration
    {
        /// <summary>
        /// VideoWallChangedEventSender, disposed when the process exits
        /// </summary>
        private static VideoWallChangedEventSender _videoWallChangedEventSender;
        
        /// <summary>
        /// SystemConfigurationChangedEventSender, disposed when the process exits
        /// </summary>
        private static SystemConfigurationChangedEventSender _systemConfigurationChangedEventSender;

        /// <summary>
        /// Opt-out setting enabling View change events.
        /// It can be turned off in the application configuration
        /// by this key name 'EnableServiceChannelEvents_View'
        /// </summary>
        private static bool _enableViewEvents;

        /// <summary>
        /// Opt-out setting enabling ViewItem change events.
        /// It can be turned off in the application configuration
        /// by this key name 'EnableServiceChannelEvents_ViewItem'
        /// </summary>
        private static bool _enableViewItemEvents;

        /// <summary>
        /// Opt-out setting enabling ViewGroup change events.
        /// It can be turned off in the application configuration
        /// by this key name 'EnableServiceChannelEvents_ViewGroup'
        /// </summary>
        private static bool _enableViewGroupEvents;
        #region Contructors

        /// <summary>
        /// Static Constructor
        /// </summary>
        static Integration()
        {
            // Boolean.Parse accepts only "true" or "false", in any letter case. Any other setting
            // value throws inside this static constructor, which leaves the whole Integration type
            // unusable for the life of the process. The "true" default is what makes these events
            // opt-out rather than opt-in.
            _enableViewEvents = (Boolean.Parse(Config.Instance.GetAppSetting("EnableServiceChannelEvents_View", "true")));
            _enableViewItemEvents = (Boolean.Parse(Config.Instance.GetAppSetting("EnableServiceChannelEvents_ViewItem", "true")));
            _enableViewGroupEvents = (Boolean.Parse(Config.Instance.GetAppSetting("EnableServiceChannelEvents_ViewGroup", "true")));

            //the event senders are disposed when the process exits
            AppDomain.CurrentDomain.ProcessExit += IntegrationDestructor;
        }

        /// <summary>
        /// On destructor
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private static void IntegrationDestructor(object sender, EventArgs e)
        {
            //this is to shutdown the "send" channels that may be used for 'Push' event signals
            if (_videoWallChangedEventSender != null)
                _videoWallChangedEventSender.Dispose();
            // The field is cleared after disposal, so any later notification lazily creates a
            // fresh sender instead of using a disposed one.
            _videoWallChangedEventSender = null;
            if (_systemConfigurationChangedEventSender != null)
                _systemConfigurationChangedEventSender.Dispose();
            // The field is cleared for the same reason as the video wall sender: a later call gets
            // a new instance rather than a disposed one.
            _systemConfigurationChangedEventSender = null;
        }

        #endregion

        #region Control functionality to other actors with void outcome
        #region Integration notification

        /// <summary>
        /// Notify interested parties about change to video wall item
        /// </summary>
        /// <param name="requestContext">caller context</param>
        /// <param name="videoWallId">Critera for notification</param>
        /// <param name="action">What happened to the VideoWallItem</param>
        internal static void FireVideoWallChangedEvent(IGeminiRequestContext requestContext, string videoWallId, EventAction action)
        {
            // Every failure is caught and logged here, so a notification problem never reaches the
            // caller that made the data change.
            try
            {
                // Notify external parties for VideoWall changed
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "VideoWallChanged", videoWallId, action);
                // new Guid throws FormatException when videoWallId is not a GUID. By that point
                // the async event above has already been fired, and the exception is only logged.
                GetVideoWallChangedEventSender().Send(new Guid(videoWallId), Guid.Empty, Kind.SmartWall, action);
            }
            catch (Exception ex)
            {
                // GeminiEventId.DataChangedEventException is shared by every notifier in this
                // region, so log entries are told apart by their message, not by their id.
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties about deleted video wall.
        /// </summary>
        /// <param name="requestContext">Caller request context.</param>
        /// <param name="videoWallId">The unique identifier of videowall deleted.</param>
        /// <param name="monitors">The unique monitor id's for videowall that was deleted.</param>
        internal static void FireVideoWallDeletedEvent(IGeminiRequestContext requestContext, string videoWallId, IEnumerable<string> monitors)
        {
            try
            {
                // Notify external parties for VideoWall changed
                Event evt = new Event();
                // The async event is fired before the sender is used. A bad id or a bad monitor id
                // therefore still leaves this event raised.
                evt.FireAsyncEventNoPermissionCheck(requestContext, "VideoWallChanged", videoWallId, EventAction.Deleted);
                // Monitors are sent before the wall itself. See SendVideoWallDeletedEvent for the
                // send order and what happens on a bad id.
                SendVideoWallDeletedEvent(new Guid(videoWallId), monitors);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties preset change to video wall item
        /// </summary>
        /// <param name="requestContext">caller context</param>
        /// <param name="videoWallPresetId">Video wall preset id</param>
        /// <param name="videoWallId">video wall id</param>
        /// <param name="action">Action Occurred</param>
        internal static void FireVideoWallPresetChangedEvent(IGeminiRequestContext requestContext, string videoWallPresetId, string videoWallId, EventAction action)
        {
            try
            {
                // extraData carries the owning wall id to listeners. The same "VideoWallId" key is
                // used by the preset, monitor and monitor view notifiers.
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("VideoWallId", videoWallId);

                // Notify external parties for VideoWall preset changed
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "VideoWallPresetChanged", videoWallPresetId, action, extraData, false);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties monitor change to video wall item
        /// </summary>
        /// <param name="requestContext">caller context</param>
        /// <param name="monitorId">monitor id</param>
        /// <param name="videoWallId">video wall id</param>
        /// <param name="action">Action Occurred</param>
        internal static void FireMonitorChanged(IGeminiRequestContext requestContext, string monitorId, string videoWallId, EventAction action)
        {
            try
            {
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("VideoWallId", videoWallId);

                // Notify external parties for monitor changed
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "MonitorChanged", monitorId, action, extraData, false);
                // Both ids must parse as GUIDs here. An invalid videoWallId throws and is only
                // logged, after the async event has gone out.
                GetVideoWallChangedEventSender().Send(new Guid(monitorId), new Guid(videoWallId), Kind.SmartWallMonitor, action);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties preset change to video wall monitor item
        /// </summary>
        /// <param name="requestContext">caller context</param>
        /// <param name="monitorPresetId">Monitor preset id</param>
        /// <param name="videoWallId">Video wall id</param>
        /// <param name="action">Action Occurred</param>
        internal static void FireMonitorPresetChanged(IGeminiRequestContext requestContext, string monitorPresetId, string videoWallId, EventAction action)
        {
            try
            {
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("VideoWallId", videoWallId);

                // Notify external parties for monitor preset changed
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "MonitorPresetChanged", monitorPresetId, action, extraData, false);

            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties about view change to video wall item
        /// </summary>
        /// <param name="requestContext">caller context</param>
        /// <param name="viewId">view id</param>
        /// <param name="monitorId">monitor id</param>
        /// <param name="videoWallId">Video wall id</param>
        /// <param name="action">Action Occurred</param>
        internal static void FireMonitorViewChanged(IGeminiRequestContext requestContext, string viewId, string monitorId, string videoWallId, EventAction action)
        {
            try
            {
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("VideoWallId", videoWallId);

                // An unparsable monitor id is sent as Guid.Empty.
                Guid monitorIdGuid;
                // Unlike monitorId, viewId below is parsed with new Guid and throws on bad input.
                if (!Guid.TryParse(monitorId, out monitorIdGuid))
                { 
                    monitorIdGuid = Guid.Empty;
                }

                // Notify external parties for monitor view changed
                Event evt = new Event();
                // This call passes true as the last argument, where every other notifier in this
                // class passes false.
                evt.FireAsyncEventNoPermissionCheck(requestContext, "MonitorViewChanged", viewId, action, extraData, true);
                // Kind.View is sent with the monitor as the parent id, which is Guid.Empty when
                // monitorId did not parse.
                GetVideoWallChangedEventSender().Send(new Guid(viewId), monitorIdGuid, Kind.View, action);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties about view change
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="viewId">The unique identifier of the view being changed.</param>
        /// <param name="viewGroupId">The unique identifier of the view grou this view belong.</param>
        /// <param name="action">The action that occurred.</param>
        internal static void FireViewChanged(IGeminiRequestContext requestContext, string viewId, string viewGroupId, EventAction action)
        {
            // The flag is read once, in the static constructor, so a changed setting only takes
            // effect after a process restart. When it is off, nothing is sent and nothing is
            // logged.
            if (_enableViewEvents)
            {
                try
                {
                    Dictionary<string, string> extraData = new Dictionary<string, string>();
                    extraData.Add("ViewGroupId", viewGroupId);

                    // Notify external parties for View changed
                    Event evt = new Event();
                    evt.FireAsyncEventNoPermissionCheck(requestContext, "ViewChanged", viewId, action, extraData, false);
                }
                catch (Exception ex)
                {
                    GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Notify interested parties about view item change
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="viewItemId">The unique identifier of the view item being changed.</param>
        /// <param name="viewId">The unique identifier of the view the item belong.</param>
        /// <param name="action">The action that occurred.</param>
        internal static void FireViewItemChanged(IGeminiRequestContext requestContext, string viewItemId, string viewId, EventAction action)
        {
            // This follows the same once-per-process opt-out as view events, using its own
            // setting.
            if (_enableViewItemEvents)
            {
                try
                {
                    Dictionary<string, string> extraData = new Dictionary<string, string>();
                    extraData.Add("ViewId", viewId);

                    // Notify external parties for View item changed
                    Event evt = new Event();
                    evt.FireAsyncEventNoPermissionCheck(requestContext, "ViewItemChanged", viewItemId, action, extraData, false);
                }
                catch (Exception ex)
                {
                    GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Notify interested parties about view group change
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="viewGroupId">The unique identifier of the view group being changed.</param>
        /// <param name="parentGroupId">The unique identifier of the parent group.</param>
        /// <param name="action">The action that occurred.</param>
        internal static void FireViewGroupChanged(IGeminiRequestContext requestContext, string viewGroupId, string parentGroupId, EventAction action)
        {
            // This follows the same once-per-process opt-out as view events, using its own
            // setting.
            if (_enableViewGroupEvents)
            {
                try
                {
                    // Non-security groups are reported with an empty parent.
                    if (ServerGroup.IsNonSecurityGroup(parentGroupId))
                        parentGroupId = Guid.Empty.ToString();

                    Dictionary<string, string> extraData = new Dictionary<string, string>();
                    extraData.Add("ParentGroupId", parentGroupId);

                    // Notify external parties for View group changed
                    Event evt = new Event();
                    evt.FireAsyncEventNoPermissionCheck(requestContext, "ViewGroupChanged", viewGroupId, action, extraData, false);
                }
                catch (Exception ex)
                {
                    GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Notify interested parties Patrol Configuration Changed
        /// </summary>
        /// <param name="requestContext">request context</param>
        /// <param name="patrollingProfileId">Patrolling profile id</param>
        /// <param name="cameraId">CameraId</param>
        /// <param name="action">Action Occurred</param>
        internal static void FirePatrollingChanged(IGeminiRequestContext requestContext, string patrollingProfileId, string cameraId, EventAction action)
        {
            try
            {
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                // The camera id is passed under the key "DeviceId", not "CameraId".
                extraData.Add("DeviceId", cameraId);

                // Notify external parties for patrolling changed
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "PatrollingProfileChanged", patrollingProfileId, action, extraData, false);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties about EdgeJobUpdated.
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="action">The action that occurred.</param>
        /// <param name="taskId">The task Id</param>
        internal static void FireEdgeJobUpdatedEvent(IGeminiRequestContext requestContext, string taskId, EventAction action)
        {
            try
            {
                // The event name is kept in a local constant here. The other notifiers pass their
                // names inline.
                const string eventName = "EdgeJobUpdated";

                // Notify external parties for edge job updated
                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, eventName, taskId, action);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message, ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Notify interested parties that a configuration change occurred.
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="itemType">Type of incoming item.</param>
        /// <param name="id">Guid for incoming item.</param>
        /// <param name="parentItemType"></param>
        /// <param name="parentId"></param>
        /// <param name="action">The action that occurred.</param>
        /// <param name="objectDisplayName"></param>
        internal static void FireConfigurationChanged(IGeminiRequestContext requestContext, string itemType, string id, string parentItemType, string parentId, EventAction action, string objectDisplayName)
        {
            try
            {
                // Notify external parties for configuration changed
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                // "EntityName" carries the item type, so listeners can filter configuration
                // changes by kind.
                extraData.Add("EntityName", itemType);

                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "ConfigurationChanged", id, action, extraData, false);
                // new Guid(id) throws on a non-GUID id after the async event has already fired.
                // The catch below adds the id to the log message so the failing item can be found.
                GetSystemConfigurationChangedEventSender().Send(new Guid(id), objectDisplayName, itemType, action);
            }
            catch (Exception ex)
            {
                // The resource id is appended because ex.Message alone does not say which item
                // failed.
                GeminiApplicationCore.LogException(requestContext, ex.Message + ". Failing ResourceID: '" + id + "'", ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Same behaviour as the overload above, without the parent item arguments.
        /// </summary>
        internal static void FireConfigurationChanged(IGeminiRequestContext requestContext, string itemType, string id, EventAction action, string objectDisplayName = null)
        {
            try
            {
                // Notify external parties for configuration changed
                Dictionary<string, string> extraData = new Dictionary<string, string>();
                extraData.Add("EntityName", itemType);

                Event evt = new Event();
                evt.FireAsyncEventNoPermissionCheck(requestContext, "ConfigurationChanged", id, action, extraData, false);
                GetSystemConfigurationChangedEventSender().Send(new Guid(id), objectDisplayName, itemType, action);
            }
            catch (Exception ex)
            {
                GeminiApplicationCore.LogException(requestContext, ex.Message + ". Failing ResourceID: '" + id + "'", ex, GeminiEventId.DataChangedEventException, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        #endregion

        /// <summary>
        /// Notification server to process pending tasks
        /// </summary>
        internal static void TryNotifyServerAsync()
        {
            // Fire-and-forget. The caller returns at once, and LongRunning gives the call its own
            // thread, so blocking retries do not hold a thread-pool thread.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    serverService.CallWithRetry(client =>
                    {
                        // This fixed id string is passed where TryNotifyRecordingServerAsync
                        // passes a recording server id.
                        client.ProcessPendingTasks("909749AE-88C4-4780-A381-383D691E98FA");
                    },
                    null,
                    (ex, ac) =>
                    {
                        // The failure handler returns false instead of throwing, unlike the
                        // RecordingServer methods, which throw translated exceptions.
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Notification server to signal log server changed
        /// </summary>
        internal static void TryNotifyServerLogServerChangedAsync()
        {
            // Runs in the same fire-and-forget pattern as TryNotifyServerAsync: a new client on
            // the configured port, disposed after the call.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    serverService.CallWithRetry(client =>
                    {
                        client.LogServerChanged();
                    },
                    null,
                    (ex, ac) =>
                    {
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }


        /// <summary>
        /// Notification server about a changed position of a drarivel item
        /// </summary>
        internal static void TryNotifyServerDrarivelItemPositionChangedAsync(FQID fqid, PositioningInformation newPosition)
        {
            // fqid and newPosition are captured by the lambda and read when the task runs, not
            // when this method is called.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    serverService.CallWithRetry(client =>
                    {
                        // The item travels as the FQID's XML outer text and the position as its
                        // ToString form.
                        client.DrarivelItemPositionChanged(fqid.ToXmlNode().OuterXml, newPosition.ToString());
                    },
                    null,
                    (ex, ac) =>
                    {
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Notification server to process changed drarivel item
        /// </summary>
        /// <param name="fqid">Item being changed</param>
        /// <param name="changeType">0|1 removed|update</param>
        internal static void TryNotifyServerDrarivelItemChangedAsync(FQID fqid, int changeType)
        {
            // changeType is forwarded unchanged. The documented values are 0 for removed and 1 for
            // update.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    serverService.CallWithRetry(client =>
                    {
                        client.DrarivelItemChanged(fqid.ToXmlNode().OuterXml, changeType);
                    },
                    null,
                    (ex, ac) =>
                    {
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Notification server about a changed entity given by its REST resource type
        /// </summary>
        /// <param name="restResourceType"></param>
        /// <param name="id"></param>
        /// <param name="objectName"></param>
        /// <param name="action"></param>
        internal static void TryNotifyServerEntityChangedAsync(string restResourceType, Guid id, string objectName, EventAction action)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // The REST plural resource name is mapped to an item type before the kind
                    // lookup.
                    string itemType = new VideoOS.Platform.Proxy.RestApi.NameConvert().ResourcePluralToItemType(restResourceType);
                    // FirstOrDefault on KeyValuePair returns a default pair whose key is
                    // Guid.Empty when no kind matches. The check below relies on that.
                    KeyValuePair<Guid, string> itemToKindKV = VideoOS.Platform.ConfigurationItems.Factory.KindToItemType.FirstOrDefault(kv => kv.Value == itemType);
                    // An unknown resource type returns silently, without calling the server.
                    if (itemToKindKV.Key == Guid.Empty)
                        return;
                    Guid kind = itemToKindKV.Key;
                    // The FQID is built with a new ServerId and an empty parent, and objectName is
                    // carried in ObjectIdString.
                    FQID fqid = new FQID(new ServerId(), Guid.Empty, id, FolderType.No, kind) { ObjectIdString = objectName };
                    // The EventAction is sent as its numeric enum value.
                    int changeType = (int)action;
                    serverService.CallWithRetry(client =>
                    {
                        client.DrarivelItemChanged(fqid.ToXmlNode().OuterXml, changeType);
                    },
                    null,
                    (ex, ac) =>
                    {
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Notification recording server to process pending tasks
        /// </summary>
        /// <param name="recordingServerId">The unique identifier of recording server.</param>
        internal static void TryNotifyRecordingServerAsync(string recordingServerId)
        {
            // Runs in the same fire-and-forget pattern as TryNotifyServerAsync, with the recording
            // server id as the pending-task target.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    serverService.CallWithRetry(client =>
                    {
                        client.ProcessPendingTasks(recordingServerId);
                    },
                    null,
                    (ex, ac) =>
                    {
                        return false;
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Notification recording server to process pending tasks
        /// </summary>
        /// <param name="recordingServerId">The unique identifier of recording server.</param>
        internal static void TryNotifyRecordingServerAsync(Guid recordingServerId)
        {
            // Guid.ToString() gives the hyphenated "D" format with lowercase hex digits.
            TryNotifyRecordingServerAsync(recordingServerId.ToString());
        }

        /// <summary>
        /// Check if the recording server is on-line
        /// </summary>
        /// <param name="recordingServerId">Recording Server</param>
        internal static bool IsRecorderOnline(string recordingServerId)
        {
            // These exceptions are ignored by purpose.
            using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
            {
                // Synchronous, unlike the TryNotify methods: the caller blocks until the retries
                // finish. The failure handler returns false instead of throwing.
                return serverService.CallWithRetry(client => { return client.IsRecorderOnline(recordingServerId); },
                                                   null,
                                                   (ex, ac) => { return false; });
            }
        }

        /// <summary>
        /// Api to ask server to notify all its SecurityApi to clean IdentityCache
        /// </summary>
        internal static void TryClearIdentityCacheServerAsync()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (GeminiRequestContext context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                {
                    // The client is declared null before the try, so the finally block can run
                    // even when GetClient throws. In that case ReleaseClient receives null.
                    ServerWebServiceManager serverService = null;
                    try
                    {
                        // This client comes from ServerClientService and is handed back with
                        // ReleaseClient, not disposed by a using block as elsewhere in this class.
                        serverService = context.GetService<ServerClientService>().GetClient();
                        serverService.CallWithRetry(client => { client.RefreshIdentityCache(); }, null, (ex, ac) => { return false; } );
                    }
                    finally
                    {
                        // Release must run on every path so the client is always returned to the
                        // service that issued it.
                        context.GetService<ServerClientService>().ReleaseClient(serverService);
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Api to ask server to notify about server registration changed
        /// </summary>
        internal static void TryNotifyServerRegistrationChangedAsync()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // These exceptions are ignored by purpose.
                using (GeminiRequestContext context = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                {
                    // Same acquire-and-release pattern as TryClearIdentityCacheServerAsync.
                    // ReleaseClient can receive null if GetClient throws.
                    ServerWebServiceManager serverService = null;
                    try
                    {
                        serverService = context.GetService<ServerClientService>().GetClient();
                        serverService.CallWithRetry(client => { client.ServerRegistrationChanged(); }, null, (ex, ac) => { return false; });
                    }
                    finally
                    {
                        context.GetService<ServerClientService>().ReleaseClient(serverService);
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }


        #endregion

        #region Private methods for configuration change

        /// <summary>
        /// Send deleted videowall to external parties.
        /// </summary>
        /// <param name="videoWallId">The unique identifier of videowall deleted.</param>
        /// <param name="monitors">The unique monitor id's for videowall that was deleted.</param>
        private static void SendVideoWallDeletedEvent(Guid videoWallId, IEnumerable<string> monitors)
        {
            // A null monitors sequence skips the monitor sends, and only the wall deletion goes
            // out.
            if (monitors != null)
            {
                foreach (string monitor in monitors)
                {
                    // Each monitor is parsed with new Guid. A non-GUID entry throws and stops the
                    // remaining monitors and the wall send below.
                    GetVideoWallChangedEventSender().Send(new Guid(monitor), videoWallId, Kind.SmartWallMonitor, EventAction.Deleted);
                }
            }

            // The wall itself is sent last, after all of its monitors.
            GetVideoWallChangedEventSender().Send(videoWallId, Guid.Empty, Kind.SmartWall, EventAction.Deleted);
        }

        /// <summary>
        /// Lazy create or just get the instance
        /// </summary>
        /// <returns>for the current instance</returns>
        private static VideoWallChangedEventSender GetVideoWallChangedEventSender()
        {
            // Created on first use. The instance lives until ProcessExit disposes it.
            return _videoWallChangedEventSender ?? (_videoWallChangedEventSender = new VideoWallChangedEventSender());
        }

        /// <summary>
        /// Lazy create or just get the instance
        /// </summary>
        /// <returns>for the current instance</returns>
        internal static SystemConfigurationChangedEventSender GetSystemConfigurationChangedEventSender()
        {
            // Internal, so code outside this class can also reach the shared sender, which is
            // created on first use.
            return _systemConfigurationChangedEventSender ?? (_systemConfigurationChangedEventSender = new SystemConfigurationChangedEventSender());
        }

        #endregion

        #region Recording server operations

        /// <summary>
        /// Recording server operations through the server web service
        /// </summary>
        internal static class RecordingServer
        {
            #region Interacting with Recording Server through ServerWebService (on Management Server)

            /// <summary>
            /// Check to see if specified path is valid
            /// </summary>
            /// <param name="recordingServerId">Recording Server</param>
            /// <param name="recordingStorageId">Recording Storage Id</param>
            /// <param name="path">Path to verify</param>
            /// <param name="newPath">Is this a new path?</param>
            internal static bool VerifyRecordingStoragePath(string recordingServerId, string recordingStorageId, string path, bool newPath)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // Failures are turned into domain exceptions by TranslateExceptions and thrown
                    // to the caller, so this check can fail with an exception instead of returning
                    // a result.
                    return serverService.CallWithRetry(client => { return client.VerifyRecordingStoragePath(recordingServerId, recordingStorageId, path, newPath); },
                                                       null,
                                                       (ex, ac) => { throw TranslateExceptions(ex); } );
                }
            }

            /// <summary>
            /// Check to see if specified path is valid
            /// </summary>
            /// <param name="recordingServerId">Recording Server</param>
            /// <param name="archiveStorageId">Recording Storage Id</param>
            /// <param name="path">Path to verify</param>
            /// <param name="newPath">Is this a new path?</param>
            internal static bool VerifyArchiveStoragePath(string recordingServerId, string archiveStorageId, string path, bool newPath)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // Same exception translation as VerifyRecordingStoragePath, for archive
                    // storage.
                    return serverService.CallWithRetry(client => { return client.VerifyArchiveStoragePath(recordingServerId, archiveStorageId, path, newPath); },
                                                       null,
                                                       (ex, ac) => { throw TranslateExceptions(ex); });
                }
            }

            /// <summary>
            /// Check to see if recording and archive storage are on-line
            /// </summary>
            /// <param name="recordingServerId">Recording Server</param>
            /// <param name="deviceId">Camera id</param>
            /// <param name="recordingStorageId">Recording Storage Id</param>
            /// <param name="archiveStorageId">Archive Storage Id</param>
            internal static bool VerifyStorageAndArchiveOnline(string recordingServerId, string deviceId, string recordingStorageId, string archiveStorageId)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // Failures surface to the caller as translated exceptions, not as a false
                    // result.
                    return serverService.CallWithRetry(client => { return client.VerifyStorageAndArchiveOnline(recordingServerId, deviceId, recordingStorageId, archiveStorageId); },
                                                       null,
                                                       (ex, ac) => { throw TranslateExceptions(ex); });
                }
            }

            /// <summary>
            /// Read Drives from the recorder computer.
            /// </summary>
            /// <param name="recordingServerId">Id of recording server</param>
            /// <returns>Return array of drives</returns>
            internal static string[] ReadDrivesOnRecorder(string recordingServerId)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // The drive list is returned exactly as the server service gives it. Failures
                    // are thrown as translated exceptions.
                    return serverService.CallWithRetry(client => { return client.ReadDrivesOnRecorder(recordingServerId); },
                                                       null,
                                                       (ex, ac) => { throw TranslateExceptions(ex); });
                }
                
            }

            /// <summary>
            /// Reads directories on the recorder computer.
            /// </summary>
            /// <param name="recordingServerId">Id of the Recording Server.</param>
            /// <param name="path">Path to read</param>
            /// <returns>Array of strings with directories read.</returns>
            internal static string[] ReadDirectoriesOnRecorder(string recordingServerId, string path)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // Failures are thrown as translated exceptions, as in the other recorder
                    // operations.
                    return serverService.CallWithRetry(client => { return client.ReadDirectoriesOnRecorder(recordingServerId, path); }, null,
                                                       (ex, ac) => { throw TranslateExceptions(ex); });
                }
            }

            /// <summary>
            /// Creates directory on the recorder.
            /// </summary>
            /// <param name="recordingServerId">Id of the Recording Server</param>
            /// <param name="path">Path to create</param>
            internal static void CreateDirectoryOnRecorder(string recordingServerId, string path)
            {
                // These exceptions are not ignored by purpose.
                using (ServerWebServiceManager serverService = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // The operation returns nothing, so success is shown only by the absence of an
                    // exception.
                    serverService.CallWithRetry(client => { client.CreateDirectoryOnRecorder(recordingServerId, path); }, null,
                                                (ex, ac) => { throw TranslateExceptions(ex); });
                }
            }

            /// <summary>
            /// Helps translate from xml-fault descriptions to .net exceptions.
            /// </summary>
            /// <param name="ex"></param>
            /// <returns></returns>
            private static Exception TranslateExceptions(Exception ex)
            {
                // Types are compared exactly with GetType(), so subclasses never match. A
                // FaultException<T> for any other T matches none of these checks and falls through
                // to the final default.
                if (ex.GetType() == typeof(FaultException<RecordingServerUnavailableFault>))
                {
                    GeminiTrace.Error(TraceType.Configuration, "The recording server unavailable.");
                    GeminiTrace.TraceException(ex);
                    return new RecordingServerUnavailableException();
                }
                if (ex.GetType() == typeof(FaultException<RecordingServerCommunicationTimeoutFault>))
                {
                    GeminiTrace.Error(TraceType.Configuration, "Communication with the recording server timed out");
                    GeminiTrace.TraceException(ex);
                    return new RecordingServerTimeoutException();
                }
                if (ex.GetType() == typeof(FaultException<RecordingServerOperationFailedFault>))
                {
                    GeminiTrace.Error(TraceType.Configuration, "Operation failed on the recording server");
                    GeminiTrace.TraceException(ex);
                    return new RecordingServerOperationFailedException();
                }
                // This matches only the non-generic FaultException. Generic faults not handled
                // above reach the default at the end instead.
                if(ex.GetType() == typeof(FaultException))
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                    GeminiTrace.TraceException(ex);
                    return new RecordingServerCommunicationException();
                }
                // FaultException derives from CommunicationException, but the exact type
                // comparison keeps faults out of this branch. Only a plain CommunicationException
                // maps to the management service being unavailable.
                if (ex.GetType() == typeof(CommunicationException))
                {
                    // This typically happens when the Management Server service is down.
                    GeminiTrace.Error(TraceType.Configuration, "Unable to connect to the Management Server service.");
                    GeminiTrace.TraceException(ex);
                    return new ManagementServerServiceUnavailableException();
                }
                // Any other exception type maps to the same RecordingServerCommunicationException
                // as a plain fault.
                GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                GeminiTrace.TraceException(ex);
                return new RecordingServerCommunicationException();
            }
            #endregion
        }

        #endregion

    }
}
