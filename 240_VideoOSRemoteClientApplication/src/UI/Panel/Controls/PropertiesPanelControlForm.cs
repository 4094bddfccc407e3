/*
 * A panel form that hosts whichever properties editors the caller supplies. A Windows Forms
 * properties control goes in one panel, and a WPF add-in control goes inside an ElementHost in
 * another. An information label shows when there is neither. Its strings come from a resource
 * manager whose base name is built from the executing assembly's name. SetPropertiesControls
 * replaces the content on each call and toggles the visibility of the three areas.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using ElementHost = System.Windows.Forms.Integration.ElementHost;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class PropertiesPanelControlForm : PanelControlFormBase
    {
        #region Protected fields

        protected bool _setNewPropertyEffectInProgress;

        protected ContentPropertiesControlFormBase _newPropertiesControl;

        #endregion

        private System.Windows.Forms.Panel _addInPropertiesControlPanel;
        private ElementHost _addInPropertiesElementHost;
        private Label _infoLabel; 
        private System.Windows.Forms.Panel _propertiesControlPanel;
        /// <summary>
        /// Designer container, disposed together with the form in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Public methods

        #region Startup and closing

        /// <summary>
        /// Creates a new form object. 
        /// </summary>
        public PropertiesPanelControlForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.PropertiesPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();
            Caption = PropertiesPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgPropertiesPanelIcon");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the three areas are added to the base class's _contentsPanel
        /// and sized from resources, then resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesPanelControlForm));
            this._infoLabel = new System.Windows.Forms.Label();
            this._propertiesControlPanel = new System.Windows.Forms.Panel();
            this._addInPropertiesControlPanel = new System.Windows.Forms.Panel();
            this._addInPropertiesElementHost = new System.Windows.Forms.Integration.ElementHost();
            this._contentsPanel.SuspendLayout();
            this._addInPropertiesControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._propertiesControlPanel);
            this._contentsPanel.Controls.Add(this._addInPropertiesControlPanel);
            this._contentsPanel.Controls.Add(this._infoLabel);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _infoLabel
            // 
            resources.ApplyResources(this._infoLabel, "_infoLabel");
            this._infoLabel.Name = "_infoLabel";
            // 
            // _propertiesControlPanel
            // 
            resources.ApplyResources(this._propertiesControlPanel, "_propertiesControlPanel");
            this._propertiesControlPanel.BackColor = System.Drawing.Color.Transparent;
            this._propertiesControlPanel.Name = "_propertiesControlPanel";
            // 
            // _addInPropertiesControlPanel
            // 
            this._addInPropertiesControlPanel.BackColor = System.Drawing.Color.Transparent;
            this._addInPropertiesControlPanel.Controls.Add(this._addInPropertiesElementHost);
            resources.ApplyResources(this._addInPropertiesControlPanel, "_addInPropertiesControlPanel");
            this._addInPropertiesControlPanel.Name = "_addInPropertiesControlPanel";
            // 
            // _addInPropertiesElementHost
            // 
            resources.ApplyResources(this._addInPropertiesElementHost, "_addInPropertiesElementHost");
            this._addInPropertiesElementHost.Name = "_addInPropertiesElementHost";
            this._addInPropertiesElementHost.Child = null;
            // 
            // PropertiesPanelControlForm
            // 
            this.Name = "PropertiesPanelControlForm";
            resources.ApplyResources(this, "$this");
            this._contentsPanel.ResumeLayout(false);
            this._contentsPanel.PerformLayout();
            this._addInPropertiesControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public string InfoText
        {
            get { return _infoLabel.Text; }
            set { _infoLabel.Text = value; }
        }

        /// <summary>
        /// Set the controls that are to be shown for editing the properties. Same controls as in the properties control panel.
        /// </summary>
        /// <param name="propertiesControlForm"></param>
        /// <param name="addInPropertiesUserControl"></param>
        public void SetPropertiesControls(ContentPropertiesControlFormBase propertiesControlForm, ViewItemAddInPropertiesUserControlBase addInPropertiesUserControl)
        {
            // Clearing detaches the previous properties control without disposing it.
            _propertiesControlPanel.Controls.Clear();
            if (propertiesControlForm != null)
            {
                _propertiesControlPanel.BackColor = Color.Transparent; // not sure why this is needed
                _propertiesControlPanel.Controls.Add(propertiesControlForm);
                _propertiesControlPanel.Visible = true;
            }
            else
                _propertiesControlPanel.Visible = false;
            // The old add-in control is detached first, so it is removed even when no new one is
            // given.
            _addInPropertiesElementHost.Child = null;
            if (addInPropertiesUserControl != null)
            {
                _addInPropertiesElementHost.Child = addInPropertiesUserControl;
                // Width 0 is passed, and the height is truncated from the add-in's last preferred
                // height, e.g. 120.7 becomes 120.
                _addInPropertiesControlPanel.Size = new Size(0, (int) addInPropertiesUserControl.PreferredSize.Height); // let height remain the same. forcing it here did not work. uses last known preferred size. must be set in UserControl.
                _addInPropertiesControlPanel.Visible = true;
            }
            else
            {
                _addInPropertiesControlPanel.Size = new Size(0, 0);
                _addInPropertiesControlPanel.Visible = false;
            }
            // So passing two nulls hides both editor areas and shows InfoText instead.
            if (propertiesControlForm == null && addInPropertiesUserControl == null)
                _infoLabel.Visible = true;
            else
                _infoLabel.Visible = false;
        }
        #endregion
    }
}
