using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.CentralControl.Controls.Alarm.Playback;

namespace VideoOS.Central.ClientControl.Controls.Playback
{
	/// <summary>
	/// Summary description for VideoViewer.
	/// </summary>
	[ComVisible(false)]
	internal class VideoViewer : UserControl, IDisposable
	{
		/// <summary>
		/// Handler of the ConnectResponseReceived event.
		/// </summary>
		public event EventHandler ConnectResponseReceived
		{
			add
			{
				_onConnectResponseReceived += value;
			}
			remove
			{
				_onConnectResponseReceived -= value;
			}
		}
		/// <summary>
		/// Called when a response to an Connect call has been received.
		/// </summary>
		/// <param name="e">Response information.</param>
		protected virtual void OnConnectResponseReceived(ConnectResponseReceivedEventArgs e)
		{
			// The flag and live start are only reapplied when someone listens to
			// ConnectResponseReceived.
			if (_onConnectResponseReceived != null)
			{
				_onConnectResponseReceived(this, e);
				// Handlers run before the selection state and live start are pushed to the
				// control, so a handler that changes IsSelected or calls ShowLive is applied here.
				// With no subscribers, neither step runs.
				_axImageViewer.SetSelectedStatus(_selected ? (short)1 : (short)0);
				if (_showLive)
					_axImageViewer.LiveStart();
			}
		}

		string _userName;
		string _password;
		string _engineHostname;
		int _enginePort = 80;
		string _cameraName;
		Guid _deviceGuid;
		string _deviceId;
		bool _xmlConnect = false;
		string _loginToken;
		bool _connected = false;
		bool _selected = false;
		bool _headerVisible = true;
		bool _displayCameraName = true;
		bool _displayTimestamp = true;
		bool _displayLiveIndicator = true;

		EventHandler _onConnectResponseReceived;

		/// <summary>
		/// Handler of the ImageReceived event.
		/// </summary>
		internal delegate void ImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);

		/// <summary>
		/// Handler of the ImageReceived event.
		/// </summary>
		public event ImageReceivedEventHandler ImageReceived
		{
			add
			{
				_onImageReceived += value;
			}
			remove
			{
				_onImageReceived -= value;
			}
		}

		/// <summary>
		/// Called when an image has been received from the ImageViewer.
		/// </summary>
		/// <param name="e">Info.</param>
		protected virtual void OnImageReceived (ImageReceivedEventArgs e)
		{
			// If there are viewers connected to the event - raise the event
			if (_onImageReceived != null)
			{
				_onImageReceived(this, e);
			}
		}

		ImageReceivedEventHandler _onImageReceived;
		EventHandler _onConnectionLost;
		EventHandler _onClickEvent;

		/// <summary>
		/// Raised when the viewer is clicked.
		/// </summary>
		public event EventHandler OnClickPressed
		{
			add
			{
				_onClickEvent += value;
			}
			remove
			{
				_onClickEvent -= value;
			}
		}

		/// <summary>
		/// The AxImageViewer used to display images.
		/// </summary>
		protected AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer _axImageViewer;

		/// <summary>
		/// Init viewer...
		/// </summary>
		public VideoViewer()
		{
			InitializeComponent();

			// Init must run before the event status calls below, which turn on every control event
			// this class forwards.
			_axImageViewer.Init();

			_axImageViewer.SetOnConnectionLostEventStatus(1);
			_axImageViewer.SetOnConnectResponseReceivedEventStatus(1);
			_axImageViewer.SetOnDoubleClickEventStatus(1);
			_axImageViewer.SetOnClickEventStatus(1);
			_axImageViewer.SetOnImageReceivedEventStatus(1);
            // The recorded-image event starts on here; StopAtSequenceEnd(false) later turns it
            // off.
            _axImageViewer.SetOnRecordedImageDisplayedEventStatus(1);

			// Pushes the default header flags (all true) before any connection exists; Connect
			// pushes them again.
			SetHeaderSate();
		}
		
		/// <summary>
		/// Issue recorder commands to display playback images.
		/// </summary>
		public void Recorder(RecorderCommands command)
		{
			// Throw an exception if the ImageViewer is not connected
			if (!_connected)
					throw new System.InvalidOperationException("ImageViewer is not connected");

			// The image-received event disables itself after one image, so each recorder command
			// rearms it to report the timestamp of the image it moves to.
			_axImageViewer.SetOnImageReceivedEventStatus(1);	// Always register info about timestamp on the images

			// Starts at 1 so a command with no matching case passes the check below without
			// calling the control.
			short result = 1;
			switch (command)	// Convert RecorderCommands enum to valid ActiveControl command defined in legacy MeltaLioUI
			{
				case RecorderCommands.GoToStart: result = _axImageViewer.Begin();  break;
				case RecorderCommands.GoToEnd: result = _axImageViewer.End();  break;
				case RecorderCommands.GoToNext: result = _axImageViewer.Next(); break;
				case RecorderCommands.GoToPrevious: result = _axImageViewer.Previous(); break;
				case RecorderCommands.GoToNextSquence: result = _axImageViewer.NextSequence(); break;
				case RecorderCommands.GotoPreviousSquence: result = _axImageViewer.PreviousSequence(); break;
			}

			// The control returns 1 on success; any other value is reported as not ready, for
			// example while in live mode.
			if (result != 1)	// Verify if the ImageViewer is ready for the request
				throw new System.InvalidOperationException("The ImageViewer is not connected or is in Live mode");			
		}

		/// <summary>
		/// Gets or sets whether the header is displayed.
		/// </summary>
		public bool HeaderVisible
		{
			get
			{
				return _headerVisible;
			}
			set
			{
				_headerVisible = value;
				SetHeaderSate();
			}
		}

		/// <summary>
		/// Gets or sets whether the name of the camera is displayed.
		/// </summary>
		public bool DisplayCameraName
		{
			get
			{
				return _displayCameraName;
			}
			set
			{
				_displayCameraName = value;
				SetHeaderSate();
			}
		}

		/// <summary>
		/// Gets or sets whether the timestamp is displayed.
		/// </summary>
		public bool DisplayTimestamp
		{
			get
			{
				return _displayTimestamp;
			}
			set
			{
				_displayTimestamp = value;
				SetHeaderSate();
			}
		}

		/// <summary>
		/// Gets or sets whether the 'Live' indicator is displayed.
		/// </summary>
		public bool DisplayLiveIndicator
		{
			get
			{
				return _displayLiveIndicator;
			}
			set
			{
				_displayLiveIndicator = value;
				SetHeaderSate();
			}
		}

		/// <summary>
		/// Gets or sets whether the viewer is the current selected.
		/// </summary>
		[DefaultValue(false)]
		public bool IsSelected 
		{
			get 
			{
				return _selected;
			}
			set 
			{ 
				_selected = value;
				if (IsConnected)
					_axImageViewer.SetSelectedStatus(_selected ? (short)1 : (short)0);
			}
		}

		/// <summary>
		/// Every header flag setter calls this, so all four values are always sent together as 0 or
		/// 1 shorts.
		/// </summary>
		void SetHeaderSate ()
		{
			_axImageViewer.SetShowImageHeaderStatus(
				(short)(HeaderVisible ? 1 : 0),
				(short)(DisplayCameraName ? 1 : 0),
				(short)(DisplayTimestamp ? 1 : 0),
				(short)(DisplayLiveIndicator ? 1 : 0));
		}

		/// <summary>
		/// Connect the viewer to the specified camera.
		/// </summary>
		public void Connect()
		{
			if (_xmlConnect)
			{
				// The port travels as a string to the XML generator but as a short in the plain
				// connect call below. A port above 32767 wraps to a negative short in that call.
				DeviceXMLgenerator xmlCfg = new DeviceXMLgenerator (_cameraName, _deviceGuid, _engineHostname, _enginePort + "");
				string cfg = xmlCfg.BuildCameraConfigurationXml(_loginToken).OuterXml;
				// pass config xml to control to connect
				_axImageViewer.ConnectUsingCameraConfigurationXml(_userName, _password, cfg);
			}
			else
			{
                _axImageViewer.Connect(_userName, _password, _engineHostname, (short)_enginePort, _cameraName);
			}

			// Selection is reset to off after connecting; the real selection state is applied when
			// the connect response arrives.
			_axImageViewer.SetSelectedStatus(0);
			// Rearms the one-shot image event so the first image after connecting reports its
			// timestamp.
			_axImageViewer.SetOnImageReceivedEventStatus(1);	// Always register info about timestamp on the images
			SetHeaderSate();
		}

		/// <summary>
		/// Jump to the defined time
		/// </summary>
		/// <param name="time"></param>
		public void GoTo (DateTime time)
		{
            _axImageViewer.GoTo(TimeConverter.ToDouble(time));
		}

		bool _showLive;
		bool _stopAtEnd;
		int currentCnt = 0;

		/// <summary>
		/// Show live video
		/// </summary>
		public void ShowLive(bool goLive)
		{
			_showLive = goLive;
			if (goLive)
			{
				// Status 4 is checked before starting live. When not yet connected, the stored
				// _showLive flag starts live once the connect response arrives.
				if (_axImageViewer.GetConnectionStatus() == 4) // connected
					_axImageViewer.LiveStart();
			}
			else
				_axImageViewer.LiveStop();
		}

		/// <summary>
		/// Stop playback when last image is displayed
		/// </summary>
		/// <param name="stop"></param>
		public void StopAtSequenceEnd(bool stop)
		{
			// Clears any end state left from an earlier sequence so a stale AtEnd does not stop
			// playback.
			AtEnd = false;
			_stopAtEnd = stop;
			if (stop)
			{
				_axImageViewer.SetOnRecordedImageDisplayedEventStatus(1);
			}
			else
				_axImageViewer.SetOnRecordedImageDisplayedEventStatus(0);
		}

		/// <summary>
		/// Close up the control.
		/// </summary>
		public void Close()
		{
			// After this the control field is null, so any later call on this viewer that touches
			// the control throws. Dispose skips the control because of its null check.
			try
			{
				_axImageViewer.Disconnect();
				_axImageViewer.Close();
				_axImageViewer.Dispose();
				_axImageViewer = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show("VideoViewer:Close.Exception=" + ex.Message);
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				// Skips the control when Close already released it, when it has no OCX, or when it
				// is already being disposed, so it is not closed twice.
				if (disposing && _axImageViewer != null &&
						_axImageViewer.GetOcx() != null &&
						!_axImageViewer.Disposing)
				{
					_axImageViewer.Close();
					_axImageViewer.Dispose();
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				System.Console.Write(ex);
				MessageBox.Show("VideoViewer:Dispose exception=" + ex.Message);
			}
		}
		#region Wrappers
		private void _axImageViewer_onClick(object sender, System.EventArgs e)
		{
			// Raises both the custom OnClickPressed event and the standard Control.Click event.
			OnClickEvent(e);
			OnClick(e);
		}

		void _axImageViewer_onConnectionLost(object sender, System.EventArgs e)
		{
			_connected = false;
			OnConnectionLost(e);

		}

		private void _axImageViewer_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
		{
			ConnectResponseReceivedEventArgs args = new ConnectResponseReceivedEventArgs (e.bConnectionGranted != 0);

			// Only a granted response marks the viewer connected. Recorder refuses to run while
			// this is false.
			_connected = e.bConnectionGranted != 0;

			OnConnectResponseReceived(args);
		}

		private void _axImageViewer_onDoubleClick(object sender, System.EventArgs e)
		{
			OnDoubleClick (e);
		}

		private void _axImageViewer_onImageReceived(object sender, _DImageViewerEvents_onImageReceivedEvent e)
		{
			// Turns the event off after the first image so only one timestamp is reported per
			// arming. Recorder and Connect turn it back on.
			_axImageViewer.SetOnImageReceivedEventStatus(0);
			OnImageReceived (new ImageReceivedEventArgs (TimeConverter.FromString(e.bstrImageMilliseconds)));
		}

		private void _axImageViewer_onRecordedImageDisplayed(object sender, _DImageViewerEvents_onRecordedImageDisplayedEvent e)
		{
			// Equal current and next timestamps mean no later image exists, which marks the end of
			// the sequence.
			AtEnd = (e.bstrCurrentImageMilliseconds == e.bstrNextImageMilliseconds);
			// Counts 0 through 31 and then wraps. Nothing in this class reads the value.
			if (currentCnt++ > 30)
				currentCnt = 0;
			if (AtEnd && _stopAtEnd)
				_axImageViewer.LiveStop();
		}
		#endregion
		#region Properties / OnEvent

		/// <summary>
		/// Raises the click event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnClickEvent (System.EventArgs e)
		{
			if (_onClickEvent != null)
				_onClickEvent (this, e);
		}
		
		/// <summary>
		/// Whether or not the viewer is currently displayering the end of the current gop sequence.
		/// </summary>
		public bool AtEnd = false;

		/// <summary>
		/// Raises the connection lost event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnConnectionLost (System.EventArgs e)
		{
			if (_onConnectionLost != null)
				_onConnectionLost (this, e);
		}

			/// <summary>
			/// Gets or sets the username to use for the connection.
			/// </summary>
		/// <remarks>
		/// To disable authentication, use an empty string.
		/// </remarks>
		public string UserName
		{
			get { 
				return _userName; }
			set{ 
				_userName = value; }
		}

		/// <summary>
		/// Gets or sets the password to use for the connection.
		/// </summary>
		/// <remarks>
		/// To disable authentication, use an empty string.
		/// </remarks>
		public string Password
		{
			get { 
				return _password; }
			set { 
				_password = value; }
		}

		/// <summary>
		/// Gets or sets the host name of the MeltaLio Engine to connect to.
		/// </summary>
		public string EngineHostname
		{
			get { 
				return _engineHostname;}
			set 
			{
				_engineHostname = value;
				// A trailing ":port" is split off. For example, "host:8080" gives hostname "host"
				// and port 8080. A non-numeric suffix makes Int32.Parse throw after the raw value
				// has already been stored.
				if (value != null)
				{
					string eHost = value;
					int separatorPortPos;
					separatorPortPos = eHost.LastIndexOf(':');
					if (separatorPortPos != -1)
					{
						_enginePort = Int32.Parse(eHost.Substring(separatorPortPos + 1));
						eHost = eHost.Substring(0, separatorPortPos);
					}
					_engineHostname = eHost;
				}
			}
		}

		/// <summary>
		/// Gets or sets the port to use to connect to an MeltaLio Engine on.
		/// </summary>
		/// <remarks>
		/// The default port is 80.
		/// </remarks>
		[DefaultValue(80)]
		public int EnginePort
		{
			get { 
				return _enginePort;}
			set { 
				_enginePort = value;}
		}

		/// <summary>
		/// Gets or sets the name of the camera to be viewed.
		/// </summary>
		public string CameraName
		{
			get { 
				return _cameraName; }
			set { 
				_cameraName = value;}
		}

		public bool XMLconnect
		{
			set { 
				_xmlConnect = value;}
		}

		public string DeviceId
		{
			set { 
				_deviceId = value;}
		}

		public Guid DeviceGuid
		{
			set { 
				_deviceGuid = value;}
		}

		public string LoginToken
		{
			set { 
				_loginToken = value;}
		}



		/// <summary>
		/// Gets whether the viewer is connected to the MeltaLio Engine and receiving images from the specified camera.
		/// </summary>
		[Browsable(false)]
		public bool IsConnected
		{
			get 
			{
				// Also requires a camera name and a hostname, so clearing either reports the
				// viewer as disconnected even while the control stays connected.
				return _connected && 
					CameraName != null && CameraName.Length > 0 && 
					EngineHostname != null && EngineHostname.Length > 0;
			}
		}

		/// <summary>
		/// Gets the current connection status.
		/// </summary>
		[Browsable(false)]
		public ConnectionStatus ConnectionStatus
		{
			get 
			{
				// Casts the raw control status straight to the enum, so the enum values must match
				// the codes the control returns.
				return (ConnectionStatus)_axImageViewer.GetConnectionStatus();
			}	
		}
		#endregion


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VideoViewer));
			this._axImageViewer = new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer();

			((System.ComponentModel.ISupportInitialize)(this._axImageViewer)).BeginInit();
			this.SuspendLayout();	
			// 
			// _axImageViewer
			// 
			this._axImageViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._axImageViewer.Enabled = true;
			this._axImageViewer.Location = new System.Drawing.Point(0, 0);
			this._axImageViewer.Name = "_axImageViewer";
			this._axImageViewer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_axImageViewer.OcxState")));
			this._axImageViewer.Size = new System.Drawing.Size(150, 150);
			this._axImageViewer.TabIndex = 2;

			this._axImageViewer.onClick+=new System.EventHandler(this._axImageViewer_onClick);
			this._axImageViewer.onConnectionLost+=new System.EventHandler(this._axImageViewer_onConnectionLost);
			this._axImageViewer.onConnectResponseReceived+=new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(this._axImageViewer_onConnectResponseReceived);
			this._axImageViewer.onDoubleClick+=new System.EventHandler(this._axImageViewer_onDoubleClick);
			this._axImageViewer.onImageReceived+=new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(this._axImageViewer_onImageReceived);
			this._axImageViewer.onRecordedImageDisplayed+=new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(this._axImageViewer_onRecordedImageDisplayed);
			// 
			// VideoViewer
			// 
			this.Controls.Add(this._axImageViewer);
			this.Name = "VideoViewer";
			((System.ComponentModel.ISupportInitialize)(this._axImageViewer)).EndInit();
			this.ResumeLayout(false);		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
		}
	}
	public class ConnectResponseReceivedEventArgs : EventArgs 
	{
		bool _connectionGranted;

		/// <summary>
		/// Hidden so that every instance carries an explicit grant flag.
		/// </summary>
		private ConnectResponseReceivedEventArgs() 
		{
		}

		public ConnectResponseReceivedEventArgs(bool connectionGranted)
		{
			_connectionGranted = connectionGranted;
		}

		///<summary>
		/// Gets or sets whether the connection was granted.
		///</summary>
		public bool ConnectionGranted
		{
			get { 
				return _connectionGranted; }
			set { 
				_connectionGranted = value; }
		}
	}

			/// <summary>
			/// Event containing details of the image received.
			/// </summary>
	public class ImageReceivedEventArgs : EventArgs
	{
		DateTime _time;
		/// <summary>
		/// To avoid using constructor with no paramters.
		/// </summary>
		private ImageReceivedEventArgs()
		{ //hide default constructor
		}

		/// <summary>
		/// Create ImageReceivedEventArgs.
		/// </summary>
		/// <param name="time"></param>
		public ImageReceivedEventArgs(DateTime time)
		{
			_time = time; 
		}

		/// <summary>
		/// Gets the millisecond timestamp for the image received.
		/// </summary>
		public DateTime Time
		{
			get
			{ return _time; }
		}
	}
}
