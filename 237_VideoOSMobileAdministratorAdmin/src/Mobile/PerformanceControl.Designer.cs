namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    partial class PerformanceControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceControl));
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxDirectStreaming = new System.Windows.Forms.CheckBox();
            this.checkBoxAdaptiveStreaming = new System.Windows.Forms.CheckBox();
            this.panelStreamingModes = new System.Windows.Forms.Panel();
            this.comboBoxStreamingMode = new System.Windows.Forms.ComboBox();
            this.pictureBoxStreamingMode = new System.Windows.Forms.PictureBox();
            this.labelStreamingModes = new System.Windows.Forms.Label();
            this.gbLimitations = new System.Windows.Forms.GroupBox();
            this.performanceConfigLevel3 = new VideoOS.Mobile.Administrator.Admin.Mobile.Performance.PerformanceConfiguration();
            this.performanceConfigLevel2 = new VideoOS.Mobile.Administrator.Admin.Mobile.Performance.PerformanceConfiguration();
            this.performanceConfigLevel1 = new VideoOS.Mobile.Administrator.Admin.Mobile.Performance.PerformanceConfiguration();
            this.flowLayoutPanelAll = new System.Windows.Forms.FlowLayoutPanel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.gbSettings.SuspendLayout();
            this.flowLayoutPanelSettings.SuspendLayout();
            this.panelStreamingModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStreamingMode)).BeginInit();
            this.gbLimitations.SuspendLayout();
            this.flowLayoutPanelAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSettings
            // 
            resources.ApplyResources(this.gbSettings, "gbSettings");
            this.gbSettings.Controls.Add(this.flowLayoutPanelSettings);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.TabStop = false;
            // 
            // flowLayoutPanelSettings
            // 
            resources.ApplyResources(this.flowLayoutPanelSettings, "flowLayoutPanelSettings");
            this.flowLayoutPanelSettings.Controls.Add(this.checkBoxDirectStreaming);
            this.flowLayoutPanelSettings.Controls.Add(this.checkBoxAdaptiveStreaming);
            this.flowLayoutPanelSettings.Controls.Add(this.panelStreamingModes);
            this.flowLayoutPanelSettings.Name = "flowLayoutPanelSettings";
            // 
            // checkBoxDirectStreaming
            // 
            resources.ApplyResources(this.checkBoxDirectStreaming, "checkBoxDirectStreaming");
            this.checkBoxDirectStreaming.Name = "checkBoxDirectStreaming";
            this.checkBoxDirectStreaming.UseVisualStyleBackColor = true;
            this.checkBoxDirectStreaming.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxAdaptiveStreaming
            // 
            resources.ApplyResources(this.checkBoxAdaptiveStreaming, "checkBoxAdaptiveStreaming");
            this.checkBoxAdaptiveStreaming.Name = "checkBoxAdaptiveStreaming";
            this.checkBoxAdaptiveStreaming.UseVisualStyleBackColor = true;
            this.checkBoxAdaptiveStreaming.CheckedChanged += new System.EventHandler(this.checkBoxAdaptiveStreaming_CheckedChanged);
            // 
            // panelStreamingModes
            // 
            this.panelStreamingModes.Controls.Add(this.comboBoxStreamingMode);
            this.panelStreamingModes.Controls.Add(this.pictureBoxStreamingMode);
            this.panelStreamingModes.Controls.Add(this.labelStreamingModes);
            resources.ApplyResources(this.panelStreamingModes, "panelStreamingModes");
            this.panelStreamingModes.Name = "panelStreamingModes";
            // 
            // comboBoxStreamingMode
            // 
            this.comboBoxStreamingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStreamingMode.FormattingEnabled = true;
            this.comboBoxStreamingMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxStreamingMode.Items"),
            resources.GetString("comboBoxStreamingMode.Items1"),
            resources.GetString("comboBoxStreamingMode.Items2")});
            resources.ApplyResources(this.comboBoxStreamingMode, "comboBoxStreamingMode");
            this.comboBoxStreamingMode.Name = "comboBoxStreamingMode";
            this.comboBoxStreamingMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxStreamingMode_SelectedIndexChanged);
            // 
            // pictureBoxStreamingMode
            // 
            resources.ApplyResources(this.pictureBoxStreamingMode, "pictureBoxStreamingMode");
            this.pictureBoxStreamingMode.Name = "pictureBoxStreamingMode";
            this.pictureBoxStreamingMode.TabStop = false;
            this.pictureBoxStreamingMode.MouseLeave += new System.EventHandler(this.pictureBoxStreamingMode_MouseLeave);
            this.pictureBoxStreamingMode.MouseHover += new System.EventHandler(this.pictureBoxStreamingMode_MouseHover);
            // 
            // labelStreamingModes
            // 
            resources.ApplyResources(this.labelStreamingModes, "labelStreamingModes");
            this.labelStreamingModes.Name = "labelStreamingModes";
            // 
            // gbLimitations
            // 
            resources.ApplyResources(this.gbLimitations, "gbLimitations");
            this.gbLimitations.Controls.Add(this.performanceConfigLevel3);
            this.gbLimitations.Controls.Add(this.performanceConfigLevel2);
            this.gbLimitations.Controls.Add(this.performanceConfigLevel1);
            this.gbLimitations.Name = "gbLimitations";
            this.gbLimitations.TabStop = false;
            // 
            // performanceConfigLevel3
            // 
            resources.ApplyResources(this.performanceConfigLevel3, "performanceConfigLevel3");
            this.performanceConfigLevel3.LevelColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(69)))), ((int)(((byte)(138)))));
            this.performanceConfigLevel3.LevelName = "Level 3";
            this.performanceConfigLevel3.LevelNumber = 0;
            this.performanceConfigLevel3.Name = "performanceConfigLevel3";
            this.performanceConfigLevel3.ThresholdsVisible = true;
            // 
            // performanceConfigLevel2
            // 
            resources.ApplyResources(this.performanceConfigLevel2, "performanceConfigLevel2");
            this.performanceConfigLevel2.LevelColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(112)))), ((int)(((byte)(207)))));
            this.performanceConfigLevel2.LevelName = "Level 2";
            this.performanceConfigLevel2.LevelNumber = 0;
            this.performanceConfigLevel2.Name = "performanceConfigLevel2";
            this.performanceConfigLevel2.ThresholdsVisible = true;
            // 
            // performanceConfigLevel1
            // 
            resources.ApplyResources(this.performanceConfigLevel1, "performanceConfigLevel1");
            this.performanceConfigLevel1.LevelColor = System.Drawing.SystemColors.Highlight;
            this.performanceConfigLevel1.LevelName = "Level 1";
            this.performanceConfigLevel1.LevelNumber = 0;
            this.performanceConfigLevel1.Name = "performanceConfigLevel1";
            this.performanceConfigLevel1.ThresholdsVisible = false;
            // 
            // flowLayoutPanelAll
            // 
            resources.ApplyResources(this.flowLayoutPanelAll, "flowLayoutPanelAll");
            this.flowLayoutPanelAll.Controls.Add(this.gbSettings);
            this.flowLayoutPanelAll.Controls.Add(this.gbLimitations);
            this.flowLayoutPanelAll.Controls.Add(this.panelBottom);
            this.flowLayoutPanelAll.Name = "flowLayoutPanelAll";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // PerformanceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.flowLayoutPanelAll);
            this.Name = "PerformanceControl";
            this.Controls.SetChildIndex(this.flowLayoutPanelAll, 0);
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.flowLayoutPanelSettings.ResumeLayout(false);
            this.flowLayoutPanelSettings.PerformLayout();
            this.panelStreamingModes.ResumeLayout(false);
            this.panelStreamingModes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStreamingMode)).EndInit();
            this.gbLimitations.ResumeLayout(false);
            this.flowLayoutPanelAll.ResumeLayout(false);
            this.flowLayoutPanelAll.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.GroupBox gbLimitations;
        private Performance.PerformanceConfiguration performanceConfigLevel3;
        private Performance.PerformanceConfiguration performanceConfigLevel2;
        private Performance.PerformanceConfiguration performanceConfigLevel1;
        internal System.Windows.Forms.CheckBox checkBoxDirectStreaming;
        internal System.Windows.Forms.CheckBox checkBoxAdaptiveStreaming;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSettings;
        internal System.Windows.Forms.Label labelStreamingModes;
        internal System.Windows.Forms.ComboBox comboBoxStreamingMode;
        private System.Windows.Forms.PictureBox pictureBoxStreamingMode;
        private System.Windows.Forms.Panel panelStreamingModes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAll;
        private System.Windows.Forms.Panel panelBottom;
    }
}
