namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls
{
    partial class InvestigationsHostUserControl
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
            this._investigationsWpfHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // _investigationsWpfHost
            // 
            this._investigationsWpfHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._investigationsWpfHost.Location = new System.Drawing.Point(0, 30);
            this._investigationsWpfHost.Name = "_investigationsWpfHost";
            this._investigationsWpfHost.Size = new System.Drawing.Size(1000, 900);
            this._investigationsWpfHost.AutoSize = true;
            this._investigationsWpfHost.TabIndex = 1;
            this._investigationsWpfHost.Text = "elementHost1";
            this._investigationsWpfHost.Child = null;
            // 
            // InvestigationsHostUserControl
            // 
            this.Size = new System.Drawing.Size(1000, 900);
            this.AutoSize = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._investigationsWpfHost);
            this.Name = "InvestigationsHostUserControl";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.SetChildIndex(this._investigationsWpfHost, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost _investigationsWpfHost;
    }
}
