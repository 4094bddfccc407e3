/*
 * Combines a camera image matrix, a playback time control, a PTZ panel, incoming microphone audio
 * through AudioViewer and outgoing speaker audio into one view. Show turns camera configurations
 * into matrix items, reusing or creating a login per login URL, connects them and selects the
 * first. Selecting an item points both audio paths at its "microphone" and "speaker" properties,
 * or clears them. Time-control events become matrix recorder commands and audio time and play
 * commands, and received images feed the time back. AfterInitialize must run after construction to
 * hook matrix and audio-controller events, and Close unhooks them and closes audio and matrix.
 */
using System;
using VideoOS.Central.ClientControl.Controls.Playback;
using System.Windows.Forms;
using System.Drawing;
using AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet;
using VideoOS.CentralControl.Controls.Alarm.Playback;
using VideoOS.Central.Util;
using VideoOS.Central.ClientControl;

namespace VideoOS.Central.Client.Windows.VideoView
{
	/// <summary>
	/// Summary description for VideoView.
	/// </summary>
	public class VideoView : System.Windows.Forms.UserControl
	{
        #region New events and delegates

        public delegate void OutgoingAudioErrorDelegate(String text);

        /// <summary>
        /// Raised with the audio controller's error text each time that controller reports an
        /// outgoing audio error.
        /// </summary>
        public event OutgoingAudioErrorDelegate OutgoingAudioErrorEvent;
        #endregion

        private Panel _timeControlPanel;
        private Splitter _splitter;
        private Panel _matrixPanel;
        private PlaybackTimeControl _timeControl;
        private MatrixView _matrix;
        /// <summary>
        /// Set only when Show found no usable camera and displayed the error dialog.
        /// </summary>
        private bool _errorDisplayed = false;
        private long _minTime;
        private long _maxTime;
        private long _videoClipEnd;

        private PtzPanelControlForm ptzPanelControlForm1;
        private PtzPanelControl ptzPanelControl;

        private VideoViewerMatrixItem _selectedItem;

        // Audio
        AudioViewer _audioViewer;
        VideoOS.Central.ClientControl.Audio.OutgoingAudioExtensionPlugin _outgoingAudio;

        // Live or not
        private bool _live = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public VideoView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The view starts with playback stopped.
			_timeControl.Play = PlayState.Stop;
			ptzPanelControlForm1.Visible = false;
            // Wraps the designer's PTZ panel; SelectItem pushes the chosen item into it.
            ptzPanelControl = new PtzPanelControl(ptzPanelControlForm1);

            // Audio
            _audioViewer = new AudioViewer();
            // UIhandle is assigned before Init.
            _outgoingAudio = new VideoOS.Central.ClientControl.Audio.OutgoingAudioExtensionPlugin();
            _outgoingAudio.UIhandle = this;
            _outgoingAudio.Init();
		}

		private void VideoView_Load(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Must be called once after construction, because each call adds the same handlers again.
        /// Close removes the ones added here except the meter and click handlers.
        /// </summary>
        internal void AfterInitialize()
        {
            _matrix.ImageReceived += new MatrixView.ImageReceivedEventHandler(_matrix_ImageReceived);
            _matrix.OnClickEvent += new EventHandler(_matrix_Click);

            _outgoingAudio._controllerManager.AudioController.OutgoingAudioErrorTextEvent += new EventHandler(AudioController_OutgoingAudioErrorTextEvent);
            _outgoingAudio._controllerManager.AudioController.OutgoingAudioTransmitEnableStateChangedEvent += new EventHandler(AudioController_OutgoingAudioTransmitEnableStateChangedEvent);
            _outgoingAudio._controllerManager.AudioController.OutgoingAudioMeterEvent += new VideoOS.Central.ClientControl.Audio.AudioController.OutgoingAudioMeterEventHandler(AudioController_OutgoingAudioMeterEvent);
        }

        void AudioController_OutgoingAudioErrorTextEvent(object sender, EventArgs e)
        {
            FireOutgoingAudioErrorText(_outgoingAudio._controllerManager.AudioController.OutgoingAudioErrorText);
        }

        public VideoOS.Central.ClientControl.Audio.OutgoingAudioExtensionPlugin OutgoingAudio
        {
            get { return _outgoingAudio; }
        }

        void _matrix_Click(object sender, EventArgs e)
        {
            // The sender is expected to be the clicked matrix item; any other sender reaches
            // SelectItem as null.
            SelectItem(sender as VideoViewerMatrixItem);
        }

        public DateTime Time
        {
			get
			{
                return _timeControl.Time;
			}
			set
			{
                _timeControl.Time = value;
			}
		}

        public bool ErrorDisplayed
        {
            get
            {
                return _errorDisplayed;
            }
        }

        public long MinTime
        {
            get
            {
                return _minTime;
            }
            set
            {
                _minTime = value;
            }
        }

        public long MaxTime
        {
            get
            {
                return _maxTime;
            }
            set
            {
                _maxTime = value;
            }
        }


        internal long VideoClipEnd
        {
            set
            {
                _videoClipEnd = value;
                // Also forwarded to the time control.
                _timeControl.VideoClipEnd = value;
            }
        }

        private void _timeControl_PlayStateChange(PlayState playState)
        {
            if (_audioViewer != null)
            {
                // Speed is set before the command because PlayCommand reconnects, and the speed is
                // read when that connection completes.
                _audioViewer.Speed = _timeControl.Speed;
                _audioViewer.PlayCommand = playState;
            }
        }


        public void showLive(bool goLive)
        {
            _live = goLive;
            // The flag reaches the image views, the microphone and the speaker. The microphone
            // acts only on leaving live, and playback is stopped in both modes.
            _matrix.ImageViews.ShowLive(goLive);

            if (_audioViewer != null)
            {
                _audioViewer.ShowLive = goLive;
            }
            if (_outgoingAudio != null)
            {
                _outgoingAudio.ShowLive = goLive;
            }
            if (goLive)
            {
                _timeControl.Play = PlayState.Stop;
                _timeControl.Visible = false;
                ptzPanelControlForm1.Visible = true;
            }
            else
            {
                _timeControl.Play = PlayState.Stop;
                ptzPanelControlForm1.Visible = false;
                _timeControl.Visible = true;
            }
        }

        public void Play()
        {
            // The time control switches to Forward in _matrix_ImageReceived when the next image
            // arrives, and audio starts at that image's time.
            _timeControl.Play = PlayState.ForwardOnNextFrame;
        }

        
        /// <summary>
        /// Set to true if the displayed sequence should be stopped automatically when sequence end is reached.
        /// Default is false.
        /// </summary>
        /// <param name="stop">bool</param>
        public void stopAtSequenceEnd(bool stop)
        {
            _matrix.ImageViews.StopAtSequenceEnd(stop);

            // Each call adds another AllAtEnd subscription, while Close removes only one.
            _matrix.ImageViews.AllAtEnd += new EventHandler(AllNowAtEnd);
        }

        /// <summary>
        /// Event handler processing a signal about all the videoItems in the matrixView have reached
        /// the end of the video sequences displayed in them.
        /// The Player is stopped in this case.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="p">EventArgs</param>
        internal void AllNowAtEnd(object sender, EventArgs p)
        {
            _timeControl.Play = PlayState.Stop;
        }

        /// <summary>
        /// Handle attributes "time" and "playdirection" at the imageViewer(matrix) level.
        /// </summary>
        /// <param name="attributes"></param>
        public void SetAttributes(string attributes)
        {
            if (_matrix != null)
            {
                _matrix.SetAttributes(attributes);
            }
        }

        /// <summary>
        /// Handle the image quality factor at the imageViewer(matrix) level.
        /// </summary>
        /// <param name="imageQuality"></param>
        public void SetImageQuality(int imageQuality)
        {
            if (_matrix != null)
            {
                _matrix.SetImageQuality(imageQuality);
            }
        }

        public void SendAUXcommandToAllDrivers(PtzPanelControlForm.PtzEventArgs.PtzTypes ptzType)
        {
            if (_matrix != null)
            {
                _matrix.SendAUXcommandToAllDrivers(ptzType);
            }
        }
    
	    /// <summary>
	    /// Null entries in cameras are skipped. When none remain, an error is shown and
	    /// ErrorDisplayed becomes true.
	    /// </summary>
	    internal void Show(CameraConfig[] cameras, DateTime time)
		{
			Cursor oldcursor = Cursor;
			Cursor = Cursors.WaitCursor;

			_matrix.Items.Clear();
			for (int i=0; i<cameras.Length; i++)
			{
				CameraConfig camera = cameras[i];
				if (camera != null)
				{
					VideoViewerMatrixItem item = new VideoViewerMatrixItem();
					item.CameraName = camera.Name;
					item.EngineHostname = camera.ViewUrl;
					item.Password = camera.password;
					item.DeviceId = camera.DeviceId;
                    item.DeviceGuid = camera.DeviceGuid;
                    item.XMLconnect = camera.XMLconnect;
					item.properties = camera.properties;

                    // A login manager already made for the same login URL is reused, so cameras on
                    // one server share a login.
                    LoginManager loginManager = LoginManager.alreadyLoginedIn(camera.LoginUrl);
                    if (loginManager == null)
                    {
                        string domain = "";
                        string userName = "";
                        string[] strArr = camera.Username.Split('\\');
                        if (strArr.Length == 1)
                        {
                            userName = camera.Username;
                        }
                        else
                        {
                            domain = strArr[0];
                            userName = strArr[1];
                        }
                        loginManager = new VideoOS.CentralControl.Controls.Alarm.Playback.LoginManager(camera.LoginUrl, domain, userName, camera.password, !camera.XMLconnect);
                        loginManager.Login();
                    }
                    // The item keeps the full user name, including any domain prefix.
                    item.UserName = camera.Username;
					item.Password = camera.password;
                    item.LoginManager = loginManager;

                    item.StopAtSequenceEnd(true);
                    _matrix.Items.Add(item);

                    // Only the first item added is selected while no item is current in the PTZ
                    // panel.
                    if (ptzPanelControl.CurrentMatrixItem == null)
                        SelectItem(item);
				}
			}

			if (_matrix.Items.Count > 0)
			{ 
				Time = time;
				_matrix.AutoSizeGrid();
				_matrix.ImageViews.Connect();
				Time = time;
			}
			else
			{
				// The cursor is restored before the error dialog opens, so the dialog does not
				// show the wait cursor.
				Cursor = oldcursor;
                Central.ClientControl.ExceptionDialog.Utils.ShowMessageAsError(ClientControl.Resources.Strings.ERROR, ClientControl.Resources.Strings.NoAccessToImageServer, this);
				_errorDisplayed = true;
			}

			Cursor = oldcursor;
		}

        public void showTimeControl(bool showIt)
        {
            if (showIt)
            {
                // Show is called before Visible is set only when the control is being shown.
                _timeControl.Show();
            }
            _timeControl.Visible = showIt;
        }


        /// <summary> 
        /// The Close() method is supposed to be called before the application is closed.
        /// It releases all system resources held by the VideoView.
        /// </summary>
        public void Close()
        {
            // Outgoing audio is closed first; the event unhooking that follows matches the
            // subscriptions made in InitializeComponent and AfterInitialize.
            _outgoingAudio.Close();

            _matrix.ImageReceived -= new MatrixView.ImageReceivedEventHandler(_matrix_ImageReceived);
            _timeControl.ChangeTime -= new PlaybackTimeControl.ChangeTimeEventHandler(_timeControl_ChangeTime);
            _timeControl.FirstImage -= new EventHandler(_timeControl_FirstImage);
            _timeControl.PreviousImage -= new EventHandler(_timeControl_PreviousImage);
            _timeControl.PreviousSequence -= new EventHandler(_timeControl_PreviousSequence);
            _timeControl.NextSequence -= new EventHandler(_timeControl_NextSequence);
            _timeControl.NextImage -= new EventHandler(_timeControl_NextImage);
            _timeControl.LatestImage -= new EventHandler(_timeControl_LatestImage);
            _timeControl.PlayStateChange -= new PlaybackTimeControl.PlayStateChangeEventHandler(_timeControl_PlayStateChange);

            _outgoingAudio._controllerManager.AudioController.OutgoingAudioErrorTextEvent -= new EventHandler(AudioController_OutgoingAudioErrorTextEvent);
            _outgoingAudio._controllerManager.AudioController.OutgoingAudioTransmitEnableStateChangedEvent -= new EventHandler(AudioController_OutgoingAudioTransmitEnableStateChangedEvent);

            _matrix.ImageViews.AllAtEnd -= new EventHandler(AllNowAtEnd);
            _matrix.Items.Close();
            _matrix.Close();

            // The audio viewer is closed last and does nothing if no microphone device is set.
            _audioViewer.Close();
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
                    components = null;
				}
			}
			base.Dispose(disposing);
		}

        private void SelectItem(VideoViewerMatrixItem item)
        {
            // Clearing the error text first stops an error from the previous item showing for the
            // new one.
            _outgoingAudio._controllerManager.AudioController.OutgoingAudioErrorText = "";

            // The PTZ panel is updated before the audio paths are reconfigured.
            ptzPanelControl.UpdateAllControls(item);
            if (item.properties != null)
            {
                // Audio Microphone (AudioViewer)
                if (item.properties["microphone"] != null)
                {
                    _audioViewer.UserName = item.UserName;
                    _audioViewer.Password = item.Password;
                    _audioViewer.EngineHostname = item.EngineHostname;
                    _audioViewer.EnginePort = item.EnginePort;
                    _audioViewer.LoginManager = item.LoginManager;
                    _audioViewer.CameraName = (string)item.properties["microphonename"];
                    // The "microphone" property must hold a Guid string; new Guid throws a
                    // FormatException otherwise.
                    _audioViewer.DeviceGuid = new Guid((string)item.properties["microphone"]);
                    _audioViewer.Connect();
                }
                else
                {
                    // Disconnect must run before the Guid is cleared, because it returns early on
                    // an empty Guid.
                    _audioViewer.Disconnect();
                    _audioViewer.DeviceGuid = Guid.Empty;
                }

                // Audio Speaker (OutgoingAudio)
                if (item.properties["speaker"] != null)
                {
                    _outgoingAudio.UserName = item.UserName;
                    _outgoingAudio.Password = item.Password;
                    _outgoingAudio.EngineHostname = item.EngineHostname;
                    _outgoingAudio.EnginePort = item.EnginePort;
                    _outgoingAudio.LoginManager = item.LoginManager;
                    _outgoingAudio.CameraName = (string)item.properties["speakername"];
                    _outgoingAudio.DeviceGuid = new Guid((string) item.properties["speaker"]);
                    _outgoingAudio.Connect();
                }
                else
                {
                    // With no device and out of live, Connect only drops the old speaker clients.
                    _outgoingAudio.DeviceGuid = Guid.Empty;
                    _outgoingAudio.ShowLive = false;
                    _outgoingAudio.Connect();
                    _outgoingAudio.ShowLive = _live;

                    _outgoingAudio._controllerManager.AudioController.OutgoingAudioTransmitEnableState = false;
                    // The handler is called directly so OnSpeakerAvailableEvent subscribers learn
                    // that speaking is now disabled.
                    AudioController_OutgoingAudioTransmitEnableStateChangedEvent(this, null);
                }
            }
            else
            {
                // An item without properties clears both audio paths the same way as the branches
                // with no microphone and no speaker.
                _audioViewer.Disconnect();
                _audioViewer.DeviceGuid = Guid.Empty;
                _outgoingAudio.DeviceGuid = Guid.Empty;
                _outgoingAudio.ShowLive = false;
                _outgoingAudio.Connect();
                _outgoingAudio.ShowLive = _live;

                _outgoingAudio._controllerManager.AudioController.OutgoingAudioTransmitEnableState = false;
                AudioController_OutgoingAudioTransmitEnableStateChangedEvent(this, null);
            }
        }

        #region OnSpeakerAvailableEvent Event
        public delegate void BoolEventHandler(bool enabled);
        public event BoolEventHandler OnSpeakerAvailableEvent;

        void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
        {
            if (OnSpeakerAvailableEvent != null)
                OnSpeakerAvailableEvent(_outgoingAudio._controllerManager.AudioController.OutgoingAudioTransmitEnableState);
        }
        #endregion

        #region OnMeterEvent Event
        public delegate void IntEventHandler(int i);
        public event IntEventHandler OnSpeakerMeterEvent;

        void AudioController_OutgoingAudioMeterEvent(object sender, VideoOS.Central.ClientControl.Audio.AudioController.OutgoingAudioMeterEventArgs e)
        {
            if (OnSpeakerMeterEvent != null)
            {
                // The meter event may arrive off the UI thread, so it is posted with BeginInvoke;
                // otherwise subscribers are called directly.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new IntEventHandler(OnSpeakerMeterEvent), new object[] { e.OutgoingAudioMeter });
                }
                else
                {
                    OnSpeakerMeterEvent(e.OutgoingAudioMeter);
                }
            }
        }
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoView));
            this._timeControlPanel = new System.Windows.Forms.Panel();
            this._splitter = new System.Windows.Forms.Splitter();
            this._matrixPanel = new System.Windows.Forms.Panel();
            this._matrix = new VideoOS.Central.Client.Windows.VideoView.MatrixView();
            this._timeControl = new VideoOS.Central.Client.Windows.VideoView.PlaybackTimeControl();
            this.ptzPanelControlForm1 = new VideoOS.Central.ClientControl.PtzPanelControlForm();
            this._timeControlPanel.SuspendLayout();
            this._matrixPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _timeControlPanel
            // 
            this._timeControlPanel.Controls.Add(this.ptzPanelControlForm1);
            this._timeControlPanel.Controls.Add(this._timeControl);
            this._timeControlPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._timeControlPanel.Location = new System.Drawing.Point(0, 0);
            this._timeControlPanel.Name = "_timeControlPanel";
            this._timeControlPanel.Size = new System.Drawing.Size(285, 528);
            this._timeControlPanel.TabIndex = 0;
            // 
            // _splitter
            // 
            this._splitter.Location = new System.Drawing.Point(285, 0);
            this._splitter.Name = "_splitter";
            this._splitter.Size = new System.Drawing.Size(3, 528);
            this._splitter.TabIndex = 1;
            this._splitter.TabStop = false;
            // 
            // _matrixPanel
            // 
            this._matrixPanel.Controls.Add(this._matrix);
            this._matrixPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._matrixPanel.Location = new System.Drawing.Point(288, 0);
            this._matrixPanel.Name = "_matrixPanel";
            this._matrixPanel.Size = new System.Drawing.Size(448, 528);
            this._matrixPanel.TabIndex = 2;
            // 
            // _matrix
            // 
            this._matrix.Dock = System.Windows.Forms.DockStyle.Fill;
            this._matrix.Location = new System.Drawing.Point(0, 0);
            this._matrix.Name = "_matrix";
            this._matrix.Size = new System.Drawing.Size(448, 528);
            this._matrix.TabIndex = 0;
            // 
            // _timeControl
            // 
            this._timeControl.Dock = System.Windows.Forms.DockStyle.Top;
            this._timeControl.Location = new System.Drawing.Point(0, 0);
            this._timeControl.Name = "_timeControl";
            this._timeControl.Play = VideoOS.Central.Client.Windows.VideoView.PlayState.Stop;
            this._timeControl.Size = new System.Drawing.Size(285, 207);
            this._timeControl.TabIndex = 0;
            this._timeControl.Time = new System.DateTime(2005, 4, 19, 11, 0, 17, 41);
            this._timeControl.ChangeTime += new VideoOS.Central.Client.Windows.VideoView.PlaybackTimeControl.ChangeTimeEventHandler(this._timeControl_ChangeTime);
            this._timeControl.PreviousSequence += new System.EventHandler(this._timeControl_PreviousSequence);
            this._timeControl.FirstImage += new System.EventHandler(this._timeControl_FirstImage);
            this._timeControl.PreviousImage += new System.EventHandler(this._timeControl_PreviousImage);
            this._timeControl.NextSequence += new System.EventHandler(this._timeControl_NextSequence);
            this._timeControl.NextImage += new System.EventHandler(this._timeControl_NextImage);
            this._timeControl.LatestImage += new System.EventHandler(this._timeControl_LatestImage);
            this._timeControl.PlayStateChange += new VideoOS.Central.Client.Windows.VideoView.PlaybackTimeControl.PlayStateChangeEventHandler(this._timeControl_PlayStateChange);
            // 
            // ptzPanelControlForm1
            // 
            this.ptzPanelControlForm1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ptzPanelControlForm1.BackgroundImage")));
            this.ptzPanelControlForm1.EnableDigitalZoomCheckedState = false;
            this.ptzPanelControlForm1.Location = new System.Drawing.Point(0, 0);
            this.ptzPanelControlForm1.Name = "ptzPanelControlForm1";
            this.ptzPanelControlForm1.Size = new System.Drawing.Size(290, 182);
            this.ptzPanelControlForm1.TabIndex = 1;
            // 
            // VideoView
            // 
            this.Controls.Add(this._matrixPanel);
            this.Controls.Add(this._splitter);
            this.Controls.Add(this._timeControlPanel);
            this.Name = "VideoView";
            this.Size = new System.Drawing.Size(736, 528);
            this._timeControlPanel.ResumeLayout(false);
            this._matrixPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void _timeControl_ChangeTime(object sender, ChangeTimeEventArgs e)
		{
			// A time change moves the matrix and the audio. Audio resyncs are limited to one per
			// second by AudioViewer.
			_matrix.ImageViews.Time = e.Time;
            if (_audioViewer != null)
            {
                _audioViewer.Speed = _timeControl.Speed;
                _audioViewer.PlayBackTime = e.Time;
            }
        }

		private void _timeControl_FirstImage(object sender, EventArgs e)
		{
			_matrix.ImageViews.Recorder(RecorderCommands.GoToStart);
		}

		private void _timeControl_LatestImage(object sender, EventArgs e)
		{
			_matrix.ImageViews.Recorder(RecorderCommands.GoToEnd);
		}

		private void _timeControl_NextImage(object sender, EventArgs e)
		{
			_matrix.ImageViews.Recorder(RecorderCommands.GoToNext);
		}

		private void _timeControl_NextSequence(object sender, EventArgs e)
		{
            _matrix.ImageViews.Recorder(RecorderCommands.GoToNextSquence);
		}

		private void _timeControl_PreviousImage(object sender, EventArgs e)
		{
			_matrix.ImageViews.Recorder(RecorderCommands.GoToPrevious);
		}

		private void _timeControl_PreviousSequence(object sender, EventArgs e)
		{
			_matrix.ImageViews.Recorder(RecorderCommands.GotoPreviousSquence);
		}

		/// <summary>
		/// Update controls when play state changes and this is updated from VideoViewerMatrix.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _matrix_ImageReceived(object sender, ImageReceivedEventArgs e)
		{
			// On the first image after Play, playback switches to Forward and audio starts at that
			// image's time; the view's Time is not updated for that image. Later images move the
			// time control to their time.
			if(_timeControl.Play == PlayState.ForwardOnNextFrame)
			{
				_timeControl.Play = PlayState.Forward;

                _audioViewer.PlayBackTime = e.Time;
                _audioViewer.PlayCommand = PlayState.Forward;
                return;
            }
            Time = e.Time;

        }

        protected virtual void FireOutgoingAudioErrorText(String text)
        {
            // Subscribers are checked first, so raising the event with none attached does nothing.
            if (OutgoingAudioErrorEvent != null)
                OutgoingAudioErrorEvent(text);
        }
    }
}
