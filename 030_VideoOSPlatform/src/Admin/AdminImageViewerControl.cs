using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Glue class between the SDK and internal functionality.
    /// Receive a control from internal functionality and place it inside Smart Client.
    /// </summary>
    public class AdminImageViewerControl : UserControl
    {
        private event FrameReceivedHandler _frameReceivedEvent;
        private event EventHandler _stateChangedEvent;

        /// <summary>
        /// Starts Closed; the State setter raises StateChangedEvent only on a real transition.
        /// </summary>
        private AdminImageState _state = AdminImageState.Closed;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdminImageViewerControl()
        {}

        /// <summary>
        /// Used to open Camera - will once in Connected State open the camera.
        /// </summary>
        /// <param name="cameraId"></param>
        /// <returns>true if it successfully started processes, false if it had a problem</returns>
        public virtual bool OpenVideo(Guid cameraId)
        {
            // The base class cannot show video; a usable instance only comes from
            // ClientControl.Instance.GenerateAdminImageViewerControl.
            throw new DRARIVELException("Please use the ClientControl.Instance.GenerateAdminImageViewerControl(); method to create an instance of this class.");
        }

        /// <summary>
        /// Closes the AdminImageviewer. /Can be implemented by the customer is Admin application
        /// </summary>
        public virtual void CloseVideo()
        {
        }

        /// <summary>
        /// The Media view's state.
        /// </summary>
        public virtual AdminImageState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    FireStateChangedEvent();
                }
            }
        }


        /// <summary>
        /// If pause is true video is not drawn (frozen)
        /// </summary>
        public virtual bool Pause
        { get; set; }

        /// <summary>
        /// If an image is accessible to  the implementing control developers they should expose it here - Kept for future uses.
        /// </summary>
        public virtual Image Image
        { get; set; }

        #region Event handling
        /// <summary>
        /// Event fired when a frame has been received
        /// </summary>
        public virtual event FrameReceivedHandler FrameReceivedEvent
        {
            // Explicit accessors over private events let derived viewers override subscription
            // while the Fire methods still reach handlers added through the base.
            add { _frameReceivedEvent += value; }
            remove { _frameReceivedEvent -= value; }
        }

        /// <summary>
        /// Method to fire the frame received event
        /// </summary>
        public void FireFrameReceivedEvent(int width, int height, int size, int count)
        {
            // Each call builds a new VideoInfoArgs; width and height of 0 mean the size is
            // unknown.
            if (_frameReceivedEvent != null)
                _frameReceivedEvent(this, new VideoInfoArgs() { Width=width, Height=height, DataSize=size, Count=count});
        }

        /// <summary>
        /// Event fired when the state changes
        /// </summary>
        public virtual event EventHandler StateChangedEvent
        {
            add { _stateChangedEvent += value; }
            remove { _stateChangedEvent -= value; }
        }

        /// <summary>
        /// Method to fire the state changed event, call when the state changes
        /// </summary>
        public void FireStateChangedEvent()
        {
            // A state change is raised with an empty EventArgs; listeners read State to get the
            // new value.
            if (_stateChangedEvent != null)
                _stateChangedEvent(this, new EventArgs());
        }
        #endregion
        /// <summary>
        /// The UserControl created by MediaServer - readonly
        /// </summary>
        public virtual UserControl ImageUserControl
        { get; private set; }
    }

    /// <summary>
    /// Information about a frame
    /// </summary>
    public class VideoInfoArgs : EventArgs
    {
        /// <summary>
        /// The Width of the frame - 0 = unknown
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// The Height of the frame - 0 = unknown
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// How many bytes of data the frame contains
        /// </summary>
        public int DataSize { get; set; }
        /// <summary>
        /// The number of frame - increasing for each frame (can be negative or not incremental if probe is restarted)
        /// </summary>
        public int Count { get; set; }
    }
}
