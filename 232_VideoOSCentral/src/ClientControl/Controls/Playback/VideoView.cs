/*
 * A playback panel that pairs a camera matrix with a time control and a bookmark list. Show builds
 * one matrix item per non-null camera, authenticating either by login token or by user name and
 * password, then connects the views and sets the clock. Time-control events (time change, first,
 * previous, next, latest) are forwarded to the matrix image views, and each received image moves
 * the time control back to that image's time. Bookmarks live in the list box in UTC and raise
 * OnBookmarkChangeEvent when the buttons add or remove one. AfterInitialize must be called to hook
 * image reception, and Close detaches every handler and closes the matrix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.Shared.Alarm;
using VideoOS.CentralControl.Controls.Alarm.Playback;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Resources;


namespace VideoOS.Central.ClientControl.Controls.Playback
{
    public class VideoView : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel _timeControlPanel;
        private System.Windows.Forms.Panel _matrixPanel;
        private VideoOS.CentralControl.Controls.Alarm.Playback.PlaybackTimeControl _timeControl;
        private MatrixView _matrix;        
        /// <summary>
        /// Set only by Show when no camera could be added and the error dialog was shown; nothing
        /// here clears it.
        /// </summary>
        private bool _errorDisplayed;
        private long _minTime;
        /// <summary>
        /// Kept equal to the time control's clip end by the MaxTime setter; both hold DateTime
        /// ticks.
        /// </summary>
        private long _maxTime;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBoxBookmark;
        private System.Windows.Forms.ListBox listBoxBookmarks;
        private System.Windows.Forms.Button buttonCreateBookmark;
        private System.Windows.Forms.Button buttonRemoveBookmark;
        private System.ComponentModel.Container components = null;
	
	    /// <summary>
	    /// Raised with null event args after the Set or Remove buttons change the list; replacing
	    /// the list through Bookmarks does not raise it.
	    /// </summary>
	    public System.EventHandler OnBookmarkChangeEvent;	
	       	
        public VideoView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _timeControl.Play = PlayState.Stop;
        }

        /// <summary>
        /// Kept out of the constructor; Close removes this same ImageReceived handler, so call this
        /// once after construction and before Show.
        /// </summary>
        internal void AfterInitialize()
        {
            _matrix.ImageReceived += new MatrixView.ImageReceivedEventHandler(_matrix_ImageReceived);
        }

        public System.DateTime Time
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
        public System.DateTime StartTime
        {
            get
            {
                return _timeControl.StartTime;
            }
            set
            {
                _timeControl.StartTime = value;
            }
        }
        public bool ErrorDisplayed
        {
            get
            {
                return (_errorDisplayed);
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

        /// <summary>
        /// Also pushes the value to the time control as the clip end, which NextImage uses as its
        /// upper bound and LatestImage jumps to.
        /// </summary>
        public long MaxTime
        {
            get
            {
                return _maxTime;
            }
            set
            {
                _maxTime = value;
                _timeControl.VideoClipEnd = value;
            }
        }

        /// <summary>
        /// Updates only the time control, so MaxTime keeps its earlier value.
        /// </summary>
        internal long VideoClipEnd
        {
            set
            {
                _timeControl.VideoClipEnd = value;
            }
        }

        protected void OnBookmarkChange(object sender, System.EventArgs e)
        {
            if ( OnBookmarkChangeEvent != null )
            {
                OnBookmarkChangeEvent(this,null);
            }
        }		
	
	    /// <summary>
	    /// The getter returns a new list copied from the list box items. The setter clears the box
	    /// and refills it; null leaves it empty, which Clear relies on.
	    /// </summary>
	    internal List<Bookmark> Bookmarks
        {
            get
            {
                List<Bookmark> bookmarks = new List<Bookmark>();
                foreach (Bookmark b in listBoxBookmarks.Items)
                {
                    bookmarks.Add(b);
                }
                return bookmarks;
            }
            set
            {
                listBoxBookmarks.Items.Clear();
                if (value != null)
                {
                    foreach (Bookmark b in value)
                    {
                        listBoxBookmarks.Items.Add(b);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the image views between live and recorded video; the time control is left
        /// stopped in both cases.
        /// </summary>
        public void showLive(bool goLive)
        {
            _matrix.ImageViews.ShowLive(goLive);
            if (goLive)
            {
                _timeControl.Play = PlayState.Stop;
            }
            else
            {
                _timeControl.Play = PlayState.Stop;
            }
        }
        /// <summary>
        /// ForwardOnNextFrame is turned into Forward by _matrix_ImageReceived when the next image
        /// arrives.
        /// </summary>
        public void Play()
        {
            _timeControl.Play = PlayState.ForwardOnNextFrame;
        }
        /// <summary>
        /// Passes the flag to the image views and subscribes AllNowAtEnd, so the time control stops
        /// once every view reports the end of its sequence.
        /// </summary>
        public void stopAtSequenceEnd(bool stop)
        {
            _matrix.ImageViews.StopAtSequenceEnd(stop);
            _matrix.ImageViews.AllAtEnd += new EventHandler(AllNowAtEnd);
        }
        internal void AllNowAtEnd(object sender, EventArgs p)
        {
            _timeControl.Play = PlayState.Stop;
        }
        /// <summary>
        /// Replaces all matrix items with one per non-null camera. A wait cursor is shown while
        /// this runs, and the previous cursor is restored on both paths.
        /// </summary>
        internal void Show(CameraConfig[] cameras, System.DateTime time)
        {
            Cursor oldCursor = Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            _matrix.Items.Clear();
            foreach (CameraConfig camera in cameras)
            {
                // Null entries are skipped; if all are null, or the array is empty, the error path
                // below is taken.
                if (camera != null)
                {
                    VideoViewerMatrixItem item = new VideoViewerMatrixItem();
                    item.CameraName = camera.Name;
                    item.EngineHostname = camera.ViewUrl;
                    item.Password = camera.password;
                    item.DeviceId = camera.DeviceId;
                    item.DeviceGuid = camera.DeviceGuid;
                    item.XMLconnect = camera.XMLconnect;
                    if( camera.XMLconnect )
                    {
                        // An existing LoginManager for the same login URL is reused; otherwise a
                        // new one is created and logs in before its token is read.
                        LoginManager manager =LoginManager.alreadyLoginedIn(camera.LoginUrl);
                        if (manager == null)
                        {
                            string[] userParts;
                            string domain = "";
                            string userName;
                            userParts = camera.Username.Split('\\');
                            if (userParts.Length == 1)
                            {
                                userName = camera.Username;
                            }
                            else
                            {
                                domain = userParts[0];
                                userName = userParts[1];
                            }
                            manager = new LoginManager(camera.LoginUrl, domain, userName, camera.password, !camera.XMLconnect);
                            manager.Login();
                        }
                        // XML-connected items authenticate with the token; the else branch gives
                        // other items the user name and password instead.
                        item.LoginToken = manager.LoginToken;
                    }
                    else
                    {
                        item.UserName = camera.Username;
                        item.Password = camera.password;
                    }
                    item.StopAtSequenceEnd(true);
                    _matrix.Items.Add(item);
                }
            }
            // The grid is sized, the views connected and the clock set only when at least one item
            // exists; StartTime also becomes the lower bound for PreviousImage and FirstImage.
            if (_matrix.Items.Count > 0)
            {
                _matrix.AutoSizeGrid();
                _matrix.ImageViews.Connect();
                Time = time;
                StartTime = time;
            }
            else
            {
                // Restored before the dialog so the message box does not appear under the wait
                // cursor.
                this.Cursor = oldCursor;
                ExceptionDialog.Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.ERROR,
                    VideoOS.Central.ClientControl.Resources.Strings.NoAccessToImageServer,this);
                _errorDisplayed = true;
            }
            this.Cursor = oldCursor;
        }

        /// <summary>
        /// The bookmark group's visibility always follows the time control's.
        /// </summary>
        public void showTimeControl(bool showIt)
        {
            if (showIt)
            {
                _timeControl.Show();
            }
            _timeControl.Visible = showIt;
            groupBoxBookmark.Visible = showIt;
        }


        /// <summary>
        /// Empties the matrix and the bookmarks and makes both panels visible again; it does not
        /// raise OnBookmarkChangeEvent.
        /// </summary>
        public void Clear() 
        {
            _matrix.Items.Clear();
            Bookmarks = null;
            _timeControl.Visible = true;
            groupBoxBookmark.Visible = true;
        }

        /// <summary>
        /// Detaches the handlers added in InitializeComponent, AfterInitialize and
        /// stopAtSequenceEnd, then closes the items before the matrix that holds them.
        /// </summary>
        public void Close()
        {
            _matrix.ImageReceived -= new MatrixView.ImageReceivedEventHandler(_matrix_ImageReceived);
            _timeControl.ChangeTime -= new PlaybackTimeControl.ChangeTimeEventHandler(_timeControl_ChangeTime);
            _timeControl.FirstImage -= new System.EventHandler(_timeControl_FirstImage);
            _timeControl.PreviousImage -= new System.EventHandler(_timeControl_PreviousImage);
            _timeControl.NextImage -= new System.EventHandler(_timeControl_NextImage);
            _timeControl.LatestImage -= new System.EventHandler(_timeControl_LatestImage);
            _matrix.ImageViews.AllAtEnd -= new EventHandler(AllNowAtEnd);
            _matrix.Items.Close();
            _matrix.Close();
        }

        protected override void Dispose(bool disposing) 
        {
            if (disposing && components != null) 
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a horizontal split with the matrix on top; the bottom is split again into the
        /// bookmark group on the left and the time control on the right. It also wires the help,
        /// bookmark and time-control events.
        /// </summary>
        private void InitializeComponent() 
        {
            this._timeControlPanel = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBoxBookmark = new System.Windows.Forms.GroupBox();
            this.listBoxBookmarks = new System.Windows.Forms.ListBox();
            this.buttonCreateBookmark = new System.Windows.Forms.Button();
            this.buttonRemoveBookmark = new System.Windows.Forms.Button();
            this._timeControl = new VideoOS.CentralControl.Controls.Alarm.Playback.PlaybackTimeControl();
            this._matrixPanel = new System.Windows.Forms.Panel();
            this._matrix = new VideoOS.Central.ClientControl.Controls.Playback.MatrixView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._timeControlPanel.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBoxBookmark.SuspendLayout();
            this._matrixPanel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _timeControlPanel
            // 
            this._timeControlPanel.Controls.Add(this.splitContainer2);
            this._timeControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._timeControlPanel.Location = new System.Drawing.Point(0, 0);
            this._timeControlPanel.Name = "_timeControlPanel";
            this._timeControlPanel.Size = new System.Drawing.Size(736, 142);
            this._timeControlPanel.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBoxBookmark);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this._timeControl);
            this.splitContainer2.Size = new System.Drawing.Size(736, 142);
            this.splitContainer2.SplitterDistance = 245;
            this.splitContainer2.TabIndex = 1;
            // 
            // groupBoxBookmark
            // 
            this.groupBoxBookmark.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBoxBookmark.Controls.Add(this.listBoxBookmarks);
            this.groupBoxBookmark.Controls.Add(this.buttonCreateBookmark);
            this.groupBoxBookmark.Controls.Add(this.buttonRemoveBookmark);
            this.groupBoxBookmark.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxBookmark.Location = new System.Drawing.Point(0, 0);
            this.groupBoxBookmark.Name = "groupBoxBookmark";
            this.groupBoxBookmark.Size = new System.Drawing.Size(245, 142);
            this.groupBoxBookmark.TabIndex = 21;
            this.groupBoxBookmark.TabStop = false;
            this.groupBoxBookmark.Text = "Bookmarks";
            this.groupBoxBookmark.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            // 
            // listBoxBookmarks
            // 
            this.listBoxBookmarks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxBookmarks.FormattingEnabled = true;
            this.listBoxBookmarks.Location = new System.Drawing.Point(6, 19);
            this.listBoxBookmarks.Name = "listBoxBookmarks";
            this.listBoxBookmarks.Size = new System.Drawing.Size(233, 82);
            this.listBoxBookmarks.Sorted = true;
            this.listBoxBookmarks.TabIndex = 11;
            this.listBoxBookmarks.SelectedIndexChanged += new System.EventHandler(this.OnBookmarkSelect);
            // 
            // buttonCreateBookmark
            // 
            this.buttonCreateBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCreateBookmark.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCreateBookmark.Location = new System.Drawing.Point(6, 113);
            this.buttonCreateBookmark.Name = "buttonCreateBookmark";
            this.buttonCreateBookmark.Size = new System.Drawing.Size(56, 23);
            this.buttonCreateBookmark.TabIndex = 19;
            this.buttonCreateBookmark.Text = "Set";
            this.buttonCreateBookmark.UseVisualStyleBackColor = true;
            this.buttonCreateBookmark.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.buttonCreateBookmark.Click += new System.EventHandler(this.OnBookmarkSet);
            // 
            // buttonRemoveBookmark
            // 
            this.buttonRemoveBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveBookmark.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonRemoveBookmark.Location = new System.Drawing.Point(183, 113);
            this.buttonRemoveBookmark.Name = "buttonRemoveBookmark";
            this.buttonRemoveBookmark.Size = new System.Drawing.Size(56, 23);
            this.buttonRemoveBookmark.TabIndex = 18;
            this.buttonRemoveBookmark.Text = "Remove";
            this.buttonRemoveBookmark.UseVisualStyleBackColor = true;
            this.buttonRemoveBookmark.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.buttonRemoveBookmark.Click += new System.EventHandler(this.OnBookmarkRemove);
            // 
            // _timeControl
            // 
            this._timeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._timeControl.Location = new System.Drawing.Point(0, 0);
            this._timeControl.Name = "_timeControl";
            this._timeControl.Play = VideoOS.CentralControl.Controls.Alarm.Playback.PlayState.Stop;
            this._timeControl.Scale = 1.2849604221635884;
            this._timeControl.Size = new System.Drawing.Size(487, 142);
            this._timeControl.StartTime = new System.DateTime(2008, 8, 23, 10, 21, 9, 878);
            this._timeControl.TabIndex = 0;
            this._timeControl.Time = new System.DateTime(2005, 4, 19, 11, 0, 17, 41);
            this._timeControl.VideoClipEnd = 0;
            this._timeControl.PreviousImage += new System.EventHandler(this._timeControl_PreviousImage);
            this._timeControl.NextImage += new System.EventHandler(this._timeControl_NextImage);
            this._timeControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this._timeControl.ChangeTime += new VideoOS.CentralControl.Controls.Alarm.Playback.PlaybackTimeControl.ChangeTimeEventHandler(this._timeControl_ChangeTime);
            this._timeControl.FirstImage += new System.EventHandler(this._timeControl_FirstImage);
            this._timeControl.LatestImage += new System.EventHandler(this._timeControl_LatestImage);
            // 
            // _matrixPanel
            // 
            this._matrixPanel.Controls.Add(this._matrix);
            this._matrixPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._matrixPanel.Location = new System.Drawing.Point(0, 0);
            this._matrixPanel.Name = "_matrixPanel";
            this._matrixPanel.Size = new System.Drawing.Size(736, 382);
            this._matrixPanel.TabIndex = 2;
            // 
            // _matrix
            // 
            this._matrix.Dock = System.Windows.Forms.DockStyle.Fill;
            this._matrix.Location = new System.Drawing.Point(0, 0);
            this._matrix.Name = "_matrix";
            this._matrix.Size = new System.Drawing.Size(736, 382);
            this._matrix.TabIndex = 0;
            this._matrix.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._matrixPanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._timeControlPanel);
            this.splitContainer1.Size = new System.Drawing.Size(736, 528);
            this.splitContainer1.SplitterDistance = 382;
            this.splitContainer1.TabIndex = 0;
            // 
            // VideoView
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "VideoView";
            this.Size = new System.Drawing.Size(736, 528);
            this._timeControlPanel.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.groupBoxBookmark.ResumeLayout(false);
            this._matrixPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every time change on the control is pushed to all image views.
        /// </summary>
        private void _timeControl_ChangeTime(object sender, VideoOS.CentralControl.Controls.Alarm.Playback.ChangeTimeEventArgs e)
        {
            _matrix.ImageViews.Time = e.Time;
        }

        private void _timeControl_FirstImage(object sender, System.EventArgs e)
        {
            _timeControl.Time = _timeControl.StartTime;
        }

        /// <summary>
        /// VideoClipEnd holds ticks, so a clip end of 0 would jump to DateTime.MinValue.
        /// </summary>
        private void _timeControl_LatestImage(object sender, System.EventArgs e)
        {
            _timeControl.Time = new System.DateTime(_timeControl.VideoClipEnd);
        }

        private void _timeControl_NextImage(object sender, System.EventArgs e)
        {
            // Steps forward only while the current time is before the clip end; both sides are
            // compared as ticks.
            if (_timeControl.Time.Ticks < _timeControl.VideoClipEnd)
                _matrix.ImageViews.Recorder(VideoOS.Central.ClientControl.Controls.Playback.RecorderCommands.GoToNext);
        }

        private void _timeControl_PreviousImage(object sender, System.EventArgs e)
        {
            // Steps back only while the current time is after StartTime.
            if (_timeControl.Time > _timeControl.StartTime)
            {
                _matrix.ImageViews.Recorder(VideoOS.Central.ClientControl.Controls.Playback.RecorderCommands.GoToPrevious);
            }
        }

        /// <summary>
        /// The first image after Play switches to continuous forward play without moving the clock;
        /// in any other state the time control follows the image's timestamp.
        /// </summary>
        private void _matrix_ImageReceived(object sender, ImageReceivedEventArgs e)
        {
            if (_timeControl.Play == PlayState.ForwardOnNextFrame)
            {
                _timeControl.Play = PlayState.Forward;
            }
            else
            {
                Time = e.Time;
            }
        }

		private void onHelp(object sender, HelpEventArgs hlpevent)
		{
			// F1 on any part of the view goes to the shared help handler; marking it handled stops
			// the request from bubbling to parent controls.
			VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.sharedGUIdata.HelpRequested(this);
			hlpevent.Handled = true;
		}

		private void OnBookmarkSet(object sender, System.EventArgs e)
		{
			// Bookmarks are stored in UTC. A time whose ticks exactly match an existing bookmark
			// is ignored, and no change event is raised.
			System.DateTime time = Time.ToUniversalTime();
			foreach (Bookmark b in listBoxBookmarks.Items)
			{
				if (b.Time.Ticks == time.Ticks) return; // Already a bookmark
			}

			listBoxBookmarks.Items.Add(new Bookmark(time));
			OnBookmarkChange(this,null);			
		}		

		private void OnBookmarkRemove(object sender, System.EventArgs e)
		{
			// With no selection (index -1), nothing is removed and no event is raised.
			if(listBoxBookmarks.SelectedIndex >= 0)
			{
				listBoxBookmarks.Items.RemoveAt(listBoxBookmarks.SelectedIndex);
				OnBookmarkChange(this,null);
			}
		}

		private void OnBookmarkSelect(object sender, System.EventArgs e)
		{
			if (listBoxBookmarks.SelectedIndex >= 0)
			{
				Bookmark b = (Bookmark)listBoxBookmarks.Items[listBoxBookmarks.SelectedIndex];
				// Converts the stored UTC time back to local before moving the time control.
				Time = b.Time.ToLocalTime();
			}
		}
    }
}
