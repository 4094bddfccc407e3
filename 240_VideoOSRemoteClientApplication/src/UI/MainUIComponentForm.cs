/*
 * Builds the main window from four panels: title bar on top, panel manager on the left, workspace
 * tabs in the header, and content. Each panel's initial dock and size come from the form's
 * resources. Initialize puts the supplied controls into those panels and then calls
 * UpdateFormLayout. That method sizes the panels from the ShowPanel, CanShowPanel and
 * ShowFullscreenView flags, and each setter re-runs it only when its value changes. The background
 * color follows the theme controller and is reapplied on every theme change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI
{
    internal class MainUIComponentForm : UIComponentFormBase
    {
        #region Private fields

        private IContainer components;
        private System.Windows.Forms.Panel _leftPanel;
        private System.Windows.Forms.Panel _contentPanel;
        private System.Windows.Forms.Panel _topPanel;
        private System.Windows.Forms.Panel _workSpaceHeaderPanel;

        #endregion

        #region Protected fields

        protected bool _showPanel;
        protected bool _showFullscreenView;
        /// <summary>
        /// Defaults to true, so the left panel's visibility depends only on ShowPanel until a
        /// caller forbids it.
        /// </summary>
        protected bool _canShowPanel = true;
        protected ControllerManager _controllerManager;
        /// <summary>
        /// These start as empty placeholder controls until Initialize replaces them.
        /// UpdateFormLayout casts the content control to ContentManagerForm, so no setter may
        /// change a flag before Initialize has supplied one.
        /// </summary>
        protected Control _titleBarFormControl = new Control();
        protected Control _toolbarFormControl = new Control();
        protected Control _panelManagerFormControl = new Control();
        protected Control _contentManagerFormControl = new Control();

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the MainUIComponentForm class.
        /// </summary>
        /// <param name="controllerManager">The controller manager</param>
        public MainUIComponentForm(ControllerManager controllerManager)
            : base(null)
        {
            _controllerManager = controllerManager;
            // The handler keeps BackColor in step with later theme changes, and the direct call
            // after it applies the current theme's color at construction.
            _controllerManager.ThemeController.ThemeChangedEvent += (s, e) => UpdateBackColor();
            UpdateBackColor();
            InitializeComponent();
        }

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
        #endregion

        /// <summary>
        /// Dock, size and other layout values for each panel are read from resource entries keyed
        /// by its field name, and "$this" keys the form's own. Layout is suspended so they all
        /// apply in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainUIComponentForm));
            this._contentPanel = new System.Windows.Forms.Panel();
            this._leftPanel = new System.Windows.Forms.Panel();
            this._workSpaceHeaderPanel = new System.Windows.Forms.Panel();
            this._topPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Name = "_contentPanel";
            // 
            // _leftPanel
            // 
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanel";
            // 
            // _workSpaceHeaderPanel
            // 
            resources.ApplyResources(this._workSpaceHeaderPanel, "_workSpaceHeaderPanel");
            this._workSpaceHeaderPanel.Name = "_workSpaceHeaderPanel";
            // 
            // _topPanel
            // 
            resources.ApplyResources(this._topPanel, "_topPanel");
            this._topPanel.Name = "_topPanel";
            // 
            // MainUIComponentForm
            // 
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._leftPanel);
            this.Controls.Add(this._workSpaceHeaderPanel);
            this.Controls.Add(this._topPanel);
            this.Name = "MainUIComponentForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #region Public properties

        /// <summary>
        /// Gets the preferred size of the form.
        /// </summary>
        public static new Size PreferredSize
        {
            // Being static and new, this hides the inherited PreferredSize only where callers name
            // this class. Code holding a Control reference still reaches the base property.
            get { return new Size(0, 0); }
        }

        /// <summary>
        /// Gets or sets whether the left panel is shown.
        /// </summary>
        public bool ShowPanel
        {
            get { return _showPanel; }
            set
            {
                // Assigning the current value does nothing, so repeated sets cause no relayout.
                if (_showPanel != value)
                {
                    _showPanel = value;
                    UpdateFormLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the left panel may be shown.
        /// </summary>
        public bool CanShowPanel
        {
            get { return _canShowPanel; }
            set
            {
                // The left panel is shown only when both this flag and ShowPanel are true, and
                // fullscreen overrides both.
                if (_canShowPanel != value)
                {
                    _canShowPanel = value;
                    UpdateFormLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the view is shown in fullscreen.
        /// </summary>
        public bool ShowFullscreenView
        {
            get { return _showFullscreenView; }
            set
            {
                // Turning fullscreen off restores the panel sizes from the current panel flags and
                // title bar and workspace preferred heights.
                if (_showFullscreenView != value)
                {
                    _showFullscreenView = value;
                    UpdateFormLayout();
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the form with contents.
        /// </summary>
        /// <param name="titleBarFormControl">The form control housing title bar</param>
        /// <param name="panelManagerFormControl">The form control housing the panels</param>
        /// <param name="contentManagerFormControl">The form control housing the content</param>
        /// <param name="workSpaceFormControl">The form control housing the workspace tabs</param>
        public void Initialize(Control titleBarFormControl, Control panelManagerFormControl, Control contentManagerFormControl, Control workSpaceFormControl)
        {
            _titleBarFormControl = titleBarFormControl;
            _panelManagerFormControl = panelManagerFormControl;
            _contentManagerFormControl = contentManagerFormControl;

            _contentManagerFormControl.Dock = DockStyle.Fill;
            _contentPanel.Controls.Add(_contentManagerFormControl);

            // The left panel is sized here, but the closing UpdateFormLayout collapses it to 0 by
            // 0 unless CanShowPanel and ShowPanel are both true. With the default ShowPanel of
            // false, it ends collapsed.
            _leftPanel.Size = Panel.PanelManager.PreferredSize;
            _panelManagerFormControl.Dock = DockStyle.Fill;
            _leftPanel.Controls.Add(_panelManagerFormControl);

            // Keeps the panel's resource width and takes only the title bar's preferred height.
            _topPanel.Size = new Size(_topPanel.Size.Width, TitleBar.TitleBar.PreferredSize.Height);
            _titleBarFormControl.Dock = DockStyle.Top;
            _topPanel.Controls.Add(_titleBarFormControl);

            // Takes the full preferred size here, whereas UpdateFormLayout later keeps the current
            // width and resets only the height.
            _workSpaceHeaderPanel.Size = WorkspaceTab.WorkSpaceManager.PreferredSize;
            // This control is not kept in a field, so later layout resizes only its panel.
            workSpaceFormControl.Dock = DockStyle.Fill;
            _workSpaceHeaderPanel.Controls.Add(workSpaceFormControl);

            UpdateFormLayout();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Sizes the panels according to the current panel and fullscreen state.
        /// </summary>
        protected void UpdateFormLayout()
        {
            // Fullscreen zeroes the three surrounding panels and hides the content title bar. It
            // returns early so the normal sizing below does not undo it.
            if (_showFullscreenView)
            {
                _leftPanel.Size = new Size(0, 0);
                _topPanel.Size = new Size(0, 0);
                _workSpaceHeaderPanel.Size = new Size(0, 0);
                ((Content.ContentManagerForm)_contentManagerFormControl).ShowContentTitleBarForm(false);
                return;
            }

            if (_canShowPanel && _showPanel)
            {
                _leftPanel.Size = Panel.PanelManager.PreferredSize;
            }
            else
            {
                // Suspending layout around the collapse lets the panel's children lay out once,
                // after the size change.
                _leftPanel.SuspendLayout();
                _leftPanel.Size = new Size(0, 0);
                _leftPanel.ResumeLayout();
            }

            // For example, a top panel 1200 wide keeps width 1200 and gets the title bar's
            // preferred height. Assigning only when the size differs avoids a needless resize.
            Size topPanelSize = new Size(_topPanel.Size.Width, TitleBar.TitleBar.PreferredSize.Height);
            if (_topPanel.Size != topPanelSize)
            {
                _topPanel.Size = topPanelSize;
            }

            // Same rule as the top panel: the width is kept and only the height follows the
            // workspace manager's preferred height.
            Size workSpaceHeaderSize = new Size(_workSpaceHeaderPanel.Size.Width, WorkspaceTab.WorkSpaceManager.PreferredSize.Height);
            if (_workSpaceHeaderPanel.Size != workSpaceHeaderSize)
            {
                _workSpaceHeaderPanel.Size = workSpaceHeaderSize;
            }

            ((Content.ContentManagerForm)_contentManagerFormControl).ShowContentTitleBarForm(true);
        }

        #endregion

        #region Private methods

        private void UpdateBackColor()
        {
            // Reads the theme's current color on each call, so the theme handler and the
            // constructor share this one path.
            this.BackColor = _controllerManager.ThemeController.BackgroundColor;
        }

        #endregion
    }
}
