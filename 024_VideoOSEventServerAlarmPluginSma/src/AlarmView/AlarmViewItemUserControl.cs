using System;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The AlarmViewItemUserControl.
    /// </summary>
    public class AlarmViewItemUserControl : ViewItemUserControl
    {
        private AlarmViewItemManager _viewItemManager;
        /// <summary>
        /// Tokens returned by RegisterReceiver. They are kept so Close can unregister the
        /// receivers.
        /// </summary>
        private object _modeChangedReceiver;
        private object _exitReceiver;
        private System.Windows.Forms.Integration.ElementHost _elementHost;
        private View _view;
        private ModeController.ViewMode _viewMode;
        /// <summary>
        /// Set while the property handler switches mode, so a nested property change cannot start a
        /// second switch.
        /// </summary>
        private bool _changingView;
        /// <summary>
        /// These starting values are overwritten from the current environment mode at the end of
        /// the constructor.
        /// </summary>
        private bool _inLive = true;
        private bool _inSetup = true;
        private VideoOS.EventServer.Communication.AlarmSecurity.AlarmSecurityClientManager _securityClientManager;
        private readonly AlarmNotifyManager _alarmNotifyManager;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripcopy;
        internal System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;

        /// <summary>
        /// New instance of <see cref="AlarmViewItemUserControl"/>
        /// </summary>
        /// <param name="viewItemManager">The view item manager.</param>
        /// <param name="securityClientManager">The security client manager.</param>
        /// <param name="alarmNotifyManager">Manages alarm list updates caused by event server events</param>
        public AlarmViewItemUserControl(AlarmViewItemManager viewItemManager, AlarmSecurityClientManager securityClientManager, AlarmNotifyManager alarmNotifyManager)
        {
            _securityClientManager = securityClientManager;
            _alarmNotifyManager = alarmNotifyManager;
            _viewItemManager = viewItemManager;
            InitializeComponent();
            _elementHost = new System.Windows.Forms.Integration.ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;

            // SetViewMode creates _view, so it must precede the grid and row-limit lines that
            // dereference it.
            if (_viewItemManager.EventMode)
                SetViewMode(ModeController.ViewMode.Event);
            else
                SetViewMode(ModeController.ViewMode.Alarm);

            if (_viewItemManager.ShowTreeView)
            {
                // Column 0 holds the tree at 200 px and column 1 is 3 px wide. Zero widths hide
                // both.
                _view._alarmViewGrid.ColumnDefinitions[0].Width = new System.Windows.GridLength(200);
                _view._alarmViewGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(3);
            }
            else
            {
                _view._alarmViewGrid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
                _view._alarmViewGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(0);
            }

            _view.SetMaxRows(_viewItemManager.MaxRows); // must set before init is called, otherwise it has no effect

            // These subscriptions are undone in Close.
            SetUpApplicationEventListeners();
            // Playback and any other mode leave both flags false.
            InLive = EnvironmentManager.Instance.Mode == VideoOS.Platform.Mode.ClientLive;
            InSetup = EnvironmentManager.Instance.Mode == VideoOS.Platform.Mode.ClientSetup;
        }

        /// <summary>
        /// Performs any initialization the plugin requires after it is loaded.
        /// This method is called after a call to VideoOS.ServerSdk.SDK.Init() or VideoOS.ClientSdk.SDK.Init().
        /// </summary>
        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Perform any closing down of resources that is required.
        /// This method is called when a call to VideoOS.ServerSdk.SDK.Close() or VideoOS.ClientSdk.SDK.Close() is made.
        /// </summary>
        public override void Close()
        {
            base.Close();

            // Listeners are removed before the view is closed, so no property change reaches a
            // closed view.
            RemoveApplicationEventListeners();
            RemoveView();

            if (_elementHost != null)
            {
                // The child is detached before the host is disposed.
                _elementHost.Child = null;
                _elementHost.Dispose();
                _elementHost = null;
            }
        }

        private void SetUpApplicationEventListeners()
        {
            _modeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(ApplicationModeChangedMessage),
                                                                        new MessageIdFilter(MessageId.System.ModeChangedIndication));
            _exitReceiver = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(ApplicationClosingMessage),
                                                                        new MessageIdFilter(MessageId.System.ApplicationExitIndication));
            // Manager property changes re-apply the mode, the tree visibility and the row limit.
            _viewItemManager.PropertyChangedEvent += viewItemManager_PropertyChangedEvent;
        }

        /// <summary>
        /// Setup common view event listeners, independent on view type (alarm, event, entity, suppressed)
        /// </summary>
        public void SetUpViewEventListeners()
        {
            // The view's Init is deferred to its Loaded event. The handler is attached to each new
            // view created in SetViewMode.
            _view.Loaded += _alarmView_Loaded;
        }

        private void RemoveApplicationEventListeners()
        {
            // Tokens are cleared afterwards.
            EnvironmentManager.Instance.UnRegisterReceiver(_modeChangedReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_exitReceiver);
            _modeChangedReceiver = null;
            _exitReceiver = null;
            if (_viewItemManager != null)
                _viewItemManager.PropertyChangedEvent -= viewItemManager_PropertyChangedEvent;
        }

        private void RemoveViewEventListeners()
        {
            if (_view != null)
                _view.Loaded -= _alarmView_Loaded;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public override bool Selected
        {
            get
            { return base.Selected; }
            set
            {
                // Only actual changes are forwarded to the base class.
                if (value != base.Selected)
                    base.Selected = value;
            }
        }

        /// <summary>
        /// Fires the double click event.
        /// </summary>
        public void FireDoubleClickEventBase() // just need to trigger this way for some reason -- otherwise code will hang on double click for a long time (.5 seconds maybe)
        {
            // Public wrappers that let code outside this class raise the base class click events.
            base.FireDoubleClickEvent();
        }

        /// <summary>
        /// Fires the click event.
        /// </summary>
        public void FireClickEventBase()
        {
            base.FireClickEvent();
        }

        /// <summary>
        /// Event that occurs when _alarmView is ready to initialize
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void _alarmView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _view.Init();
        }

        /// <summary>
        /// Occurs when the right mouse button is clicked on the control. The right click menu must be handled.
        /// </summary>
        public event EventHandler RightClickEvent;

        /// <summary>
        /// Fires the right click event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }

        private void viewItemManager_PropertyChangedEvent(object sender, EventArgs e)
        {
            // Switches only when the stored mode differs from the mode shown. _changingView blocks
            // a nested switch.
            if (_viewItemManager.EventMode && _viewMode == ModeController.ViewMode.Alarm && !_changingView)
            {
                _changingView = true;
                SetViewMode(ModeController.ViewMode.Event);
                _changingView = false;
            }
            else if (!_viewItemManager.EventMode && _viewMode == ModeController.ViewMode.Event && !_changingView)
            {
                _changingView = true;
                SetViewMode(ModeController.ViewMode.Alarm);
                _changingView = false;
            }

            // Applied on every property change, including right after a mode switch has replaced
            // the view.
            if (_viewItemManager.ShowTreeView)
            {
                _view._alarmViewGrid.ColumnDefinitions[0].Width = new System.Windows.GridLength(200);
                _view._alarmViewGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(3);
            }
            else
            {
                _view._alarmViewGrid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
                _view._alarmViewGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(0);
            }

            _view.SetMaxRows(_viewItemManager.MaxRows);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [in live].
        /// </summary>
        /// <value><c>true</c> if [in live]; otherwise, <c>false</c>.</value>
        public bool InLive
        {
            get { return _inLive; }
            set { _inLive = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [in setup].
        /// </summary>
        /// <value><c>true</c> if [in setup]; otherwise, <c>false</c>.</value>
        public bool InSetup
        {
            get { return _inSetup; }
            set { _inSetup = value; }
        }

        /// <summary>
        /// Can the Toolbar be shown for the ViewItemUserControl. Set this per instance.
        /// </summary>
        /// <value><c>true</c> if [show toolbar]; otherwise, <c>false</c>.</value>
        public override bool ShowToolbar
        {
            get { return true; }
        }

        /// <summary>
        /// Can the ViewItemUserControl be maximized in the display matrix.
        /// Set this in the constructor to indicate whether maximize (and normal) button should be shown on the Toolbar.
        /// </summary>
        /// <value><c>true</c> if maximizable; otherwise, <c>false</c>.</value>
        public override bool Maximizable
        {
            get { return true; }
        }

        /// <summary>
        /// Can the ViewItemUserControl be selected in the Matrix.
        /// Set this in the constructor to indicate whether ViewItemUserControl can be selected in the matrix.
        /// </summary>
        /// <value><c>true</c> if selectable; otherwise, <c>false</c>.</value>
        public override bool Selectable
        {
            get { return true; }
        }

        /// <summary>
        /// Will the ViewItemUserControl Toolbar be shown because of maximize. Show the maximized toolbar if needed.
        /// In the maximized mode, all ViewItemUserControl are put a dicplay surface created by the main <see cref="T:VideoOS.Platform.Client.Matrix"/>.
        /// </summary>
        /// <value><c>true</c> if maximized; otherwise, <c>false</c>.</value>
        public override bool Maximized
        {
            set
            {
                if (base.Maximized != value)
                {
                    base.Maximized = value;
                }
            }
        }

        /// <summary>
        /// Is the ViewItemUserControl hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public override bool Hidden
        {
            set
            {
                if (_hidden != value)
                {
                    base.Hidden = value;
                }
            }
        }

        private void SetViewMode(ModeController.ViewMode mode)
        {
            // The old view is closed and its Loaded handler removed before the replacement is
            // created.
            if (_view != null)
                RemoveView();

            if (mode == ModeController.ViewMode.Event)
            {
                _view = new EventView(this, _viewItemManager, _alarmNotifyManager);
                _viewMode = ModeController.ViewMode.Event;
            }
            else
            {
                _view = new AlarmView(this, _viewItemManager, _securityClientManager, _alarmNotifyManager);
                _viewMode = ModeController.ViewMode.Alarm;
                // Only alarm mode reads options. The read runs on a long-running background task
                // so it does not block the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(GetOptionsConfiguration, System.Threading.Tasks.TaskCreationOptions.LongRunning);
            }

            // The same host is reused for each view. Only its child changes.
            _elementHost.Child = _view;
            Controls.Add(_elementHost);
            SetUpViewEventListeners();
        }

        /// <summary>
        /// Runs on a worker thread started by SetViewMode.
        /// </summary>
        private void GetOptionsConfiguration()
        {
            // options retrieval must occur after the initial connection is made to the server
            System.Xml.XmlNode optionsNode = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(AlarmSettings.AlarmSettingsPanelPlugin.AlarmOptionsDialogPluginId, true);
            if (optionsNode != null)
            {
                // Selects the value attribute of the PreviewMostRecentAlarmNotification property
                // at any depth. Convert.ToBoolean accepts only "True" or "False", ignoring case,
                // and throws FormatException otherwise.
                string optionsRoute = "//property[@name='PreviewMostRecentAlarmNotification']//@value";
                System.Xml.XmlNode optionNode = optionsNode.SelectSingleNode(optionsRoute);
                if (optionNode != null)
                {
                    (_view as AlarmView).PreviewMostRecentAlarm = System.Convert.ToBoolean(optionNode.InnerXml);
                }
            }
        }

        private void RemoveView()
        {
            RemoveViewEventListeners();
            if (_view != null)
            {
                _view.Close();
                _view = null;
            }
        }

        private object ApplicationModeChangedMessage(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            // Modes not listed here leave both flags unchanged.
            switch (EnvironmentManager.Instance.Mode)
            {
                case VideoOS.Platform.Mode.ClientLive:
                    InLive = true;
                    InSetup = false;
                    break;

                case VideoOS.Platform.Mode.ClientPlayback:
                    InLive = false;
                    InSetup = false;
                    break;

                case VideoOS.Platform.Mode.ClientSetup:
                    InLive = false;
                    InSetup = true;
                    break;
            }
            // No reply is sent.
            return null;
        }

        /// <summary>
        /// Handles a received message on the application level.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        private object ApplicationClosingMessage(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            return null;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmViewItemUserControl));
            this.contextMenuStripcopy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // contextMenuStripcopy
            // 
            this.contextMenuStripcopy.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStripcopy.Name = "contextMenuStripcopy";
            resources.ApplyResources(this.contextMenuStripcopy, "contextMenuStripcopy");
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            // 
            // AlarmViewItemUserControl
            // 
            this.Name = "AlarmViewItemUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
