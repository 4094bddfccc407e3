/*
 * Loads the cameras placed on one map and reports them through CamerasLoadedEvent. StartLoading
 * records the map id, map name and old camera id, creates a comm thread for the given server,
 * subscribes to its response and failure events, and then starts an asynchronous request for every
 * object on the map. The response handler keeps only elements whose type is one of the two camera
 * type ids and raises the event with ErrorHappened false; a communication failure raises it with
 * ErrorHappened true and no list. Close unsubscribes and shuts the thread down, so it expects
 * StartLoading to have created that thread first.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLoading
{
    class CameraLoader
    {
        #region Constants

        /// <summary>
        /// The type ids that mark a map element as a camera; the response handler compares each
        /// element's ID.Type with these two and drops any other type.
        /// </summary>
        private readonly Guid _objectTypeCamera = new Guid("b1e26e7d-2d8e-4ad0-93b1-7d19430d0e2c");
        private readonly Guid _objectTypePTZCamera = new Guid("9b936e2e-d2f4-4a25-a916-fd3ace512dc9");

        #endregion

        #region Local variables

        /// <summary>
        /// Matching elements are appended here and the list is never cleared, so a second response
        /// on the same loader adds to the first; subscribers receive this same list instance.
        /// </summary>
        private List<VisualElement> _camerasFullInfo = new List<VisualElement>();

        /// <summary>
        /// Stays null until StartLoading gets a non-empty map id; both handlers check it before
        /// reading ServerID.
        /// </summary>
        private CommThread _commThread;

        #endregion

        /// <summary>  
        /// Contains information necessary for the UI to be able to locate and display the camera
        /// </summary>
        internal string MapLoadingId { get { return _mapLoadingId; } }
        internal string MapName { get { return _mapName; } }

        string _mapLoadingId;
        string _mapName;
        /// <summary>
        /// Passed back unchanged in every CamerasLoadedEventArgs, so a subscriber can tie a result
        /// to the request that produced it.
        /// </summary>
        Guid _oldCameraId;

        internal delegate void CamerasLoadedHandler(object sender, CamerasLoadedEventArgs args);

        internal event CamerasLoadedHandler CamerasLoadedEvent;

        private void FireCamerasLoaded(object sender, CamerasLoadedEventArgs args)
        {
            // With no subscribers the result is dropped without any notice.
            if (CamerasLoadedEvent != null)
            {
                CamerasLoadedEvent(sender, args);
            }
        }

        /// <summary>
        /// Communication exception from CommThread
        /// </summary>
        private void CommThread_CommunicationFailureEvent(FaultType faultType, string typeOfCall, RequestObject reqObj)
        {
            // A failure reports a null Cameras list, so subscribers must check ErrorHappened
            // before they use Cameras.
            if (_commThread != null)
                FireCamerasLoaded(this, new CamerasLoadedEventArgs(true, null, _commThread.ServerID, _oldCameraId));
        }

        /// <summary>
        /// Get all objects on a specific map, for the current user.
        /// </summary>
        private void CommThread_GetAllObjectsOnVisualElementEvent(VisualElement[] response, int requestId)
        {
            // A null or empty response still raises the event below with whatever the list already
            // holds, such as an empty list on a first call.
            if (response != null && response.Length > 0)
            {
                foreach (VisualElement visualElement in response)
                {
                    // Elements with no ID or no inner ID are skipped, because reading ID.Type on
                    // them would throw.
                    if (visualElement != null &&
                        visualElement.ID != null && 
                        visualElement.ID.ID != null)
                    {
                        if (visualElement.ID.Type == _objectTypeCamera || visualElement.ID.Type == _objectTypePTZCamera)
                        {
                            _camerasFullInfo.Add(visualElement);
                        }
                    }
                }
            }

            if (_commThread != null)
                FireCamerasLoaded(this, new CamerasLoadedEventArgs(false, _camerasFullInfo, _commThread.ServerID, _oldCameraId));
        }

        internal void StartLoading(string mapToLoadFromId, string mapName, Guid serverId, Guid oldCameraId)
        {
            // A null or empty map id stores nothing and creates no thread, so CamerasLoadedEvent
            // is never raised for that call.
            if (!string.IsNullOrEmpty(mapToLoadFromId))
            {
                _mapLoadingId = mapToLoadFromId;
                _mapName = mapName;
                _oldCameraId = oldCameraId;

                IControllerManager controllerManager = Application.Application.ControllerManager;
                CommunicationController communicationController = new CommunicationController(controllerManager);
                _commThread = communicationController.CreateCommThread("CameraNavigationCameraLoadingCommThread", serverId);
                // Both handlers are attached before the request starts, so an early reply or
                // failure is not missed.
                _commThread.GetAllObjectsOnVisualElementEvent += new CommThread.GetAllObjectsOnVisualElementHandler(CommThread_GetAllObjectsOnVisualElementEvent);
                _commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
                // The current RequestNumber is sent as the request id; the response handler
                // ignores the id it gets back.
                _commThread.BeginGetAllObjectsOnVisualElement(_commThread.RequestNumber, mapToLoadFromId);
            }
        }

        /// <summary>
        /// Close the camera loader from within environment client plugin.
        /// </summary>
        internal void Close()
        {
            // Removing with a new delegate instance works because delegates compare equal when
            // they share target and method.
            _commThread.GetAllObjectsOnVisualElementEvent -= new CommThread.GetAllObjectsOnVisualElementHandler(CommThread_GetAllObjectsOnVisualElementEvent);
            _commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(CommThread_CommunicationFailureEvent);
            _commThread.ShutDown();
        }
    }

    /// <summary>
    /// Immutable result of one load: the error flag, the camera list, the server id taken from the
    /// comm thread, and the old camera id.
    /// </summary>
    internal class CamerasLoadedEventArgs : EventArgs
    {
        private bool _errorHappened;
        private List<VisualElement> _cameras;
        private Guid _mapServerId;
        private Guid _oldCameraId;

        internal CamerasLoadedEventArgs(bool errorHappened, List<VisualElement> cameras, Guid mapServerId, Guid oldCameraId)
        {
            _errorHappened = errorHappened;
            _cameras = cameras;
            _mapServerId = mapServerId;
            _oldCameraId = oldCameraId;
        }

        internal bool ErrorHappened { get { return _errorHappened; } }
        internal List<VisualElement> Cameras { get { return _cameras; } }
        internal Guid MapServerId { get { return _mapServerId; } }
        internal Guid OldCameraId { get { return _oldCameraId; } }
    }
}
