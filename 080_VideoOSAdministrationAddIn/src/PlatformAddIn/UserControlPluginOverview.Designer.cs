using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    partial class UserControlPluginOverview
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.HeaderText = new System.Windows.Forms.Label();
            this.PlatformGrid = new UserControlSourceGrid();
            this.SuspendLayout();
            // 
            // HeaderText
            // 
            this.HeaderText.Location = new Point(0, 0);
            this.HeaderText.Name = "HeaderText";
            this.HeaderText.Size = new Size(100, 23);
            this.HeaderText.TabIndex = 1;
            // 
            // PlatformGrid
            // 
            this.PlatformGrid.AutoSize = true;
            this.PlatformGrid.BackColor = System.Drawing.Color.White;
            this.PlatformGrid.Dock = DockStyle.Fill;
            this.PlatformGrid.Location = new Point(0, 0);
            this.PlatformGrid.Name = "PlatformGrid";
            this.PlatformGrid.Size = new Size(677, 193);
            this.PlatformGrid.TabIndex = 0;
            // 
            // UserControlPluginOverview
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.PlatformGrid);
            this.Controls.Add(this.HeaderText);
            this.Name = "UserControlPluginOverview";
            this.Size = new Size(677, 193);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label HeaderText;
        private UserControlSourceGrid PlatformGrid;
    }
}
