using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Shapes;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// EventArgs with a DateTime parameter 
    /// </summary>
    public class TimeEventArgs : EventArgs
    {
        /// <summary>
        /// The point in time
        /// </summary>
        public DateTime Time;
    }

    /// <summary>
    /// VideoControl is a managed wrapper around the internal ViewItem object 
    /// representing the Live/Playback video for a single camera.
    /// </summary>
    public abstract class VideoControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This event is raised when the camera selected by the user changes.
        /// </summary>
        public abstract event EventHandler SelectedCameraChanged;

        /// <summary>
        /// This event is raised when the timestamp selected by the user changes.
        /// </summary>
        public virtual event EventHandler PlaybackTimeChanged;

        /// <summary>
        /// When set to true, this sets the SelectedCamera property to the first camera in the Cameras collection if a value
        /// for the property has not been explicitly set. 
        /// Default value for this property is true.
        /// </summary>
        public abstract bool AutoSelectFirstCamera { get; set; }

        /// <summary>
        /// When set to true, the VideoControl will display live video. When set to false, the VideoControl will display playback video. 
        /// Default value for this property is false.
        /// </summary>
        public abstract bool Live { get; set; }

        /// <summary>
        /// When applicable, this property is used to set the timestamp of the active timeline in the Smart Client.
        /// When the timestamp is first set, the Smart Client is linked to the VideoControl so that any change in 
        /// playback time is reflected in VideoControl.PlaybackTime. 
        /// </summary>
        public abstract DateTime PlaybackTime { get; set; }

        /// <summary>
        /// Sets or Gets the Federated Architecture id of the camera currently being displayed in the control.
        /// </summary>
        public abstract FQID SelectedCamera { get; set; }

        /// <summary>
        /// The Federated Architecture ids of the cameras that can be displayed in the control. 
        /// </summary>
        public abstract List<FQID> Cameras { get; set; }

        /// <summary>
        /// SupportId used to bind VideoControl to the application window in which it is embedded.
        /// </summary>
        public Guid WindowId { get; protected set; }
        
        /// <summary>
        /// Closes the VideoControl and cleans up all resources allocated to it.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Gets the paint size of the camera at the given index
        /// </summary>
        /// <param name="cameraIndex">Index of camera</param>
        /// <returns>paint size</returns>
        public virtual Size GetPaintSize(int cameraIndex)
        {
            // The base reports Size.Empty for every index, so callers must treat a zero width and
            // height as "paint size unknown" rather than as a real camera size, for example before
            // dividing by it to compute an overlay scale.
            return Size.Empty;
        }

        /// <summary>
        /// Sets or updates an image as overlay in a camera
        /// </summary>
        /// <param name="cameraIndex">index of camera</param>
        /// <param name="bitmap">overlay image</param>
        /// <param name="id">id of bitmap</param>
        /// <param name="keepAspectRatio">maintain aspect ratio</param>
        /// <param name="scaleWithDigitalZoom">scale with digital zoom</param>
        /// <param name="scaleOverlay">scale overlay when camera is resized</param>
        /// <param name="scaleFactor">scale overlay using this factor on initial addition</param>
        /// <param name="verticalDock">vertical anchoring</param>
        /// <param name="horizontalDock">horizontal anchoring</param>
        /// <param name="absolutePosX">x position relative to anchors</param>
        /// <param name="absolutePosY">y position relative to anchors</param>
        public virtual void SetOverlay(int cameraIndex, Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, 
                                        bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, 
                                        double absolutePosX, double absolutePosY)
        { }
        
        /// <summary>
        /// Clears an overlay in a camera
        /// </summary>
        /// <param name="cameraIndex">index of camera</param>
        /// <param name="id">id of bitmap</param>
        public virtual void ClearOverlay(int cameraIndex, int id)
        {
            // Clearing is expressed as SetOverlay with a null bitmap for the same camera index and
            // id, so an override of SetOverlay must treat a null bitmap as removal of that id. The
            // remaining arguments (scale factor 0, no docking, position 0,0) carry no meaning here
            // and should not be validated as if a real overlay were being placed.
            SetOverlay(cameraIndex, null, id, true, true, true, 0, DockStyle.None, DockStyle.None, 0, 0);
        }

        /// <summary>
        /// Add overlay shapes in a camera based on the given shapes
        /// </summary>
        /// <param name="cameraIndex">index of camera</param>
        /// <param name="overlayShapes">temporary overlay shapes</param>
        /// <param name="renderParameters">more rendering specs</param>
        /// <returns>UniqueId for overlay shapes</returns>
        public virtual Guid ShapesOverlayAdd(int cameraIndex, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // Guid.Empty is returned when shapes are not supported, so a caller should check for
            // it before storing the id for later ShapesOverlayUpdate or ShapesOverlayRemove calls.
            return Guid.Empty;
        }

        /// <summary>
        /// Remove overlay shapes in a camera
        /// </summary>
        /// <param name="cameraIndex">index of camera</param>
        /// <param name="id">UniqueId for overlay shapes</param>
        public virtual void ShapesOverlayRemove(int cameraIndex, Guid id)
        { }

        /// <summary>
        /// Update overlay shapes in a camera based on the given shapes
        /// </summary>
        /// <param name="cameraIndex">index of camera</param>
        /// <param name="id">UniqueId for overlay shapes</param>
        /// <param name="overlayShapes">temporary overlay shapes</param>
        /// <param name="renderParameters">more rendering specs</param>
        /// <returns>is successful</returns>
        public virtual bool ShapesOverlayUpdate(int cameraIndex, Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // The base never updates anything and always reports false, which matches the
            // Guid.Empty returned by ShapesOverlayAdd: an id from the base class can never be
            // updated.
            return false;
        }

        /// <summary>
        /// Control Timeline Selection feature, optional method not supported by all controls and client applicaitons, operation ignored in that case.
        /// </summary>
        /// <param name="from">Starting time of selection</param>
        /// <param name="to">ending time of selection</param>
        /// <remarks>In order for this function to work the VideoFocusMode property must be set to SelectedCamera and the client user must have permission to do timeline selection.</remarks>
        [SuppressMessage("Naming", "CA1716:Identifiers should not match keywords", Justification = "<Pending>")]
        public virtual void SetTimelineSelection(DateTime from, DateTime to) {}

        /// <summary>
        /// Specifies if the VideoControl should present the timeline as Local (default) or UTC.
        /// </summary>
        public virtual TimelineMode TimelineMode { get; set; }

        /// <summary>
        /// Specifies the time span of the timeline shown in the control.
        /// </summary>
        public virtual TimeSpan TimelineSpan { get; set; }

        /// <summary>
        /// The handler that is called when the PlaybackTime property changes.
        /// </summary>
        protected virtual void OnPlaybackTimeChanged()
        {
            // The delegate is copied to a local first so that a subscriber detaching on another
            // thread between the null check and the call cannot leave a null handler to be
            // invoked.
            EventHandler handler = PlaybackTimeChanged;
            // With no subscribers the event field is null and nothing is raised.
            if (handler != null)
            {
                try
                {
                    // All subscribers run in one invocation, so an exception from one stops the
                    // ones after it in the invocation list. The exception is passed to the
                    // environment's exception handler instead of propagating into the code that
                    // changed PlaybackTime.
                    handler(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    // If any exceptions are thrown, log it and safely discard the exception
                    EnvironmentManager.Instance.ExceptionHandler("VideoControl::OnPlaybackTimeChanged", ex);
                }
            }
        }
    }
}
