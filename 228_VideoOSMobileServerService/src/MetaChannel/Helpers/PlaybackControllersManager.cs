using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    /// <summary>
    /// Managers for all PlaybackrControlers.
    /// <para>There is only one instance of this class in service implementation.</para>
    /// </summary>
    internal class PlaybackControllersManager : IControl
    {
        #region Implementation of IControl
        public void Start()
        {
            //NOP
        }

        public void Stop()
        {
            Close();
        }

        /// <summary>
        /// Destroy all Playbackcontrollers and empty controllers dictionary.
        /// </summary>
        public void Close()
        {
            CloseAllControllers();
        }
        #endregion

        public delegate void CloseAllVideoChannels(Guid controllerId);

        public CloseAllVideoChannels CloseAllChannels;

        private readonly object _lockerPlaybackControllers = new object();

        private readonly Dictionary<Guid, IPlaybackController> _dictPlaybackControllers = new Dictionary<Guid, IPlaybackController>();

        private void CloseAllControllers()
        {
            List<IPlaybackController> lst;
            lock (_lockerPlaybackControllers)
            {
                // Copy and clear under the lock, then close outside it, so channel and dispose
                // callbacks never run while the lock is held and cannot deadlock against callers
                // that take it.
                lst = _dictPlaybackControllers.Values.ToList();
                _dictPlaybackControllers.Clear();
            }

            foreach (var ctrl in lst)
            {
                // CloseAllChannels is called without a null check; it must be assigned before any
                // controller is closed, or this throws and the remaining controllers in the list
                // are left undisposed.
                CloseAllChannels(ctrl.Id);
                DenitController(ctrl);
            }
        }

        /// <summary>
        /// Close given Controller
        /// </summary>
        /// <param name="playbackController">The one to close</param>
        public void DenitController(IPlaybackController playbackController)
        {
            // Dispose failures are logged and swallowed so one faulty controller does not stop the
            // rest of a batch from being closed.
            try
            {
                //Controllers must allways be disposable. It is coded in server service code.
                (playbackController as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "PlaybackControllersManager.DenitController");
            }
        }

        internal delegate void OnController(Guid key, IPlaybackController controller);

        /// <summary>
        /// Check all controllers if they are timed out.
        /// <para>If timed out, it is removed and destroyed.</para>
        /// </summary>
        /// <param name="timeout">TImeout value</param>
        public void CheckControllersTimeout(TimeSpan timeout)
        {
            var removeKeys = new List<Guid>();
            var removeControllers = new List<IPlaybackController>();
            // Expiry is checked on a snapshot, so a controller added during the scan is not seen
            // until the next call.
            IterateControllers((key, controller) =>
            {
                if (controller.HasExpired(timeout))
                {
                    removeKeys.Add(key);
                    removeControllers.Add(controller);
                }
            });

            lock (_lockerPlaybackControllers)
            {
                // Keys are removed by id; a controller replaced or already removed since the
                // snapshot is just skipped by Remove.
                foreach (var key in removeKeys)
                {
                    _dictPlaybackControllers.Remove(key);
                }
            }
            // Disposal happens outside the lock, for the same reason as in CloseAllControllers.
            foreach (var ctrl in removeControllers)
            {
                DenitController(ctrl);
            }
        }

        internal void IterateControllers(OnController onController)
        {
            Dictionary<Guid, IPlaybackController> dict;
            lock (_lockerPlaybackControllers)
            {
                // Snapshot copy lets callbacks run without the lock and lets them add or remove
                // controllers without invalidating the enumeration.
                dict = new Dictionary<Guid, IPlaybackController>(_dictPlaybackControllers);
            }
            foreach (var item in dict)
            {
                try
                {
                    // An exception from one callback is logged and the iteration continues with
                    // the next controller.
                    onController(item.Key, item.Value);
                }
                catch (Exception ex)
                {
                    Log.Instance.LogError(ex, "IterateControllers");
                }
            }
        }

        /// <summary>
        /// Create a new Playback controller for playbackdata client service. New Controller is stored in dictionary with GUID as
        /// key.
        /// </summary>
        /// <param name="controllerId">Id of the new controller, or Guid.Empty on error.</param>
        /// <param name="playbackRange">Playback range inc speed to deliver data for. </param>
        /// <param name="closeOldControllers">If true close all other controllers.</param>
        /// <returns>ErrorCodes.OK or Error</returns>
        public ErrorCodes CreatePlaybackController(out Guid controllerId, TimeRange playbackRange, bool closeOldControllers = false)
        {
            ErrorCodes result = ErrorCodes.OK;
            // The id is fixed before the try so the caller gets a new Guid on success and
            // Guid.Empty only when an exception occurs.
            controllerId = Guid.NewGuid();

            try
            {
                if (closeOldControllers)
                {
                    // Closing old controllers is not atomic with the insert, so another thread can
                    // add a controller between the two steps.
                    CloseAllControllers();
                }

                //Create the controller in everycase. Error is reported to client.
                lock (_lockerPlaybackControllers)
                {
                    // Indexer assignment overwrites rather than throws on a duplicate key; with a
                    // fresh Guid a collision is not expected.
                    _dictPlaybackControllers[controllerId] = new PlaybackControllerCustom(playbackRange);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "CreatePlaybackController");
                controllerId = Guid.Empty;
                result = ErrorCodes.InternalServerError;
            }
            return result;
        }

        /// <summary>
        /// Get the controller instance given controller id.
        /// </summary>
        /// <param name="controllerId">Id to get controller.</param>
        /// <returns>IPlaybackController instance or null</returns>
        public IPlaybackController GetPlaybackController(Guid controllerId)
        {
            IPlaybackController result = null;
            try
            {
                // Guid.Empty is the error value from CreatePlaybackController, so it is never
                // looked up.
                if (Guid.Empty != controllerId)
                {
                    lock (_lockerPlaybackControllers)
                    {
                        if (_dictPlaybackControllers.ContainsKey(controllerId))
                        {
                            result = _dictPlaybackControllers[controllerId];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "PlaybackCOntrollerManager.GetPlaybackController()");
            }
            return result;
        }

        /// <summary>
        /// Find the controller with search criteria delegate.
        /// </summary>
        public IEnumerable<IPlaybackController> Find(Predicate<IPlaybackController> match)
        {
            // Matches come from a snapshot; a returned controller may already have been removed
            // and disposed by the time the caller uses it.
            var result = new List<IPlaybackController>();

            IterateControllers((id, controller) =>
            {
                if (match(controller))
                {
                    result.Add(controller);
                }
            });
            return result;
        }
    }
}
