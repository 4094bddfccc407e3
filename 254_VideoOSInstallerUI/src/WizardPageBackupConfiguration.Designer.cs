using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Installer.UI
{
    partial class WizardPageBackupConfiguration
    {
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonBrowseConfigurationBackupFolder = new System.Windows.Forms.Button();
            this.textBoxConfigurationBackupLocation = new System.Windows.Forms.TextBox();
            this.checkBoxCreateConfigurationBackup = new System.Windows.Forms.CheckBox();
            this.folderBrowserConfigurationBackup = new System.Windows.Forms.FolderBrowserDialog();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelBackupFolder = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.buttonBrowseConfigurationBackupFolder);
            this.WizardPage.Controls.Add(this.textBoxConfigurationBackupLocation);
            this.WizardPage.Controls.Add(this.checkBoxCreateConfigurationBackup);
            this.WizardPage.Controls.Add(this.labelBackupFolder);
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // labelHeadline
            // 
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(539, 50);
            this.labelHeadline.TabIndex = 0;
            this.labelHeadline.Text = "Configuration Backup";
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.Font = new System.Drawing.Font("Arial", 9F);
            this.labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubHeading.Location = new System.Drawing.Point(47, 93);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new System.Drawing.Size(536, 46);
            this.labelSubHeading.TabIndex = 1;
            this.labelSubHeading.Text = "Enable configuration backup before upgrading/re-installing.";
            // 
            // labelBackupFolder
            // 
            this.labelBackupFolder.Font = new System.Drawing.Font("Arial", 9F);
            this.labelBackupFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBackupFolder.Location = new System.Drawing.Point(50, 204);
            this.labelBackupFolder.Name = "labelSubHeading";
            this.labelBackupFolder.Size = new System.Drawing.Size(536, 46);
            this.labelBackupFolder.TabIndex = 1;
            this.labelBackupFolder.Text = "Choose where the configuration backup will be saved:";
            // 
            // buttonBrowseConfigurationBackupFolder
            // 
            this.buttonBrowseConfigurationBackupFolder.Location = new System.Drawing.Point(469, 223);
            this.buttonBrowseConfigurationBackupFolder.Name = "buttonBrowseConfigurationBackupFolder";
            this.buttonBrowseConfigurationBackupFolder.Size = new System.Drawing.Size(75, 22);
            this.buttonBrowseConfigurationBackupFolder.TabIndex = 5;
            this.buttonBrowseConfigurationBackupFolder.Text = "&Browse";
            this.buttonBrowseConfigurationBackupFolder.UseVisualStyleBackColor = true;
            this.buttonBrowseConfigurationBackupFolder.Click += new System.EventHandler(this.buttonBrowseConfigurationBackupFolder_Click);
            // 
            // textBoxConfigurationBackupLocation
            // 
            this.textBoxConfigurationBackupLocation.Location = new System.Drawing.Point(55, 224);
            this.textBoxConfigurationBackupLocation.Name = "textBoxConfigurationBackupLocation";
            this.textBoxConfigurationBackupLocation.Size = new System.Drawing.Size(406, 20);
            this.textBoxConfigurationBackupLocation.TabIndex = 4;
            this.textBoxConfigurationBackupLocation.TextChanged += new System.EventHandler(this.textBoxConfigurationBackupLocation_TextChanged);
            // 
            // checkBoxCreateConfigurationBackup
            // 
            this.checkBoxCreateConfigurationBackup.AutoSize = true;
            this.checkBoxCreateConfigurationBackup.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxCreateConfigurationBackup.Location = new System.Drawing.Point(50, 170);
            this.checkBoxCreateConfigurationBackup.Name = "checkBoxCreateConfigurationBackup";
            this.checkBoxCreateConfigurationBackup.Size = new System.Drawing.Size(180, 18);
            this.checkBoxCreateConfigurationBackup.TabIndex = 3;
            this.checkBoxCreateConfigurationBackup.Text = "Create configuration backup";
            this.checkBoxCreateConfigurationBackup.UseVisualStyleBackColor = true;
            this.checkBoxCreateConfigurationBackup.Checked = true;
            this.checkBoxCreateConfigurationBackup.CheckedChanged += new System.EventHandler(this.checkBoxCreateConfigurationBackup_CheckedChanged);
            // 
            // folderBrowserConfigurationBackup
            // 
            this.folderBrowserConfigurationBackup.ShowNewFolderButton = true;
            // 
            // WizardPageBackupConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageBackupConfiguration";
            this.PageName = "BackupConfigurationPage";
            this.ResumeLayout(false);

        }

        private CheckBox checkBoxCreateConfigurationBackup;
        private TextBox textBoxConfigurationBackupLocation;
        private Button buttonBrowseConfigurationBackupFolder;
        private FolderBrowserDialog folderBrowserConfigurationBackup;
        private IContainer components;
        private Label labelHeadline;
        private Label labelSubHeading;
        private Label labelBackupFolder;
    }
}
