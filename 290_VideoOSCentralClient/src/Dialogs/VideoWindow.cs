/*
 * A dialog that plays a list of cameras either live or in a two-minute window around a recorded
 * moment, and lets the user edit an alarm's bookmarks, talk through a camera speaker, change frame
 * rate and image quality, and pulse auxiliary outputs with function keys. The constructor records
 * the start time and chosen options, wires the view's audio events and fills the bookmark list.
 * The Load handler then shows the video. If the view has failed to show, or once the form is
 * closing, videoView is set to null, so handlers that act on the view check it first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Client.Windows.VideoView;
using VideoOS.Central.ClientControl.Dialogs.Config.Alarm;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;

namespace VideoOS.Central.Client.Dialogs
{
    /// <summary>
    /// Summary description for VideoWindow.
    /// </summary>
    internal class VideoWindow : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Button button1;
        private VideoOS.Central.Client.Windows.VideoView.VideoView videoView;
        /// <summary>
        /// True while showing live video; the constructor sets it when the ticks argument is 0, and
        /// the live button toggles it.
        /// </summary>
        private bool live;
        private bool _errorDisplayed;
        private Button button2;
        private Button buttonCreateBookmark;
        private ListBox listBoxBookmarks;
        private GroupBox groupBoxBookmark;
        private Button buttonSave;
        /// <summary>
        /// Alarm the bookmarks belong to; it stays 0 when no alarm info is passed in, and is copied
        /// into the result built by GetAlarmManagementInfo.
        /// </summary>
        private long _alarmId;
        private Button button3;
        private Button buttonTalk;
        private ErrorProvider errorProviderSpeaker;
        private ProgressBar progressBarMeter;
        CameraConfig[] cameraConfigList;
        SharedGUIdata sharedGUIdata;
        /// <summary>
        /// Half-width of the playback window, in 100 ns DateTime ticks: the view is limited to
        /// _ticks minus 60 s through _ticks plus 60 s.
        /// </summary>
        private long preBufferSlag = 600000000; // 60,000,000 = 6 secs, 600,000,000 = 60
        private long _ticks;
        /// <summary>
        /// Five quality choices tagged 100 to 104 and three frame-rate choices tagged 0 to 2; a
        /// scroll bar position is used directly as an index into these arrays.
        /// </summary>
        private TaggedItem[] _imageQualityOptions = new TaggedItem[5];
        private TaggedItem[] _frameRateOptions = new TaggedItem[3];
        private TextBox textBoxFrameRate;
        private VScrollBar vScrollBarFrameRate;
        private int _imageQuality; // Value selected from Options dialog
        private int _frameRateIx;
        /// <summary>
        /// Index into _imageQualityOptions, found by subtracting 100 from the quality value: 102
        /// gives index 2, the "High" entry.
        /// </summary>
        private int _imageQualityIx;
        private VScrollBar vScrollBarImageQuality;
        private TextBox textBoxImageQuality;

        internal VideoWindow(CameraConfig[] cameraConfigList, long ticks, SharedGUIdata sharedGUIdata, AlarmManagementInfo alarmManagementInfo, int imageQuality, int frameRate)
        {
            InitializeComponent();
            progressBarMeter.Visible = false;

            this.cameraConfigList = cameraConfigList;
            _ticks = ticks;
            _frameRateIx = frameRate;
            // A quality value outside 100..104 or a frame rate outside 0..2 gives an index that
            // makes the option lookups below throw.
            _imageQualityIx = imageQuality - 100;

            // Adding and removing bookmarks needs the server's "managebookmark" permission;
            // without it those two buttons stay disabled, but selecting a bookmark still moves the
            // video.
            bool addRemoveAllowed = EnvContainer.Instance.serverData.isAllowed("managebookmark", null);
            buttonCreateBookmark.Enabled = addRemoveAllowed;
            button2.Enabled = addRemoveAllowed;

            // The view is initialized before its audio events are subscribed.
            videoView.AfterInitialize();
            videoView.OutgoingAudioErrorEvent += new VideoOS.Central.Client.Windows.VideoView.VideoView.OutgoingAudioErrorDelegate(videoView_OutgoingAudioErrorEvent);
            videoView.OnSpeakerAvailableEvent += new VideoView.BoolEventHandler(videoView_OnSpeakerAvailableEvent);
            videoView.OnSpeakerMeterEvent += new VideoView.IntEventHandler(videoView_OnSpeakerMeterEvent);
            // Without alarm info there is nothing to bookmark against, so the whole bookmark group
            // is disabled.
            if (alarmManagementInfo != null)
            {
                _alarmId = alarmManagementInfo.AlarmId;
                if (alarmManagementInfo.Bookmarks != null)
                {
                    foreach (Bookmark bookmark in alarmManagementInfo.Bookmarks)
                    {
                        listBoxBookmarks.Items.Add(bookmark);
                    }
                }
            }
            else
            {
                groupBoxBookmark.Enabled = false;
            }
            // Save becomes enabled only after a bookmark is added or removed.
            buttonSave.Enabled = false;

            this.sharedGUIdata = sharedGUIdata;
            this.Tag = new ControlTag(69);

            // Quality options
            _imageQualityOptions[0] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("ImageQualityFull"), 100);
            _imageQualityOptions[1] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("ImageQualitySuperHigh"), 101);
            _imageQualityOptions[2] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("ImageQualityHigh"), 102);
            _imageQualityOptions[3] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("ImageQualityMedium"), 103);
            _imageQualityOptions[4] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("ImageQualityLow"), 104);
            // The designer sets Maximum to 2; raising it to 4 lets the scroll bar reach all five
            // quality options.
            vScrollBarImageQuality.Maximum = 4;
            // Frame rate options
            _frameRateOptions[0] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("FrameRateUnlimited"), 0);
            _frameRateOptions[1] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("FrameRateMiddle"), 1);
            _frameRateOptions[2] = new TaggedItem(sharedGUIdata.stringResourceManager.GetString("FrameRateLow"), 2);

            textBoxFrameRate.Text = _frameRateOptions[_frameRateIx].ToString();
            textBoxImageQuality.Text = _imageQualityOptions[_imageQualityIx].ToString();

            // A start time of 0 ticks selects live mode; any other value is the recorded moment to
            // play around.
            if (ticks == 0)
                live = true;

            if (live)
            {
                button1.Text = sharedGUIdata.stringResourceManager.GetString("STOPLIVE");
            }
            else
            {
                button1.Text = sharedGUIdata.stringResourceManager.GetString("SHOWLIVE");
            }
            // Showing the video is put off until the form loads.
            Load += new EventHandler(OnLoad);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // At most two attempts: after a first failure the viewer component is registered and
            // the loop tries again; after a second failure an error message is shown.
            for (int retries = 0; retries < 2; retries++)
            {
                try
                {
                    if (live)
                    {
                        // Live mode hides the time control and starts the view at the current
                        // time.
                        videoView.showTimeControl(!live);
                        videoView.Show(cameraConfigList, (new DateTime(DateTime.Now.Ticks)));
                    }
                    else
                    {
                        // Talking is turned off for recorded playback; a speaker-available event
                        // can enable it again.
                        buttonTalk.Enabled = false;
                        // With the default slack, a start of T ticks limits playback to T -
                        // 600,000,000 through T + 600,000,000, which is one minute either side.
                        videoView.MinTime = _ticks - preBufferSlag;
                        videoView.MaxTime = _ticks + preBufferSlag;
                        videoView.Show(cameraConfigList, new DateTime(_ticks));
                    }
                    // If the view has already shown an error, it is closed and dropped. After
                    // that, Play, showLive, closing and the control handlers skip it because they
                    // check for null.
                    if (videoView.ErrorDisplayed)
                    {
                        videoView.Close();
                        videoView = null;
                        _errorDisplayed = true;
                        GC.Collect();
                    }
                    if (videoView != null && !_errorDisplayed)
                    {
                        videoView.showLive(live);
                    }
                    // Setting the counter to 2 ends the loop after a successful attempt.
                    retries = 2;
                }
                catch (Exception ex)
                {
                    VideoOS.Central.ClientControl.Connection.ServerData.getInstance().Log("VideoWindow:Exception=" + ex.Message);

                    if (retries == 0)
                    {
                        // The component is registered silently with regsvr32 from the folder of
                        // the running assembly, and the UI thread waits for that process to exit
                        // before the retry.
                        string Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        ProcessStartInfo startInfo = new ProcessStartInfo("regsvr32.exe", "-s ImageViewerDotNet.dll");
                        startInfo.UseShellExecute = true;
                        startInfo.WorkingDirectory = Path;
                        Process p = Process.Start(startInfo);
                        p.WaitForInputIdle();
                        p.WaitForExit();
                    }
                    else
                    {
                        Utils.ShowMessageAsError(Strings.ERROR, Strings.NoActiveX, this);
                    }
                }
            }
        }

        internal bool ErrorDisplayed
        {
            get { return _errorDisplayed; }
        }

        internal long VideoClipEnd
        {
            set
            {
                videoView.VideoClipEnd = value;
            }
        }

        /// <summary>
        /// Level reported by the view while talking; it is shown in the meter, which is visible
        /// only while the talk button is held down.
        /// </summary>
        private void videoView_OnSpeakerMeterEvent(int i)
        {
            progressBarMeter.Value = i;
        }

        /// <summary>
        /// Builds a new result from the alarm id and the bookmarks in the list box as they are now,
        /// so every add and remove is reflected.
        /// </summary>
        internal AlarmManagementInfo GetAlarmManagementInfo
        {
            get
            {
                AlarmManagementInfo alarmManagementInfo = new AlarmManagementInfo();
                alarmManagementInfo.AlarmId = _alarmId;
                foreach (Bookmark bookmark in listBoxBookmarks.Items)
                {
                    alarmManagementInfo.Bookmarks.Add(bookmark);
                }
                return alarmManagementInfo;
            }
        }

        internal void Play()
        {
            if (videoView != null)
            {
                videoView.Play();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region [See comments below]
        /// <summary>
        /// CAREFUL!! 
        ///  This section holds the code generated by the designer. 
        ///  It's to be edited by hand only as a last resort.
        ///  Use VS.NETs designer whenever possible.
        /// </summary>
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoWindow));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.buttonCreateBookmark = new System.Windows.Forms.Button();
            this.listBoxBookmarks = new System.Windows.Forms.ListBox();
            this.groupBoxBookmark = new System.Windows.Forms.GroupBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.buttonTalk = new System.Windows.Forms.Button();
            this.errorProviderSpeaker = new System.Windows.Forms.ErrorProvider(this.components);
            this.progressBarMeter = new System.Windows.Forms.ProgressBar();
            this.textBoxFrameRate = new System.Windows.Forms.TextBox();
            this.vScrollBarFrameRate = new System.Windows.Forms.VScrollBar();
            this.vScrollBarImageQuality = new System.Windows.Forms.VScrollBar();
            this.textBoxImageQuality = new System.Windows.Forms.TextBox();
            this.videoView = new VideoOS.Central.Client.Windows.VideoView.VideoView();
            this.groupBoxBookmark.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderSpeaker)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.showLive);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.OnBookmarkRemove);
            // 
            // buttonCreateBookmark
            // 
            resources.ApplyResources(this.buttonCreateBookmark, "buttonCreateBookmark");
            this.buttonCreateBookmark.Name = "buttonCreateBookmark";
            this.buttonCreateBookmark.UseVisualStyleBackColor = true;
            this.buttonCreateBookmark.Click += new System.EventHandler(this.OnBookmarkSet);
            // 
            // listBoxBookmarks
            // 
            resources.ApplyResources(this.listBoxBookmarks, "listBoxBookmarks");
            this.listBoxBookmarks.FormattingEnabled = true;
            this.listBoxBookmarks.Name = "listBoxBookmarks";
            this.listBoxBookmarks.Sorted = true;
            this.listBoxBookmarks.SelectedIndexChanged += new System.EventHandler(this.OnBookmarkSelect);
            this.listBoxBookmarks.Click += new System.EventHandler(this.OnBookmarkSelect);
            // 
            // groupBoxBookmark
            // 
            resources.ApplyResources(this.groupBoxBookmark, "groupBoxBookmark");
            this.groupBoxBookmark.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBoxBookmark.Controls.Add(this.listBoxBookmarks);
            this.groupBoxBookmark.Controls.Add(this.button2);
            this.groupBoxBookmark.Controls.Add(this.buttonCreateBookmark);
            this.groupBoxBookmark.MinimumSize = new System.Drawing.Size(100, 54);
            this.groupBoxBookmark.Name = "groupBoxBookmark";
            this.groupBoxBookmark.TabStop = false;
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.OnBookmarkSave);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.OnClose);
            // 
            // buttonTalk
            // 
            resources.ApplyResources(this.buttonTalk, "buttonTalk");
            this.buttonTalk.Name = "buttonTalk";
            this.buttonTalk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownTalk);
            this.buttonTalk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUpTalk);
            // 
            // errorProviderSpeaker
            // 
            this.errorProviderSpeaker.ContainerControl = this;
            // 
            // progressBarMeter
            // 
            resources.ApplyResources(this.progressBarMeter, "progressBarMeter");
            this.progressBarMeter.Name = "progressBarMeter";
            this.progressBarMeter.Step = 2;
            // 
            // textBoxFrameRate
            // 
            resources.ApplyResources(this.textBoxFrameRate, "textBoxFrameRate");
            this.textBoxFrameRate.Name = "textBoxFrameRate";
            this.textBoxFrameRate.ReadOnly = true;
            // 
            // vScrollBarFrameRate
            // 
            resources.ApplyResources(this.vScrollBarFrameRate, "vScrollBarFrameRate");
            this.vScrollBarFrameRate.LargeChange = 1;
            this.vScrollBarFrameRate.Maximum = 2;
            this.vScrollBarFrameRate.Name = "vScrollBarFrameRate";
            this.vScrollBarFrameRate.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollFrameRate);
            // 
            // vScrollBarImageQuality
            // 
            resources.ApplyResources(this.vScrollBarImageQuality, "vScrollBarImageQuality");
            this.vScrollBarImageQuality.LargeChange = 1;
            this.vScrollBarImageQuality.Maximum = 2;
            this.vScrollBarImageQuality.Name = "vScrollBarImageQuality";
            this.vScrollBarImageQuality.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScrollImageQuality);
            // 
            // textBoxImageQuality
            // 
            resources.ApplyResources(this.textBoxImageQuality, "textBoxImageQuality");
            this.textBoxImageQuality.Name = "textBoxImageQuality";
            this.textBoxImageQuality.ReadOnly = true;
            // 
            // videoView
            // 
            resources.ApplyResources(this.videoView, "videoView");
            this.videoView.BackColor = System.Drawing.Color.WhiteSmoke;
            this.videoView.MaxTime = ((long)(0));
            this.videoView.MinTime = ((long)(0));
            this.videoView.Name = "videoView";
            this.videoView.Time = new System.DateTime(2007, 1, 1, 11, 0, 17, 41);
            // 
            // VideoWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.vScrollBarImageQuality);
            this.Controls.Add(this.textBoxImageQuality);
            this.Controls.Add(this.vScrollBarFrameRate);
            this.Controls.Add(this.textBoxFrameRate);
            this.Controls.Add(this.progressBarMeter);
            this.Controls.Add(this.buttonTalk);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.groupBoxBookmark);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.videoView);
            this.KeyPreview = true;
            this.Name = "VideoWindow";
            this.ShowIcon = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.event_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
            this.groupBoxBookmark.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderSpeaker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
        /// <summary>
        /// The live button handler: it flips between live and recorded video, shows the time
        /// control only for recorded video and sets the button caption to the action that clicking
        /// would perform next.
        /// </summary>
        private void showLive(System.Object sender, System.EventArgs e)
        {
            if (videoView == null)
                return;

            live = !live;

            videoView.showTimeControl(!live);
            videoView.showLive(live);

            if (live)
            {
                button1.Text = sharedGUIdata.stringResourceManager.GetString("STOPLIVE");
            }
            else
            {
                button1.Text = sharedGUIdata.stringResourceManager.GetString("SHOWLIVE");
            }
        }
        /// <summary>
        /// Stops live video, closes the view and drops it, so handlers that run later find null and
        /// do nothing.
        /// </summary>
        private void event_Closing(object sender, CancelEventArgs e)
        {
            if (videoView != null)
            {
                videoView.showLive(false);
                videoView.Close();
                videoView = null;
            }
        }

        /// <summary>
        /// Passes help requests to the shared GUI data and marks them handled.
        /// </summary>
        private void onHelp(object sender, HelpEventArgs hlpevent)
        {
            this.sharedGUIdata.HelpRequested(this);
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Adds a bookmark at the view's current time, converted to UTC; if a bookmark already has
        /// exactly the same tick count, nothing is added.
        /// </summary>
        private void OnBookmarkSet(object sender, EventArgs e)
        {
            if (videoView == null)
                return;
            DateTime currentTime = videoView.Time;
            DateTime datetime = currentTime.ToUniversalTime();
            // check if bookmark already exist for current time
            foreach (Bookmark bookmark in listBoxBookmarks.Items)
            {
                if (bookmark.Time.Ticks == datetime.Ticks)
                {
                    return;
                }
            }
            // The list box is sorted, so the new bookmark takes its place in order.
            listBoxBookmarks.Items.Add(new Bookmark(datetime));
            buttonSave.Enabled = true;
        }

        /// <summary>
        /// Removes the selected bookmark and enables Save; with no selection it does nothing.
        /// </summary>
        private void OnBookmarkRemove(object sender, EventArgs e)
        {
            if (listBoxBookmarks.SelectedIndex >= 0)
            {
                listBoxBookmarks.Items.RemoveAt(listBoxBookmarks.SelectedIndex);
                buttonSave.Enabled = true;
            }
        }

        /// <summary>
        /// Runs on both click and selection change, moving the view to the bookmark's time
        /// converted back from UTC to local time.
        /// </summary>
        private void OnBookmarkSelect(object sender, EventArgs e)
        {
            if (videoView != null && listBoxBookmarks.SelectedIndex >= 0)
            {
                Bookmark bookmark = (Bookmark)listBoxBookmarks.Items[listBoxBookmarks.SelectedIndex];
                videoView.Time = bookmark.Time.ToLocalTime();
            }
        }
        /// <summary>
        /// Closes with OK so the caller can tell saved edits apart from the Cancel result set by
        /// the close button.
        /// </summary>
        private void OnBookmarkSave(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        private void OnClose(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// When the speaker becomes unavailable, any transmission is stopped and the meter hidden,
        /// just as on mouse-up.
        /// </summary>
        private void videoView_OnSpeakerAvailableEvent(bool enabled)
        {
            buttonTalk.Enabled = enabled;
            if (!enabled)
                OnMouseUpTalk(this, null);
        }

        /// <summary>
        /// Shows the outgoing audio error text as an error icon beside the talk button.
        /// </summary>
        private void videoView_OutgoingAudioErrorEvent(string text)
        {
            errorProviderSpeaker.SetError(buttonTalk, text);
        }

        /// <summary>
        /// Push-to-talk: pressing the button shows the meter and starts sending audio, and
        /// releasing it stops.
        /// </summary>
        private void OnMouseDownTalk(object sender, MouseEventArgs e)
        {
            if (videoView == null)
                return;
            progressBarMeter.Visible = true;
            videoView.OutgoingAudio.TransmitStart();
        }
        private void OnMouseUpTalk(object sender, MouseEventArgs e)
        {
            if (videoView != null)
                videoView.OutgoingAudio.TransmitStop();
            progressBarMeter.Visible = false;
        }

        /// <summary>
        /// Moving the frame-rate bar sends an attribute string to the view; for position 1 it is
        /// framerate="medium" motiononly="no".
        /// </summary>
        private void OnScrollFrameRate(object sender, ScrollEventArgs e)
        {
            if ((videoView != null)
                && (e.NewValue >= 0)
                && (e.NewValue <= _frameRateOptions.Length))
            {
                _frameRateIx = e.NewValue;
                string[] fps = new string[] { "full", "medium", "low" };
                textBoxFrameRate.Text = _frameRateOptions[_frameRateIx].ToString();
                string fpsString = "framerate=\"" + fps[_frameRateIx] + "\" motiononly=\"" + "no" + "\"";
                videoView.SetAttributes(fpsString);
            }
        }

        /// <summary>
        /// Moving the quality bar passes the chosen option's tag to the view; position 3 sends 103.
        /// </summary>
        private void OnScrollImageQuality(object sender, ScrollEventArgs e)
        {
            if ((videoView != null)
                && (e.NewValue >= 0)
                && (e.NewValue <= _imageQualityOptions.Length))
            {
                _imageQualityIx = e.NewValue;
                textBoxImageQuality.Text = _imageQualityOptions[_imageQualityIx].ToString();
                videoView.SetImageQuality((int)_imageQualityOptions[_imageQualityIx].Tag);
            }
        }
        /// <summary>
        /// Because KeyPreview is on, the form sees keys before its controls. F5, F2, F3 and F4 map
        /// to auxiliary outputs 1, 2, 3 and 4. Each key sends On to every driver, blocks the UI
        /// thread for 500 ms, then sends Off, and marks the key as handled.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (videoView == null)
                return;
            if (e.KeyCode == Keys.F5)
            {
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux1On);
                System.Threading.Thread.Sleep(500);
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux1Off);
                e.Handled = true; // don't propagate to videoview
            }

            if (e.KeyCode == Keys.F2)
            {
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux2On);
                System.Threading.Thread.Sleep(500);
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux2Off);
                e.Handled = true; // don't propagate to videoview
            }
            if (e.KeyCode == Keys.F3)
            {
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux3On);
                System.Threading.Thread.Sleep(500);
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux3Off);
                e.Handled = true; // don't propagate to videoview
            }
            if (e.KeyCode == Keys.F4)
            {
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux4On);
                System.Threading.Thread.Sleep(500);
                videoView.SendAUXcommandToAllDrivers(VideoOS.Central.ClientControl.PtzPanelControlForm.PtzEventArgs.PtzTypes.Aux4Off);
                e.Handled = true; // don't propagate to videoview
            }
        }
    }
}
