namespace VideoOS.Mobile.Administrator.Admin.Mobile.Common
{
    partial class BasePanelControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elHostHeader = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elHostHeader
            // 
            this.elHostHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.elHostHeader.Location = new System.Drawing.Point(0, 0);
            this.elHostHeader.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.elHostHeader.Name = "elHostHeader";
            this.elHostHeader.Size = new System.Drawing.Size(566, 30);
            this.elHostHeader.TabIndex = 0;
            this.elHostHeader.TabStop = false;
            this.elHostHeader.Text = "elHostHeader";
            this.elHostHeader.Child = null;
            // 
            // BasePanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elHostHeader);
            this.Margin = new System.Windows.Forms.Padding(25, 3, 3, 3);
            this.Name = "BasePanelControl";
            this.Size = new System.Drawing.Size(566, 47);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost elHostHeader;
    }
}
