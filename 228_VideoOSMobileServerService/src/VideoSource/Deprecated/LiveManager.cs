using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.UserProfiles;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Mobile.Server.Service.VideoSource.Deprecated
{
    /// <summary>
    /// Manages live thumbnails for all cameras in the view.
    /// Periodically refreshes the thumbnails and distributes them.
    /// </summary>
    #pragma warning disable S3881
    // ReSharper disable once InconsistentNaming
    internal class LiveManager : IDisposable
    {
        //timeout for refresh thumbnails from liveSources.  In seconds
        public static readonly int ThumbsRefreshTimeoutSecs = 60;

        // grace period, if requested thumbnail was refreshed less or equal than this value in seconds    
        public static readonly int ThumbsRefreshThresholdSecs = 10;


        /// <summary>
        /// List of camera definitions and their live thumbnails.
        /// </summary>
        private readonly Dictionary<Guid, ThumbnailClient> _liveSources;

        private CycleTaskMember _thread;
        private bool _disposed;

        /// <summary>
        /// C'stor
        /// </summary>
        public LiveManager()
        {
            _liveSources = new Dictionary<Guid, ThumbnailClient>();
            // The refresh cycle is given in milliseconds, so 60 seconds becomes 60 * 1000 = 60000.
            _thread = new CycleTaskMember(RefreshThumbnailThreadFunc, null, null, ThumbsRefreshTimeoutSecs * 1000) { Name = "LiveManager.RefreshThumbnailThreadFunc" };
            _thread.StartTask();
            _disposed = false;
        }

        /// <summary>
        /// Call this method when the list of cameras has changed.
        /// It will update its internal list and add ThumbnailClient objects.
        /// </summary>
        /// <param name="Cameras">The new camera definition.</param>
        public void SetCameras(ViewGroupTree Cameras)
        {
            SetCamerasInternal(Cameras);
        }

        /// <summary>
        /// Call this method when the list of cameras has changed.
        /// It will update its internal list and add ThumbnailClient objects.
        /// </summary>
        /// <param name="Cameras">The new camera definition.</param>
        private void SetCamerasInternal(IViewGroupTree Cameras)
        {
            try
            {
                foreach (var iTree in Cameras.GetMembersList())
                {
                    // Members that are not cameras are treated as groups and searched recursively.
                    // The cast assumes every member is a ViewGroupTree.
                    if ((iTree as ViewGroupTree).ItemType == ViewItemType.Camera)
                    {
                        bool found = false;
                        // The lock covers only the lookup. The configuration lookup and rights
                        // check run unlocked, and the dictionary is locked again just for the Add.
                        lock (_liveSources)
                            found = _liveSources.Keys.Contains((iTree as ViewGroupTree).CameraId);
                        if (!found)
                        {
                            var onCameraItem = (iTree as ViewGroupTree).CameraId;
                            var cameraItem = InternalConfig.UserContext.Configuration.GetItem(onCameraItem, Kind.Camera);
                            if (cameraItem != null)
                            {
                                if (CommChannelHelper.CheckUserRightsLive(cameraItem))
                                {
                                    lock (_liveSources)
                                        if (!_liveSources.ContainsKey((iTree as ViewGroupTree).CameraId))
                                            _liveSources.Add((iTree as ViewGroupTree).CameraId, new ThumbnailClient(cameraItem, (iTree as ViewGroupTree).ItemName));
                                }
                            }
                        }
                    }
                    else
                        SetCamerasInternal(iTree);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole walk. Cameras already added stay in the cache, and
                // the rest of the tree is skipped.
                Log.Instance.LogError(ex, "LiveManager.SetCameras");
            }
        }

        // action delegate for IterateLiveSources
        private delegate void OnItem(ThumbnailClient liveVideoSource);

        /// <summary>
        /// Iterate LiveSources
        /// </summary>
        /// <param name="onItemCallback"></param>
        private void IterateLiveSources(OnItem onItemCallback)
        {
            // make a copy of _liveSources - work is meanwhile robust against additions or deletions while operating		    
            Dictionary<Guid, ThumbnailClient> currLiveSourcesIterator;
            // Only the copy is made under the lock. Callbacks run unlocked, so a slow camera never
            // blocks SetCameras, GetThumbnail or CameraIds.
            lock (_liveSources)
                currLiveSourcesIterator = new Dictionary<Guid, ThumbnailClient>(_liveSources);
            foreach (var keyValuePair in currLiveSourcesIterator)
            {
                // Each camera is isolated, so one failing camera does not stop the others from
                // being refreshed or listed.
                try
                {
                    onItemCallback(keyValuePair.Value);
                }
                catch (Exception ex)
                {
                    Log.Instance.LogError(ex, "LiveManager.IterateLiveSources");
                }

            }
        }

        /// <summary>
        /// Iterate all cameras and refresh all thumbnails.
        /// Note: This call may block for a while, if camera driver are slow to respond.
        /// </summary>
        void RefreshThumbnailThreadFunc()
        {
            // This runs on the cycle thread. One pass may take longer than the cycle if drivers
            // are slow, since RefreshThumbnail is called serially.
            IterateLiveSources((x) => {x.RefreshThumbnail();});
        }

        /// <summary>
        /// Try to find a thumbnail from item Id.
        /// Creates the thumbnail source if not already created
        /// </summary>
        /// <param name="item">item for camera</param>
        /// <param name="timeout">Length of time to wait for the thumbnail</param>
        /// <returns>The thumbnail if found. Otherwise null</returns>
        public IThumbnail GetThumbnail(Item item, TimeSpan timeout)
        {
            // Stays null if the user lacks live rights for a camera that is not yet cached.
            IThumbnail foundThumbnail = null;
            var itemId = item.FQID.ObjectId;
            // The contains check and the later Add are separate locks. Two first requests for the
            // same camera can both create a source, and only the first one is cached.
            if (!CameraIds.Contains(itemId))
            {
                // create source and get image => not yet in dictionary, also not refreshed
                if (CommChannelHelper.CheckUserRightsLive(item))
                {
                    var src = new ThumbnailClient(item, item.Name);
                    src.RefreshThumbnail();
                    // This blocks the caller for up to timeout before the source becomes visible
                    // to the refresh cycle.
                    src.WaitForThumnail(timeout);
                    foundThumbnail = src as IThumbnail;
                    lock (_liveSources)
                        if (!_liveSources.ContainsKey(itemId))
                            _liveSources.Add(itemId, src);
                }
            }
            else
            {
                foundThumbnail = GetThumbnail(itemId);
            }
            return foundThumbnail;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the id is not cached. Callers should check CameraIds
        /// first.
        /// </summary>
        public IThumbnail GetThumbnail(Guid itemId)
        {
            lock (_liveSources)
                return _liveSources[itemId] as IThumbnail;
        }

        /// <summary>
        /// GetCameras.
        /// </summary>
        /// <returns>List of Camera.</returns>
        public List<Camera> GetCamerasParams()
        {
            List<Camera> rVal = new List<Camera>();
            // rVal is filled from this thread only, because IterateLiveSources calls back
            // synchronously.
            IterateLiveSources((x) => { rVal.Add(x.GetCameraParams()); });
            return rVal;
        }

        /// <summary>
        /// Gets a list of all cameras currently in the cache.
        /// </summary>
        public List<Guid> CameraIds
        {
            // Returns a snapshot. Later additions are not reflected in the returned list.
            get { lock (_liveSources) { return _liveSources.Keys.ToList(); } }
        }

        ~LiveManager()
        {
            // The finalizer passes true, so it also stops the cycle task and disposes the clients,
            // touching managed objects.
            Dispose(true);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Check for null on nested member variables before disposing.
                    if (_thread != null)
                    {
                        // The task is stopped before the clients are disposed. A pass already
                        // running may still use a client while it is being disposed, because
                        // IterateLiveSources works on a copy.
                        _thread.SignalTaskToStop();
                        _thread = null;
                    }
                    lock (_liveSources)
                    {
                        // Disposed clients remain in the dictionary. The _disposed flag is what
                        // keeps this from running twice.
                        foreach (var keyValuePair in _liveSources)
                        {
                            try
                            {
                                var disposable = keyValuePair.Value as IDisposable;
                                if (disposable != null)
                                    disposable.Dispose();
                            }
                            catch (Exception ex)
                            {
                                Log.Instance.LogError(ex, "LiveManager.Dispose");
                            }
                        }
                    }
                }
                _disposed = true;
            }
        }
    }
}
