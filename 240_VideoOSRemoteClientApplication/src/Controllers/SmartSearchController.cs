using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis; // suppress warning from CA1030

using VideoOS.Common.Proxy.Recorder;

using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// Controller for Smart Search.
	/// </summary>
	public class SmartSearchController
	{
		#region Construct

		/// <summary>
		/// Construct a new Smart Search Controller. For internal use by SC only.
		///</summary>
		public SmartSearchController()
        {
        }
        #endregion

        #region Members

        /// <summary>Default grid width in number of cells.</summary>
        public static readonly int DefaultGridWidth = 32;

        /// <summary>Default grid height in number of cells.</summary>
        public static readonly int DefaultGridHeight = 32;

        /// <summary>Default grid mask</summary>
        public static readonly string DefaultGridMask = new string('1', DefaultGridWidth * DefaultGridHeight);

        /// <summary>
        /// Show/Hide the grid.
        /// </summary>
        protected bool _showGrid = false;

        /// <summary>
        /// The current exclude regions select state
        /// </summary>
        protected ExcludeRegionsSelectStateType _excludeRegionsSelectState = ExcludeRegionsSelectStateType.Clear;
        #endregion

        #region Events

        /// <summary>
        /// Event raised when show grid state changes.
        /// </summary>
        public event EventHandler ShowGridChangedEvent;

        /// <summary>
        /// Raise the ShowGridChangedEvent.
        /// </summary>
        protected virtual void FireShowGridChangedEvent()
        {
            // Listeners are invoked only when at least one is subscribed, and each raise passes a
            // new, empty EventArgs.
            if (ShowGridChangedEvent != null)
            {
                ShowGridChangedEvent(this, new EventArgs());
            }
        }


        /// <summary>
        /// Event raised when exclude regions select state changes. This is used to
        /// change button image.
        /// </summary>
        public event EventHandler ExcludeRegionsSelectStateChangedEvent;

        /// <summary>
        /// Raise the ExcludeRegionsSelectStateChangedEvent.
        /// </summary>
        protected virtual void FireExcludeRegionsSelectStateChangedEvent()
        {
            if (ExcludeRegionsSelectStateChangedEvent != null)
            {
                ExcludeRegionsSelectStateChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event raised when user requests all existing exclude regions to be cleared.
        /// </summary>
        public event EventHandler ClearExcludeRegionEvent;

        /// <summary>
        /// Raise the ClearExcludeRegionEvent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Standard SC implementation.")]
		protected virtual void FireClearExcludeRegionEvent()
        {
            if (ClearExcludeRegionEvent != null)
            {
                ClearExcludeRegionEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event handler type for SetMotionOverlayEvent.
        /// </summary>
        public delegate void SetMotionOverlayEventHandler(object sender, SetMotionOverlayEventArgs e);

        /// <summary>
        /// Event raised when Smart Search RenderAction requests that the 
        /// ForensicSearch Smart Search filter Mask be changed.
        /// </summary>
        public event SetMotionOverlayEventHandler SetMotionOverlayEvent;

        /// <summary>
        /// Raise the SetMotionOverlayEvent.
        /// </summary>
        protected virtual void FireSetMotionOverlayEvent(SetMotionOverlayEventArgs e)
        {
            if (SetMotionOverlayEvent != null)
            {
                SetMotionOverlayEvent(this, e);
            }
        }

        /// <summary>
        /// Event handler type for SmartSearchGridChangedEvent
        /// </summary>
        public delegate void CurrentSmartSearchGridChangedEventHandler(object sender, CurrentSmartSearchGridChangedEventArgs e);

        /// <summary>
        /// Event raised when current smart search grid has changed.
        /// </summary>
        public event CurrentSmartSearchGridChangedEventHandler CurrentSmartSearchGridChangedEvent;

        /// <summary>
        /// Raise the event.
        /// </summary>
        protected virtual void FireCurrentSmartSearchGridChangedEvent(CurrentSmartSearchGridChangedEventArgs e)
        {
            if (CurrentSmartSearchGridChangedEvent != null)
            {
                CurrentSmartSearchGridChangedEvent(this, e);
            }
        }

        #endregion

		#region Public Properties

		/// <summary>
		/// Is the grid to be shown or not
		/// </summary>
		public virtual bool ShowGrid
        {
            get { return _showGrid; }
            set
            {
                // The event fires only on a real change, so assigning the same value again
                // notifies no one.
                if (_showGrid != value)
                {
                    _showGrid = value;
                    FireShowGridChangedEvent();
                }
            }
        }

		/// <summary>
		/// Exclude regions Select button state types.
		/// </summary>
		public enum ExcludeRegionsSelectStateType
        {
            /// <summary>Select</summary>
            Select = 0,
            /// <summary>Clear</summary>
            Clear = 1
        }

		/// <summary>
		/// The current exclude regions select state
		/// </summary>
		public virtual ExcludeRegionsSelectStateType ExcludeRegionsSelectState {
			get { return _excludeRegionsSelectState; }
			set {
				// As with ShowGrid, the event fires only when the state actually changes.
				if (_excludeRegionsSelectState != value)
				{
					_excludeRegionsSelectState = value;
					FireExcludeRegionsSelectStateChangedEvent();
				}
			}
		}
		#endregion

		#region General methods and events used by Smart Search related Actions
		/// <summary>
		/// Reset to default state.
		/// </summary>
		internal void ResetToDefaultState()
        {
            ShowGrid = false;
			// Assigning the field rather than the property means a reset never raises
			// ExcludeRegionsSelectStateChangedEvent. ShowGrid, set through its property, still
			// raises ShowGridChangedEvent if it was true.
			_excludeRegionsSelectState = ExcludeRegionsSelectStateType.Clear;
		}

		/// <summary>
		/// Tell event listeners that the exclude masks have changed.
		/// </summary>
		public void ClearExcludeRegion()
        {
            // No state is kept here; clearing is left entirely to the event listeners.
            FireClearExcludeRegionEvent();
        }

		/// <summary>
		/// Arguments enclosed in an EventArg that is sent as a parameter to the SetMotionOverlayEvent listeners.
		/// </summary>
		public class SetMotionOverlayEventArgs : EventArgs
        {
            /// <summary>The motion Image mask.</summary>
            protected ImageMask _motionMask;
            /// <summary>
            /// Constructor.
            /// </summary>
            public SetMotionOverlayEventArgs(ImageMask motionMask)
            {
                _motionMask = motionMask;
            }
            /// <summary>
            /// Retrieves motion Image mask.
            /// </summary>
            public virtual ImageMask MotionMask
            {
                get { return _motionMask; }
                set { _motionMask = value;}
            }
        }

		/// <summary>
		/// Change the ForensicSearch Smart Search filter Mask as specified.
		/// </summary>
		/// <param name="motionMask">The new motion image mask</param>
		public void SetMotionOverlay(ImageMask motionMask)
        {
            // Each call builds new arguments, and the mask is passed on exactly as given, null
            // included.
            FireSetMotionOverlayEvent(new SetMotionOverlayEventArgs(motionMask));
        }
        #endregion

        #region Smart Search Grid Specific Structures and Methods

        /// <summary>
        /// Arguments enclosed in an EventArg that is sent as a parameter with CurrentSmartSearchGridChangedEvent.
        /// </summary>
        public class CurrentSmartSearchGridChangedEventArgs : EventArgs
        {
            /// <summary>The camera item whose grid had changed.</summary>
            protected CameraViewItem _cameraViewItem;

            /// <summary>
            /// Constructor.
            /// </summary>
            public CurrentSmartSearchGridChangedEventArgs(CameraViewItem cameraViewItem)
            {
                _cameraViewItem = cameraViewItem;
            }

           /// <summary>
            /// Retrieves CameraViewItem.
            /// </summary>
            public virtual CameraViewItem CameraViewItem
            {
                get { return _cameraViewItem; }
                set { _cameraViewItem = value; }
            }
        }

        /// <summary>
        /// Has Smart Search grid changed for this client?
        /// </summary>
        public bool IsSmartSearchGridChanged(CameraViewItem cameraViewItem)
        {
            // A client-side override lives in two temporary properties on the camera item and
            // counts only when both are present.
            Object tempSize = cameraViewItem.GetTemporaryProperty("SmartSearchGridSize");
            Object tempMask = cameraViewItem.GetTemporaryProperty("SmartSearchGridMask");
            // Both values must exist with the expected types. A size without a mask, a mask
            // without a size, or a value of another type is treated as no override.
            if (!(tempSize is Size && tempMask is String))
            { // There is no temporarily set grid size and mask so we use the standard 
                // grid size and mask set in the system. These will not normally be different
                // between client computers.
                return false;
            }
            // When neither the client mask nor the standard mask contains a '0', the two count as
            // unchanged. A differing size alone then does not report a change.
            if (((string)tempMask).IndexOf('0') < 0 && cameraViewItem.SmartSearchGridMask.IndexOf('0') < 0)
            { // Client set mask is probably invalid (no usable cell) so ignore it.
                return false;
            }

            // These are value comparisons: the boxed Size compares width and height, and the
            // string compares its characters.
            if (!tempSize.Equals(cameraViewItem.SmartSearchGridSize)
                || !tempMask.Equals(cameraViewItem.SmartSearchGridMask))
            { // Grid size and mask has changed form standard. We now use
                // temporary values.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Retrieve current Smart Search grid size and mask.
        /// </summary>
        public void GetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, out Size gridSize, out string gridMask)
        {
            Object tempSize = cameraViewItem.GetTemporaryProperty("SmartSearchGridSize");
            Object tempMask = cameraViewItem.GetTemporaryProperty("SmartSearchGridMask");
            // Order of precedence: client override first, then the system setting, then the
            // built-in defaults.
            if (tempSize is Size && tempMask is String)
            { // We have a temporarily set grid size and mask so we use this rather
                // than the standard grid size and mask. 
                gridSize = (Size)tempSize;
                gridMask = (string)tempMask;
            }
            else if (cameraViewItem.SmartSearchGridSize.Width > 0 && cameraViewItem.SmartSearchGridSize.Height > 0)
            { // Standard grid size and mask set in the system.
                // This branch needs a positive width and a positive height. A zero or negative
                // dimension falls through to the defaults even if a standard mask is set.
                gridSize = cameraViewItem.SmartSearchGridSize;
                gridMask = cameraViewItem.SmartSearchGridMask;
            }
            else
            { // No standard grid size and mask. Use the reference settings.
                // One mask character per cell, so 32 x 32 gives a mask of 1024 '1' characters.
                gridSize = new Size(DefaultGridWidth, DefaultGridHeight);
                gridMask = DefaultGridMask;
            }
        }

        /// <summary>
        /// Set client grid size and mask. This can only be used temporarily
        /// until the client restart (because it will need to change for the
        /// next client if setting for the camera are changed on the server).
        /// </summary>
        public void SetCurrentSmartSearchGrid(CameraViewItem cameraViewItem, Size gridSize, string gridMask)
        {
            // Do not set the standard grid size and mask. This is done by configuration.

            Object tempSize = cameraViewItem.GetTemporaryProperty("SmartSearchGridSize");
            Object tempMask = cameraViewItem.GetTemporaryProperty("SmartSearchGridMask");
            // Returning early skips both the write and the event, so repeating a call with the
            // same size and mask notifies listeners only once.
            if (tempSize is Size && tempMask is String && tempSize.Equals(gridSize) && tempMask.Equals(gridMask))
            { // Nothing has changed.
                return;  
            }

            // Size and mask are written together because readers ignore the override unless both
            // are present.
            cameraViewItem.SetTemporaryProperty("SmartSearchGridSize", gridSize);
            cameraViewItem.SetTemporaryProperty("SmartSearchGridMask", gridMask);

            // Raised after both properties are stored, so a listener calling
            // GetCurrentSmartSearchGrid already sees the new grid.
            FireCurrentSmartSearchGridChangedEvent(new CurrentSmartSearchGridChangedEventArgs(cameraViewItem));
        }
        #endregion
    }
}
