/*
 * A Smart Client view item that hosts a WPF alarm view or event view inside WinForms through an
 * ElementHost. The constructor picks the view from the manager's EventMode, sizes the tree
 * columns, applies MaxRows, and registers receivers for application mode changes and exit, plus
 * the manager's property changes. When a property changes, the view is rebuilt only if the mode
 * flipped, and the layout is reapplied every time. SetViewMode and RemoveView form a pair that
 * replaces the hosted view and its keyboard forwarding. Close undoes all listeners, closes the
 * view, disposes the host and closes the shared AlarmSecurityClientManager.
 */
using System;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Markup;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.PlatformPlugin.Client
{
    /// <summary>
    /// Visible item, meaning ViewItem.
    /// </summary>
    public partial class AlarmViewItemUserControl : ViewItemUserControl
    {
        /// <summary>
        /// The order matters: the ElementHost must exist before SetViewMode assigns the view as its
        /// Child, and _view must exist before its grid columns and row limit are set.
        /// </summary>
        public AlarmViewItemUserControl(AlarmViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;

            InitializeComponent();

           _elementHost = new System.Windows.Forms.Integration.ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;

            // EventMode true gives an EventView and false gives an AlarmView; both are created
            // with this control and the manager.
            if (_viewItemManager.EventMode)
            {
                SetViewMode(AlarmView.ModeController.ViewMode.Event);
            }
            else
            {
                SetViewMode(AlarmView.ModeController.ViewMode.Alarm);
            }

            // Column 0 gets a width of 200 and column 1 gets 3, and both collapse to 0 when the
            // tree view is off. The same logic is repeated in
            // viewItemManager_PropertyChangedEvent, so a change must be made in both places.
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

            // Registered after the view exists, because the property-change handler dereferences
            // _view.
            SetUpApplicationEventListeners();
            // Sets the initial value from the current environment mode;
            // ApplicationModeChangedMessage keeps it updated afterwards.
            InLive = Mode.ClientLive == EnvironmentManager.Instance.Mode;
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Listeners are removed before the view is closed. The host's Child is cleared before the
        /// host is disposed, so disposal does not reach a view that is already closed.
        /// </summary>
        public override void Close()
        {
            base.Close();

            RemoveApplicationEventListeners();
            RemoveView();
            _elementHost.Child = null;
            _elementHost.Dispose();

            VideoOS.Event.PlatformPlugin.Shared.AlarmSecurityClientManager.Close();
        }

        /// <summary>
        /// Stays true until the constructor's assignment sets it from the actual mode.
        /// </summary>
        private bool _inLive = true;
        /// <summary>
        /// Handles returned by RegisterReceiver, kept so that Close can unregister exactly these
        /// receivers.
        /// </summary>
        private object _modeChangedReceiver;
        private object _exitReceiver;
        private System.Windows.Forms.Integration.ElementHost _elementHost;
        private UI.Common.WPF.Utils.FormIntegration.FormWPFKeyboardHandling _formWpfKeyboardHandling;
        private AlarmView.View _view;
        private AlarmView.ModeController.ViewMode _viewMode;
        private AlarmViewItemManager _viewItemManager;
        /// <summary>
        /// Set during a mode switch, so a property-change event raised while the switch is running
        /// does not start another switch.
        /// </summary>
        private bool _changingView;

        private void SetUpApplicationEventListeners()
        {
            // Let us listen to application mode changes
            _modeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ApplicationModeChangedMessage, new VideoOS.Platform.Messaging.MessageIdFilter(VideoOS.Platform.Messaging.MessageId.System.ModeChangedIndication));
            // Let us listen to Application Exiting so we can save settings at that point if that is selected
            _exitReceiver = EnvironmentManager.Instance.RegisterReceiver(ApplicationClosingMessage, new VideoOS.Platform.Messaging.MessageIdFilter(VideoOS.Platform.Messaging.MessageId.System.ApplicationExitIndication));
            _viewItemManager.PropertyChangedEvent += viewItemManager_PropertyChangedEvent;
        }

        /// <summary>
        /// SetViewMode calls this for each new view; the Loaded handler defers _view.Init until WPF
        /// has loaded the view.
        /// </summary>
        public void SetUpViewEventListeners()
        {
            // Let us listen to the alarm view loaded event
            _view.Loaded += _alarmView_Loaded;
        }

        /// <summary>
        /// Also detaches the current view's Loaded handler, so one call removes every listener this
        /// control added.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_modeChangedReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_exitReceiver);
            _modeChangedReceiver = null;
            _exitReceiver = null;

            _viewItemManager.PropertyChangedEvent -= viewItemManager_PropertyChangedEvent;
            RemoveViewEventListeners();
        }

        /// <summary>
        /// Safe to call when there is no view, for example before the first SetViewMode or after
        /// RemoveView.
        /// </summary>
        private void RemoveViewEventListeners()
        {
            if (_view != null)
            {
                _view.Loaded -= _alarmView_Loaded;
            }
        }

        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                // Forwards only real changes, so setting the current value does not reach the base
                // setter.
                if (value != base.Selected)
                {
                    base.Selected = value;
                }
            }
        }

        /// <summary>
        /// Public wrappers that let code holding this control, such as the hosted views, raise the
        /// base class's protected click events.
        /// </summary>
        public void FireDoubleClickEventBase()
        {
            base.FireDoubleClickEvent();
        }

        public void FireClickEventBase()
        {
            base.FireClickEvent();
        }

        private void _alarmView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _view.Init();
        }

        /// <summary>
        /// For right-click
        /// </summary>
        public event EventHandler RightClickEvent;

        /// <summary>
        /// For right-click
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }

        /// <summary>
        /// The view is rebuilt only when EventMode disagrees with the current _viewMode. For
        /// example, if the current view is Alarm and EventMode becomes true, an EventView replaces
        /// it. Column widths and MaxRows are reapplied on every call.
        /// </summary>
        private void viewItemManager_PropertyChangedEvent(object sender, EventArgs e)
        {
            if (_viewItemManager.EventMode)
            {
                if (_viewMode == AlarmView.ModeController.ViewMode.Alarm && _changingView == false)
                {
                    _changingView = true;
                    SetViewMode(AlarmView.ModeController.ViewMode.Event);
                    _changingView = false;
                }
            }
            else
            {
                if (_viewMode == AlarmView.ModeController.ViewMode.Event && _changingView == false)
                {
                    _changingView = true;
                    SetViewMode(AlarmView.ModeController.ViewMode.Alarm);
                    _changingView = false;
                }
            }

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
        /// Passes key presses captured from the hosted WPF view on to the client, so client key
        /// handling still works while the WPF content has focus.
        /// </summary>
        private void _formWpfKeyboardHandling_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            ClientControl.Instance.RaiseKeyDownEvent(e);
        }

        public bool InLive
        {
            get
            {
                return _inLive;
            }
            set
            {
                _inLive = value;                
            }
        }

        /// <summary>
        /// True if the 'minimize/maximize' button should be shown on the title bar
        /// </summary>
        public override bool ShowToolbar
        {
            get
            {
                // Always false, so the minimize/maximize button is not offered for this item.
                return false;
            }
        }

        /// <summary>
        /// True if it should be possible to maximize/minimize the view item from the VideoOS Client
        /// </summary>
        public override bool Maximizable
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// True if it should be possible to select the view item from the VideoOS Client
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Set to indicate if the view item should be maximized or minimized
        /// </summary>
        public override bool Maximized
        {
            set
            {
                // The base setter runs only when the value actually changes.
                if (base.Maximized != value)
                {
                    base.Maximized = value;
                }
            }
        }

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

        /// <summary>
        /// Called for the first view and for every mode switch. Any old view is closed first, and a
        /// new keyboard handler is created for the host each time, because RemoveView drops the
        /// previous one.
        /// </summary>
        private void SetViewMode(AlarmView.ModeController.ViewMode mode)
        {
            if (_view != null)
            {
                RemoveView();
            }

            if (mode == AlarmView.ModeController.ViewMode.Event)
            {
                _view = new AlarmView.EventView(this, _viewItemManager);
                _viewMode = AlarmView.ModeController.ViewMode.Event;
            }
            else
            {
                _view = new AlarmView.AlarmView(this, _viewItemManager);
                _viewMode = AlarmView.ModeController.ViewMode.Alarm;
            }

            _elementHost.Child = _view;
            _formWpfKeyboardHandling = new VideoOS.UI.Common.WPF.Utils.FormIntegration.FormWPFKeyboardHandling(_elementHost);
            _formWpfKeyboardHandling.KeyDown += _formWpfKeyboardHandling_KeyDown;
            this.Controls.Add(_elementHost);
            SetUpViewEventListeners();
        }

        /// <summary>
        /// The keyboard handler is detached before it is dropped, so the old handler no longer
        /// forwards key presses; the view is closed and cleared so that SetViewMode can replace it.
        /// </summary>
        private void RemoveView()
        {
            RemoveViewEventListeners();
            if (_view != null)
            {
                _formWpfKeyboardHandling.KeyDown -= _formWpfKeyboardHandling_KeyDown;
                _formWpfKeyboardHandling = null;
                _view.Close();
                _view = null;
            }
        }

        /// <summary>
        /// Live mode sets InLive to true, and playback and setup set it to false; any other mode
        /// leaves it unchanged. The handler reads the current environment mode rather than the
        /// message content.
        /// </summary>
        private object ApplicationModeChangedMessage(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            switch (EnvironmentManager.Instance.Mode)
            {
                case Mode.ClientLive:
                    InLive = true;
                    break;
                case Mode.ClientPlayback:
                    InLive = false;
                    break;
                case Mode.ClientSetup:
                    InLive = false;
                    break;
            }

            return null;
        }

        private object ApplicationClosingMessage(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            return null;
        }
    }
}
