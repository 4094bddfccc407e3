namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    partial class VideoSourceUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoSourceUserControl));
            this.tcVideoSourceTabs = new System.Windows.Forms.TabControl();
            this.tpInfo = new System.Windows.Forms.TabPage();
            this.ucInfoTab = new VideoOS.LPR.Plugin.Admin.VideoSource.InfoTab();
            this.tpRecognitionSettings = new System.Windows.Forms.TabPage();
            this.ucRecognitionSettingsTab = new VideoOS.LPR.Plugin.Admin.VideoSource.RecognitionSettingsTab();
            this.tpPlateList = new System.Windows.Forms.TabPage();
            this.ucPlateListTab = new VideoOS.LPR.Plugin.Admin.VideoSource.PlateListTab();
            this.tpCountryModule = new System.Windows.Forms.TabPage();
            this.ucCountryModuleTab = new VideoOS.LPR.Plugin.Admin.VideoSource.CountryModuleTab();
            this.ilTabIcons = new System.Windows.Forms.ImageList(this.components);
            this.ilDisabledTabIcons = new System.Windows.Forms.ImageList(this.components);
            this.tcVideoSourceTabs.SuspendLayout();
            this.tpInfo.SuspendLayout();
            this.tpRecognitionSettings.SuspendLayout();
            this.tpPlateList.SuspendLayout();
            this.tpCountryModule.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcVideoSourceTabs
            // 
            resources.ApplyResources(this.tcVideoSourceTabs, "tcVideoSourceTabs");
            this.tcVideoSourceTabs.Controls.Add(this.tpInfo);
            this.tcVideoSourceTabs.Controls.Add(this.tpRecognitionSettings);
            this.tcVideoSourceTabs.Controls.Add(this.tpPlateList);
            this.tcVideoSourceTabs.Controls.Add(this.tpCountryModule);
            this.tcVideoSourceTabs.ImageList = this.ilTabIcons;
            this.tcVideoSourceTabs.Name = "tcVideoSourceTabs";
            this.tcVideoSourceTabs.SelectedIndex = 0;
            // 
            // tpInfo
            // 
            this.tpInfo.Controls.Add(this.ucInfoTab);
            resources.ApplyResources(this.tpInfo, "tpInfo");
            this.tpInfo.Name = "tpInfo";
            this.tpInfo.UseVisualStyleBackColor = true;
            // 
            // ucInfoTab
            // 
            resources.ApplyResources(this.ucInfoTab, "ucInfoTab");
            this.ucInfoTab.LicenseHandler = null;
            this.ucInfoTab.Name = "ucInfoTab";
            // 
            // tpRecognitionSettings
            // 
            this.tpRecognitionSettings.Controls.Add(this.ucRecognitionSettingsTab);
            resources.ApplyResources(this.tpRecognitionSettings, "tpRecognitionSettings");
            this.tpRecognitionSettings.Name = "tpRecognitionSettings";
            this.tpRecognitionSettings.UseVisualStyleBackColor = true;
            // 
            // ucRecognitionSettingsTab
            // 
            resources.ApplyResources(this.ucRecognitionSettingsTab, "ucRecognitionSettingsTab");
            this.ucRecognitionSettingsTab.Name = "ucRecognitionSettingsTab";
            // 
            // tpPlateList
            // 
            this.tpPlateList.Controls.Add(this.ucPlateListTab);
            resources.ApplyResources(this.tpPlateList, "tpPlateList");
            this.tpPlateList.Name = "tpPlateList";
            this.tpPlateList.UseVisualStyleBackColor = true;
            // 
            // ucPlateListTab
            // 
            resources.ApplyResources(this.ucPlateListTab, "ucPlateListTab");
            this.ucPlateListTab.Name = "ucPlateListTab";
            // 
            // tpCountryModule
            // 
            this.tpCountryModule.Controls.Add(this.ucCountryModuleTab);
            resources.ApplyResources(this.tpCountryModule, "tpCountryModule");
            this.tpCountryModule.Name = "tpCountryModule";
            this.tpCountryModule.UseVisualStyleBackColor = true;
            // 
            // ucCountryModuleTab
            // 
            resources.ApplyResources(this.ucCountryModuleTab, "ucCountryModuleTab");
            this.ucCountryModuleTab.ClientManager = null;
            this.ucCountryModuleTab.LicenseHandler = null;
            this.ucCountryModuleTab.Name = "ucCountryModuleTab";
            this.ucCountryModuleTab.ServerConnectionManager = null;
            // 
            // ilTabIcons
            // 
            this.ilTabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTabIcons.ImageStream")));
            this.ilTabIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTabIcons.Images.SetKeyName(0, "Info_16x16.png");
            this.ilTabIcons.Images.SetKeyName(1, "Settings_16x16.png");
            this.ilTabIcons.Images.SetKeyName(2, "LicensePlateList_16x16.png");
            this.ilTabIcons.Images.SetKeyName(3, "Globe_16x16.png");
            // 
            // ilDisabledTabIcons
            // 
            this.ilDisabledTabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDisabledTabIcons.ImageStream")));
            this.ilDisabledTabIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDisabledTabIcons.Images.SetKeyName(0, "Info_16x16_gray.png");
            this.ilDisabledTabIcons.Images.SetKeyName(1, "Settings_16x16_gray.png");
            this.ilDisabledTabIcons.Images.SetKeyName(2, "LicensePlateList_16x16_gray.png");
            this.ilDisabledTabIcons.Images.SetKeyName(3, "Globe_16x16_gray.png");
            // 
            // VideoSourceUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.tcVideoSourceTabs);
            this.Name = "VideoSourceUserControl";
            this.tcVideoSourceTabs.ResumeLayout(false);
            this.tpInfo.ResumeLayout(false);
            this.tpRecognitionSettings.ResumeLayout(false);
            this.tpPlateList.ResumeLayout(false);
            this.tpCountryModule.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tcVideoSourceTabs;
        private System.Windows.Forms.TabPage tpInfo;
        private System.Windows.Forms.ImageList ilTabIcons;
        private System.Windows.Forms.TabPage tpCountryModule;
        private InfoTab ucInfoTab;
        private CountryModuleTab ucCountryModuleTab;
        private System.Windows.Forms.TabPage tpPlateList;
        private PlateListTab ucPlateListTab;
        private System.Windows.Forms.TabPage tpRecognitionSettings;
        private RecognitionSettingsTab ucRecognitionSettingsTab;
        private System.Windows.Forms.ImageList ilDisabledTabIcons;

    }
}
