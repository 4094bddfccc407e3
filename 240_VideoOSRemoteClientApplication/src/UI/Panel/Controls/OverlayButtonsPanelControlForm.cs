/*
 * Hosts an overlay button tree inside a WinForms panel. InitializeComponent creates the tree and
 * puts it in an ElementHost. The constructor then registers that host for keyboard handling and
 * sets the caption and icon. The form has no selection or firing logic of its own. Callers reach
 * the inner growing tree through OverlayButtonsTreeView.
 */
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Adapters.WPFAdapters;
using System.Reflection;
using VideoOS.RemoteClient.Application.UI.Panel.Controls.resources;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Panel that lists the overlay buttons in a tree.
    /// </summary>
    internal class OverlayButtonsPanelControlForm : PanelControlFormBase
    {
        #region Private fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost _elementHostTreeView;
        /// <summary>
        /// The WPF tree control placed inside _elementHostTreeView; its GrowingTree is what the
        /// property below hands out.
        /// </summary>
        private OverlayButtonTreeView _overlayButtonTreeView;
        #endregion Private fields

        #region Constructor
        /// <summary>
        /// Constructs the <see cref="OverlayButtonsPanelControlForm"/>
        /// </summary>
        static OverlayButtonsPanelControlForm()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;
        }

        /// <summary>
        /// Constructs the <see cref="OverlayButtonsPanelControlForm"/>
        /// </summary>
        public OverlayButtonsPanelControlForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.SystemPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // This must run first, because it creates _elementHostTreeView, which the keyboard
            // handling call needs.
            InitializeComponent();
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _elementHostTreeView);

            Caption = OverlayButtonsPanelControlResources.ControlCaptionText;  // Main Text Caption 
            SetIconSourceKey("ImgOverlayButtonsPanelIcon");

        }
 
        /// <summary>
        /// Cleanup method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when disposing is true; the base class is
            // disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

           }
            base.Dispose(disposing);
        }
        #endregion Constructor

        #region Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverlayButtonsPanelControlForm));
            this._elementHostTreeView = new System.Windows.Forms.Integration.ElementHost();
            this._overlayButtonTreeView = new OverlayButtonTreeView();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._elementHostTreeView);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _elementHostTreeView
            // 
            resources.ApplyResources(this._elementHostTreeView, "_elementHostTreeView");
            this._elementHostTreeView.Name = "_elementHostTreeView";
            this._elementHostTreeView.TabStop = false;
            this._elementHostTreeView.Child = this._overlayButtonTreeView;
            // 
            // OverlayButtonsPanelControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "OverlayButtonsPanelControlForm";
            this.UserSizeable = true;
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        internal LoadAndGrowTreeView OverlayButtonsTreeView
        {
            get
            {
                // Returns the inner growing tree of the hosted control, or null if the tree view
                // field is null.
                if (_overlayButtonTreeView != null)
                    return _overlayButtonTreeView.GrowingTree;

                return null; 
            }
        }

       }
}
