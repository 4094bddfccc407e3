/*
 * Keeps a static registry of per-instance state objects keyed by a view item instance id, so
 * separate parts of one view item can share its configuration and image viewer add-on and signal
 * each other through events. RegisterInstance must run before GetState can find anything, and
 * UnregisterInstance drops the entry again.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    internal class LPRViewItemInstanceState
    {
        #region Public methods
        /// <summary>
        /// Dictionary.Add throws if the id is already registered, so an id must be unregistered
        /// before it is registered again.
        /// </summary>
        public static void RegisterInstance(string instanceId)
        {
            _instanceStates.Add(instanceId, new LPRViewItemInstanceState());
        }

        /// <summary>
        /// Removing an id that is not registered does nothing.
        /// </summary>
        public static void UnregisterInstance(string instanceId)
        {
            _instanceStates.Remove(instanceId);
        }

        public static LPRViewItemInstanceState GetState(string instanceId)
        {
            if (_instanceStates.TryGetValue(instanceId, out var state))
            {
                return state;
            }
            //Here it is reasonable to assume that it will never get there, but just in case.
            //instance of LPRViewItemUserControl has a fallback to handle null
            return null;
        }
        #endregion

        #region Events
        public event EventHandler ImageViewerAddOnChanged;
        public event EventHandler SelectImageViewer;
        public event EventHandler ImageViewerSelectionChanged;
        #endregion
        #region Public members
        public LPRViewItemConfiguration Configuration { get; set; }
        /// <summary>
        /// ImageViewerAddOnChanged fires only when a different object is assigned; assigning the
        /// same instance again is ignored.
        /// </summary>
        public ImageViewerAddOn ImageViewerAddOn
        {
            get
            {
                return __imageViewerAddOn;
            }
            set
            {
                if(!ReferenceEquals(__imageViewerAddOn, value))
                {
                    __imageViewerAddOn = value;
                    ImageViewerAddOnChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This method and the next only raise their events, and what selection means is left to
        /// the subscribers.
        /// </summary>
        public void RequestImageViewerSelection()
        {
            SelectImageViewer?.Invoke(this, EventArgs.Empty);
        }

        public void SignalImageViewerSelectionChanged()
        {
            ImageViewerSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        private static Dictionary<string, LPRViewItemInstanceState> _instanceStates = new Dictionary<string, LPRViewItemInstanceState>();

        private ImageViewerAddOn __imageViewerAddOn;
    }
}
