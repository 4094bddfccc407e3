using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

using VideoOS.RemoteClient.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.PtzSessionController
{
    /// <summary>
    /// Class to manage a PTZ session controller. Takes care of noticing changes in the relevant information to notify clients
    /// </summary>
    public class PtzSessionController : IPtzSessionController, IDisposable
    {
        private ConcurrentDictionary<Guid, PtzSessionControllerInfo> _latestPtzSessionControllerInfo = new ConcurrentDictionary<Guid, PtzSessionControllerInfo>();
        private ConcurrentDictionary<Guid, int> _cameraReferences = new ConcurrentDictionary<Guid, int>();
        private readonly VideoOS.RemoteClient.Application.Common.IPtzSessionInfoCommunication _ptzSessionInfoCommunication;
        private readonly IApplicationController _applicationController;
        private IPtzSessionTimer _ptzSessionTimer;

        private static readonly object _lock_cameraRequestsInProgress = new object();
        private static readonly HashSet<Guid> _cameraRequestsInProgress = new HashSet<Guid>();
        private static TaskScheduler _scheduler;

        private bool _disposed = false;

        /// <summary>
        /// Raised when something changes which controller has the PTZ session
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionUserChangedEvent =
            delegate { };

        /// <summary>
        /// Raised when the remaining time of the PTZ session changes
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionTimeChangedEvent =
            delegate { };

        /// <summary>
        /// Raised when the reservation state of the current PTZ changes
        /// </summary>
        public event EventHandler<EventArgs<PtzSessionControllerInfo>> PtzSessionReservationStateChangedEvent =
            delegate { };

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="applicationController"> </param>
        /// <param name="ptzSessionInfoCommunication"></param>
        public PtzSessionController([NotNull] IApplicationController applicationController,
            [NotNull] VideoOS.RemoteClient.Application.Common.IPtzSessionInfoCommunication ptzSessionInfoCommunication) :
            this(applicationController, ptzSessionInfoCommunication, new PtzSessionTimer(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)))
        {
        }

        /// <summary>
        /// Internal Class constructor for testing
        /// </summary>
        /// <param name="applicationController"> </param>
        /// <param name="ptzSessionInfoCommunication"></param>
        /// <param name="ptzSessionTimer"></param>
        /// <param name="scheduler"></param>
        internal PtzSessionController([NotNull] IApplicationController applicationController,
            [NotNull] VideoOS.RemoteClient.Application.Common.IPtzSessionInfoCommunication ptzSessionInfoCommunication,
            [NotNull] IPtzSessionTimer ptzSessionTimer,
            TaskScheduler scheduler) :
            this(applicationController, ptzSessionInfoCommunication, ptzSessionTimer)
        {
            // The scheduler field is static, so setting it here changes the continuation scheduler
            // for every instance.
            _scheduler = scheduler;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="applicationController"> </param>
            /// <param name="ptzSessionInfoCommunication"></param>
            /// <param name="ptzSessionTimer"></param>
        public PtzSessionController([NotNull] IApplicationController applicationController,
            [NotNull] VideoOS.RemoteClient.Application.Common.IPtzSessionInfoCommunication ptzSessionInfoCommunication, [NotNull] IPtzSessionTimer ptzSessionTimer)
        {
            applicationController.NullCheck(nameof(applicationController));
            ptzSessionInfoCommunication.NullCheck(nameof(ptzSessionInfoCommunication));
            ptzSessionTimer.NullCheck(nameof(ptzSessionTimer));

            _applicationController = applicationController;
            _ptzSessionInfoCommunication = ptzSessionInfoCommunication;
            _ptzSessionTimer = ptzSessionTimer;
            // Polling starts only when Start is called; until then the subscribed handler never
            // runs.
            _ptzSessionTimer.OnTimeEvent += _ptzSessionTimer_OnTimeEvent;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
                if (disposing)//Release all allocated resources due to Disposing======
                {
                    // Set before the timer is disposed so that any callback still running returns
                    // from CallServerAsync without sending a request.
                    _disposed = true;
                    _ptzSessionTimer.Dispose();
                }
        }

        private void _ptzSessionTimer_OnTimeEvent(object sender, EventArgs e)
        {
            // Iterating a ConcurrentDictionary's Keys takes a snapshot, so cameras registered or
            // unregistered from other threads during a tick do not break the loop.
            foreach (Guid ptzSessionInfoCameraId in _latestPtzSessionControllerInfo.Keys)
            {
                // Fire and forget: each call returns at once and the result is applied in a
                // continuation, so a slow server never blocks the timer tick.
                CallServerAsync(ptzSessionInfoCameraId);
            }
        }

        /// <summary>
        /// Get the saved ptz session info
        /// </summary>
        /// <param name="cameraId"></param>
        public PtzSessionControllerInfo GetPtzSessionInfo(Guid cameraId)
        {
            if (!_latestPtzSessionControllerInfo.TryGetValue(cameraId,
                out var ptzSessionControllerInfo))
            {
                // Unregistered cameras get a default object with empty ids and Unknown user type,
                // never null, so callers need not check for null.
                ptzSessionControllerInfo = new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, null, null,
                    PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false);
            }

            return ptzSessionControllerInfo;
        }

        /// <summary>
        /// Get reference count for a camera, at the moment this is the number of ptz controls
        /// </summary>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        public int GetReferenceCount(Guid cameraId)
        {
            if (!_cameraReferences.TryGetValue(cameraId, out var count))
            {
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// Register camera. This starts to grab PTZ Session information for the camera and keep track on references.
        /// </summary>
        /// <param name="cameraId"></param>
        public void RegisterCamera(Guid cameraId)
        {
            // This lookup result is not used; IsPtzSessionEnabled looks the camera up again.
            Camera camera = _applicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

            // Cameras without PTZ, or servers without extended PTZ info, are never counted or
            // polled, so their reference count stays 0.
            if (IsPtzSessionEnabled(cameraId))
            {
                // Counts one reference per PTZ control; for example two controls on the same
                // camera give 2, and the camera is dropped only after both unregister.
                _cameraReferences.AddOrUpdate(cameraId, 1,
                    (id, count) => count + 1);

                // A new camera starts with a placeholder and gets real data on the next tick. An
                // existing camera already has data, so the event is raised at once to let the new
                // control show the current holder.
                if (!_latestPtzSessionControllerInfo.ContainsKey(cameraId))
                {
                    _latestPtzSessionControllerInfo.AddOrUpdate(cameraId,
                        new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, null, null,
                            PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false),
                        (id, ptzSessionControllerInfo) =>
                            new PtzSessionControllerInfo(cameraId, Guid.Empty, Guid.Empty, null, null,
                                PtzSessionUserType.Unknown, false, false, false, TimeSpan.Zero, TimeSpan.Zero, false));
                }
                else
                {
                    PtzSessionControllerInfo ptz = null;
                    if (_latestPtzSessionControllerInfo.TryGetValue(cameraId, out ptz))
                        PtzSessionUserChangedEvent(this,
                            new EventArgs<PtzSessionControllerInfo>(ptz));
                }
            }
        }

        /// <summary>
        /// Decrement the reference count and remove camera completely when reference is 0
        /// </summary>
        /// <param name="cameraId"></param>
        public void UnregisterCamera(Guid cameraId)
        {
            // The read and the write are separate steps, so two unregisters at the same moment can
            // both decrement from the same value and lose one.
            if (_cameraReferences.TryGetValue(cameraId, out var count))
            {
                count -= 1;
                _cameraReferences[cameraId] = count;
            }
            else
            {
                // Unregistering a camera that was never counted ends up here and removes any
                // leftover info.
                count = 0;
            }

            // Removing the camera from the info dictionary stops the polling; a reply that arrives
            // later is dropped because UpdateLastReceivedInfo updates only known cameras.
            if (count == 0)
            {
                _cameraReferences.TryRemove(cameraId, out count);
                PtzSessionControllerInfo info = null;
                _latestPtzSessionControllerInfo.TryRemove(cameraId, out info);
            }
        }

        /// <summary>
        /// Start the ptz session controller if needed
        /// </summary>
        public void Start()
        {
            _ptzSessionTimer.Start();
        }

        /// <summary>
        /// Stop the ptz session controller if needed
        /// </summary>
        public void Stop()
        {
            _ptzSessionTimer.Stop();
        }

        /// <summary>
        /// Check to see if PTZ SessionInfo is available for this camera
        /// </summary>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        private bool IsPtzSessionEnabled(Guid cameraId)
        {
            Camera camera = _applicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            // Both the camera setting and the master server option must be on; a missing camera or
            // missing PTZ settings count as off.
            return camera != null && camera.PtzSettings != null && camera.PtzSettings.PtzEnabled &&
                   _applicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions()
                       .ExtendedPtzInfo;
        }

        /// <summary>
        /// Update the last received PTZ Session inforamtion and raise any changed events
        /// </summary>
        /// <param name="ptzSessionInfo"></param>
        private void UpdateLastReceivedInfo(PtzSessionControllerInfo
            ptzSessionInfo)
        {
            // Only cameras still registered are updated, so a late reply for a removed camera does
            // not add it back.
            if (_latestPtzSessionControllerInfo.TryGetValue(ptzSessionInfo.CameraId,
                out var lastPtzSessionControllerInfo))
            {
                _latestPtzSessionControllerInfo.AddOrUpdate(ptzSessionInfo.CameraId,
                    ptzSessionInfo,
                    (id, ptzSessionControllerInfo) => ptzSessionInfo);

                // A change between null and a value raises all three events; otherwise each event
                // is raised only when its own part changed.
                if ((lastPtzSessionControllerInfo != null && ptzSessionInfo == null) ||
                    (lastPtzSessionControllerInfo == null && ptzSessionInfo != null))
                {
                    PtzSessionUserChangedEvent(this,
                        new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    PtzSessionTimeChangedEvent(this,
                        new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    PtzSessionReservationStateChangedEvent(this,
                        new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                }
                else if (lastPtzSessionControllerInfo != null && ptzSessionInfo != null)
                {
                    if (PtzSessionControllerInfo.UserChanged(lastPtzSessionControllerInfo, ptzSessionInfo))
                    {
                        PtzSessionUserChangedEvent(this,
                            new
                                EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    }

                    if (PtzSessionControllerInfo.TimeChanged(lastPtzSessionControllerInfo, ptzSessionInfo))
                    {
                        PtzSessionTimeChangedEvent(this,
                            new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    }

                    if (PtzSessionControllerInfo.ReservedChanged(lastPtzSessionControllerInfo, ptzSessionInfo))
                    {
                        PtzSessionReservationStateChangedEvent(this,
                            new EventArgs<PtzSessionControllerInfo>(ptzSessionInfo));
                    }
                }
            }
        }

        /// <summary>
        /// Async call to the server to get PtzSessionInfo for a camera
        /// </summary>
        /// <param name="cameraId"></param>
        private void CallServerAsync(Guid cameraId)
        {
            // The Contains check runs outside the lock, so two ticks racing for the same camera
            // can both pass it; HashSet.Add then just returns false and both requests proceed. The
            // check limits each camera to one request in flight, not strictly.
            if (_disposed ||
                _cameraRequestsInProgress.Contains(
                    cameraId)) //don't send a new async command if we have one already on the way back
                return;

            try
            {
                // The set is static and shared by every controller instance, so two instances
                // polling the same camera skip each other's requests too.
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Add(cameraId);
                }

                var asyncCallTask =
                    _ptzSessionInfoCommunication.AsyncPTZGetSessionInfo(cameraId);
                // The camera id is removed from the in-progress set only after the result is
                // handled, so the next tick sends a new request only once this one has finished.
                asyncCallTask.ContinueWith((f) =>
                {
                    try
                    {
                        // A faulted or cancelled request leaves the stored info unchanged; no
                        // event is raised and the next tick simply asks again.
                        if (!f.IsFaulted && !f.IsCanceled)
                        {
                            var result = f.Result;
                            PtzSessionControllerInfo ptzSessionInfo =
                                new PtzSessionControllerInfo(result, _applicationController.SystemInformation.LoginSettings);
                            
                            UpdateLastReceivedInfo(ptzSessionInfo);
                        }
                    }
                    catch (AggregateException)
                    {
                        f.Dispose();
                    }
                    finally
                    {
                        // This removal runs in a finally block, so it runs however the handling
                        // ends and the camera is polled again on later ticks.
                        lock (_lock_cameraRequestsInProgress)
                        {
                            _cameraRequestsInProgress.Remove(cameraId);
                        }
                    }
                }, _scheduler ?? TaskScheduler.Current);
            }
            catch (VideoOS.Common.CommandApi.CommandAPIException)
            {
                // The request was never started, so the camera must leave the in-progress set here
                // or it would never be polled again.
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Remove(cameraId);
                }
            }
            catch
            {
                lock (_lock_cameraRequestsInProgress)
                {
                    _cameraRequestsInProgress.Remove(cameraId);
                }

                // Other exceptions are rethrown to the timer's handler after the camera is
                // released for later ticks.
                throw;
            }
        }
    }
}
