namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    partial class AlarmPreViewPropertiesUserControl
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

        private System.Windows.Forms.CheckBox _showDuplicates;
        private System.Windows.Forms.CheckBox _showRelated;
        private System.Windows.Forms.CheckBox _showSource;
        private System.Windows.Forms.CheckBox _showOverlay;
    }
}
