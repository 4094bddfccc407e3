using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    partial class UserControlMonitorLayoutSetup
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlMonitorLayoutSetup));
            this.pnlVideowall = new System.Windows.Forms.Panel();
            this.pnlResizePanel = new System.Windows.Forms.Panel();
            this.pnlResizePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlVideowall
            // 
            this.pnlVideowall.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pnlVideowall, "pnlVideowall");
            this.pnlVideowall.Name = "pnlVideowall";
            this.pnlVideowall.Resize += new System.EventHandler(this.pnlVideowall_Resize);
            // 
            // pnlResizePanel
            // 
            resources.ApplyResources(this.pnlResizePanel, "pnlResizePanel");
            this.pnlResizePanel.Controls.Add(this.pnlVideowall);
            this.pnlResizePanel.Name = "pnlResizePanel";
            this.pnlResizePanel.Resize += new System.EventHandler(this.pnlResizePanel_Resize);
            // 
            // UserControlMonitorLayoutSetup
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlResizePanel);
            this.Name = "UserControlMonitorLayoutSetup";
            this.pnlResizePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlVideowall;
        private System.Windows.Forms.Panel pnlResizePanel;
    }
}
