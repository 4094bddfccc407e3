/*
 * Plays back recorded video from one camera around an alarm, in a borderless, always-on-top window
 * with a progress bar along the bottom. The caller sets the write-only properties (camera,
 * controller manager, view item, and start, alarm and end times) before the form loads, because
 * Load connects the embedded image viewer using them. Once the viewer grants the connection,
 * playback jumps to the alarm time. A 50 ms timer then advances the playback time by elapsed
 * wall-clock time, loops back to the start after passing the end, and resizes the inner progress
 * panel. Closing calls Init on the viewer again and then disposes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Xml;

using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.AlarmObjects;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Common;

using VideoOS.Utilities;
using VideoOS.Utilities.Log;

using VideoOS.Shared;
using VideoOS.Shared.Data;
using VideoOS.Shared.Data.ProductSpecific;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
	internal class AlarmPreviewForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel _imageViewerPanel;

		private System.Windows.Forms.Panel _topPanel;
		private System.Windows.Forms.Panel _rightPanel;
		private System.Windows.Forms.Panel _leftPanel;
		private System.Windows.Forms.Panel _bottomPanel;
		private System.Windows.Forms.Panel _progressPanel;
		private System.Windows.Forms.Panel _progressCompletedPanel;
		private System.Windows.Forms.Timer _playbackTimer;

		protected VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager _controllerManager;
		protected Camera _cameraDevice;
		protected CameraViewItem _cameraViewItem;

		protected DateTime _startDateTime;
		protected DateTime _alarmDateTime;
		protected DateTime _endDateTime;

		protected AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer _imageViewerActiveX = new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer();

		/// <summary>
		/// Loaded once per type by the static constructor and shared by every instance as the
		/// header background; the form's Dispose does not dispose it.
		/// </summary>
		private static System.Drawing.Image _staticHeaderImage;

		static AlarmPreviewForm()
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			string assemblyName = assembly.GetName().Name;

			_staticHeaderImage = System.Drawing.Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.AlarmsPanelControl.resources.alarm_viewer_top.png"));
		}

		public AlarmPreviewForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
			_topPanel.BackgroundImage = _staticHeaderImage;

			// The viewer control is created in the field initializer; here it is docked to fill
			// the panel that sits between the four border panels.
			_imageViewerActiveX.Dock = DockStyle.Fill;
			_imageViewerPanel.Controls.Add(_imageViewerActiveX);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPreviewForm));
            this._imageViewerPanel = new System.Windows.Forms.Panel();
            this._topPanel = new System.Windows.Forms.Panel();
            this._rightPanel = new System.Windows.Forms.Panel();
            this._leftPanel = new System.Windows.Forms.Panel();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._progressPanel = new System.Windows.Forms.Panel();
            this._progressCompletedPanel = new System.Windows.Forms.Panel();
            this._playbackTimer = new System.Windows.Forms.Timer(this.components);
            this._bottomPanel.SuspendLayout();
            this._progressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageViewerPanel
            // 
            resources.ApplyResources(this._imageViewerPanel, "_imageViewerPanel");
            this._imageViewerPanel.Name = "_imageViewerPanel";
            // 
            // _topPanel
            // 
            this._topPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(186)))));
            resources.ApplyResources(this._topPanel, "_topPanel");
            this._topPanel.Name = "_topPanelAPF";
            // 
            // _rightPanel
            // 
            this._rightPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(186)))));
            resources.ApplyResources(this._rightPanel, "_rightPanel");
            this._rightPanel.Name = "_rightPanelAlarm";
            // 
            // _leftPanel
            // 
            this._leftPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(186)))));
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanelAPF";
            // 
            // _bottomPanel
            // 
            this._bottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(186)))));
            this._bottomPanel.Controls.Add(this._progressPanel);
            resources.ApplyResources(this._bottomPanel, "_bottomPanel");
            this._bottomPanel.Name = "_bottomPanelAlarm";
            // 
            // _progressPanel
            // 
            resources.ApplyResources(this._progressPanel, "_progressPanel");
            this._progressPanel.BackColor = System.Drawing.Color.Black;
            this._progressPanel.Controls.Add(this._progressCompletedPanel);
            this._progressPanel.Name = "_progressPanel";
            // 
            // _progressCompletedPanel
            // 
            this._progressCompletedPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this._progressCompletedPanel, "_progressCompletedPanel");
            this._progressCompletedPanel.Name = "_progressCompletedPanel";
            // 
            // _playbackTimer
            // 
            this._playbackTimer.Interval = 50;
            this._playbackTimer.Tick += new System.EventHandler(this._playbackTimer_Tick);
            // 
            // AlarmPreviewForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._bottomPanel);
            this.Controls.Add(this._rightPanel);
            this.Controls.Add(this._leftPanel);
            this.Controls.Add(this._topPanel);
            this.Controls.Add(this._imageViewerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AlarmPreviewForm";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AlarmPreviewForm_Closing);
            this.Load += new System.EventHandler(this.AlarmPreviewForm_Load);
            this._bottomPanel.ResumeLayout(false);
            this._progressPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void AlarmPreviewForm_Load(object sender, System.EventArgs e)
		{
			ImageViewerConnect();
		}

		/// <summary>
		/// These setters have no getters and must be called before the form is shown, since Load
		/// and the connect handler read the fields they set.
		/// </summary>
		public DateTime StartDateTime { set { _startDateTime = value; } }
		public DateTime AlarmDateTime { set { _alarmDateTime = value; } }
		public DateTime EndDateTime { set { _endDateTime = value; } }

		public Camera CameraDevice { set { _cameraDevice = value; } }

		public VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager ControllerManager { set { _controllerManager = value; } }
		public VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem CameraViewItem { set { _cameraViewItem = value; } }

		protected void ImageViewerConnect()
		{
			// The handler is attached before the viewer connects, and the event status is set to 1
			// before connecting.
			_imageViewerActiveX.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(_imageViewerActiveX_onConnectResponseReceived);

			_imageViewerActiveX.Init();
            ImageViewerLocalizer.Localize(_imageViewerActiveX);
			_imageViewerActiveX.SetOnConnectResponseReceivedEventStatus(1);
			_imageViewerActiveX.SetShowImageHeaderStatus(0,0,0,0);
			_imageViewerActiveX.SetAllowMouseControlledPtzStatus(0);

			string recorderXmlEncoding = _cameraDevice.Recorder.XmlEncoding;
			_imageViewerActiveX.SetXmlEncoding(recorderXmlEncoding);

			XmlDocument xypDoc = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(_cameraDevice, _controllerManager.ServerCommandController.LoginToken);
			_imageViewerActiveX.ConnectUsingCameraConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, 
				_controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, 
				xypDoc.OuterXml);

			// FrameRate is used directly as an index: 0 gives "full", 1 "medium" and 2 "low", so
			// FrameRate 1 yields framerate="medium" motiononly="no"; any other value throws
			// IndexOutOfRangeException.
			string[] frameRateStrings = {"full", "medium", "low"};
			string frameRateString = "framerate=\"" + frameRateStrings[_cameraViewItem.FrameRate] + "\" motiononly=\"no\"";
			_imageViewerActiveX.SetVideoStreamAttributes(frameRateString);
		}

		private void _imageViewerActiveX_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
		{
			// A refused connection returns early, so the timer never starts and the progress bar
			// is never updated.
			if(e.bConnectionGranted == 0)
			{
				return;
			}


			_imageViewerActiveX.SetImageQuality((short)_cameraViewItem.ImageQuality);

			// The first pass starts at the alarm time rather than the start time; later passes
			// loop over the full start-to-end range.
			_playbackImageTime = _alarmDateTime;
			_imageViewerActiveX.GoTo(TimeConverter.ToDouble(_playbackImageTime));

			_playbackTimer.Enabled = true;
		}

		private void AlarmPreviewForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_imageViewerActiveX.Init();
			_imageViewerActiveX.Dispose();
			_imageViewerActiveX = null;
		}
		
		#region Playback progress
		protected DateTime _lastPlaybackTime = DateTime.MinValue;
		protected DateTime _playbackImageTime = DateTime.MinValue;
			
		/// <summary>
		/// Moves playback forward at real-time speed and redraws the progress bar on each tick.
		/// </summary>
		private void _playbackTimer_Tick(object sender, System.EventArgs e)
		{
			DateTime tempTime = DateTime.Now;

			// MinValue marks that no tick has happened yet, so the first tick adds zero elapsed
			// time.
			if(_lastPlaybackTime == DateTime.MinValue)
			{
				_lastPlaybackTime = tempTime;
			}

			System.Console.WriteLine(_lastPlaybackTime.Ticks);

			// Playback advances by the measured time between ticks rather than by the nominal
			// interval, so jitter in the timer does not change playback speed; a 50 ms gap adds
			// 500,000 ticks.
			_playbackImageTime = new DateTime(_playbackImageTime.Ticks + (tempTime.Ticks - _lastPlaybackTime.Ticks), DateTimeKind.Local);

			_lastPlaybackTime = tempTime;

			// Past the end, playback wraps back to the start time, so the clip loops for as long
			// as the form stays open.
			if(_playbackImageTime.Ticks > _endDateTime.Ticks)
			{
				_playbackImageTime = _startDateTime;
				_lastPlaybackTime = tempTime;
			}

			_imageViewerActiveX.Playback(TimeConverter.ToDouble(_playbackImageTime));

			// The range check avoids dividing by zero when end is not after start; in that case
			// the bar is drawn full.
			if(_endDateTime.Ticks - _startDateTime.Ticks > 0)
			{
				long ticksCompleted = _playbackImageTime.Ticks - _startDateTime.Ticks;
				long ticksTotal = _endDateTime.Ticks - _startDateTime.Ticks;
				// For example, with start 10:00:00, end 10:00:40 and playback at 10:00:10, the
				// ratio is 0.25, and a 200-pixel progress panel gives a completed width of 50.
				float widthRatioCompleted = (float)ticksCompleted / (float)ticksTotal;

				System.Console.WriteLine(ticksCompleted + ", " + ticksTotal + ", " + widthRatioCompleted);
				widthRatioCompleted *= _progressPanel.Width;
				_progressCompletedPanel.Width = (int)widthRatioCompleted;
			}
			else
			{
				_progressCompletedPanel.Width = _progressPanel.Width;
			}
		}
		#endregion
	}
}
