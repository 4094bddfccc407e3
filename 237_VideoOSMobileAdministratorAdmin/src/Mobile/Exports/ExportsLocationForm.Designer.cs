namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    partial class ExportsLocationForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportsLocationForm));
            this.tbFolderPath = new System.Windows.Forms.TextBox();
            this.lcFolderPath = new System.Windows.Forms.Label();
            this.lcOldExports = new System.Windows.Forms.Label();
            this.cbOldExports = new System.Windows.Forms.ComboBox();
            this.btnExportPath = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.warningLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbFolderPath
            // 
            resources.ApplyResources(this.tbFolderPath, "tbFolderPath");
            this.tbFolderPath.Name = "tbFolderPath";
            this.tbFolderPath.Enter += new System.EventHandler(this.tbFolderPath_Enter);
            this.tbFolderPath.Leave += new System.EventHandler(this.tbFolderPath_Leave);
            // 
            // lcFolderPath
            // 
            resources.ApplyResources(this.lcFolderPath, "lcFolderPath");
            this.lcFolderPath.Name = "lcFolderPath";
            // 
            // lcOldExports
            // 
            resources.ApplyResources(this.lcOldExports, "lcOldExports");
            this.lcOldExports.Name = "lcOldExports";
            // 
            // cbOldExports
            // 
            resources.ApplyResources(this.cbOldExports, "cbOldExports");
            this.cbOldExports.FormattingEnabled = true;
            this.cbOldExports.Items.AddRange(new object[] {
            resources.GetString("cbOldExports.Items"),
            resources.GetString("cbOldExports.Items1"),
            resources.GetString("cbOldExports.Items2")});
            this.cbOldExports.Name = "cbOldExports";
            // 
            // btnExportPath
            // 
            resources.ApplyResources(this.btnExportPath, "btnExportPath");
            this.btnExportPath.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Folder_Open_Flat_16_n_p8;
            this.btnExportPath.Name = "btnExportPath";
            this.btnExportPath.UseVisualStyleBackColor = true;
            this.btnExportPath.Click += new System.EventHandler(this.btnExportPath_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // warningLabel
            // 
            this.warningLabel.AutoEllipsis = true;
            this.warningLabel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.warningLabel, "warningLabel");
            this.warningLabel.Name = "warningLabel";
            // 
            // ExportsLocationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExportPath);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cbOldExports);
            this.Controls.Add(this.lcOldExports);
            this.Controls.Add(this.lcFolderPath);
            this.Controls.Add(this.tbFolderPath);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportsLocationForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbFolderPath;
        private System.Windows.Forms.Label lcFolderPath;
        private System.Windows.Forms.Label lcOldExports;
        private System.Windows.Forms.ComboBox cbOldExports;
        private System.Windows.Forms.Button btnExportPath;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label warningLabel;
    }
}
