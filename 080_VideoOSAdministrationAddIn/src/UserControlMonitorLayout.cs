/*
 * Shows a video wall's monitor layout on a tab page and offers an editor dialog for it.
 * AcceptControls reports whether the tab applies, which is the case only for a non-null wall.
 * Activate fills the layout view userControlMonitorLayoutSetup1, which the designer sets to
 * EditMode false, from VideoWall. The edit button opens DialogVideoLayoutSetup on the same
 * VideoWall and re-reads the layout into the view once the dialog closes.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using Infragistics.Win.Misc;
using System.ComponentModel;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// UserControl Library UserControl
    /// </summary>
    public class UserControlMonitorLayout : TabPluginUserControlVideoWall
    {
        private System.ComponentModel.IContainer components;
        private UltraGroupBox gboxVideowall;
        private UltraButton cmdEdit;
        private UserControlMonitorLayoutSetup userControlMonitorLayoutSetup1;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlMonitorLayout()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public override bool AcceptControls(VideoWall videoWall, Monitor videoMonitor)
        {
            // The monitor argument is passed to the base but does not affect the result; only the
            // wall being non-null decides acceptance.
            base.AcceptControls(videoWall, videoMonitor);

            return (videoWall != null);
        }

        public override void Activate(string chosenPreset)
        {
            base.Activate(chosenPreset);

            try
            {
                userControlMonitorLayoutSetup1.Enabled = true;
                // Editing is offered only when the wall has at least one monitor. With zero
                // monitors, the view is still initialised but the edit button stays disabled.
                cmdEdit.Enabled = VideoWall.Monitors.Count > 0;
                userControlMonitorLayoutSetup1.Init(VideoWall);
            }
            catch(VmoException ex)
            {
                // On a server error, both the view and the edit button are disabled, so a layout
                // that failed to load cannot be opened for editing.
                userControlMonitorLayoutSetup1.Enabled = false;
                cmdEdit.Enabled = false;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }

        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            // The permission check is made before the dialog is created or given the wall.
            StaticApp.App.CheckServerGenericReadPermission(this);
            using (DialogVideoLayoutSetup dialog = new DialogVideoLayoutSetup() )
            {
                dialog.Init(VideoWall);
                dialog.ShowDialog();

                // The dialog's result is not checked, so the view is re-initialised from VideoWall
                // after any close, OK or not.
                userControlMonitorLayoutSetup1.Init(VideoWall);
            }
        }

        /// <summary>
        /// Name of help topic if this UserControl does implement ShowHelp.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "VideoWall_Layout";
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlMonitorLayout));
            this.gboxVideowall = new Infragistics.Win.Misc.UltraGroupBox();
            this.userControlMonitorLayoutSetup1 = new VideoOS.Administration.AddIn.UserControlMonitorLayoutSetup();
            this.cmdEdit = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.gboxVideowall)).BeginInit();
            this.gboxVideowall.SuspendLayout();
            this.SuspendLayout();
            // 
            // gboxVideowall
            // 
            resources.ApplyResources(this.gboxVideowall, "gboxVideowall");
            this.gboxVideowall.Controls.Add(this.userControlMonitorLayoutSetup1);
            this.gboxVideowall.Controls.Add(this.cmdEdit);
            this.gboxVideowall.Name = "gboxVideowall";
            // 
            // userControlMonitorLayoutSetup1
            // 
            resources.ApplyResources(this.userControlMonitorLayoutSetup1, "userControlMonitorLayoutSetup1");
            this.userControlMonitorLayoutSetup1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMonitorLayoutSetup1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userControlMonitorLayoutSetup1.EditMode = false;
            this.userControlMonitorLayoutSetup1.Name = "userControlMonitorLayoutSetup1";
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // UserControlMonitorLayout
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gboxVideowall);
            this.Name = "UserControlMonitorLayout";
            ((System.ComponentModel.ISupportInitialize)(this.gboxVideowall)).EndInit();
            this.gboxVideowall.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
