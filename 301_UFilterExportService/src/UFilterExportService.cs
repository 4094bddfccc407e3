/*
 * Runs as a Windows service that logs in to a video management server and listens for messages
 * whose ids match "UFilter.*". A start message opens a JPEG live stream for its camera, and a stop
 * message tells the CameraManager to end it. The CameraManager sees every incoming frame and
 * decides whether to stop the stream, skip the frame or analyze a batch of images. An analyzed
 * batch is posted as multipart form data to an HTTP endpoint, and the JSON boxes that come back
 * become a detection event, a negative event or a throttled error event. OnStart must finish
 * initialization and login before the message filter is registered, which happens on each
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceProcess;
using Newtonsoft.Json;
using UFilterCommon;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using Environment = VideoOS.Platform.SDK.Environment;
using EnvironmentV3 = VideoOS.Platform.SDK.Export.Environment;
using EventV3 = VideoOS.Platform.Data.AnalyticsEvent;
using FQID = VideoOS.Platform.FQID;
using Settings = UFilterCommon.Settings;
using Util = UFilterCommon.Util;

namespace UFilterExportService
{
    public class UFilterExportService : ServiceBase
    {
        /// <summary>
        /// Used as both Name and Message of the sent events: the first for detections, the second
        /// when no moving object is found, the third for failures and non-OK responses.
        /// </summary>
        private const string UFilterEventName = "U-Filter";
        private const string UFilterNegativeEventName = "U-Filter negative";
        private const string UFilterErrorEventName = "U-Filter unfiltered";
        /// <summary>
        /// ARGB colors for drawn boxes; PERSON boxes get PersonColor and every other class type
        /// gets VehicleColor.
        /// </summary>
        private static readonly TColor PersonColor = new TColor { A = 255, R = 239, G = 202, B = 120 };
        private static readonly TColor VehicleColor = new TColor { A = 255, R = 85, G = 255, B = 255 };
        private readonly CameraManager _cameraManager = new CameraManager();
        /// <summary>
        /// One wrapper per camera object id, created once and reused by later start messages;
        /// StartJpegSource reads and writes it only under a lock on this dictionary.
        /// </summary>
        private readonly Dictionary<Guid, JpegLiveSourceWrapper> _jpegLiveSourceManagers = new Dictionary<Guid, JpegLiveSourceWrapper>();
        /// <summary>
        /// Kept so OnStop can unregister the filter; it is overwritten each time a new connection
        /// registers again.
        /// </summary>
        private CommunicationFilter _regObj;
        private MessageCommunication _messageCommunication;
        private readonly EventLog _eventLog;
        /// <summary>
        /// Recording server ids from the login settings; an empty set means cameras on any
        /// recording server are accepted.
        /// </summary>
        private IEnumerable<Guid> _recordingServers;

        public UFilterExportService()
        {
            InitializeComponent();

            _eventLog = new EventLog();
            // The event source is created only if it is missing, so later service starts reuse it.
            if (!EventLog.SourceExists("UFilterExportService"))
            {
                EventLog.CreateEventSource("UFilterExportService", "UFilterExportService");
            }

            _eventLog.Source = "UFilterExportService";
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // All three SDK environments are initialized before AddServer and Login use them.
                Environment.Initialize();
                VideoOS.Platform.SDK.Media.Environment.Initialize();
                EnvironmentV3.Initialize();

                Settings settings = Util.GetLoginSettings();
                _recordingServers = settings.RecordingServers;
                // A setting that is not a valid absolute URI throws here; the catch below logs the
                // error and rethrows it, so the service fails to start.
                Uri serverUri = new Uri(settings.CalbeviaUrl);
                // DEFAULT mode logs in with the service account's network credentials; any other
                // mode uses the configured user name and password with Basic authentication.
                if (settings.Mode == LoginMode.DEFAULT)
                    Environment.AddServer(false, serverUri, CredentialCache.DefaultNetworkCredentials, false);
                else
                    Environment.AddServer(false, serverUri,
                        VideoOS.Platform.Login.Util.BuildCredentialCache(serverUri, settings.UserName,
                            settings.Password, "Basic"),
                        false);

                Environment.Login(serverUri, false);

                // Message communication needs a logged-in master site, so it is started only after
                // Login.
                MessageCommunicationManager.Start(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId);
                _messageCommunication =
                    MessageCommunicationManager.Get(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId);
                // The filter is registered from this handler, so it is registered again after
                // every reconnect rather than once at start.
                _messageCommunication.ConnectionStateChangedEvent += (sender, args1) =>
                {
                    if (_messageCommunication.IsConnected)
                    {
                        _eventLog.WriteEntry("Connected to Calbevia.");
                        RegisterCommunicationFilter();
                    }
                    else
                    {
                        _eventLog.WriteEntry("Disconnected from Calbevia.");
                    }
                };
            }
            catch (Exception e)
            {
                _eventLog.WriteEntry(e.Message + "\n" + e.StackTrace, EventLogEntryType.Error);
                // Rethrown after logging so the service controller sees the start as failed.
                throw;
            }
        }

        protected override void OnStop()
        {
            // Null-conditional because OnStart may have thrown before the communication object was
            // created.
            _messageCommunication?.UnRegisterCommunicationFilter(_regObj);
            _messageCommunication?.Dispose();
            // Pending camera work is cancelled before Logout ends the session.
            _cameraManager.CancelAll();
            Environment.Logout();
        }

        //Registration of the message communication receiver

        //The communication filter is to tell our server to pass us the matching message

        private void RegisterCommunicationFilter()
        {
            // The wildcard matches both forwarding messages; any other matching id falls through
            // the switch in MessageCallback and is acknowledged without action.
            CommunicationIdFilter commFilter = new CommunicationIdFilter("UFilter.*");
            _regObj = (CommunicationFilter)_messageCommunication.RegisterCommunicationFilter(MessageCallback, commFilter);
        }


        //ClientService MessageCallback, this is called whenever there is a match on RegisterCommunicationFilter
        private object MessageCallback(Message message, FQID destination, FQID sender)
        {
            // A missing "CameraObjectId" or "Timestamp" key throws KeyNotFoundException out of the
            // callback.
            var properties = (Dictionary<string, string>) message.Data;
            var cameraItem = GetCameraItem(properties["CameraObjectId"]);
            // Messages are ignored for cameras that cannot be found even after a reload, and for
            // cameras whose parent is not a selected recording server.
            if (!IsRecordingServerSelected(cameraItem))
            {
                return true;
            }

            Guid cameraId = cameraItem.FQID.ObjectId;
            // The timestamp is Unix milliseconds; "1500" becomes 1970-01-01 00:00:01.5 UTC.
            DateTime ts = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(properties["Timestamp"])).UtcDateTime;
            switch (message.MessageId)
            {
                case "UFilter.StartForwarding":
                    UFilterConfig config = UFilterConfig.FromProperties(message.Data as Dictionary<string, string>);
                    switch (config.ForwardType)
                    {
                        // ONCE mode runs for a fixed span; OnceModeDurationInSec = 10 sets a 10
                        // second span, and the span is set even when the start is refused.
                        case ForwardType.ONCE:
                            var success =
                                _cameraManager.StartUntilDateTime(cameraId, config, ts);
                            _cameraManager.SetRunTimeSpan(cameraId, TimeSpan.FromSeconds(config.OnceModeDurationInSec));
                            if (success)
                                StartJpegSource(cameraItem, config.FrameRate);
                            break;
                        // UNTIL_STOPPED mode keeps forwarding until a StopForwarding message
                        // arrives for the camera.
                        case ForwardType.UNTIL_STOPPED:
                            var res =
                                _cameraManager.StartUntilEndEvent(cameraId, config, ts);
                            if (res)
                                StartJpegSource(cameraItem, config.FrameRate);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case "UFilter.StopForwarding":
                    // The stop only records the end time; the stream itself closes when a later
                    // AddFrame returns Stop.
                    _cameraManager.EndEventArrived(cameraId, ts);
                    break;
            }

            return true;
        }

        private void StartJpegSource(VideoOS.Platform.Item cameraItem, int frameRate)
        {
            lock (_jpegLiveSourceManagers)
            {
                // The lock keeps two start messages for one camera from creating two wrappers.
                if (!_jpegLiveSourceManagers.TryGetValue(cameraItem.FQID.ObjectId, out JpegLiveSourceWrapper jpegSource))
                {
                    jpegSource = new JpegLiveSourceWrapper(cameraItem);
                    // The handler is attached only when the wrapper is created, so restarting a
                    // camera does not add duplicate subscriptions.
                    jpegSource.OnJpegFrame += GetFrameHandlerMethod(cameraItem, jpegSource);
                    _jpegLiveSourceManagers.Add(cameraItem.FQID.ObjectId, jpegSource);
                }

                // Called for new and existing wrappers alike, so a restart applies the latest
                // frame rate.
                jpegSource.Start(frameRate);
            }
        }

        private JpegLiveSourceWrapper.JpegFrameHandler GetFrameHandlerMethod(
            VideoOS.Platform.Item cameraItem, JpegLiveSourceWrapper jpegLiveSourceWrapper)
        {
            // The closure captures the camera and its wrapper so that a Stop decision can close
            // this camera's own stream.
            return liveContentEventArgs =>
            {
                try
                {
                    // A frame that carries a stream exception is logged and dropped without
                    // reaching the CameraManager.
                    if (liveContentEventArgs.Exception != null)
                    {
                        _eventLog.WriteEntry(
                            "There was an exception on the stream: " + cameraItem.Name +
                            liveContentEventArgs.Exception?.ToString(),
                            EventLogEntryType.Error);
                        return;
                    }

                    LiveSourceContent liveContent = liveContentEventArgs.LiveContent;
                    if (liveContent == null || liveContent.Content.Length == 0)
                    {
                        _eventLog.WriteEntry(
                            $"Empty frame: cameraId: {cameraItem.Name}, ts: {liveContent?.BeginTime}");
                        return;
                    }

                    // AddFrame decides the outcome: Stop closes the stream but leaves the wrapper
                    // in the dictionary for reuse, NoAction logs its reason, and Analyze carries
                    // the image batch and the config state.
                    ResponseAction action =
                        _cameraManager.AddFrame(cameraItem.FQID.ObjectId, liveContent);
                    switch (action.Action)
                    {
                        case Action.Stop:
                            jpegLiveSourceWrapper.Close();
                            break;
                        case Action.NoAction:
                            _eventLog.WriteEntry("Frame skipped: camera: " + cameraItem.Name +
                                                 ", " + action.Message);
                            break;
                        case Action.Analyze:
                            ProcessFrame(cameraItem, action);
                            // ProcessFrame runs synchronously, including its retries, so the mark
                            // is cleared only after the whole analysis is done.
                            _cameraManager.UnsetUnderAnalysis(cameraItem.FQID.ObjectId);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception e)
                {
                    // Catches everything so no exception escapes the frame callback; the error is
                    // only logged.
                    _eventLog.WriteEntry("Unknown exception: " + cameraItem.Name + e?.ToString(),
                        EventLogEntryType.Error);
                }
            };
        }

        /// <summary>
        /// Parts are named img0, img1 and so on in list order, and that order matches the per-image
        /// results the response is indexed by.
        /// </summary>
        private static MultipartFormDataContent CreateContent(IReadOnlyList<LiveSourceContent> content)
        {
            var multipartFormDataContent = new MultipartFormDataContent();
            for (var i = 0; i < content.Count; i++)
                multipartFormDataContent.Add(new ByteArrayContent(content[i].Content), "img" + i);
            return multipartFormDataContent;
        }

        private void ProcessFrame(VideoOS.Platform.Item cameraItem, ResponseAction action)
        {
            Camera.CameraConfigState config = action.ConfigState;
            var cameraId = cameraItem.FQID.ObjectId;
            // The last image's time is the timestamp used for throttling error messages on non-OK
            // responses.
            var ts = action.Images.Last().BeginTime;
            HttpResponseMessage response = null;
            try
            {
                var url = config.HostName + "/v3/jpeg_sequence?config=" + config.UrlConfig;
                // The whole batch is posted again while the server answers 503 and the deadline
                // has not passed. There is at least one attempt, no pause between attempts, and
                // each attempt uses a new HttpClient.
                DateTime timeout = DateTime.Now.AddSeconds(config.TimeoutInSec);
                do
                {
                    // The previous attempt's response is disposed before it is replaced.
                    response?.Dispose();
                    using (MultipartFormDataContent multipartFormDataContent = CreateContent(action.Images))
                    using (var httpClient = new HttpClient())
                        response = httpClient.PostAsync(url, multipartFormDataContent).Result;
                } while (response.StatusCode == HttpStatusCode.ServiceUnavailable && DateTime.Now < timeout);

                // After retries end, any non-OK status, including a final 503, goes to the
                // throttled error path; NeedOverloadMessage limits these events per camera to one
                // per OverloadCooldownInSec.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    if (_cameraManager.NeedOverloadMessage(cameraId, ts, config.OverloadCooldownInSec))
                    {
                        var status = $"Server response status: {response.StatusCode}\n" +
                                     $"payload: {response.Content.ReadAsStringAsync().Result}";
                        SendErrorEvent(ts, cameraItem.FQID, UFilterErrorEventName, "Error occured. " + status);
                        _eventLog.WriteEntry("Camera name: " + cameraItem.Name + "\n" + status, EventLogEntryType.Error);
                    }

                    return;
                }

                var resultText = response.Content.ReadAsStringAsync().Result;
                _eventLog.WriteEntry(
                    $"Frame analyzed: camera: {cameraItem.Name}, ts: {ts}, response: {resultText}");

                // The response holds one entry per image, each a list of lists of boxes; if it
                // holds fewer entries than images, bboxes[i] throws and the catch below handles
                // it.
                var bboxes = JsonConvert.DeserializeObject<List<List<List<EventWasherBoundingBox>>>>(resultText);
                if (bboxes == null)
                {
                    return;
                }

                // Only the first image with a moving box raises an event. With three images and
                // movement only in image 1, the event gets image 1's time, the cooldown runs until
                // that time plus CooldownInSec, and image 2 is never checked.
                for (var i = 0; i < action.Images.Count; i++)
                {
                    List<EventWasherBoundingBox> movingBoxes =
                        bboxes[i].SelectMany(list => list).Where(box => box.Moving).ToList();
                    if (movingBoxes.Any())
                    {
                        DateTime ts1 = action.Images[i].BeginTime;
                        SendEvent(ts1, cameraItem.FQID, movingBoxes);
                        _cameraManager.CoolDownAlertUntil(cameraId, ts1.AddSeconds(config.CooldownInSec));
                        return;
                    }
                }

                // Reached only when no image has a moving box; the negative event uses the last
                // image's time.
                SendErrorEvent(action.Images.Last().BeginTime, cameraItem.FQID, UFilterNegativeEventName,
                    "No objects detected.");
            }
            catch (Exception e)
            {
                // The exception path timestamps its throttled error event with the first image
                // instead of the last.
                DateTime ts1 = action.Images.First().BeginTime;
                _eventLog.WriteEntry(e.Message + "\n" + e.InnerException?.Message + "\n" +
                                     e.InnerException?.InnerException?.Message,
                    EventLogEntryType.Error);
                if (_cameraManager.NeedOverloadMessage(cameraId, ts1, config.OverloadCooldownInSec))
                    SendErrorEvent(ts1, cameraItem.FQID, UFilterErrorEventName, "Unknown exception happened.");
            }
            finally
            {
                // Disposes the final response on every path, including the early returns above.
                response?.Dispose();
            }
        }

        /// <summary>
        /// Builds a detection event of type "Objects detected" with one analytics object per moving
        /// box and sends it as a new-event command.
        /// </summary>
        private static void SendEvent(DateTime ts, FQID fqid, IEnumerable<EventWasherBoundingBox> bboxes)
        {
            var header = new EventHeader
            {
                ID = Guid.NewGuid(),
                Class = "NewEventToRule",
                Type = "Objects detected",
                Timestamp = ts,
                Message = UFilterEventName,
                Name = UFilterEventName,
                Source = new EventSource
                {
                    FQID = fqid
                }
            };

            EventV3 analyticsEvent = new EventV3
            {
                EventHeader = header,
                ObjectList = GetAnalyticsObjectList(bboxes)
            };
            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new Message("Server.NewEventCommand")
            {
                Data = analyticsEvent
            });
        }

        /// <summary>
        /// Error and negative events carry their description in Type and have no object list.
        /// </summary>
        private static void SendErrorEvent(DateTime ts, FQID fqid, string eventType, string desc)
        {
            var header = new EventHeader
            {
                ID = Guid.NewGuid(),
                Class = "NewEventToRule",
                Type = desc,
                Timestamp = ts,
                Message = eventType,
                Name = eventType,
                Source = new EventSource
                {
                    FQID = fqid
                }
            };
            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new Message("Server.NewEventCommand")
            {
                Data = new EventV3
                {
                    EventHeader = header
                }
            });
        }

        /// <summary>
        /// Boxes arrive as corner plus size and are converted to edges: X1 = 0.1 with W = 0.2 gives
        /// Left 0.1 and Right 0.3.
        /// </summary>
        private static AnalyticsObjectList GetAnalyticsObjectList(IEnumerable<EventWasherBoundingBox> bboxes)
        {
            var analyticsObjectList = new AnalyticsObjectList();
            analyticsObjectList.AddRange(bboxes.Select(box => new AnalyticsObject
            {
                BoundingBox = new BoundingBox
                {
                    Color = box.Type == ClassType.PERSON ? PersonColor : VehicleColor,
                    Left = box.X1,
                    Top = box.Y1,
                    Right = box.X1 + box.W,
                    Bottom = box.Y1 + box.H
                }
            }));
            return analyticsObjectList;
        }

        /// <summary>
        /// Looks the camera up on the master site. On a miss the configuration is reloaded once and
        /// the lookup repeated, so null can still be returned; an id that is not a valid GUID
        /// throws in Guid.Parse.
        /// </summary>
        private static VideoOS.Platform.Item GetCameraItem(string objectId)
        {
            var fqid = new FQID
            {
                ServerId = VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId,
                ObjectId = Guid.Parse(objectId),
                Kind = VideoOS.Platform.Kind.Camera
            };

            var item = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
            if (item == null)
            {
                Environment.ReloadConfiguration(VideoOS.Platform.EnvironmentManager.Instance.MasterSite);
                item = VideoOS.Platform.Configuration.Instance.GetItem(fqid);
            }

            return item;
        }

        /// <summary>
        /// Compares the object id of the camera's parent item with the configured set; a null
        /// camera is never selected.
        /// </summary>
        private bool IsRecordingServerSelected(VideoOS.Platform.Item cameraItem)
        {
            return cameraItem != null && (!_recordingServers.Any() ||
                   _recordingServers.Contains(cameraItem.GetParent().FQID.ObjectId));
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; other resources are released in
            // OnStop.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ServiceName = "UFilterExportService";
        }

        private IContainer components = null;


        #endregion
    }

    /// <summary>
    /// The decision CameraManager.AddFrame returns through ResponseAction, acted on by the frame
    /// handler.
    /// </summary>
    public enum Action
    {
        Stop,
        NoAction,
        Analyze
    }

    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new UFilterExportService()
            };
            // Blocks while the service control manager runs the single service instance.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
