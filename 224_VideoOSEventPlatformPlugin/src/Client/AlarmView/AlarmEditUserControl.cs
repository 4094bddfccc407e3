/*
 * Shows one camera's video for an alarm, either as a live image viewer or as an image viewer
 * paired with a playback control bar, both bound to a playback controller created in the
 * constructor. UpdateUI points the viewer at a new camera and alarm and re-subscribes to the
 * viewer's click, double-click and recorded-image events. Clicks are passed on to the public
 * handlers, and recorded images drive the overlay. On recorded images the code builds a bitmap of
 * the alarm's rule polygons and analytics objects at the displayed image's size, and shows it only
 * while the image time is within two seconds of the alarm's event timestamp. The Send*Message
 * methods issue playback commands to that controller, and Close tears the viewer, playback bar and
 * controller down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using Alarm = VideoOS.Platform.Data.Alarm;
using Rule = VideoOS.Platform.Data.Rule;
using VideoOS.Platform.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
	/// <summary>
	/// Class containing the alarm edit window
	/// </summary>
	public partial class AlarmEditUserControl : UserControl
	{

        /// <summary>
        /// Subscribers receive the image viewer as sender; the viewer's own event is hooked up in
        /// UpdateUI only when a camera is connected.
        /// </summary>
        public EventHandler<EventArgs> ClickEvent;
        public EventHandler<EventArgs> DoubleClickEvent;

        public EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceivedEvent;


		private Alarm _alarm;
        /// <summary>
        /// Set by UpdateUI; when false, recorded images never build or show the overlay.
        /// </summary>
        private bool _showOverlay;

		private ImageViewerControl _imageViewerControl;

        bool _isPlayBackMode;
        /// <summary>
        /// Created only in playback mode and null in live mode, which is why Close checks it before
        /// closing.
        /// </summary>
        PlaybackUserControl _playbackUserControl;

        Color _defaultObjectPathColor = Color.Red;
        Color _defaultRulePathColor = Color.Blue;
        Color _defaultMotionPathColor = Color.Green;

        /// <summary>
        /// Compared against the absolute difference between image time and alarm time, so the
        /// overlay shows from two seconds before to two seconds after the alarm.
        /// </summary>
        const int _showOverlayTime = 2;     //Seconds to show
        /// <summary>
        /// Built lazily on the first recorded image after UpdateUI and disposed by RemoveOverlay;
        /// its size matches the displayed image at the time it was built.
        /// </summary>
        Bitmap _overlay = null;
        /// <summary>
        /// Tracks whether the overlay is currently set on the viewer, so it is set once on entering
        /// the time window and cleared once on leaving it.
        /// </summary>
        bool _overlayDrawn = false;
        /// <summary>
        /// The same id must be used for setting and clearing, otherwise ClearOverlay would not
        /// remove the drawn shapes.
        /// </summary>
        const int _overlayId = 12;

        /// <summary>
        /// Shared by the viewer and the playback bar, the target of every playback command here,
        /// and released in Close.
        /// </summary>
        FQID _playbackFQID;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmEditUserControl"/> class.
        /// </summary>
        /// <param name="isPlaybackMode">if set to <c>true</c> PlaybackMode should be shown, otherwise VideoMode.</param>
        public AlarmEditUserControl(bool isPlaybackMode)
		{
            InitializeComponent();
            _isPlayBackMode = isPlaybackMode;
            // In live mode the designer panels are hidden and the viewer is added straight to this
            // control; it is docked to fill only once UpdateUI runs.
            if (!_isPlayBackMode)
            {
                panelPlaybackControl.Visible = false;
                panelVideo.Visible = false;

                _imageViewerControl = VideoOS.Platform.ClientControl.Instance.GenerateImageViewerControl();
                _imageViewerControl.EnableMouseControlledPtz = true;
                _playbackFQID = VideoOS.Platform.ClientControl.Instance.GeneratePlaybackController();
                _imageViewerControl.PlaybackControllerFQID = _playbackFQID;
                // The live mode change is sent only to this control's own controller, so other
                // views are not switched.
                VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.ModeChangeCommand, VideoOS.Platform.Mode.ClientLive), _playbackFQID);
                this.Controls.Add(_imageViewerControl);
            }
            else
            {
                // In playback mode the playback bar goes in the bottom panel and the viewer in the
                // top panel, and both follow the same controller.
                _playbackUserControl = VideoOS.Platform.ClientControl.Instance.GeneratePlaybackUserControl();
                _playbackUserControl.Dock = DockStyle.Fill;
                panelPlaybackControl.Controls.Add(_playbackUserControl);

                _imageViewerControl = VideoOS.Platform.ClientControl.Instance.GenerateImageViewerControl();
                _imageViewerControl.Dock = DockStyle.Fill;
                //Important: If not the playback-control connection breaks
                _imageViewerControl.Selected = true;
                panelVideo.Controls.Add(_imageViewerControl);

                _playbackFQID = VideoOS.Platform.ClientControl.Instance.GeneratePlaybackController();
                // Init ties the playback bar to the same controller that the viewer is given on
                // the next line.
                _playbackUserControl.Init(_playbackFQID);
                _imageViewerControl.PlaybackControllerFQID = _playbackFQID;
            }
		}

		/// <summary>
		/// Updates the UI with info about the new cameraFQ and alarm to display
		/// </summary>
		/// <param name="fquid"></param>
		/// <param name="alarm"></param>
        public void UpdateUI(FQID fquid, Alarm alarm, bool showOverlay)
		{
			//Set local variable
			_alarm = alarm;
            _showOverlay = showOverlay;
            
            // Discards the bitmap built for the previous alarm, so the next recorded image
            // rebuilds it for the new alarm and image size.
            RemoveOverlay();
            //Disconnect from old camera
            if (_imageViewerControl.CameraFQID != null)
            {
                // Handlers are detached with the old camera so that reconnecting below does not
                // subscribe them twice.
                _imageViewerControl.Disconnect();
                _imageViewerControl.ClickEvent -= ImageViewerControl_ClickEvent;
                _imageViewerControl.DoubleClickEvent -= ImageViewerControl_DoubleClickEvent;
                _imageViewerControl.RecordedImageReceivedEvent -= ImageViewerControl_RecordedImageReceivedEvent;
             }
            
            //Set new camera
            _imageViewerControl.CameraFQID = fquid;
            _imageViewerControl.Dock = DockStyle.Fill;


            // The viewer is connected only when a camera is given and its window handle exists;
            // otherwise it is hidden, so a null camera blanks the view.
            if (_imageViewerControl.CameraFQID != null && _imageViewerControl.IsHandleCreated)
            {
                // Needed for RecordedImageReceivedEvent to fire, which is what drives the overlay
                // timing.
                _imageViewerControl.EnableRecordedImageDisplayedEvent = true;
                _imageViewerControl.ShowImageViewer = true;
                _imageViewerControl.Initialize();
                _imageViewerControl.Connect();
 
                _imageViewerControl.ClickEvent += ImageViewerControl_ClickEvent;
                _imageViewerControl.DoubleClickEvent += ImageViewerControl_DoubleClickEvent;
                _imageViewerControl.RecordedImageReceivedEvent += ImageViewerControl_RecordedImageReceivedEvent;
            }
            else
            {
                _imageViewerControl.ShowImageViewer = false;

            }
            
            if (_isPlayBackMode)
            {
                // The playback bar is given a list holding just this camera; raising OnSizeChanged
                // afterwards prompts a layout pass.
                _playbackUserControl.SetCameras(new List<FQID>(new FQID[] { fquid }));
                OnSizeChanged(new EventArgs());
            }
		}

        /// <summary>
        /// Passes the viewer's click on unchanged; nothing happens when no one has subscribed.
        /// </summary>
        private void ImageViewerControl_ClickEvent(object sender, EventArgs e)
        {
            if (ClickEvent != null)
                ClickEvent(sender, e);
        }

        private void ImageViewerControl_DoubleClickEvent(object sender, EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(sender, e);
        }

        /// <summary>
        /// e.DateTime is the time of the displayed image, used to decide whether the overlay
        /// belongs on screen.
        /// </summary>
        private void ImageViewerControl_RecordedImageReceivedEvent(object sender, RecordedImageReceivedEventArgs e)
        {
            if (_alarm != null && _showOverlay)
                SetOverlay(e.DateTime);
        }

       

		/// <summary>
		/// Addressed to this control's controller, so only the viewer and playback bar bound to it
		/// jump to alarmTime.
		/// </summary>
		internal void SendGoToMessage(DateTime alarmTime)
		{
			// Send playback command message to selected view items
			VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand");
			msg.Data = new PlaybackCommandData { Command = "Goto", DateTime = alarmTime };
			EnvironmentManager.Instance.SendMessage(msg, _playbackFQID);
		}

        /// <summary>
        /// Starts forward playback on this control's own controller only.
        /// </summary>
        internal void SendPlayMessage()
        {
			VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand");
			msg.Data = new PlaybackCommandData { Command = "PlayForward" };
			EnvironmentManager.Instance.SendMessage(msg, _playbackFQID);
        }

        /// <summary>
        /// Stops playback on this control's own controller only.
        /// </summary>
        internal void SendStopMessage()
        {
			VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand");
			msg.Data = new PlaybackCommandData { Command = "PlayStop" };
			EnvironmentManager.Instance.SendMessage(msg, _playbackFQID);
        }

        /// <summary>
        /// The overlay is removed before the viewer is disposed because ClearOverlay calls into the
        /// viewer, and the controller is released last, after the controls using it are closed. The
        /// viewer is not recreated, so the control cannot be reused after Close.
        /// </summary>
        internal void Close()
        {
            RemoveOverlay();
            _imageViewerControl.Disconnect();
            _imageViewerControl.ClickEvent -= ImageViewerControl_ClickEvent;
            _imageViewerControl.DoubleClickEvent -= ImageViewerControl_DoubleClickEvent;
            _imageViewerControl.RecordedImageReceivedEvent -= ImageViewerControl_RecordedImageReceivedEvent;
            _imageViewerControl.Close();
            _imageViewerControl.Dispose();
            
            if (_playbackUserControl != null)
            {
                _playbackUserControl.Close();
            }
			ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
        }

        /// <summary>
        /// Passes overlay settings straight through to the viewer, doing nothing when there is no
        /// viewer.
        /// </summary>
        private void SetOverlay(Bitmap bitmap, int overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            if (_imageViewerControl != null)
            {
                _imageViewerControl.SetOverlay(bitmap, overlayId, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
            }
        }

        /// <summary>
        /// First builds the overlay if it is missing, then adds or clears it depending on how far
        /// the image time is from the alarm time.
        /// </summary>
        private void SetOverlay(DateTime dateTime)
        {
            if (_overlay == null && _imageViewerControl != null && _alarm != null)
            {
                // If no image is displayed yet, no overlay is built and the next recorded image
                // tries again.
                Bitmap b = _imageViewerControl.GetCurrentDisplayedImageAsBitmap();
                if (b != null)
                {
                    _overlay = CreateOverlay(_alarm, b.Width, b.Height);
                    // The grabbed frame is only needed for its size, so it is disposed at once.
                    b.Dispose();
                    b = null;
                }
            }

            if (_overlay != null && _imageViewerControl != null && _alarm != null && _alarm.EventHeader != null)
            {
                // Example: alarm at 10:00:00 and an image at 09:59:58.5 in UTC give a span of -1.5
                // s; Duration is 1.5, which is within 2, so the overlay is drawn.
                TimeSpan span = dateTime.ToUniversalTime() - _alarm.EventHeader.Timestamp;
                
                //Show the overlay at start
                if (_showOverlay && _overlay != null)
                {
                    TimeSpan duration = span.Duration();
                    if (duration.TotalSeconds <= _showOverlayTime && !_overlayDrawn)
                    {
                        try
                        {
                            // The bitmap matches the displayed image's size and is scaled with the
                            // image and its digital zoom from the origin, which keeps the shapes
                            // over the video. If the call throws, _overlayDrawn stays false and
                            // the next frame tries again; the return keeps frames inside the
                            // window away from the removal step below.
                            _imageViewerControl.SetOverlay(_overlay, _overlayId, false, true, true, 1.0, DockStyle.None, DockStyle.None, 0.0, 0.0);
                            _overlayDrawn = true;
                        }
                        catch { }
                        return;
                    }
                }

                // Remove overlays
                if (_overlay == null || span.Duration().TotalSeconds > _showOverlayTime)
                {
                    // Example: an image 2.5 s from the alarm clears the overlay once and resets
                    // the flag, so moving back inside the window draws it again.
                    if (_overlayDrawn)
                    {
                        ClearOverlay();
                        _overlayDrawn = false;
                    }
                }

            }
        }

        /// <summary>
        /// Removes only the overlay from the viewer and keeps the bitmap for reuse.
        /// </summary>
        private void ClearOverlay()
        {
            if (_imageViewerControl != null)
                _imageViewerControl.ClearOverlay(_overlayId);
        }

        /// <summary>
        /// Also disposes the cached bitmap and resets the drawn flag, forcing a rebuild for the
        /// next alarm.
        /// </summary>
        private void RemoveOverlay()
        {
            ClearOverlay();

            if (_overlay != null)
            {
                _overlay.Dispose();
                _overlay = null;
            }
            _overlayDrawn = false;
        }

        //
        // Drawing with shapes on video
        //

        /// <summary>
        /// Draw a polygon shape
        /// </summary>
        /// <param name="g">global image</param>
        /// <param name="polygon">polygon description points are in relative coordinates</param>
        /// <param name="width">width of image</param>
        /// <param name="height">height of image</param>
        /// <param name="type">kind of polygon object, sets the default line color</param>
        private void DrawPolygon(Graphics g, TPolygon polygon, int width, int height, DrawType type)
        {
            if (polygon != null && polygon.PointList != null)
            {
                List<Point> pointList = new List<Point>();
                
                // Points count as normalized unless some X or Y exceeds 1, so a polygon whose
                // pixel coordinates all lie within 0 to 1 is also scaled.
                bool isNormalized = true;
                //Check if it is normalized or absolute coordinates
                foreach (TPoint p in polygon.PointList)
                {
                    if (p.X > 1 || p.Y > 1)
                    {
                        isNormalized = false;
                        break;
                    }
                }

                if (isNormalized)
                {
                    //Convert to absolute coordinates
                    foreach (TPoint p in polygon.PointList)
                    {
                        // Scales by size minus one so that 1.0 lands on the last pixel; for
                        // example X 0.5 on a 640-wide image gives (int)319.5 = 319.
                        Point convert = new Point((int)(p.X * (width - 1)), (int)(p.Y * (height - 1)));
                        pointList.Add(convert);
                    }
                }
                else
                {
                    foreach (TPoint p in polygon.PointList)
                    {
                        // Absolute coordinates are truncated to whole pixels.
                        Point convert = new Point((int)p.X, (int)p.Y);
                        pointList.Add(convert);
                    }
                }
                //Completing the circle
                if (polygon.Closed == true && pointList.Count > 0)
                    pointList.Add(pointList[0]);

                // With Closed true the first point was appended, so the path returns to its start.
                GraphicsPath path = new GraphicsPath();
                path.AddLines(pointList.ToArray());


                //Default line color
                Color drawLineColor = _defaultObjectPathColor;
                // Color priority: the default for the draw type first, then the polygon's own
                // color if present; bounding boxes fall back to the object red.
                if (type == DrawType.Rule)
                    drawLineColor = _defaultRulePathColor;
                else if (type == DrawType.Motion)
                    drawLineColor = _defaultMotionPathColor;
                
                //Overridden line color by
                if (polygon.Color != null)
                    drawLineColor = Color.FromArgb(polygon.Color.A, polygon.Color.R, polygon.Color.G, polygon.Color.B);
                
                //Fill drawing
                if (polygon.Closed == true && polygon.FillColor != null)
                {
                    // The fill is drawn before the outline so the outline stays visible on top.
                    Color drawFillColor = Color.FromArgb(polygon.FillColor.A, polygon.FillColor.R, polygon.FillColor.G, polygon.FillColor.B);
                    using (SolidBrush brush = new SolidBrush(drawFillColor))
                    {
                        g.FillPath(brush, path);
                    }
                }

                //Line drawing around
                using (SolidBrush brush = new SolidBrush(drawLineColor))
                {
                    using (Pen pen = new Pen(brush))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the box into a closed four-corner polygon, running left-top, right-top,
        /// right-bottom, left-bottom, with no fill and the box's color; a null box draws nothing.
        /// </summary>
        private void DrawBoundingBox(Graphics g, int width, int height, BoundingBox boundingBox)
        {
            if (boundingBox != null)
            {
                PointList pL = new PointList();
                TPoint p = new TPoint();
                p.X = boundingBox.Left; p.Y = boundingBox.Top;
                pL.Add(p);
                p = new TPoint();
                p.X = boundingBox.Right; p.Y = boundingBox.Top;
                pL.Add(p);
                p = new TPoint();
                p.X = boundingBox.Right; p.Y = boundingBox.Bottom;
                pL.Add(p);
                p = new TPoint();
                p.X = boundingBox.Left; p.Y = boundingBox.Bottom;
                pL.Add(p);

                TPolygon polygon = new TPolygon();
                polygon.PointList = pL;
                polygon.Closed = true;
                polygon.FillColor = null;
                polygon.Color = boundingBox.Color;
                DrawPolygon(g, polygon, width, height, DrawType.BoundingBox);
            }

           
        }

        /// <summary>
        /// Rules without a polygon list are skipped; ruleList itself must not be null, which
        /// CreateOverlay checks.
        /// </summary>
        private void DrawRules(Graphics g, int width, int height, RuleList ruleList)
        {
            foreach (Rule rule in ruleList)
            {
                if (rule.PolygonList != null)
                {
                    foreach (TPolygon polygon in rule.PolygonList)
                    {
                        DrawPolygon(g, polygon, width, height, DrawType.Rule);
                    }
                }
            }
        }

        /// <summary>
        /// Each object's motion path is drawn in green; after that its polygon is drawn, or its
        /// bounding box when it has no polygon.
        /// </summary>
        private void DrawObjects(Graphics g, int width, int height, AnalyticsObjectList analyticsObjectList)
        {
            foreach (AnalyticsObject analyticsObject in analyticsObjectList)
            {
                if (analyticsObject.Motion != null)
                    DrawPolygon(g, analyticsObject.Motion.Path, width, height, DrawType.Motion);
                if (analyticsObject.Polygon != null)
                    DrawPolygon(g, analyticsObject.Polygon, width, height, DrawType.Object);
                else
                    DrawBoundingBox(g, width, height, analyticsObject.BoundingBox);
            }
        }

        private enum DrawType { Object, Rule, BoundingBox, Motion }

        /// <summary>
        /// Returns a new bitmap owned by the caller; rules are drawn before objects, so objects
        /// appear on top of rule areas.
        /// </summary>
        private Bitmap CreateOverlay(Alarm item, int width, int height)
        {

            Bitmap bitmap = new Bitmap(width, height);


            using (Graphics g = Graphics.FromImage(bitmap))
            {
                AnalyticsObjectList analyticsObjectList = item.ObjectList;
                
                if (item.RuleList != null)
                    DrawRules(g, width, height, item.RuleList);


                if (analyticsObjectList != null)
                    DrawObjects(g, width, height, analyticsObjectList);

            }

            return bitmap;
        }

  }
}
