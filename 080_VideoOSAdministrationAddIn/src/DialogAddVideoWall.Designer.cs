using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Integration;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    /// <summary>Dialog to add videowall objects</summary>
    public partial class DialogAddVideoWall
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Design glue for Visual Studio Dialog Designer</summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddVideoWall));
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.userControlVideoWallInfo = new VideoOS.Administration.AddIn.UserControlVideoWallInfo();
            this.SuspendLayout();
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            resources.ApplyResources(this.userControlVideoWallInfo, "userControlVideoWallInfo");
            this.userControlVideoWallInfo.BackColor = System.Drawing.SystemColors.Control;
            this.userControlVideoWallInfo.MinimumSize = new System.Drawing.Size(461, 226);
            this.userControlVideoWallInfo.Name = "userControlVideoWallInfo";
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.userControlVideoWallInfo);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddVideoWall";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddEditVideoWall_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogAddEditVideoWall_FormClosing);
            this.ResumeLayout(false);

        }

        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private UserControlVideoWallInfo userControlVideoWallInfo;
    }
}
