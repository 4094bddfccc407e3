using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// User interface of Views panel control
    /// </summary>
    internal class ViewsPanelControlForm : PanelControlFormBase
    {
        #region UI events callback methods

        /// <summary>
        /// Notifies the creator class when 'New group' toolbar button is pressed.
        /// </summary>
        public event EventHandler NewGroupEvent;

        /// <summary>
        /// Notifies the creator class when 'New view' toolbar button is pressed.
        /// </summary>
        public event EventHandler NewViewEvent;

        /// <summary>
        /// Notifies the creator class when 'Delete' toolbar button is pressed.
        /// </summary>
        public event EventHandler DeleteNodeEvent;

        /// <summary>
        /// Notifies the creator class when 'Rename' toolbar button is pressed.
        /// </summary>
        public event EventHandler RenameNodeEvent;

        /// <summary>
        /// Notifies the creator class when the current label edit is about to start
        /// </summary>
        internal delegate void BeforeNodeLabelEditedHandler(object sender);

        /// <summary>
        /// Notifies the creator class  when the current label edit is about to start 
        /// </summary>
        internal event BeforeNodeLabelEditedHandler BeforeNodeLabelEditedEvent;

        /// <summary>
        /// Notifies the creator class when the current node has been renamed
        /// </summary>
        internal delegate void AfterNodeChangedHandler(object sender, AfterTextEditingEventArgs args);

        /// <summary>
        /// Notifies the creator class when the current node has been renamed
        /// </summary>
        internal event AfterNodeChangedHandler NodeLabelEditedEvent;

        /// <summary>
        /// Notifies the creator class when the epm. 'Set shortcut' toolbar button or Enter key is pressed.
        /// </summary>
        public event EventHandler ShortcutChangedEvent;

        /// <summary>
        /// Notifies the creator class when the 'Copy' toolbar button is pressed.
        /// </summary>
        public event EventHandler CopyNodeEvent;

        /// <summary>
        /// Notifies the creator class when the 'Paste' toolbar button is pressed.
        /// </summary>
        public event EventHandler PasteNodeEvent;

        #endregion UI events callback methods

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _shortcutPanel;
        private ViewsPanelTreeView _viewsTreeView;
        private Graphics _graphics;
        private System.Windows.Forms.TextBox _shortcutTextBox;
        private System.Windows.Forms.Label _shortcutLabel;
        private System.Windows.Forms.Integration.ElementHost _elementHostViewTree;
        private System.Windows.Forms.Integration.ElementHost _toolbarHost;
        private System.Windows.Forms.Button _setShortcutButton;

        /// <summary>
        /// Gets the treeview instance 
        /// </summary>
        public VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView ViewsTreeView
        {
            // Returns null rather than throwing when the tree view has not been created.
            get { return (_viewsTreeView != null) ? _viewsTreeView.GrowingTreeView : null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the labels of the tree nodes can be edited.
        /// </summary>
        public bool IsLabelEditAllowed
        {
            // Reads as false, and writes are ignored, while there is no tree view.
            get { return (_viewsTreeView != null) && _viewsTreeView.IsLabelEditAllowed; }
            set
            {
                if (_viewsTreeView != null)
                    _viewsTreeView.IsLabelEditAllowed = value;
            }
        }

        /// <summary>
        /// Sets whether the shortcut textbox is enabled
        /// </summary>
        public bool ShortcutTextBoxEnabled
        {
            // Unlike the tree properties, the shortcut members have no null guard. They rely on
            // InitializeComponent having run in the constructor.
            set { _shortcutTextBox.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets the shortcut text
        /// </summary>
        public string ShortcutText
        {
            get { return _shortcutTextBox.Text; }
            set { _shortcutTextBox.Text = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the shortcut textbox is focused.
        /// </summary>
        public bool ShortcutTextBoxFocused
        {
            get { return _shortcutTextBox.Focused; }
        }

        /// <summary>
        /// Defaults to true, so toolbar status updates are applied until a caller turns them off.
        /// </summary>
        bool _allowToolButtonsStatusUpdate = true;
        /// <summary>
        /// Sets the status for _allowToolButtonsStatusUpdate.
        /// </summary>
        public bool AllowToolButtonsStatusUpdate
        {
            set { _allowToolButtonsStatusUpdate = value; }
        }

        private PanelToolBar _panelToolbar;

        private DelegateCommand _newGroupCommand;
        private DelegateCommand _newViewCommand;
        private DelegateCommand _renameCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _copyCommand;
        private DelegateCommand _pasteCommand;

        #region Context menu button images

        /// <summary>
        /// Gets or sets the Shortcuts menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageSelectView;

        /// <summary>
        /// Gets or sets the New group menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageNewGroup;

        /// <summary>
        /// Gets or sets the New View menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageNewView;

        /// <summary>
        /// Gets or sets the Rename menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageRename;

        /// <summary>
        /// Gets or sets the Delete menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageDelete;

        /// <summary>
        /// Gets or sets the Copy menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImageCopy;

        /// <summary>
        /// Gets or sets the Paste menu image used on mouse hover
        /// </summary>
        public static Image ContextMenuImagePaste;

        #endregion // Context menu button images

        /// <summary>
        /// Gets or sets the lock overlay image used in the tree
        /// </summary>
        public static Image TreeImageLockOverlay;

        /// <summary>
        /// Class constructor
        /// </summary>
        static ViewsPanelControlForm()
        {
            // The static constructor runs once, before first use of the type. If any resource name
            // below is not found, the stream is null and Image.FromStream throws, so the type
            // initializer fails and the class cannot be used.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string nameSpace = executingAssembly.GetName().Name;
            // The streams are left open because an Image created by FromStream needs its stream
            // for the image's whole lifetime.
            ContextMenuImageSelectView =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Point Hand 16 n p.png"));

            ContextMenuImageNewGroup =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.New group 16 n p.png"));

            ContextMenuImageNewView =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.New view 16 n p.png"));

            ContextMenuImageRename =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Edit_16x16.png"));

            ContextMenuImageDelete =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Delete16x16.png"));

            ContextMenuImageCopy =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Copy_16x16.png"));

            ContextMenuImagePaste =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Paste_16x16.png"));

            TreeImageLockOverlay =
                Image.FromStream(executingAssembly.
                    GetManifestResourceStream(nameSpace + ".UI.Panel.Controls.ViewsPanelControl.resources.Lock 16 h p.png"));
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public ViewsPanelControlForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.ViewsPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // The commands must exist before the toolbar items below reference them, and
            // SetToolbarButtonEnableStatus assumes they are never null.
            _newGroupCommand = new DelegateCommand(p => FireNewGroupEvent());
            _newViewCommand = new DelegateCommand(p => FireNewViewEvent());
            _renameCommand = new DelegateCommand(p => FireRenameNodeEvent());
            _deleteCommand = new DelegateCommand(p => FireDeleteNodeEvent());
            _copyCommand = new DelegateCommand(p => FireCopyNodeEvent());
            _pasteCommand = new DelegateCommand(p => FirePasteNodeEvent());

            // The controls and hosts used below are created here, so InitializeComponent must run
            // before any of them are touched.
            InitializeComponent();
            // This runs after InitializeComponent so that it overrides the text applied there from
            // the form's resources.
            _setShortcutButton.Text = Bookmark.resources.Strings.BookmarkEditSet;

            _panelToolbar = new PanelToolBar();
            // The WPF toolbar must be the host's child before HostAttached is called with that
            // host.
            _toolbarHost.Child = _panelToolbar;
            _panelToolbar.HostAttached(_toolbarHost);
            // Keyboard handling is wired to the host rather than the WPF child. The same is done
            // for the tree host below.
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _toolbarHost);

            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewsPanelControlForm));

            // Buttons appear in the order they are added: new group, new view, delete, rename,
            // copy, paste. Tooltips come from this form's own resources, not from the base
            // resource manager.
            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelNewGroup",
                                                      Command = _newGroupCommand,
                                                      ToolTip = resources.GetString("_newGroupButton.ToolTip")
                                                  });

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelNewView",
                                                      Command = _newViewCommand,
                                                      ToolTip = resources.GetString("_newViewButton.ToolTip")
                                                  });

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelDelete",
                                                      Command = _deleteCommand,
                                                      ToolTip = resources.GetString("_deleteButton.ToolTip")
                                                  });

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelRename",
                                                      Command = _renameCommand,
                                                      ToolTip = resources.GetString("_renameButton.ToolTip")
                                                  });
            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelCopy",
                                                      Command = _copyCommand,
                                                      ToolTip = resources.GetString("_Copybutton.ToolTip")
                                                  });

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel()
                                                  {
                                                      ImageSourceKey = "ImgViewsPanelPaste",
                                                      Command = _pasteCommand,
                                                      ToolTip = resources.GetString("_pasteButton.ToolTip")
                                                  });

            Caption = ViewsPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgViewsPanelIcon");

            // The tree view is created only here. The properties that guard against a null
            // _viewsTreeView cover any access made before this point.
            _viewsTreeView = new ViewsPanelTreeView();
            _elementHostViewTree.Child = _viewsTreeView;
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _elementHostViewTree);
            // Both tree editing events are re-raised unchanged, with the tree view's sender, not
            // this form, as the sender.
            this._viewsTreeView.BeforeTextEditingEvent += new ViewsPanelTreeView.BeforeTextEditingHandler(ViewsTreeView_BeforeTextEditingEvent);
            this._viewsTreeView.AfterTextEditingEvent += new ViewsPanelTreeView.AfterTextEditingHandler(ViewsTreeView_AfterTextEditingEvent);
        }

        /// <summary>
        /// Manage resources release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here. The hosted controls are left to the base
            // class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewsPanelControlForm));
            this._shortcutPanel = new System.Windows.Forms.Panel();
            this._setShortcutButton = new System.Windows.Forms.Button();
            this._shortcutLabel = new System.Windows.Forms.Label();
            this._shortcutTextBox = new System.Windows.Forms.TextBox();
            this._elementHostViewTree = new System.Windows.Forms.Integration.ElementHost();
            _toolbarHost = new System.Windows.Forms.Integration.ElementHost();
            this._contentsPanel.SuspendLayout();
            this._shortcutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            this._contentsPanel.Controls.Add(this._elementHostViewTree);
            this._contentsPanel.Controls.Add(this._toolbarHost);
            this._contentsPanel.Controls.Add(this._shortcutPanel);
            // 
            // _shortcutPanel
            // 
            resources.ApplyResources(this._shortcutPanel, "_shortcutPanel");
            this._shortcutPanel.Controls.Add(this._setShortcutButton);
            this._shortcutPanel.Controls.Add(this._shortcutLabel);
            this._shortcutPanel.Controls.Add(this._shortcutTextBox);
            this._shortcutPanel.Name = "_shortcutPanel";
            // 
            // _setShortcutButton
            // 
            resources.ApplyResources(this._setShortcutButton, "_setShortcutButton");
            this._setShortcutButton.Name = "_setShortcutButton";
            this._setShortcutButton.UseVisualStyleBackColor = true;
            this._setShortcutButton.Click += new System.EventHandler(this._setShortcutButton_Click);
            // 
            // _shortcutLabel
            // 
            resources.ApplyResources(this._shortcutLabel, "_shortcutLabel");
            this._shortcutLabel.Name = "_shortcutLabel";
            // 
            // _shortcutTextBox
            // 
            resources.ApplyResources(this._shortcutTextBox, "_shortcutTextBox");
            this._shortcutTextBox.Name = "_shortcutTextBox";
            this._shortcutTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._shortcutTextBox_KeyPress);
            // 
            // _elementHostViewTree
            // 
            resources.ApplyResources(this._elementHostViewTree, "_elementHostViewTree");
            this._elementHostViewTree.Name = "_elementHostViewTree";
            this._elementHostViewTree.TabStop = false;
            this._elementHostViewTree.Child = null;
            // 
            // _toolbarHost
            // 
            resources.ApplyResources(_toolbarHost, "_toolbarHost");
            _toolbarHost.Name = "_toolbarHost";
            _toolbarHost.Child = null;
            // 
            // ViewsPanelControlForm
            // 
            this.Name = "ViewsPanelControlForm";
            resources.ApplyResources(this, "$this");
            this.UserSizeable = true;
            this.Load += new EventHandler(ViewsPanelControlForm_Load);
            this._contentsPanel.ResumeLayout(false);
            this._contentsPanel.PerformLayout();
            this._shortcutPanel.ResumeLayout(false);
            this._shortcutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Notifies the creator class when 'New group' button is clicked
        /// </summary>
        protected virtual void FireNewGroupEvent()
        {
            // Each Fire method raises its event only when there are subscribers. Handlers run
            // synchronously on the calling thread, before the method returns.
            if (NewGroupEvent != null)
                NewGroupEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when 'New view' button is clicked
        /// </summary>
        protected virtual void FireNewViewEvent()
        {
            if (NewViewEvent != null)
                NewViewEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when 'Delete node' button is clicked
        /// </summary>
        protected virtual void FireDeleteNodeEvent()
        {
            if (DeleteNodeEvent != null)
                DeleteNodeEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when 'Rename node' button is clicked
        /// </summary>
        protected virtual void FireRenameNodeEvent()
        {
            if (RenameNodeEvent != null)
                RenameNodeEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when 'Set Shortcut' button is clicked
        /// </summary>
        protected virtual void FireShortcutChangedEvent()
        {
            // This is reached both from the Set button and from Enter in the shortcut box, so
            // subscribers cannot tell which one triggered it.
            if (ShortcutChangedEvent != null)
                ShortcutChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when the Copy button is clicked.
        /// </summary>
        protected virtual void FireCopyNodeEvent()
        {
            if (CopyNodeEvent != null)
                CopyNodeEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when the Paste button is clicked.
        /// </summary>
        protected virtual void FirePasteNodeEvent()
        {
            if (PasteNodeEvent != null)
                PasteNodeEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies the creator class when the current label edit is about to start 
        /// </summary>
        private void FireBeforeNodeLabelEditedEvent(object sender)
        {
            if (BeforeNodeLabelEditedEvent != null)
                BeforeNodeLabelEditedEvent(sender);
        }

        /// <summary>
        /// Notifies the creator class when the current label edit is finished
        /// </summary>
        private void FireNodeLabelEditedEvent(object sender, AfterTextEditingEventArgs args)
        {
            if (NodeLabelEditedEvent != null)
                NodeLabelEditedEvent(sender, args);
        }

        /// <summary>
        /// Event handler for form load
        /// </summary>
        private void ViewsPanelControlForm_Load(object sender, System.EventArgs e)
        {
            // ShowToolbarButtons reads the DPI from this object, so the toolbar cannot appear
            // before the form has loaded.
            _graphics = this.CreateGraphics(); // This needs to be here like this to ensure graphics and hence DPI is ready for checks
        }

        /// <summary>
        /// Event handler for 'BeforeNodeLabelEditedEvent'
        /// </summary>
        void ViewsTreeView_BeforeTextEditingEvent(object sender)
        {
            FireBeforeNodeLabelEditedEvent(sender);
        }

        /// <summary>
        /// Event handler for 'ViewsPanelControlForm_AfterNodeChangedHandler'
        /// </summary>
        void ViewsTreeView_AfterTextEditingEvent(object sender, AfterTextEditingEventArgs args)
        {
            FireNodeLabelEditedEvent(sender, args);
        }

        /// <summary>
        /// Event handler for shortcut textbox
        /// </summary>
        private void _shortcutTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter raises the shortcut event and then falls through to the final line. Because
            // Enter is neither Backspace nor a digit, the key is marked handled and no character
            // reaches the box.
            if (e.KeyChar == (Char)Keys.Enter)
            {
                FireShortcutChangedEvent();
            }

            // Backspace must pass through, or a typed shortcut could not be corrected.
            if (e.KeyChar == (Char)Keys.Back)
            {
                return;
            }

            // Char.IsDigit accepts any Unicode decimal digit, not only 0-9. Every other character,
            // including letters, signs and spaces, is suppressed below.
            if (Char.IsDigit(e.KeyChar))
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for Set button click
        /// </summary>
        private void _setShortcutButton_Click(object sender, System.EventArgs e)
        {
            FireShortcutChangedEvent();
        }

        /// <summary>
        /// Shows toolbar buttons
        /// </summary>
        public void ShowToolbarButtons()
        {
            // Exceptions are swallowed, so this method never throws. If reading the DPI throws,
            // the shortcut panel's visibility is left unchanged.
            try
            {
                // The toolbar is shown only when both axes are exactly 96 DPI. At any other DPI,
                // or before Load has created _graphics, it stays hidden while the shortcut panel
                // is still shown.
                if (_graphics != null && _graphics.DpiX == 96.0f && _graphics.DpiY == 96.0f)
                    _toolbarHost.Visible = true;
                _shortcutPanel.Visible = true;
            }
            catch //DPI-FIX
            { }
        }

        /// <summary>
        /// Hides toolbar buttons
        /// </summary>
        public void HideToolbarButtons()
        {
            // Hiding does not depend on DPI, so this always hides both parts, unlike
            // ShowToolbarButtons.
            _toolbarHost.Visible = false;
            _shortcutPanel.Visible = false;
        }

        /// <summary>
        /// Enables/Disables the child window buttons depending on availability
        /// </summary>
        public void SetToolbarButtonEnableStatus(
            bool enableDeleteButton,
            bool enableRenameButton,
            bool enableNewGroupButton,
            bool enableNewViewButton,
            bool enableCopyButton,
            bool enablePasteButton)
        {
            // While updates are disallowed, requests are dropped rather than queued. The commands
            // keep whatever state they last had until the next call made after updates are allowed
            // again.
            if (_allowToolButtonsStatusUpdate)
            {
                _deleteCommand.Enabled = enableDeleteButton;
                _renameCommand.Enabled = enableRenameButton;
                _newGroupCommand.Enabled = enableNewGroupButton;
                _newViewCommand.Enabled = enableNewViewButton;
                _copyCommand.Enabled = enableCopyButton;
                _pasteCommand.Enabled = enablePasteButton;
            }
        }

        /// <summary>
        /// Make the treeview the active part of the control
        /// </summary>
        public void GiveFocusToViewsTree()
        {
            _viewsTreeView.Focus();
        }

        /// <summary>
        /// Make the shortcut text box the active part of the control
        /// </summary>
        public void GiveFocusToShortcutTextBox()
        {
            _shortcutTextBox.Focus();
        }
    }
}
