/*
 * Shows the view item's four display settings as checkboxes and keeps them in step with the
 * manager passed to the constructor. On Load the boxes are filled from the manager's current
 * values, and only then are the change handlers attached. Each handler copies one box's state into
 * the matching manager property, whose setter saves it. Close detaches the handlers again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    public class AlarmPreViewPropertiesUserControl : PropertiesUserControl
    {
        #region variables

        /// <summary>
        /// Source and destination of all four settings. It must be non-null before Load fires,
        /// since OnLoad and every handler dereference it.
        /// </summary>
        private AlarmPreViewItemManager _viewItemManager;
        private IContainer components = null;
        private CheckBox _showDuplicates;
        private CheckBox _showRelated;
        private CheckBox _showSource;
        private CheckBox _showOverlay;

        #endregion

        #region constructors/destructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="viewItemManager"></param>
        public AlarmPreViewPropertiesUserControl(AlarmPreViewItemManager viewItemManager)
        {
            this._viewItemManager = viewItemManager;
            InitializeComponent();
        }

        public void OnLoad(object sender, EventArgs e)
        {
            // The boxes are filled before the handlers are attached, so setting Checked here
            // causes no write-back and no extra save.
            _showDuplicates.Checked = this._viewItemManager.ShowDuplicates;
            _showSource.Checked = this._viewItemManager.ShowSource;
            _showRelated.Checked = this._viewItemManager.ShowRelated;
            _showOverlay.Checked = this._viewItemManager.ShowOverlay;
            
            this._showDuplicates.CheckedChanged += _showDuplicates_CheckedChanged;
            this._showSource.CheckedChanged += _showSource_CheckedChanged;
            this._showRelated.CheckedChanged += _showRelated_CheckedChanged;
            this._showOverlay.CheckedChanged += _showOverlay_CheckedChanged;
        }


        public override void Close()
        {
            base.Close();
            // The handlers are detached after base.Close so later checkbox changes no longer reach
            // the manager.
            this._showDuplicates.CheckedChanged -= _showDuplicates_CheckedChanged;
            this._showSource.CheckedChanged -= _showSource_CheckedChanged;
            this._showRelated.CheckedChanged -= _showRelated_CheckedChanged;
            this._showOverlay.CheckedChanged -= _showOverlay_CheckedChanged;
        }

        /// <summary>
        /// Writes the new state straight to the manager. Its setter saves the value, so no apply
        /// step is needed.
        /// </summary>
        void _showDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowDuplicates = this._showDuplicates.Checked;
        }

        void _showSource_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowSource = this._showSource.Checked;
        }

        void _showRelated_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowRelated = this._showRelated.Checked;
        }

        void _showOverlay_CheckedChanged(object sender, EventArgs e)
        {
            _viewItemManager.ShowOverlay = this._showOverlay.Checked;
        }

        #endregion # constructors/destructors

        #region DISPOSE

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The checkboxes are in Controls and are
            // released by the base Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPreViewPropertiesUserControl));
            this._showDuplicates = new System.Windows.Forms.CheckBox();
            this._showRelated = new System.Windows.Forms.CheckBox();
            this._showSource = new System.Windows.Forms.CheckBox();
            this._showOverlay = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _showDuplicates
            // 
            resources.ApplyResources(this._showDuplicates, "_showDuplicates");
            this._showDuplicates.Name = "_showDuplicates";
            this._showDuplicates.UseVisualStyleBackColor = true;
            // 
            // _showRelated
            // 
            resources.ApplyResources(this._showRelated, "_showRelated");
            this._showRelated.Name = "_showRelated";
            this._showRelated.UseVisualStyleBackColor = true;
            // 
            // _showSource
            // 
            resources.ApplyResources(this._showSource, "_showSource");
            this._showSource.Name = "_showSource";
            this._showSource.UseVisualStyleBackColor = true;
            // 
            // _showOverlay
            // 
            resources.ApplyResources(this._showOverlay, "_showOverlay");
            this._showOverlay.Name = "_showOverlay";
            this._showOverlay.UseVisualStyleBackColor = true;
            // 
            // AlarmPreViewPropertiesUserControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(231)))), ((int)(((byte)(246)))));
            this.Controls.Add(this._showOverlay);
            this.Controls.Add(this._showSource);
            this.Controls.Add(this._showRelated);
            this.Controls.Add(this._showDuplicates);
            this.Name = "AlarmPreViewPropertiesUserControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
