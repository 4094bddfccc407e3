/*
 * Polls one LPR server for its status on a background thread and turns changes into platform
 * events. Init starts the thread, which loops until Close clears _running. Each pass gets a cached
 * client from the shared ServerCommandClientManager and calls GetStatus. It then posts server and
 * per-video-source running or error events through EnvironmentManager as "Server.NewEventCommand"
 * messages, and raises StatusChangeEvent with the response. Between passes it keeps the last
 * successful response and whether the last call succeeded, so that only changes post events. A
 * ServiceFaultException raises StatusChangeEvent with null, posts one server error event and slows
 * polling from 1 to 5 seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using static VideoOS.Platform.Configuration;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.LPR.Plugin.Background
{
    public class LPRStatusCollector
    {
        /// <summary>
        /// Raised on the polling thread, not the caller's, once per pass: with the response after a
        /// successful call, or with null after a ServiceFaultException.
        /// </summary>
        public event EventHandler<StatusReceivedEventArgs> StatusChangeEvent;

        public LPRStatusCollector(ServiceURIInfo lprServerInfo, ServerCommandClientManager commandClientManager)
        {
            _lprServerInfo = lprServerInfo;
            _commandClientManager = commandClientManager;
        }

        /// <summary>
        /// Each call starts another polling thread, and only the latest one is kept in _thread for
        /// Close to join.
        /// </summary>
        public void Init()
        {
            // Setup background thread
            _thread = new Thread(ThreadFunction);
            _thread.Name = string.Format(CultureInfo.CurrentCulture, "Status thread on LPR server {0}", _lprServerInfo.Name);
            // Copies the caller's cultures so that formatting on the polling thread matches the
            // thread that started it.
            _thread.CurrentCulture = CultureInfo.CurrentCulture;
            _thread.CurrentUICulture = CultureInfo.CurrentUICulture;
            _thread.Start();
        }

        /// <summary>
        /// Clears the loop flag, then waits up to 3 seconds for the current pass to finish. A pass
        /// sleeping its 5-second fault delay can outlast the wait; the thread is then aborted and
        /// the loop leaves through its ThreadAbortException handler. Called before Init, it only
        /// clears the flag.
        /// </summary>
        public void Close()
        {
            _running = false;
            if (_thread != null)
            {
                if (!_thread.Join(TimeSpan.FromSeconds(3)))
                    _thread.Abort();
            }
        }

        private void ThreadFunction()
        {
            // True while the last GetStatus call succeeded. It starts true so that a first call
            // that fails still posts a server error event.
            bool wasRunning = true;
            // Last successful response. It is kept through failed calls, so once calls succeed
            // again, video sources are compared with their state from before the outage.
            GetStatusResp oldGetStatusResp = null;

            while (_running)
            {
                try
                {
                    ServerCommandClientWrapper serverCommandClientWrapper = _commandClientManager.GetClient(_lprServerInfo);
                    // The request carries the master site's server id.
                    GetStatusParams parameters = new GetStatusParams { ManagementServerId = EnvironmentManager.Instance.MasterSite.ServerId.Id };
                    GetStatusResp statusResp = serverCommandClientWrapper.CallWithRetry((wcfClient, _) => wcfClient.GetStatus(string.Empty, parameters));

                    // A running or error event, matching the service state, is posted on the first
                    // successful poll, after a failed call, or when the service error state changes;
                    // repeated polls in the same state post nothing.
                    if (!IsServiceInError(statusResp.Errors) && (oldGetStatusResp == null || !wasRunning || IsServiceInError(oldGetStatusResp.Errors)))
                    {
                        // Resource strings are read with the en-US culture, so the event message
                        // text stays the same whatever the thread's UI culture.
                        BaseEvent ev = CreateServerEvent(ClientStrings.ResourceManager.GetString("EventType_ServerRunning", new CultureInfo("en-US")));
                        EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", ev));
                    }
                    else if (IsServiceInError(statusResp.Errors) && (oldGetStatusResp == null || !wasRunning || !IsServiceInError(oldGetStatusResp.Errors)))
                    {
                        BaseEvent ev = CreateServerEvent(ClientStrings.ResourceManager.GetString("EventType_ServerError", new CultureInfo("en-US")));
                        EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", ev));
                    }

                    // Raised after the server event and before any video source events.
                    FireStatusChanged(statusResp);

                    // Create events for video sources
                    if (oldGetStatusResp == null)
                    {
                        // Just create an event for each video source
                        foreach (VideoSourceStatus videoSourceStatus in statusResp.VideoSourceStatuses)
                        {
                            // On the first successful poll every listed source gets an event for
                            // its current state. ev stays null only when CreateVideoSourceEvent
                            // finds no matching item.
                            BaseEvent ev = null;
                            if (!IsVideoSourceInError(videoSourceStatus.Errors))
                            {
                                ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceRunning", new CultureInfo("en-US")));
                            }
                            else
                            {
                                ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceError", new CultureInfo("en-US")));
                            }

                            if (ev != null)
                            {
                                EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", ev));
                            }
                        }
                    }
                    else
                    {
                        // Compare old status to current and make the transitions we can make based on that
                        var dictionaryOfOldVideoSourceStatuses = new List<VideoSourceStatus>(oldGetStatusResp.VideoSourceStatuses).ToDictionary(o => o.Id, o => o);
                        // Ids must be distinct: ToDictionary throws ArgumentException on a
                        // duplicate, and neither catch below handles it. Sources present in the
                        // old response but missing from the new one post no event.
                        foreach (VideoSourceStatus videoSourceStatus in statusResp.VideoSourceStatuses)
                        {
                            VideoSourceStatus oldVideoSourceStatus = null;
                            BaseEvent ev = null;
                            // Example: a source that had None before and has ErrorVideoFeedLost
                            // now posts an error event. A change from WarningUnspecified to None
                            // posts nothing, because neither counts as an error.
                            if (dictionaryOfOldVideoSourceStatuses.TryGetValue(videoSourceStatus.Id, out oldVideoSourceStatus))
                            {
                                if (!IsVideoSourceInError(videoSourceStatus.Errors) && IsVideoSourceInError(oldVideoSourceStatus.Errors))
                                {
                                    ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceRunning", new CultureInfo("en-US")));
                                }
                                else if (IsVideoSourceInError(videoSourceStatus.Errors) && !IsVideoSourceInError(oldVideoSourceStatus.Errors))
                                {
                                    ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceError", new CultureInfo("en-US")));
                                }
                            }
                            else
                            {
                                // New video source
                                if (!IsVideoSourceInError(videoSourceStatus.Errors))
                                {
                                    ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceRunning", new CultureInfo("en-US")));
                                }
                                else
                                {
                                    ev = CreateVideoSourceEvent(videoSourceStatus.Id, ClientStrings.ResourceManager.GetString("EventType_VideoSourceError", new CultureInfo("en-US")));
                                }
                            }

                            // ev is null when the state did not change, or when no item with this
                            // Id exists under the LPR video source kind.
                            if (ev != null)
                            {
                                EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", ev));
                            }
                        }
                    }

                    // Only a completed pass updates the saved response and marks the server as
                    // reachable, so the next error-free poll after a failure posts a running
                    // event.
                    oldGetStatusResp = statusResp;
                    wasRunning = true;
                    // Successful polls are one second apart, which is shorter than the 3-second
                    // join in Close.
                    Thread.Sleep(1000);
                }
                catch (ThreadAbortException)
                {
                    // Close aborts the thread when its join times out; breaking here ends the
                    // loop.
                    break;
                }
                catch (ServiceFaultException)
                {
                    // Null tells subscribers that no status is available. Exception types other
                    // than the two caught here end the thread.
                    FireStatusChanged(null);
                    // Only the first failure in a row posts an error; later failures stay silent
                    // until a call succeeds again.
                    if (wasRunning)
                    {
                        BaseEvent ev = CreateServerEvent(ClientStrings.ResourceManager.GetString("EventType_ServerError", new CultureInfo("en-US")));
                        EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", ev));
                        wasRunning = false;
                    }
                    // Failed calls are retried every 5 seconds instead of every second.
                    Thread.Sleep(5000);
                }
            }
        }

        private void FireStatusChanged(GetStatusResp statusResp)
        {
            // Handlers run synchronously on the polling thread; the args carry the server's
            // instance Guid along with the response, which may be null.
            StatusChangeEvent?.Invoke(this, new StatusReceivedEventArgs(_lprServerInfo.Instance, statusResp));
        }

        private BaseEvent CreateServerEvent(string message)
        {
            // Uses the first registered URI, so UriArray must not be empty. The event source id is
            // built from that URI's host and port plus the server's instance Guid.
            Uri hostInfo = new Uri(_lprServerInfo.UriArray[0]);
            FQID fqid = new FQID(new ServerId("LPR Server", hostInfo.DnsSafeHost, hostInfo.Port, _lprServerInfo.Instance), Guid.Empty, _lprServerInfo.Instance, FolderType.No, Constants.LPRServerKind);

            BaseEvent ev = new BaseEvent();
            ev.EventHeader = new EventHeader();
            // The timestamp is UTC, and each event gets a fresh Guid.
            ev.EventHeader.Timestamp = DateTime.UtcNow;
            ev.EventHeader.Message = message;
            ev.EventHeader.ID = Guid.NewGuid();
            ev.EventHeader.Source = new EventSource();
            ev.EventHeader.Source.FQID = fqid;
            ev.EventHeader.Source.Name = _lprServerInfo.Name;
            ev.EventHeader.Type = "LPR Server Event";
            return ev;
        }

        private static BaseEvent CreateVideoSourceEvent(Guid id, string message)
        {
            // The lookup key carries only the source Id; host and port are left empty and zero.
            FQID fqid = new FQID(new ServerId("LPR Video Source", string.Empty, 0, id), Guid.Empty, id, FolderType.No, Constants.LPRVideoSourceKind);

            // Returns null when the plugin has no configured item for this Id, which is why
            // callers check for null before posting.
            Item videoSourceItem = PluginManager.GetItemNode(Constants.LPRVideoSourceKind).ItemManager.GetItem(fqid);
            if (videoSourceItem != null)
            {
                VideoSourceItem lprSourceItem = new VideoSourceItem(videoSourceItem);
                BaseEvent ev = new BaseEvent();
                ev.EventHeader = new EventHeader();
                ev.EventHeader.Timestamp = DateTime.UtcNow;
                ev.EventHeader.Message = message;
                ev.EventHeader.ID = Guid.NewGuid();
                ev.EventHeader.Source = new EventSource();
                // The event is attributed to the camera configured for the source, while its name
                // comes from the LPR video source item.
                ev.EventHeader.Source.FQID = lprSourceItem.Config.CameraFQID;
                ev.EventHeader.Source.Name = lprSourceItem.Name;
                ev.EventHeader.Type = "LPR Video Source Event";
                return ev;
            }

            return null;
        }

        /// <summary>
        /// Warnings do not count as errors; any value not listed, including new
        /// ones, counts as an error.
        /// </summary>
        private static bool IsVideoSourceInError(VideoSourceError videoSourceError)
        {
            switch (videoSourceError)
            {
                case VideoSourceError.None:
                case VideoSourceError.WarningUnspecified:
                case VideoSourceError.WarningIntradaProcessWarning:
                    return false;

                case VideoSourceError.ErrorUnspecified:
                case VideoSourceError.ErrorCameraNotAvailable:
                case VideoSourceError.ErrorVideoSourceLicenseInvalid:
                case VideoSourceError.ErrorVideoSourceLicenseExpired:
                case VideoSourceError.ErrorCountryModuleLicenseInvalid:
                case VideoSourceError.ErrorCountryModuleLicenseExpired:
                case VideoSourceError.ErrorFailedToStartIntradaProcess:
                case VideoSourceError.ErrorFailedToStartIntradaProcessNoCountry:
                case VideoSourceError.ErrorIntradaProcessError:
                case VideoSourceError.ErrorVideoFeedLost:
                    return true;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Anything other than None, including unlisted values, counts as an error.
        /// </summary>
        private static bool IsServiceInError(ServiceErrors serviceError)
        {
            switch (serviceError)
            {
                case ServiceErrors.None:
                    return false;

                case ServiceErrors.UnspecifiedError:
                case ServiceErrors.SurveillanceSystemConnectionError:
                case ServiceErrors.WebServiceError:
                case ServiceErrors.LicensePlatesPollError:
                case ServiceErrors.RunningOnOtherSystem:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Starts true, so the loop runs as soon as the thread starts; once Close sets it false,
        /// the loop exits after its current pass.
        /// </summary>
        private bool _running = true;
        private ServiceURIInfo _lprServerInfo;
        private Thread _thread;
        private readonly ServerCommandClientManager _commandClientManager;
    }
}
