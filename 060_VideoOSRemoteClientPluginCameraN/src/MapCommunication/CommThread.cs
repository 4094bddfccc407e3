/*
 * Runs a background worker per server that takes map read requests from a synchronized queue,
 * sends each to the server through CommServerCalls and reports the result or failure through
 * events. Callers enqueue work with the Begin methods and pass a request ID, such as one taken
 * from RequestNumber, which comes back in the matching result event so replies can be paired with
 * requests. On every pass the worker first fetches a login token, and if that throws it reports
 * the failure and starts the next pass without dequeuing. All event handlers run on the worker
 * thread. ShutDown only clears a flag, and the loop then exits at its next check and closes the
 * server calls.
 */
using System;
using System.Collections;
using System.ServiceModel;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication
{
    internal class CommThread
    {
        /// <summary>
        /// Queue.Synchronized makes each single Enqueue, Dequeue, Count and Clear safe across
        /// threads. Callers enqueue from their own threads while ServerRequest, the only place in
        /// this class that dequeues, reads Count and then Dequeue as two separate calls.
        /// </summary>
        private Queue _requests = Queue.Synchronized(new Queue());
        private CommServerCalls _serverCalls;
        private Thread _cmdThread;
        /// <summary>
        /// Read by the loop on every pass. It is cleared by ShutDown, or in the constructor when
        /// Init fails, and in that case no worker is started.
        /// </summary>
        private bool _running = true;

        /// <summary>
        /// Static, so numbers are unique across every CommThread instance in the process, and
        /// Interlocked makes the increment atomic between threads.
        /// </summary>
        private static int _requestNumber;

        private IControllerManager _controllerManager;
        private Guid _serverId;

        private FaultTypeConverter _faultConverter = new FaultTypeConverter();

        /// <summary>
        /// noServerInfo is passed through by reference to Init, so whatever Init leaves in it lands
        /// in the caller's variable. CommunicationController shares one such flag across every
        /// thread it creates.
        /// </summary>
        internal CommThread(string threadname, Guid serverId, IControllerManager controllerManager, ref bool noServerInfo)
        {
            _serverId = serverId;
            _controllerManager = controllerManager;

            _serverCalls = new CommServerCalls();
            bool initSuccess = _serverCalls.Init(_controllerManager, _serverId, ref noServerInfo);

            // If Init fails, _cmdThread stays null and nothing ever drains the queue, so Begin
            // calls are accepted but never answered, and ThreadId must not be read.
            if (initSuccess == true)
            {
                _cmdThread = new Thread(ServerRequest);
                _cmdThread.Name = threadname;
                // Gives the worker the client's selected language so that culture-dependent work
                // on this thread matches the UI.
                _cmdThread.CurrentUICulture = Application.Common.LanguageControl.SelectedLanguage;
                // A background thread does not keep the process alive if ShutDown is never called.
                _cmdThread.IsBackground = true;
                _cmdThread.Start();
            }
            else
                _running = false;
        }

        /// <summary>
        /// Does not wait for the worker. A server call already in progress finishes first, any
        /// requests still queued are dropped, and Close runs on the worker after the loop exits.
        /// </summary>
        public void ShutDown()
        {
            _running = false;
        }

        internal ServiceType CurrentServiceType
        {
            get { return _serverCalls.CurrentServiceType; }
        }

        internal int RequestNumber
        {
            // Every read increments the shared counter, so two reads give two different IDs, and
            // the first read in the process returns 1.
            get { return Interlocked.Increment(ref _requestNumber); }
        }

        internal Guid ServerID
        {
            get { return _serverId; }
        }

        internal int ThreadId
        {
            get { return _cmdThread.ManagedThreadId; }
        }

        internal bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// All of these events are raised on the worker thread from inside ServerRequest.
        /// </summary>
        internal delegate void GetObjectHandler(VisualElement visualElement, int requestID);
        internal event GetObjectHandler GetObjectEvent;
        private void FireGetObjectEvent(VisualElement visualElement, int requestID)
        {
            if (GetObjectEvent != null)
                GetObjectEvent(visualElement, requestID);
        }

        internal delegate void GetAllObjectsOfTypeHandler(TypeForTree[] typesFound, int requestID);
        internal event GetAllObjectsOfTypeHandler GetAllObjectsOfTypeEvent;
        private void FireGetAllObjectsOfTypeEvent(TypeForTree[] typesFound, int requestID)
        {
            if (GetAllObjectsOfTypeEvent != null)
                GetAllObjectsOfTypeEvent(typesFound, requestID);
        }
        internal delegate void GetAllObjectsOnVisualElementHandler(VisualElement[] response, int requestID);
        internal event GetAllObjectsOnVisualElementHandler GetAllObjectsOnVisualElementEvent;
        private void FireGetAllObjectsOnVisualElementEvent(VisualElement[] response, int requestID)
        {
            if (GetAllObjectsOnVisualElementEvent != null)
                GetAllObjectsOnVisualElementEvent(response, requestID);
        }

        /// <summary>
        /// The element id is passed back along with the results so a handler can tell which visual
        /// element the returned IDs belong to.
        /// </summary>
        internal delegate void GetAllObjectIDsOnVisualElementHandler(TypeID[] result, string id, int requestID);
        internal event GetAllObjectIDsOnVisualElementHandler GetAllObjectIDsOnVisualElementEvent;
        private void FireGetAllObjectIDsOnVisualElementEvent(TypeID[] result, string id, int requestID)
        {
            if (GetAllObjectIDsOnVisualElementEvent != null)
                GetAllObjectIDsOnVisualElementEvent(result, id, requestID);
        }

        internal delegate void GetObjectsWithinGPSAreaHandler(VisualElement[] objectsFound, int requestID);
        internal event GetObjectsWithinGPSAreaHandler GetObjectsWithinGPSAreaEvent;
        private void FireGetObjectsWithinGPSAreaEvent(VisualElement[] objectsFound, int requestID)
        {
            if (GetObjectsWithinGPSAreaEvent != null)
                GetObjectsWithinGPSAreaEvent(objectsFound, requestID);
        }

        /// <summary>
        /// reqObj is null when the failure happened while getting the login token, before any
        /// request was dequeued.
        /// </summary>
        internal delegate void CommunicationFailureHandler(FaultType faultType, string typeOfCall,
                                                        CommObjects.RequestObject reqObj);
        internal event CommunicationFailureHandler CommunicationFailureEvent;
        private void FireCommunicationsFailureEvent(FaultType faultType, string typeOfCall,
                                                    CommObjects.RequestObject reqObj)
        {
            if (CommunicationFailureEvent != null)
                CommunicationFailureEvent(faultType, typeOfCall, reqObj);
        }

        /// <summary>
        /// The Begin methods only enqueue and return at once. The result arrives later through the
        /// matching event, carrying the same requestId.
        /// </summary>
        internal void BeginGetObject(int requestId, string id, string type, string visualOwnerId, string oldMapId, Guid oldServerId)
        {
            _requests.Enqueue(new CommObjects.GetObject(id, type, visualOwnerId, requestId, oldMapId, oldServerId));
        }

        internal void BeginGetAllObjectsOfType(int requestId, Guid type, Guid relationType, string elementId, int maxLevels, bool includeRoot)
        {
            _requests.Enqueue(new CommObjects.GetAllObjectsOfType(type, relationType, elementId, maxLevels, includeRoot, requestId));
        }

        internal void BeginGetAllObjectsOnVisualElement(int requestId, string id)
        {
            _requests.Enqueue(new CommObjects.OnVisualElementObject(id, requestId));
        }

        internal void BeginGetAllObjectIDsOnVisualElement(int requestId, string id)
        {
            _requests.Enqueue(new CommObjects.GetAllObjectIDsOnVisualElement(id, requestId));
        }

        internal void BeginGetObjectsWithinGPSArea(int requestId, Bounds area)
        {
            _requests.Enqueue(new CommObjects.GetObjectsWithinGPSArea(area, requestId));
        }

        /// <summary>
        /// Worker loop. Each pass gets a login token, then handles at most one queued request or
        /// sleeps 10 ms if the queue is empty.
        /// </summary>
        private void ServerRequest()
        {
            while (_running)
            {
                // Reset on every pass so a failure is tied only to the request dequeued in this
                // pass, or to none at all.
                CommObjects.RequestObject reqObj = null;
                try
                {
                    // Runs on every pass, even when the queue is empty, and its return value is
                    // not used here. On failure reqObj is still null, so the failure event carries
                    // no request. For map service faults HandleFaultException also clears the
                    // queue; otherwise queued requests wait for a later pass.
                    _controllerManager.ServerCommandController.GetLoginToken(_serverId);
                }
                catch (FaultException<MapServiceFault> faultEx)
                {
                    HandleException(faultEx, reqObj);
                    continue;// try at the next cycle.
                }
                catch (EndpointNotFoundException ep)
                {
                    HandleException(ep, reqObj);
                    continue;// try at the next cycle.
                }
                catch (Exception ex)
                {
                    HandleException(ex, reqObj);
                    continue;// try at the next cycle.
                }

                try
                {
                    // Count and Dequeue are two separate calls, and the check between them holds
                    // only because this loop is the only consumer in this class.
                    if (_requests.Count > 0)
                    {
                        reqObj = _requests.Dequeue() as CommObjects.RequestObject;
                        if (reqObj != null)
                        {
                            if (reqObj is CommObjects.GetObject)
                            {
                                CommObjects.GetObject reqVisualElementObj = reqObj as CommObjects.GetObject;
                                String id = reqVisualElementObj.ID;
                                // Every branch calls CommunicationReady on _serverCalls just
                                // before its server call.
                                _serverCalls.CommunicationReady();
                                VisualElement visualElement = _serverCalls.GetObject(reqVisualElementObj);
                                FireGetObjectEvent(visualElement, reqVisualElementObj.RequestID);
                            }
                            else if (reqObj is CommObjects.GetAllObjectsOfType)
                            {
                                CommObjects.GetAllObjectsOfType reqAllObjsMaps = reqObj as CommObjects.GetAllObjectsOfType;
                                _serverCalls.CommunicationReady();
                                TypeForTree[] typesFound = _serverCalls.GetAllObjectsOfType(reqAllObjsMaps);
                                FireGetAllObjectsOfTypeEvent(typesFound, reqAllObjsMaps.RequestID);
                            }
                            else if (reqObj is CommObjects.OnVisualElementObject)
                            {
                                CommObjects.OnVisualElementObject request = reqObj as CommObjects.OnVisualElementObject;
                                _serverCalls.CommunicationReady();
                                VisualElement[] response = _serverCalls.GetAllObjectsOnVisualElement(request);
                                FireGetAllObjectsOnVisualElementEvent(response, request.RequestID);
                            }
                            else if (reqObj is CommObjects.GetAllObjectIDsOnVisualElement)
                            {
                                CommObjects.GetAllObjectIDsOnVisualElement reqVisualElementObj = reqObj as CommObjects.GetAllObjectIDsOnVisualElement;
                                _serverCalls.CommunicationReady();
                                TypeID[] result = _serverCalls.GetAllObjectIdsOnVisualElement(reqVisualElementObj);
                                FireGetAllObjectIDsOnVisualElementEvent(result, reqVisualElementObj.ID, reqVisualElementObj.RequestID);
                            }
                            else if (reqObj is CommObjects.GetObjectsWithinGPSArea)
                            {
                                CommObjects.GetObjectsWithinGPSArea request = reqObj as CommObjects.GetObjectsWithinGPSArea;
                                _serverCalls.CommunicationReady();
                                VisualElement[] objectsFound = _serverCalls.GetObjectsWithinGPSArea(request);
                                FireGetObjectsWithinGPSAreaEvent(objectsFound, request.RequestID);
                            }
                            else
                            {
                                // A RequestObject subclass that none of the branches handles is
                                // logged and dropped, and no result event is raised for it.
                                VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogWarning("Camera Navigator: An unknown type of object was on the server Queue.");
                            }
                        }
                        else
                        {
                            // Reached when the dequeued item is null or is not a RequestObject. It
                            // is dropped without an event.
                            VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogWarning("Camera Navigator: An unknown type of object was on the server Queue.");
                        }
                    }
                    else
                    {
                        // Keeps the empty-queue loop from spinning. A new request waits at most
                        // about 10 ms plus the next login-token call.
                        Thread.Sleep(10);
                    }
                }
                catch (FaultException<MapServiceFault> faultEx)
                {
                    HandleException(faultEx, reqObj);
                }
                catch (EndpointNotFoundException ep)
                {
                    HandleException(ep, reqObj);
                }
                catch (Exception ex)
                {
                    HandleException(ex, reqObj);
                }
            }
            // Runs on the worker thread once _running is false, so the server calls are closed by
            // the same thread that used them.
            _serverCalls.Close();
        }

        /// <summary>
        /// Sorts an exception by type. The client MapServiceFault is used as it is, and the two
        /// service-specific MapServiceFault types are converted into it by _faultConverter. All
        /// three go to HandleFaultException. An unreachable endpoint is always logged and reported.
        /// Any other exception is reported only while running, and a null exception is ignored.
        /// </summary>
        private void HandleException(Exception ex, CommObjects.RequestObject reqObj)
        {
            if (ex != null)
            {
                if (ex is FaultException<MapServiceFault>)
                {
                    FaultException<MapServiceFault> faultException = ex as FaultException<MapServiceFault>;
                    HandleFaultException(reqObj, faultException.Detail);
                }
                else if (ex is FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault>)
                {
                    FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault> faultException = ex as FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault>;
                    HandleFaultException(reqObj, _faultConverter.ConvertToNewFault(faultException.Detail));
                }
                else if (ex is FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.MapServiceFault>)
                {
                    FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.MapServiceFault> faultException = ex as FaultException<VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.MapServiceFault>;
                    HandleFaultException(reqObj, _faultConverter.ConvertToNewFault(faultException.Detail));
                }
                else if (ex is EndpointNotFoundException)
                {
                    string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
                    // For example, a failed GetObject gives typeOfCall
                    // Constants.ServerOperationRead, and the log says "One or more objects could
                    // not be" followed by that value. With a null reqObj, typeOfCall is null and
                    // addWork stays empty.
                    string addWork = "";
                    if (!string.IsNullOrEmpty(typeOfCall))
                        addWork = "One or more objects could not be " + typeOfCall;
                    VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogError("Camera Navigator: The connection to the Event Server server is not available. " + addWork + " This was the error message: " + ex.Message);
                    FireCommunicationsFailureEvent(FaultType.EndpointNotFound, typeOfCall, reqObj);
                }
                else
                {
                    // don't write an error message nor set the Communication Status Bar if we decided
                    // that we are no longer running.
                    if (_running == true)
                    {
                        string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
                        VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogError("Camera Navigator: A communication error occured with the following message: " + ex.Message);
                        FireCommunicationsFailureEvent(FaultType.Unknown, typeOfCall, reqObj);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the whole queue first, so every request still waiting is dropped and its caller
        /// never gets a result event. Only the failure event below is raised.
        /// </summary>
        private void HandleFaultException(CommObjects.RequestObject reqObj, MapServiceFault detail)
        {
            _requests.Clear();
            string typeOfCall = WhatTypeOfServerCallWasIt(reqObj);
            string faultMessage = "Camera Navigator: One or more objects could not be ";
            // When typeOfCall is null, the message falls back to the plain "Camera Navigator: "
            // prefix. For example, a login-token fault with a description logs "Camera Navigator:
            // Server communication failed with the following description: …".
            if (typeOfCall != null)
                faultMessage += typeOfCall;
            else
                faultMessage = "Camera Navigator: ";
            // Without a fault description, the fault's ErrorReason is not used and the event
            // reports FaultType.Unknown.
            if (detail != null
                    && detail.ErrorDescription != null)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogError(faultMessage + " Server communication failed with the following description: " + detail.ErrorDescription);
                FireCommunicationsFailureEvent(detail.ErrorReason, typeOfCall, reqObj);
            }
            else
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger(VideoOS.RemoteClient.Plugin.CameraNavigation.Constants.LogClientLogName).LogError("Camera Navigator: Server communication failed.");
                FireCommunicationsFailureEvent(FaultType.Unknown, typeOfCall, reqObj);
            }
        }

        /// <summary>
        /// Returns a string that describes what the server call was doing.  Getting objects, adding objects, etc.
        /// </summary>
        /// <param name="reqObj"></param>
        /// <returns></returns>
        private string WhatTypeOfServerCallWasIt(CommObjects.RequestObject reqObj)
        {
            // Returns Constants.ServerOperationRead for the five request types this class
            // enqueues, and null for anything else, including a null reqObj, since "is" is false
            // for null.
            string typeOfCall = null;
            if (reqObj is CommObjects.GetObject || reqObj is CommObjects.GetAllObjectsOfType ||
                    reqObj is CommObjects.OnVisualElementObject || reqObj is CommObjects.GetAllObjectIDsOnVisualElement ||
                    reqObj is CommObjects.GetObjectsWithinGPSArea)
                typeOfCall = Constants.ServerOperationRead;
            return typeOfCall;
        }
    }
}
