/*
 * A WinForms panel that hosts a WPF system tree view and a WPF toolbar, each in its own
 * ElementHost. The toolbar has four buttons, each bound to a DelegateCommand, and each command
 * raises a matching Add, Rename, Delete or Relate event. The tree view's text-editing events are
 * passed on through the form's BeforeNodeLabelEdited and AfterNodeLabelEdited events. SetMode
 * picks the caption, the icon and whether the toolbar shows, based on the application mode and the
 * offline flag. SetToolbarButtonEnableStatus switches the commands on and off. The constructor
 * must create the commands before InitializeComponent, because the toolbar items take them from
 * the fields.
 */
using System;
using System.Reflection;
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class SystemPanelControlForm : PanelControlFormBase
    {
        #region Private properties

        #region Context menu icons

        internal static System.Drawing.Image ContextMenuImageMultiWindow;
        internal static System.Drawing.Image ContextMenuVideoWallImage;
        internal static System.Drawing.Image ContextMenuImageAdd;
        internal static System.Drawing.Image ContextMenuImageRename;
        internal static System.Drawing.Image ContextMenuImageDelete;
        internal static System.Drawing.Image ContextMenuImageRelate;

        /// <summary>
        /// Runs once, before the type is first used, and loads shared context menu images from
        /// embedded resources. Resource names are the assembly name plus a path. If a name matches
        /// no resource, the stream is null and the image load throws, so the type cannot be
        /// initialised.
        /// </summary>
        static SystemPanelControlForm()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            string clientNamespace = a.GetName().Name;
            
            ContextMenuImageMultiWindow = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Panel.Controls.SystemPanelControl.resources.Multi Window 16 n p.png"));
            ContextMenuVideoWallImage = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Common.resources.Video Wall 16 h p.png"));
            ContextMenuImageAdd = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Panel.Controls.SystemPanelControl.resources.Add16x16.png"));
            ContextMenuImageRename = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Panel.Controls.SystemPanelControl.resources.Edit16x16.png"));
            ContextMenuImageDelete = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Panel.Controls.SystemPanelControl.resources.Delete16x16.png"));
            ContextMenuImageRelate = System.Drawing.Image.FromStream(a.GetManifestResourceStream(clientNamespace + ".UI.Panel.Controls.SystemPanelControl.resources.Relate16x16.png"));
        }

        /// <summary>
        /// Executed by the toolbar buttons built in InitializeComponent;
        /// SetToolbarButtonEnableStatus changes their Enabled state.
        /// </summary>
        private DelegateCommand _addCommand;
        private DelegateCommand _relateCommand;
        private DelegateCommand _renameCommand;
        private DelegateCommand _deleteCommand;

        #endregion
        
        protected System.Drawing.Image _shortcutImageCameras = null;

        #endregion

        #region ctor

        /// <summary>
        /// The base form receives a resource manager for this panel's string table, built from the
        /// assembly name the same way as the image paths.
        /// </summary>
        public SystemPanelControlForm() : base(new System.Resources.ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.SystemPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // These must be created before InitializeComponent, which puts these fields into the
            // toolbar items; created later, the buttons would hold null commands.
            _addCommand = new DelegateCommand((p) => FireAddClickedEvent());
            _relateCommand = new DelegateCommand((p) => FireRelateClickedEvent());
            _renameCommand = new DelegateCommand((p) => FireRenameClickedEvent());
            _deleteCommand = new DelegateCommand((p) => FireDeleteClickedEvent());

            InitializeComponent();
            
            // Keyboard handling is attached to each ElementHost separately, first the toolbar host
            // and then the tree view host.
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _toolbarHost);
            // InitializeComponent leaves the overview host without a child, so the tree view is
            // created and attached afterwards.
            _systemTreeView = new SystemPanelTreeView();
            _elementHostSystemOverview.Child = _systemTreeView;
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _elementHostSystemOverview);
            // The form subscribes to these events, so the tree view's editing notifications reach
            // the form's own events.
            _systemTreeView.BeforeTextEditingEvent += _systemTreeView_BeforeTextEditingEvent;
            _systemTreeView.AfterTextEditingEvent += _systemTreeView_AfterTextEditingEvent;
        }

        #endregion

        #region Public Interface methods

        /// <summary>
        /// Live and Browse mode behave the same: camera caption and icon, toolbar hidden. Setup
        /// mode and any other value take the default branch, and there the toolbar is shown only
        /// when offline. For example, (SetupMode, true) gives the offline caption and a visible
        /// toolbar, and (SetupMode, false) hides the toolbar.
        /// </summary>
        public void SetMode(ApplicationController.ApplicationModeType applicationMode, bool offlineMode)
        {
            switch (applicationMode)
            {
                case ApplicationController.ApplicationModeType.LiveMode:
                    SetIconSourceKey("ImgSystemPanelCamerasIcon");
                    Caption = SystemPanelControlResources.ControlCaptionTextCameras;
                    HideToolbarButtons();
                    break;
                case ApplicationController.ApplicationModeType.BrowseMode:
                    SetIconSourceKey("ImgSystemPanelCamerasIcon");
                    Caption = SystemPanelControlResources.ControlCaptionTextCameras;
                    HideToolbarButtons();
                    break;
                case ApplicationController.ApplicationModeType.SetupMode:
                default:
                    if (offlineMode)
                    {
                        Caption = SystemPanelControlResources.ControlCaptionTextOffline;
                        SetIconSourceKey("ImgSystemPanelSystemOverviewIcon");
                        ShowToolbarButtons();
                    }
                    else
                    {
                        Caption = SystemPanelControlResources.ControlCaptionText;
                        SetIconSourceKey("ImgSystemPanelOverviewIcon");
                        HideToolbarButtons();
                    }
                    break;
            }
        }

        /// <summary>
        /// Dispose event
        /// Calls the shutdown on the tree view to clean up resourced.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The tree view is shut down and taken out of its host before the designer components
            // and the base form are disposed. On the finaliser path (disposing false) only the
            // base runs.
            if (disposing)
            {
                if (_systemTreeView != null && _systemTreeView.GrowingTreeView != null)
                {
                    _systemTreeView.GrowingTreeView.ShutDown();
                }
                _elementHostSystemOverview.Child = null;
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region UI generated

        private System.ComponentModel.IContainer components;

        private SystemPanelTreeView _systemTreeView;
        private System.Windows.Forms.Integration.ElementHost _toolbarHost;
        private VideoOS.RemoteClient.Application.UI.Panel.Controls.PanelToolBar _panelToolbar;
        private System.Windows.Forms.Integration.ElementHost _elementHostSystemOverview;

        /// <summary>
        /// Builds the layout. The overview host fills the panel and the toolbar host is docked at
        /// the bottom and sizes itself. The overview host is added first, so WinForms lays out the
        /// toolbar first and the tree gets the remaining space. The toolbar gets four buttons in
        /// the order add, rename, delete and relate, with tooltips read from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemPanelControlForm));
            this._elementHostSystemOverview = new System.Windows.Forms.Integration.ElementHost();
            this._panelToolbar = new PanelToolBar();
            this._toolbarHost = _panelToolbar.CreateHost();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._elementHostSystemOverview);
            this._contentsPanel.Controls.Add(this._toolbarHost);
            // 
            // _elementHostSystemOverview
            // 
            resources.ApplyResources(this._elementHostSystemOverview, "_elementHostSystemOverview");
            this._elementHostSystemOverview.Name = "_elementHostSystemOverview";
            this._elementHostSystemOverview.Child = null;
            this._elementHostSystemOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _panelToolbar
            this._toolbarHost.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._toolbarHost.AutoSize = true;
            this._toolbarHost.Name = "_toolbarHost";
            this._panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgOverviewPanelOpen", Command = _addCommand, ToolTip = resources.GetString("_addButton.ToolTip") });
            this._panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgOverviewPanelRename", Command = _renameCommand, ToolTip = resources.GetString("_renameButton.ToolTip") });
            this._panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgOverviewPanelDelete", Command = _deleteCommand, ToolTip = resources.GetString("_deleteButton.ToolTip") });
            this._panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgOverviewPanelLink", Command = _relateCommand, ToolTip = resources.GetString("_relateButton.ToolTip") });
            // 
            // SystemPanelControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SystemPanelControlForm";
            UserSizeable = true;
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Event handling

        #region Add 

        /// <summary>
        /// Notify that Add clicked.
        /// </summary>
        public event EventHandler AddClickedEvent;
        /// <summary>
        /// Raises AddClickedEvent with this form as sender; with no subscribers the event is null
        /// and nothing happens. The other Fire methods work the same way.
        /// </summary>
        protected virtual void FireAddClickedEvent( )
        {
            if( AddClickedEvent != null )
                AddClickedEvent( this, EventArgs.Empty );
        }

        #endregion

        #region Rename 

        /// <summary>
        /// Notify that Rename clicked.
        /// </summary>
        public event EventHandler RenameClickedEvent;
        protected virtual void FireRenameClickedEvent( )
        {
            if( RenameClickedEvent != null )
                RenameClickedEvent( this, EventArgs.Empty );
        }

        #endregion

        #region Delete 

        /// <summary>
        /// Notify that Delete clicked.
        /// </summary>
        public event EventHandler DeleteClickedEvent;
        protected virtual void FireDeleteClickedEvent( )
        {
            if( DeleteClickedEvent != null )
                DeleteClickedEvent( this, EventArgs.Empty );
        }

        #endregion

        #region Set Relations 

        /// <summary>
        /// Notify that Relate clicked.
        /// </summary>
        public event EventHandler RelateClickedEvent;
        protected virtual void FireRelateClickedEvent( )
        {
            if( RelateClickedEvent != null )
                RelateClickedEvent( this, EventArgs.Empty );
        }

        #endregion

        #region BeforeNodeLabelEdited

        internal delegate void BeforeNodeLabelEditedHandler( object sender );
        /// <summary>Notify that node label will be edited.</summary>
        internal event BeforeNodeLabelEditedHandler BeforeNodeLabelEditedEvent;
        /// <summary>
        /// Passes on the tree view's sender unchanged, so handlers of the form's event get the tree
        /// view's sender, not this form.
        /// </summary>
        private void _systemTreeView_BeforeTextEditingEvent( object sender )
        {
            FireBeforeNodeLabelEditedEvent( sender );
        }
        private void FireBeforeNodeLabelEditedEvent( object sender )
        {
            if( BeforeNodeLabelEditedEvent != null )
                BeforeNodeLabelEditedEvent( sender );
        }

        #endregion

        #region AfterNodeChanged

        internal delegate void AfterNodeChangedHandler( object sender, AfterTextEditingEventArgs args );
        /// <summary>Notify that node updated.</summary>
        internal event AfterNodeChangedHandler AfterNodeLabelEditedEvent;
        /// <summary>
        /// Passes both the sender and the editing arguments on unchanged to
        /// AfterNodeLabelEditedEvent subscribers.
        /// </summary>
        private void _systemTreeView_AfterTextEditingEvent( object sender, AfterTextEditingEventArgs args )
        {
            FireAfterNodeLabelEditedEvent( sender, args );
        }
        private void FireAfterNodeLabelEditedEvent( object sender, AfterTextEditingEventArgs args )
        {
            if( AfterNodeLabelEditedEvent != null )
                AfterNodeLabelEditedEvent( sender, args );
        }

        #endregion        

        #endregion

        #region Properties

        /// <summary>
        /// The tree view inside the panel.
        /// </summary>
        internal VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView SystemInformationTreeView
        {
            get
            {
                // Returns null when no tree view has been created yet.
                if( _systemTreeView != null )
                    return _systemTreeView.GrowingTreeView;
                return null;
            }
        }

        #endregion

        #region Toolbar management

        /// <summary>
        /// InitialState matches neither visible nor hidden, so the first Show or Hide call always
        /// takes effect.
        /// </summary>
        private enum SystemPanelVisualState
        {
            InitialState,
            ToolbarVisible,
            ToolbarHidden,
        }

        public enum TreeNodeImageIndexes
        {
            Engine,
            Camera,
        }

        private SystemPanelVisualState _visualState = SystemPanelVisualState.InitialState;
        /// <summary>
        /// Shows the toolbar menu buttons.
        /// </summary>
        public void ShowToolbarButtons()
        {
            VisualState = SystemPanelVisualState.ToolbarVisible;
        }

        /// <summary>
        /// Hides the toolbar menu buttons.
        /// </summary>
        public void HideToolbarButtons()
        {
            VisualState = SystemPanelVisualState.ToolbarHidden;
        }

        /// <summary>
        /// The setter changes the toolbar host's visibility only when the state differs, which
        /// makes repeated Show or Hide calls from SetMode do nothing. Assigning InitialState is
        /// stored without touching visibility.
        /// </summary>
        private SystemPanelVisualState VisualState
        {
            get
            {
                return _visualState;
            }
            set
            {
                if (_visualState != value)
                {
                    switch (value)
                    {
                        case SystemPanelVisualState.ToolbarVisible:
                            {
                                _toolbarHost.Visible = true;
                            }
                            break;
                        case SystemPanelVisualState.ToolbarHidden:
                            {
                                _toolbarHost.Visible = false;
                            }
                            break;
                    }
                    _visualState = value;
                }
            }
        }

        /// <summary>
        /// Updates the toolbar buttons with the enable status.
        /// </summary>
        /// <param name="enableRenameDeleteButtons">true if rename and delete buttons should be enabled, false otherwise.</param>
        /// <param name="enableRelateButton">true if the relate button should be enabled, false otherwise.</param>
        public void SetToolbarButtonEnableStatus(Boolean enableRenameDeleteButtons, Boolean enableRelateButton)
        {
            // Rename and delete share one flag, relate has its own, and add is turned on by every
            // call whatever the arguments.
            _deleteCommand.Enabled = enableRenameDeleteButtons;
            _renameCommand.Enabled = enableRenameDeleteButtons;
            _relateCommand.Enabled = enableRelateButton;
            _addCommand.Enabled = true;
        }
        #endregion
    }
}
