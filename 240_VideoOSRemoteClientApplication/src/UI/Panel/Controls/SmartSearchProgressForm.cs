/*
 * Shows a modal progress dialog for one server-side smart search. On Load it starts the search
 * through ServerCommandController.SmartSearchStart, using the values the caller set through
 * write-only properties, and keeps the returned id in _smartSearchId, where Guid.Empty means no
 * search is running. A 500 ms poll timer asks for the status and re-arms itself while the search
 * continues. A found match is fetched into SmartSearchResult and the dialog closes; end of data,
 * errors and aborts leave it open with a message. Closing cancels any search whose id is still
 * set, and the caller reads SmartSearchResult after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Common.CommandApi;
using VideoOS.UI.Common.Forms;
using VideoOS.Common.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class SmartSearchProgressForm : RemoteClientDialogFormBase
    {
        private System.Windows.Forms.Timer _pollTimer;
        private System.Windows.Forms.Button _stopCloseButton;
        private System.Windows.Forms.PictureBox _searchPictureBox;
        private System.Windows.Forms.Timer _searchAnimationTimer;
        /// <summary>
        /// Id of the running search; it is reset to Guid.Empty whenever the search finishes, fails
        /// or is cancelled, so Closing does not try to cancel it again.
        /// </summary>
        protected Guid _smartSearchId = Guid.Empty;
        protected Guid _cameraId;
        /// <summary>
        /// These defaults apply only when the caller leaves a property unset;
        /// SmartSearchPanelControl sets each of these before ShowDialog.
        /// </summary>
        protected DateTime _beginTime = DateTime.MinValue;
        protected DateTime _endTime = DateTime.MaxValue;
        protected TimeSpan _searchInterval = new TimeSpan(0);
        protected int _sensitivity = 100;
        protected ControllerManager _controllerManager;
        protected ImageMask _searchMask;
        /// <summary>
        /// Created here and exposed through a get/set property, so the caller can set Width and
        /// Height on this instance before Load sends it.
        /// </summary>
        protected Size _resultMotionMaskSize = new Size();
        protected SmartSearchResult _smartSearchResult;
        protected bool _ignoreInitialMotion = false;

        private TimeZoneInfo _timeZone;
        /// <summary>
        /// Standard .NET format strings, "d" for the short date and "t" for the short time pattern,
        /// used to build the status label.
        /// </summary>
        private const string DateFormat = "d";
        private const string TimeOfDayFormat = "t";

        public TimeZoneInfo TimeZone
        {
            get { return _timeZone; }
            set { _timeZone = value; }
        }

        #region Search animation
        /// <summary>
        /// Loads ten frames in the order search1..search6 then search5..search2, so cycling indices
        /// 0..9 plays the animation forward and back with no jump at the wrap. Loading them once
        /// into a static array shares the images among all dialog instances.
        /// </summary>
        static SmartSearchProgressForm()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = myAssembly.GetName().Name;

            _staticSearchImages = new System.Drawing.Image[10];
            _staticSearchImages[0] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search1.png"));
            _staticSearchImages[1] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search2.png"));
            _staticSearchImages[2] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search3.png"));
            _staticSearchImages[3] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search4.png"));
            _staticSearchImages[4] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search5.png"));
            _staticSearchImages[5] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search6.png"));
            _staticSearchImages[6] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search5.png"));
            _staticSearchImages[7] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search4.png"));
            _staticSearchImages[8] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search3.png"));
            _staticSearchImages[9] = System.Drawing.Image.FromStream(myAssembly.GetManifestResourceStream(assemblyName + ".UI.Panel.Controls.SmartSearchPanelControl.resources.search2.png"));
        }

        private static System.Drawing.Image[] _staticSearchImages;
        /// <summary>
        /// Index of the frame shown; it stays within 0..9 because the tick handler wraps it.
        /// </summary>
        protected int _searchAnimationImageIndex;

        #endregion

        #region Public methods
        /// <summary>
        /// InitializeComponent must run first because it creates _searchPictureBox, which then
        /// receives frame 0. TimeZone defaults to local time, and the caller can replace it before
        /// the dialog is shown.
        /// </summary>
        public SmartSearchProgressForm() :
            base()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWinFormControl(this);
            _searchAnimationImageIndex = 0;
            _searchPictureBox.Image = _staticSearchImages[_searchAnimationImageIndex];
            TimeZone = TimeZoneInfo.Local;
        }

        /// <summary>
        /// The parameter properties are write-only and only copy values into fields that
        /// SmartSearchProgressForm_Load reads, so they must be set before ShowDialog.
        /// </summary>
        public Guid CameraId
        {
            set
            {
                _cameraId = value;
            }
        }

        public ControllerManager ControllerManager
        {
            set
            {
                _controllerManager = value;
            }
        }

        public DateTime BeginTime
        {
            set
            {
                _beginTime = value;
            }
        }

        public DateTime EndTime
        {
            set
            {
                _endTime = value;
            }
        }

        public TimeSpan SearchInterval
        {
            set
            {
                _searchInterval = value;
            }
        }

        public int Sensitivity
        {
            set
            {
                _sensitivity = value;
            }
        }

        public ImageMask SearchMask
        {
            set
            {
                _searchMask = value;
            }
        }

        public bool IgnoreInitialMotion
        {
            set
            {
                _ignoreInitialMotion = value;
            }
        }

        public Size ResultMotionMaskSize
        {
            get
            {
                return _resultMotionMaskSize;
            }
            set
            {
                _resultMotionMaskSize = value;
            }
        }

        /// <summary>
        /// Null until a Found status is handled in the poll tick.
        /// </summary>
        public SmartSearchResult SmartSearchResult
        {
            get
            {
                return _smartSearchResult;
            }
        }

        #endregion

        #region Windows designer generated code

        private System.Windows.Forms.Label _searchStatusLabel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The components container owns both timers, so disposing it disposes them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The stop/close button is both AcceptButton and CancelButton, with DialogResult Cancel,
        /// so Enter, Esc and a click all close the form and pass through the Closing handler. The
        /// poll timer ticks every 500 ms, and the animation timer keeps the WinForms default
        /// interval.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartSearchProgressForm));
			this._stopCloseButton = new System.Windows.Forms.Button();
			this._searchStatusLabel = new System.Windows.Forms.Label();
			this._pollTimer = new System.Windows.Forms.Timer(this.components);
			this._searchPictureBox = new System.Windows.Forms.PictureBox();
			this._searchAnimationTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this._searchPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// _stopCloseButton
			// 
			this._stopCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._stopCloseButton, "_stopCloseButton");
			this._stopCloseButton.Name = "_stopCloseButton";
			this._stopCloseButton.Click += new System.EventHandler(this._stopButton_Click);
			this._stopCloseButton.Font = System.Windows.Forms.Control.DefaultFont;
			// 
			// _searchStatusLabel
			// 
			resources.ApplyResources(this._searchStatusLabel, "_searchStatusLabel");
			this._searchStatusLabel.Name = "_searchStatusLabel";
			// 
			// _pollTimer
			// 
			this._pollTimer.Interval = 500;
			this._pollTimer.Tick += new System.EventHandler(this._progressUpdateTimer_Tick);
			// 
			// _searchPictureBox
			// 
			this._searchPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._searchPictureBox, "_searchPictureBox");
			this._searchPictureBox.Name = "_searchPictureBox";
			this._searchPictureBox.TabStop = false;
			// 
			// _searchAnimationTimer
			// 
			this._searchAnimationTimer.Tick += new System.EventHandler(this._searchAnimationTimer_Tick);
			// 
			// SmartSearchProgressForm
			// 
			this.AcceptButton = this._stopCloseButton;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this._stopCloseButton;
			this.Controls.Add(this._searchPictureBox);
			this.Controls.Add(this._searchStatusLabel);
			this.Controls.Add(this._stopCloseButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmartSearchProgressForm";
			this.ShowInTaskbar = false;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SmartSearchProgressForm_Closing);
			this.Load += new System.EventHandler(this.SmartSearchProgressForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._searchPictureBox)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion

        #region Private/Protected methods

        /// <summary>
        /// Starts the search and only then enables the timers. A Guid.Empty id means the server did
        /// not start a search: the error text is shown, the button switches to its close text, and
        /// no polling begins. On success the start time is shown in TimeZone using the short date
        /// and time formats.
        /// </summary>
        private void SmartSearchProgressForm_Load(object sender, EventArgs e)
        {
            try
            {
                _smartSearchId = _controllerManager.ServerCommandController.SmartSearchStart(_cameraId, _beginTime, _endTime, _sensitivity, _searchInterval, _searchMask, _ignoreInitialMotion, _resultMotionMaskSize, false);
                if (_smartSearchId == Guid.Empty)
                {
                    _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchUnspecifiedServerErrorText;
                    _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                    return;
                }

                string searchInProgress = SmartSearchPanelControlResources.SmartSearchSearchInProgressText;
                string date = DateTimeFormatter.ConvertAndFormat(DateFormat, TimeZone, _beginTime);
                string timeOfDay = DateTimeFormatter.ConvertAndFormat(TimeOfDayFormat, TimeZone, _beginTime);
                _searchStatusLabel.Text = String.Format(searchInProgress, date, timeOfDay);

                _pollTimer.Enabled = true;
                _pollTimer.Start();
                _searchAnimationTimer.Enabled = true;
                _searchAnimationTimer.Start();
            }
            catch (Exception ex)
            {
                // A CommandAPIException wrapping a WebException is reported as a connection
                // failure, and any other exception gets the generic server error text; the poll
                // and Closing handlers use the same split.
                if (ex is CommandAPIException && ex.InnerException is System.Net.WebException)
                {
                    _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchServerConnectionFailedErrorText;
                }
                else
                {
                    _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchUnspecifiedServerErrorText;
                }
                _smartSearchId = Guid.Empty;
                _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
            }
        }

        /// <summary>
        /// Stops the timer first so the next tick cannot re-enter a slow status call, and only the
        /// Success case restarts it, so any other status or an exception ends polling. Success
        /// means the search is still running, and the label then shows the server's current search
        /// time.
        /// </summary>
        private void _progressUpdateTimer_Tick(object sender, EventArgs e)
        {
            _pollTimer.Stop();
            try
            {
                SmartSearchStatus smartSearchStatus = _controllerManager.ServerCommandController.SmartSearchGetStatus(_cameraId, _smartSearchId, false);
                if (smartSearchStatus != null)
                {
                    switch (smartSearchStatus.Status)
                    {
                        case SmartSearchStatusType.Success:
                            string searchInProgress = SmartSearchPanelControlResources.SmartSearchSearchInProgressText;
                            string date = DateTimeFormatter.ConvertAndFormat(DateFormat, TimeZone, smartSearchStatus.CurrentSearchTime);
                            string timeOfDay = DateTimeFormatter.ConvertAndFormat(TimeOfDayFormat, TimeZone, smartSearchStatus.CurrentSearchTime);
                            _searchStatusLabel.Text = String.Format(searchInProgress, date, timeOfDay);
                            _pollTimer.Start();
                            break;

                        case SmartSearchStatusType.Found:
                            _smartSearchResult = _controllerManager.ServerCommandController.SmartSearchGetResult(_cameraId, _smartSearchId, false);
                            _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchResultReadyText;
                            // The id is cleared before Close so the Closing handler does not
                            // cancel a search that has already produced its result.
                            _smartSearchId = Guid.Empty;
                            _searchAnimationTimer.Stop();
                            _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                            this.Close();
                            break;

                        case SmartSearchStatusType.MotionSearchEnded:
                            // The direction comes from the time order: a forward search (EndTime
                            // MaxValue) that reaches its end shows the end-reached text, and a
                            // backward search (EndTime MinValue) shows the start-reached text.
                            if (_beginTime < _endTime)
                            {
                                _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchDatabaseEndReachedText;
                            }
                            else
                            {
                                _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchDatabaseStartReachedText;
                            }
                            _searchAnimationTimer.Stop();
                            _smartSearchId = Guid.Empty;
                            _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                            break;

                        case SmartSearchStatusType.InternalError:
                            _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchUnspecifiedServerErrorText;
                            _searchAnimationTimer.Stop();
                            _smartSearchId = Guid.Empty;
                            _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                            break;

                        case SmartSearchStatusType.Aborted:
                            _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchCancelledServerErrorText;
                            _searchAnimationTimer.Stop();
                            _smartSearchId = Guid.Empty;
                            _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is CommandAPIException && ex.InnerException is System.Net.WebException)
                {
                    _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchServerConnectionFailedErrorText;
                }
                else
                {
                    _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchUnspecifiedServerErrorText;
                }
                _searchAnimationTimer.Stop();
                _smartSearchId = Guid.Empty;
                _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
            }
        }

        /// <summary>
        /// Advances one frame per tick and wraps back to 0 after index 9; for example, 9 becomes 10
        /// and then 0.
        /// </summary>
        private void _searchAnimationTimer_Tick(object sender, EventArgs e)
        {
            _searchAnimationImageIndex++;
            if (_searchAnimationImageIndex >= _staticSearchImages.Length)
            {
                _searchAnimationImageIndex = 0;
            }

            _searchPictureBox.Image = _staticSearchImages[_searchAnimationImageIndex];
        }

        private void _stopButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancels a search that is still running. If the cancel call throws, e.Cancel vetoes the
        /// close so the error text stays visible, and the id is cleared so the next close goes
        /// straight through without another cancel attempt.
        /// </summary>
        private void SmartSearchProgressForm_Closing(object sender, CancelEventArgs e)
        {
            _pollTimer.Stop();
            if (_smartSearchId != Guid.Empty)
            {
                try
                {
                    _controllerManager.ServerCommandController.SmartSearchCancel(_cameraId, _smartSearchId);
                }
                catch (Exception ex)
                {
                    if (ex is CommandAPIException && ex.InnerException is System.Net.WebException)
                    {
                        _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchServerConnectionFailedErrorText;
                    }
                    else
                    {
                        _searchStatusLabel.Text = SmartSearchPanelControlResources.SmartSearchSearchUnspecifiedServerErrorText;
                    }
                    _searchAnimationTimer.Stop();
                    _smartSearchId = Guid.Empty;
                    _stopCloseButton.Text = SmartSearchPanelControlResources.SmartSearchStopCloseButtonCloseText;
                    e.Cancel = true;
                }
            }
        }
        #endregion
    }
}
