/*
 * Sends status and visualization requests to one status server from a single background thread and
 * reports the results through events. Begin methods only enqueue request objects. The
 * ServerRequest loop polls the queue, calls CommunicationReady and then the matching server call,
 * and raises the matching event with the caller's request id on the worker thread. Failures are
 * reported through CommunicationFailureEvent. A first security exception closes and reinitializes
 * the server calls and requeues the request, and a service fault also clears every pending
 * request. ShutDown stops the loop after its current pass. If initialization fails in the
 * constructor, no thread starts and Running is false.
 */
using System;
using System.Collections;
using System.ServiceModel;
using System.Threading;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    class CommThreadStatus
    {
        /// <summary>
        /// Null when initialization failed; its UI culture also supplies the language for
        /// translated status requests.
        /// </summary>
        private Thread _cmdThread;
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        /// <summary>
        /// Synchronized because callers enqueue from their own threads while the worker thread
        /// dequeues. Only the worker removes items, so its Count check before Dequeue stays valid.
        /// </summary>
        private Queue _requests = Queue.Synchronized(new Queue());
        /// <summary>
        /// Checked once per loop pass, so clearing it lets a server call already in progress finish
        /// before the thread exits.
        /// </summary>
        private bool _running = true;
        internal Guid ServerID { get { return _serverId; } }
        private IControllerManager _controllerManager;
        /// <summary>
        /// Static, so numbers handed out by RequestNumber are shared across every instance in the
        /// process, not counted per server.
        /// </summary>
        private static int _requestNumber = 0;
        private Guid _serverId;
        private CommServerCalls _serverCalls;
        private FaultTypeConverter _faultConverter = new FaultTypeConverter();
        /// <summary>
        /// Read once at construction. It selects between the plain and the translated status call
        /// and is not refreshed when the security handler reinitializes.
        /// </summary>
        private int _evsMajorVersion;

        /// <summary>
        /// Init runs synchronously on the calling thread, and the login flags it returns are
        /// discarded. The worker is a background thread, so it does not keep the process alive, and
        /// it takes the selected language as its UI culture.
        /// </summary>
        internal CommThreadStatus(String threadname, Guid serverId, IControllerManager controllerManager)
        {
            _serverId = serverId;
            _controllerManager = controllerManager;
            bool mustLogin = false;
            bool newLogin = false;
            _serverCalls = new CommServerCalls();
            bool initialized = _serverCalls.Init(_controllerManager, _serverId, ref mustLogin, true, ref newLogin);
            _evsMajorVersion = _serverCalls.EVSMajorVersion;
            if (initialized)
            {
                _cmdThread = new Thread(new ThreadStart(ServerRequest));
                _cmdThread.Name = threadname;
                _cmdThread.CurrentUICulture = LanguageControl.SelectedLanguage;
                _cmdThread.IsBackground = true;
                _cmdThread.Start();
            }
            else
            {
                _running = false;
            }
        }

        /// <summary>
        /// Only clears the flag. The worker leaves after its current pass, which may be a 10 ms
        /// sleep or a blocking server call, and then closes the server calls.
        /// </summary>
        public void ShutDown()
        {
            _running = false;
        }

        /// <summary>
        /// Each read increments the shared counter atomically, so concurrent reads get distinct
        /// values; starting from zero, the first read returns 1 and the next 2.
        /// </summary>
        internal int RequestNumber
        {
            get
            {
                return Interlocked.Increment(ref _requestNumber);
            }
        }

        internal bool Running
        {
            get
            {
                return _running;
            }
        }

        /// <summary>
        /// These events are raised on the worker thread, not on the thread that queued the request.
        /// Only GetStatusEvent also carries the id of this instance's server.
        /// </summary>
        internal delegate void GetStatusHandler(MapObjectState[] states, int requestID, Guid serverId);
        internal event GetStatusHandler GetStatusEvent;
        private void FireGetStatusEvent(MapObjectState[] states, int requestID, Guid serverId)
        {
            if (GetStatusEvent != null)
                GetStatusEvent(states, requestID, serverId);
        }

        internal delegate void GetStatusForAllObjectsOfTypeHandler(MapObjectStateTreeNode[] states, int requestID);
        internal event GetStatusForAllObjectsOfTypeHandler GetStatusForAllObjectsOfTypeEvent;
        private void FireGetStatusForAllObjectsOfTypeEvent(MapObjectStateTreeNode[] states, int requestID)
        {
            if (GetStatusForAllObjectsOfTypeEvent != null)
                GetStatusForAllObjectsOfTypeEvent(states, requestID);
        }

        internal delegate void GetStatusDetailsHandler(String xml, int requestID);
        internal event GetStatusDetailsHandler GetStatusDetailsEvent;
        private void FireGetStatusDetailsEvent(String xml, int requestID)
        {
            if (GetStatusDetailsEvent != null)
                GetStatusDetailsEvent(xml, requestID);
        }

        /// <summary>
        /// typeOfCall is the read-operation label for status requests and null for every other
        /// kind, including when no request was dequeued.
        /// </summary>
        internal delegate void CommunicationFailureHandler(StatusFaultType faultType, String typeOfCall);
        internal event CommunicationFailureHandler CommunicationFailureEvent;
        private void FireCommunicationsFailureEvent(StatusFaultType faultType, String typeOfCall)
        {
            if (CommunicationFailureEvent != null)
                CommunicationFailureEvent(faultType, typeOfCall);
        }

        internal delegate void SetVisualizationHandler(DateTime timeStamp, int requestID);
        internal event SetVisualizationHandler SetVisualizationEvent;
        private void FireSetVisualizationEvent(DateTime timeStamp, int requestID)
        {
            if (SetVisualizationEvent != null)
                SetVisualizationEvent(timeStamp, requestID);
        }

        internal delegate void GetVisualizationHandler(VisualizationState visualizationState, int requestID);
        internal event GetVisualizationHandler GetVisualizationEvent;
        private void FireGetVisualizationEvent(VisualizationState visualizationState, int requestID)
        {
            if (GetVisualizationEvent != null)
                GetVisualizationEvent(visualizationState, requestID);
        }

        internal delegate void GetVisualizationChangesHandler(VisualizationState visualizationState, int requestID);
        internal event GetVisualizationChangesHandler GetVisualizationChangesEvent;
        private void FireGetVisualizationChangesEvent(VisualizationState visualizationState, int requestID)
        {
            if (GetVisualizationChangesEvent != null)
                GetVisualizationChangesEvent(visualizationState, requestID);
        }

        /// <summary>
        /// Begin methods return at once, and the result arrives later through the matching event
        /// carrying the same requestID. If initialization failed, nothing ever dequeues these
        /// requests and no event fires.
        /// </summary>
        internal void BeginGetStatus(int requestID, string id)
        {
            _requests.Enqueue(new GetStatus(requestID, id));
        }

        internal void BeginGetStatusForAllObjectsOfType(int requestID, string id, Guid type, Guid relationType, int maxLevels)
        {
            _requests.Enqueue(new GetStatusForAllObjectsOfType(requestID, id, type, relationType, maxLevels));
        }

        internal void BeginGetStatusDetails(int requestID, string id, Guid type, string language)
        {
            _requests.Enqueue(new GetStatusDetails(requestID, id, type, language));
        }

        internal void BeginSetVisualization(int requestID, VisualizationState visializationState)
        {
            _requests.Enqueue(new SetVisualization(requestID, visializationState));
        }

        internal void BeginGetVisualization(int requestID)
        {
            _requests.Enqueue(new GetVisualization(requestID));
        }

        internal void BeginGetVisualizationChanges(int requestID, DateTime timeStamp, int timeout)
        {
            _requests.Enqueue(new GetVisualizationChanges(requestID, timeStamp, timeout));
        }

        private void ServerRequest()
        {
            // Allows one reconnect per run of security exceptions. A pass that throws one with
            // first true reinitializes and sets first false, and a second consecutive one is
            // reported as a failure. Any pass that finishes without an exception resets first to
            // true.
            bool first = true;
            while (_running)
            {
                RequestObject req = null;
                try
                {
                    // An empty queue sleeps 10 ms to avoid spinning, so a new request can wait up
                    // to about that long before it is picked up.
                    if (_requests.Count > 0)
                    {
                        req = _requests.Dequeue() as RequestObject;

                        // Null when the dequeued object is not a RequestObject; it is logged and
                        // dropped.
                        if (req != null)
                        {
                            if (req is GetStatus)
                            {
                                // Event servers below major version 3 get the plain status call.
                                // Version 3 and later get the translated call, which adds the
                                // worker thread's UI culture name, such as en-US.
                                if(_evsMajorVersion < 3)
                                {
                                    GetStatus reqstat = (req as GetStatus);
                                    _serverCalls.CommunicationReady();
                                    MapObjectState[] states = _serverCalls.GetStatus(reqstat);
                                    FireGetStatusEvent(states, req.RequestID, _serverId);
                                }
                                else
                                {
                                    GetStatus reqstatt = (req as GetStatus);
                                    GetStatusTranslated newreqstat = new GetStatusTranslated(reqstatt.RequestID, reqstatt.ID ,_cmdThread.CurrentUICulture.Name);
                                    _serverCalls.CommunicationReady();
                                    MapObjectState[] states = _serverCalls.GetStatusTranslated(newreqstat);
                                    FireGetStatusEvent(states, req.RequestID, _serverId);
                                }
                            }
                            else if (req is GetStatusForAllObjectsOfType)
                            {
                                GetStatusForAllObjectsOfType reqstat = (req as GetStatusForAllObjectsOfType);
                                _serverCalls.CommunicationReady();
                                MapObjectStateTreeNode[] states = _serverCalls.GetStatusForAllObjectsOfType(reqstat);
                                FireGetStatusForAllObjectsOfTypeEvent(states, req.RequestID);
                            }
                            else if (req is GetStatusDetails)
                            {
                                GetStatusDetails reqstat = (req as GetStatusDetails);
                                _serverCalls.CommunicationReady();
                                String xml = _serverCalls.GetStatusDetails(reqstat);
                                FireGetStatusDetailsEvent(xml, req.RequestID);
                            }
                            else if (req is SetVisualization)
                            {
                                SetVisualization reqvalue = (req as SetVisualization);
                                _serverCalls.CommunicationReady();
                                DateTime timeStamp = _serverCalls.SetVisualization(reqvalue);
                                FireSetVisualizationEvent(timeStamp, req.RequestID);
                            }
                            else if (req is GetVisualization)
                            {
                                GetVisualization reqvalue = (req as GetVisualization);
                                _serverCalls.CommunicationReady();
                                VisualizationState vState = _serverCalls.GetVisualization(reqvalue);
                                FireGetVisualizationEvent(vState, req.RequestID);
                            }
                            else if (req is GetVisualizationChanges)
                            {
                                GetVisualizationChanges reqvalue = (req as GetVisualizationChanges);
                                _serverCalls.CommunicationReady();
                                VisualizationState vState = _serverCalls.GetVisualizationChanges(reqvalue);
                                FireGetVisualizationChangesEvent(vState, req.RequestID);
                            }
                            else
                            {
                                _logger.LogWarning("MAP: An unknown type of object was on the status server Queue.");
                            }
                        }
                        else
                        {
                            _logger.LogWarning("MAP: An unknown type of object was on the status server Queue.");
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                    first = true;
                }
                catch (System.ServiceModel.Security.MessageSecurityException)
                {
                    if (first)
                    {
                        // Closes and reinitializes the server calls. On success the failed request
                        // goes to the back of the queue, so requests queued in the meantime run
                        // before it.
                        _serverCalls.Close();
                        bool mustLogin = false;
                        bool newLogin = false;
                        bool initialized = _serverCalls.Init(_controllerManager, _serverId, ref mustLogin, true, ref newLogin);
                        // If reinitialization fails, the failure is reported but the loop keeps
                        // running with the same server calls object.
                        if (!initialized)
                        {
                            String typeOfCall = WhatTypeOfServerCallWasIt(req);
                            _logger.LogError("MAP: Security exception.  The connection to the Map Status server is not available. ");
                            FireCommunicationsFailureEvent(StatusFaultType.Unknown, typeOfCall);
                        }
                        else
                        {
                            _requests.Enqueue(req);
                        }
                        first = false;
                    }
                    else
                    {
                        // A second consecutive security exception is reported without another
                        // retry, and the request is dropped.
                        String typeOfCall = WhatTypeOfServerCallWasIt(req);
                        _logger.LogError("MAP: Security exception.  The connection to the Map Status server is not available. ");
                        FireCommunicationsFailureEvent(StatusFaultType.Unknown, typeOfCall);
                    }
                }
                catch (FaultException<MapServiceFault> ex)
                {
                    // Map service faults are converted to the status fault type so both kinds
                    // share HandleFaultException.
                    HandleFaultException(req, _faultConverter.ConvertToNewFault(ex.Detail));
                }
                catch (FaultException<StatusServiceFault> ex)
                {
                    HandleFaultException(req, ex.Detail);
                }
                catch (EndpointNotFoundException)
                {
                    // Unlike service faults, this and the general catch below drop only the
                    // current request and leave the queue intact.
                    String typeOfCall = WhatTypeOfServerCallWasIt(req);
                    _logger.LogError("MAP: The connection to the Map Status server is not available. ");
                    FireCommunicationsFailureEvent(StatusFaultType.EndpointNotFound, typeOfCall);
                }
                catch (Exception ex)
                {
                    String typeOfCall = WhatTypeOfServerCallWasIt(req);
                    _logger.LogError("MAP: A communication error occured with the following message: {Exception}", ex.Message);
                    FireCommunicationsFailureEvent(StatusFaultType.Unknown, typeOfCall);
                }
            }
            // Reached only after ShutDown and only on the worker thread, so Close runs on the
            // thread that used the server calls.
            _serverCalls.Close();
        }

        /// <summary>
        /// Clears the whole queue first, so every pending request is dropped and only the failing
        /// one produces a failure event. Callers of the queued requests never get their result
        /// events.
        /// </summary>
        private void HandleFaultException(RequestObject reqObj, StatusServiceFault detail)
        {
            _requests.Clear();
            String typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
            // The fault's own reason is forwarded only when a description is present; a fault with
            // a reason but a null description is reported as Unknown.
            if ((detail != null) && (detail.ErrorDescription != null))
            {
                if (typeOfCall != null)
                {
                    _logger.LogError("MAP: One or more objects could not be {TypeOfCall} Status Server communication failed with the following describtion: {ErrorDescription}", typeOfCall, detail.ErrorDescription);
                }
                else
                {
                    _logger.LogError("MAP: Status Server communication failed with the following describtion: {ErrorDescription}", detail.ErrorDescription);
                }
                FireCommunicationsFailureEvent(detail.ErrorReason, typeOfCall);
            }
            else
            {
                _logger.LogError("MAP: Status Server communication failed.");
                FireCommunicationsFailureEvent(StatusFaultType.Unknown, typeOfCall);
            }
        }

        /// <summary>
        /// Labels only GetStatus requests with the read operation. Other kinds and a null request
        /// yield null, which selects the shorter log message in HandleFaultException.
        /// </summary>
        private String WhatTypeOfServerCallWasIt(RequestObject reqObj)
        {
            string opType = null;
            if (reqObj is GetStatus)
            {
                opType = Constants.ServerOperationRead;
            }
            return opType;
        }
    }
}
