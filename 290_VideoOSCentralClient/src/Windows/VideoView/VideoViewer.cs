/*
 * Wraps an image-viewer ActiveX control to show live or recorded video from one camera. The caller
 * sets the credentials, host, camera name and device GUID, then calls Connect. Connect builds a
 * camera configuration XML and hands it to the control. The control reports back through callbacks
 * that update the connected flag and raise this class's own events. Playback commands, live start
 * and stop, PTZ moves, header display flags and stream settings are all forwarded to the control.
 * VideoViewerMatrixItem adds a link to a MatrixView so that one viewer can be maximized or
 * restored within a matrix.
 */
using System.Windows.Forms;
using System.Collections;

namespace VideoOS.Central.Client.Windows.VideoView
{
	using System;
using VideoOS.Central.ClientControl;
using VideoOS.Central.ClientControl.Controls.Playback;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using VideoOS.CentralControl.Controls.Alarm.Playback;

	[ComVisible(false)]
	internal class VideoViewer : System.Windows.Forms.UserControl, IDisposable
	{
		#region private member variables
		/// <summary>
		/// Connection settings read by Connect. _enginePort starts at 80 and is replaced when
		/// EngineHostname is given as "host:port".
		/// </summary>
		private string _userName;
		private string _password;
		private string _engineHostname;
		private int _enginePort = 80;
		private string _cameraName;
		private System.Guid _deviceGuid;
		private string _deviceId;
		private short _imageQuality = 100;
		private string _attributes = "";
		private bool _xmlConnect = false;

		private VideoOS.CentralControl.Controls.Alarm.Playback.LoginManager _loginManager;

		/// <summary>
		/// Set only by the control's connect-response and connection-lost callbacks, never by
		/// Connect itself.
		/// </summary>
		private bool _connected;
		private bool _selected;
		private bool _headerVisible = true;
		private bool _displayCameraName = true;
		private bool _displayTimestamp = true;
		private bool _displayLiveIndicator = true;
		private System.EventHandler _onConnectResponseReceived = null;
		private ImageReceivedEventHandler _onImageReceived = null;
		private System.EventHandler _onConnectionLost = null;
		protected AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer _axImageViewer;
		#endregion

		#region private variables for playback
		/// <summary>
		/// Tracks whether the viewer should show live video. GoTo, SetAttributes, SetImageQuality
		/// and the connect-response handler all check it to choose between live and recorded
		/// behaviour.
		/// </summary>
		private bool _showLive;
		private bool _stopAtEnd;
        public Hashtable properties;
		int currentCnt; 
		public bool AtEnd;
		#endregion

		/// <summary>
		/// Init and the event-status calls need the ActiveX control that InitializeComponent
		/// creates, so they must come after it. Each status of 1 turns on one kind of callback from
		/// the control.
		/// </summary>
		public VideoViewer()
		{
			InitializeComponent();

			_axImageViewer.Init();
			_axImageViewer.SetOnConnectionLostEventStatus(1);
			_axImageViewer.SetOnConnectResponseReceivedEventStatus(1);
			_axImageViewer.SetOnDoubleClickEventStatus(1);
			_axImageViewer.SetOnClickEventStatus(1);
			_axImageViewer.SetOnImageReceivedEventStatus(1);
			_axImageViewer.SetOnRecordedImageDisplayedEventStatus(1);

			SetHeaderSate();
			_axImageViewer.SetIpixSplitMode(0);
		}

		/// <summary>
		/// Throws when the connect response has not granted a connection. The image-received
		/// callback is re-enabled first, so the next frame after the jump raises ImageReceived
		/// once.
		/// </summary>
		public void Recorder(RecorderCommands command)
		{
			if(!_connected)
				throw new System.InvalidOperationException("ImageViewer is not connected");

			_axImageViewer.SetOnImageReceivedEventStatus(1);

			// Starts at 1 so a command not matched by any case counts as success and does not
			// throw; the control returns something other than 1 on failure.
			short cmdRes = 1;
			switch(command)
			{
				case RecorderCommands.GoToStart :
					cmdRes = _axImageViewer.Begin();
					break;
				case RecorderCommands.GoToEnd : 
					cmdRes = _axImageViewer.End();
					break;
				case RecorderCommands.GoToNext : 
					cmdRes = _axImageViewer.Next();
					break;
				case RecorderCommands.GoToPrevious : 
					cmdRes = _axImageViewer.Previous();
					break;
				case RecorderCommands.GoToNextSquence : 
					cmdRes = _axImageViewer.NextSequence();
					break;
				case RecorderCommands.GotoPreviousSquence : 
					cmdRes = _axImageViewer.PreviousSequence();
					break;
			}
			if(cmdRes != 1)
				throw new System.InvalidOperationException("The ImageViewer is not connected or is in Live mode");
		}

		public bool HeaderVisible 
		{
			get { return _headerVisible; }
			set 
			{
				_headerVisible = value;
				SetHeaderSate();
			}
		}

		public bool DisplayCameraName 
		{
			get { return _displayCameraName; }
			set 
			{
				_displayCameraName = value;
				SetHeaderSate();
			}
		}
		public bool DisplayTimestamp 
		{
			get { return _displayTimestamp; }
			set 
			{
				_displayTimestamp = value;
				SetHeaderSate();
			}
		}
		public bool DisplayLiveIndicator 
		{
			get { return _displayLiveIndicator; }
			set 
			{
				_displayLiveIndicator = value;
				SetHeaderSate();
			}
		}
		/// <summary>
		/// Stored always, but sent to the control only while IsConnected holds;
		/// OnConnectResponseReceived applies the stored value after a later connect.
		/// </summary>
		[DefaultValue(false)]
		public bool IsSelected 
		{ 
			get { return _selected; }
			set 
			{ 
				_selected = value; 
				if(IsConnected)
				{
					_axImageViewer.SetSelectedStatus(_selected ? (short)1 : (short)0);
				}
			}
		}

		/// <summary>
		/// Converts the four header flags to the control's 0/1 shorts. It runs on construction, on
		/// each flag change and after Connect.
		/// </summary>
		private void SetHeaderSate()
		{
			_axImageViewer.SetShowImageHeaderStatus((short)(HeaderVisible ? 1 : 0), (short)(DisplayCameraName ? 1 : 0), (short)(DisplayTimestamp ? 1 : 0), (short)(DisplayLiveIndicator ? 1 : 0));
		}

		public void Connect()
		{
			// Both branches build the same XML from camera name, GUID, host, port and properties;
			// they differ only in the credential passed to the builder. In XML mode it is the
			// LoginManager's token, which needs LoginManager to be set; otherwise it is
			// "user:password".
			if(_xmlConnect)
			{
				DeviceXMLgenerator xmlGen = new DeviceXMLgenerator(_cameraName, _deviceGuid, EngineHostname, EnginePort.ToString(), properties);
				string configurationXml = xmlGen.BuildCameraConfigurationXml(_loginManager.LoginToken).OuterXml;
				_axImageViewer.ConnectUsingCameraConfigurationXml(_userName, _password, configurationXml);
			}
			else
			{
				DeviceXMLgenerator xmlGen = new DeviceXMLgenerator(_cameraName, _deviceGuid, EngineHostname, EnginePort.ToString(), properties);
				string configurationXml = xmlGen.BuildCameraConfigurationXml(_userName + ":" + _password).OuterXml;
				_axImageViewer.ConnectUsingCameraConfigurationXml( _userName, _password, configurationXml );
			}
			// After connecting, selection is reset to off, one image-received notification is
			// armed, and mouse-controlled PTZ is allowed.
			_axImageViewer.SetSelectedStatus(0);
			_axImageViewer.SetOnImageReceivedEventStatus(1);
			_axImageViewer.SetAllowMouseControlledPtzStatus(1);

			SetHeaderSate();
		}

		/// <summary>
		/// Ignored while live mode is on; otherwise the time is converted to the control's double
		/// timestamp form.
		/// </summary>
		public void GoTo(DateTime time)
		{
			if(!_showLive)
			{
				_axImageViewer.GoTo((double)TimeConverter.ToDouble(time));
			}
		}

		public void ShowLive(bool goLive)
		{
			_showLive = goLive;
			// Live start is requested only when the control already reports Connected; otherwise
			// the connect-response handler starts live later, based on _showLive.
			if(goLive)
			{
				if(_axImageViewer.GetConnectionStatus() == (short)ConnectionStatus.Connected)
					_axImageViewer.LiveStart();
			}
			else
			{
				// Leaving live mode also moves playback to the end of the recording.
				_axImageViewer.LiveStop();
				_axImageViewer.End();
			}
		}

		/// <summary>
		/// Resets AtEnd and turns the recorded-image-displayed callback on or off; that callback is
		/// the only place that stops playback at the end.
		/// </summary>
		public void StopAtSequenceEnd(bool stop)
		{
			AtEnd = false;			
			_stopAtEnd = stop;
			if(stop)
			{
				_axImageViewer.SetOnRecordedImageDisplayedEventStatus(1);
			}
			else
			{
				_axImageViewer.SetOnRecordedImageDisplayedEventStatus(0);
			}
		}

		/// <summary>
		/// Movement and zoom go directly to the control. AUX on/off is sent as a named status
		/// command to the server for the camera whose ItemID is built from _deviceGuid. Commands
		/// not listed do nothing.
		/// </summary>
		public void PtzCommand(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes Command)
		{
			switch(Command)
			{
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Down:
					_axImageViewer.PtzDown();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.DownLeft:
					_axImageViewer.PtzDownLeft();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.DownRight:
					_axImageViewer.PtzDownRight();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Home:
					_axImageViewer.PtzHome();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Left:
					_axImageViewer.PtzLeft();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Right:
					_axImageViewer.PtzRight();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Up:
					_axImageViewer.PtzUp();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.UpLeft:
					_axImageViewer.PtzUpLeft();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.UpRight:
					_axImageViewer.PtzUpRight();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.ZoomIn:
					_axImageViewer.PtzZoomIn();
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.ZoomOut:
					_axImageViewer.PtzZoomOut();
					break;

				// AUX on/off
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux1On:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX1ON", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux1Off:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX1OFF", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux2On:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX2ON", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux2Off:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX2OFF", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux3On:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX3ON", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux3Off:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX3OFF", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux4On:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX4ON", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
				case PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux4Off:
					ClientControl.Shared.EnvContainer.Instance.serverData.serverCommandThread.SetItemStatus("AUX4OFF", new Shared.Info.ItemID(Shared.Info.ItemType.camera, _deviceGuid.ToString()), 0L);
					break;
			}
		}

		public void AsyncPTZPresetCommand(string name)
		{
			_axImageViewer.PtzPreset(name);
		}

		/// <summary>
		/// Disconnects, detaches every handler that InitializeComponent attached, then closes and
		/// disposes the control. Any exception is shown in a message box instead of being thrown.
		/// </summary>
		public void Close()
		{
			try
			{
				_axImageViewer.Disconnect();
				_axImageViewer.onClick -= new System.EventHandler(_axImageViewer_onClick);
                _axImageViewer.onConnectionLost -= new System.EventHandler(_axImageViewer_onConnectionLost);
                _axImageViewer.onConnectResponseReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(_axImageViewer_onConnectResponseReceived);
                _axImageViewer.onDoubleClick -= new System.EventHandler(_axImageViewer_onDoubleClick);
                _axImageViewer.onImageReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(_axImageViewer_onImageReceived);
                _axImageViewer.onRecordedImageDisplayed -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(_axImageViewer_onRecordedImageDisplayed);
                _axImageViewer.Close();
				_axImageViewer.Dispose();
				// Nulling the field makes a later Dispose skip the control, since Dispose checks
				// for null first.
				_axImageViewer = null;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("VideoViewer:Close.Exception=" + ex.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Closes the control only if it still exists, still has its OCX and is not
					// already being disposed.
					if (_axImageViewer != null && _axImageViewer.GetOcx() != null && !_axImageViewer.Disposing)
					{
						_axImageViewer.Close();
						_axImageViewer.Dispose();
					}
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Console.Write(ex);
				System.Windows.Forms.MessageBox.Show("VideoViewer:Dispose exception=" + ex.Message);
			}
		}

		private void _axImageViewer_onClick(object sender, System.EventArgs e)
		{
			OnClick(e);
		}

		/// <summary>
		/// Marks the viewer disconnected before raising OnConnectionLost.
		/// </summary>
		private void _axImageViewer_onConnectionLost(object sender, System.EventArgs e)
		{
			_connected = false;
			OnConnectionLost(e);
		}

        /// <summary>
        /// The control reports the grant as a number, 0 meaning refused and anything else granted;
        /// the same result sets _connected and goes into the event args.
        /// </summary>
        private void _axImageViewer_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            ConnectResponseReceivedEventArgs ev = new ConnectResponseReceivedEventArgs(e.bConnectionGranted == 0 ? false : true);
            _connected = (e.bConnectionGranted == 0 ? false : true);
            OnConnectResponseReceived(ev);
        }

		private void _axImageViewer_onDoubleClick(object sender, System.EventArgs e)
		{
			OnDoubleClick(e); 
		}

        /// <summary>
        /// Turns off further image-received callbacks before raising the event, so one
        /// ImageReceived fires per Connect or Recorder call. The millisecond string is converted by
        /// TimeConverter.
        /// </summary>
        private void _axImageViewer_onImageReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEvent e)
        {
            _axImageViewer.SetOnImageReceivedEventStatus(0);
            string str = e.bstrImageMilliseconds;
            OnImageReceived(new ImageReceivedEventArgs(TimeConverter.FromString(str)));
        }

        private void _axImageViewer_onRecordedImageDisplayed(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
			// The end of the recording is detected when the current and next image timestamps are
			// equal.
			AtEnd = (e.bstrCurrentImageMilliseconds == e.bstrNextImageMilliseconds);
			if(currentCnt++ > 30)
			{
				currentCnt = 0;
			}
			// Playback is stopped only when the end is reached and StopAtSequenceEnd(true) was
			// requested.
			if(!AtEnd || !_stopAtEnd)
				return;
			_axImageViewer.LiveStop();
		}

		public string UserName 
		{
			get { return _userName; }
			set { _userName = value; }
		}
		public string Password 
		{
			get { return _password; }
			set { _password = value; }
		}
		public string EngineHostname 
		{
			get { return _engineHostname; }
			set 
			{
				_engineHostname = value;
				// Splits at the last colon. Example: "srv:8080" stores host "srv" and port 8080,
				// while "srv" keeps the previous port. Text after the colon that is not an integer
				// makes Int32.Parse throw. A null value is stored as null.
				if(value != null)
				{
					string hostname = value;
					int index = hostname.LastIndexOf(':');
					if(index != -1)
					{
						_enginePort = Int32.Parse(hostname.Substring(index + 1)); 
						hostname = hostname.Substring(0, index);
					}
					_engineHostname = hostname;
				}
			}
		}
		[DefaultValue(80)]
		public int EnginePort 
		{
			get { return _enginePort; }
			set { _enginePort = value; }
		}
		public string CameraName 
		{
			get { return _cameraName; }
			set { _cameraName = value; }
		}
		public bool XMLconnect
		{
			set { _xmlConnect = value; }
		}
        public string DeviceId 
		{
            set { _deviceId = value; } 
		}
		public System.Guid DeviceGuid
		{
			set { _deviceGuid = value; }
		}

		/// <summary>
		/// Applies the attributes and, if the control exists, restarts whichever mode is active
		/// (live, or browse) so that the stream reopens with the new attributes.
		/// </summary>
		public void SetAttributes(string attributes)
		{
			_attributes = attributes;
			if(_axImageViewer != null)
			{
				_axImageViewer.SetVideoStreamAttributes(attributes);
				if(_showLive)
				{
					_axImageViewer.LiveStop();
					_axImageViewer.LiveStart();
				}
				else
				{
					_axImageViewer.StopBrowse();
					_axImageViewer.StartBrowse();
				}
			}
		}
		/// <summary>
		/// The int is cast to short, so values above 32767 wrap; for example 40000 becomes -25536.
		/// The stream is then restarted the same way as in SetAttributes.
		/// </summary>
		public void SetImageQuality(int imageQuality)
		{
			_imageQuality = (short)imageQuality;
			if(_axImageViewer != null)
			{
				_axImageViewer.SetImageQuality(_imageQuality);
				if(_showLive)
				{
					_axImageViewer.LiveStop();
					_axImageViewer.LiveStart();
				}
				else
				{
					_axImageViewer.StopBrowse();
					_axImageViewer.StartBrowse();
				}
			}
		}
		public LoginManager LoginManager
		{
			get { return _loginManager; }
			set { _loginManager = value; }
		}

		[Browsable(false)]
		public bool IsConnected
		{
			get
			{
				// True only when the last connect response granted access, no connection loss has
				// followed, and both camera name and host are non-empty.
				return _connected && CameraName != null && CameraName.Length > 0 && EngineHostname != null && EngineHostname.Length > 0;
			}
		}
		[Browsable(false)]
		public ConnectionStatus ConnectionStatus
		{
			get
			{
				// Reads the status from the control each time and casts the control's short to
				// ConnectionStatus.
				return (ConnectionStatus)_axImageViewer.GetConnectionStatus();
			}
		}
		
		#region implementation events

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoViewer));
			this._axImageViewer = new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer();
			((System.ComponentModel.ISupportInitialize)(this._axImageViewer)).BeginInit();
			this.SuspendLayout();
			// 
			// _axImageViewer
			// 
			resources.ApplyResources(this._axImageViewer, "_axImageViewer");
			this._axImageViewer.Name = "_axImageViewer";
			this._axImageViewer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_axImageViewer.OcxState")));
            this._axImageViewer.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(this._axImageViewer_onConnectResponseReceived);
            this._axImageViewer.onImageReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(this._axImageViewer_onImageReceived);
			this._axImageViewer.onDoubleClick += new System.EventHandler(this._axImageViewer_onDoubleClick);
            this._axImageViewer.onRecordedImageDisplayed += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(this._axImageViewer_onRecordedImageDisplayed);
			this._axImageViewer.onClick += new System.EventHandler(this._axImageViewer_onClick);
			this._axImageViewer.onConnectionLost += new System.EventHandler(this._axImageViewer_onConnectionLost);
			// 
			// VideoViewer
			// 
			this.Controls.Add(this._axImageViewer);
			this.Name = "VideoViewer";
			((System.ComponentModel.ISupportInitialize)(this._axImageViewer)).EndInit();
			this.ResumeLayout(false);
		}

		public event System.EventHandler ConnectResponseReceived 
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
		/// Selection is re-applied and live start requested only when at least one handler is
		/// subscribed, and only after the handlers have run.
		/// </summary>
		protected virtual void OnConnectResponseReceived(ConnectResponseReceivedEventArgs e) 
		{			
			if(_onConnectResponseReceived != null) 
			{
				_onConnectResponseReceived(this, e);
				_axImageViewer.SetSelectedStatus(_selected ? (short)1 : (short)0);
				if(_showLive)
				{
					_axImageViewer.LiveStart();
				}
			}
		}
		internal delegate void ImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);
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
		
		protected virtual void OnImageReceived(ImageReceivedEventArgs e) 
		{			
			if(_onImageReceived != null) 
			{
				_onImageReceived(this, e);
			}
		}
		
		protected virtual void OnConnectionLost(System.EventArgs e) 
		{			
			if(_onConnectionLost != null) 
			{
				_onConnectionLost(this, e);
			}
		}

        // IDISPOSABLE //

        void IDisposable.Dispose()
        {
            // Explicit IDisposable re-implementation that routes to Dispose(true).
            this.Dispose(true);
        }


        #endregion
    }

	#region Matrix and Maximize support
	//////////////////////////////////////////////////
	// MATRIX SUPPORT: For being used in the MatrixControl and in Maximize
	//////////////////////////////////////////////////

	/// <summary>
	/// Defines the ViewerItem that inherits MatrixItemConnecter for showing a video stream in a matrix
	/// </summary>
	internal class VideoViewerMatrixItem : VideoViewer, IMatrixItemConnecter, IMatrixViewItem
	{
		/// <summary>
		/// Set by the owning matrix; IsMaximized, Maximize and Restore dereference it, so it must
		/// be assigned before they are used.
		/// </summary>
		MatrixView _parent;
		/// <summary>
		/// Get/Set the matrix view.
		/// </summary>
		public MatrixView MatrixView
		{
			get { return _parent; }
			set { _parent = value; }
		}
		public bool IsMaximized
		{
			get{ return MatrixView.MaximizedViewItem == this;}
		}
		/// <summary>
		/// Maximize passes true and Restore passes false to the same MatrixView.Maximize call.
		/// </summary>
		public void Maximize() { MatrixView.Maximize(this, true);}
		public void Restore() { MatrixView.Maximize(this, false);}
		
		#region Implements IMatrixViewItem

		System.Drawing.Size IMatrixViewItem.Size
		{
			get
			{
				return this.Size;
			}
		}

		System.Drawing.Point IMatrixViewItem.Location
		{
			get
			{
				return this.Location;
			}
		}
		#endregion
	}
	#endregion
}
