namespace VideoOS.Administration.Controls
{
    partial class RecorderTreeAndFilter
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecorderTreeAndFilter));
            Infragistics.Win.UltraWinTree.Override treeRecorderOverride1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeRecorderSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            this.filterTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.filterOptionsPanel = new System.Windows.Forms.Panel();
            this.ApplyFilterButton = new System.Windows.Forms.Button();
            this.filterTextBox = new VideoOS.Common.Controls.TextBoxAdvanced();
            this.showDisabledDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.treeRecorder = new VideoOS.Administration.Controls.RecorderTree();
            this.filterHeaderPanel = new VideoOS.Administration.Controls.RecorderTreeAndFilterHeaderPanel();
            this.filterHeaderLabelNofilter = new System.Windows.Forms.Label();
            this.filterHeaderLabelFiltered = new System.Windows.Forms.Label();
            this.chevronPictureBox = new System.Windows.Forms.PictureBox();
            this.searchFilterPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.filterTableLayoutPanel.SuspendLayout();
            this.filterOptionsPanel.SuspendLayout();
            this.filterHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chevronPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeRecorder)).BeginInit();
            this.SuspendLayout();
            // 
            // filterTableLayoutPanel
            // 
            resources.ApplyResources(this.filterTableLayoutPanel, "filterTableLayoutPanel");
            this.filterTableLayoutPanel.Controls.Add(this.filterOptionsPanel, 0, 1);
            this.filterTableLayoutPanel.Controls.Add(this.filterHeaderPanel, 0, 0);
            this.filterTableLayoutPanel.Controls.Add(this.treeRecorder, 0, 2);
            this.filterTableLayoutPanel.Name = "filterTableLayoutPanel";
            // 
            // filterOptionsPanel
            // 
            resources.ApplyResources(this.filterOptionsPanel, "filterOptionsPanel");
            this.filterOptionsPanel.Controls.Add(this.ApplyFilterButton);
            this.filterOptionsPanel.Controls.Add(this.filterTextBox);
            this.filterOptionsPanel.Controls.Add(this.showDisabledDevicesCheckBox);
            this.filterOptionsPanel.Name = "filterOptionsPanel";
            // 
            // ApplyFilterButton
            // 
            resources.ApplyResources(this.ApplyFilterButton, "ApplyFilterButton");
            this.ApplyFilterButton.Name = "ApplyFilterButton";
            this.ApplyFilterButton.UseVisualStyleBackColor = true;
            this.ApplyFilterButton.Click += new System.EventHandler(this.ApplyFilterButton_Click);
            // 
            // filterTextBox
            // 
            this.filterTextBox.AcceptsReturn = true;
            resources.ApplyResources(this.filterTextBox, "filterTextBox");
            this.filterTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.ProcessingDialogKey += new System.EventHandler<System.Windows.Forms.KeyEventArgs>(this.FilterTextBox_ProcessingDialogKey);
            this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
            // 
            // showDisabledDevicesCheckBox
            // 
            resources.ApplyResources(this.showDisabledDevicesCheckBox, "showDisabledDevicesCheckBox");
            this.showDisabledDevicesCheckBox.Name = "showDisabledDevicesCheckBox";
            this.showDisabledDevicesCheckBox.UseVisualStyleBackColor = true;
            this.showDisabledDevicesCheckBox.CheckedChanged += new System.EventHandler(this.ShowDisabledDevicesCheckBox_CheckedChanged);
            // 
            // filterHeaderPanel
            // 
            resources.ApplyResources(this.filterHeaderPanel, "filterHeaderPanel");
            this.filterHeaderPanel.BackColor = System.Drawing.Color.Transparent;
            this.filterHeaderPanel.Controls.Add(this.filterHeaderLabelNofilter);
            this.filterHeaderPanel.Controls.Add(this.filterHeaderLabelFiltered);
            this.filterHeaderPanel.Controls.Add(this.chevronPictureBox);
            this.filterHeaderPanel.Controls.Add(this.searchFilterPanel);
            this.filterHeaderPanel.Name = "filterHeaderPanel";
            this.filterHeaderPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FilterHeaderPanel_MouseClick);
            // 
            // filterHeaderLabelNofilter
            // 
            resources.ApplyResources(this.filterHeaderLabelNofilter, "filterHeaderLabelNofilter");
            this.filterHeaderLabelNofilter.Name = "filterHeaderLabelNofilter";
            this.filterHeaderLabelNofilter.Click += new System.EventHandler(this.FilterHeaderLabel_Click);
            // 
            // filterHeaderLabelFiltered
            // 
            resources.ApplyResources(this.filterHeaderLabelFiltered, "filterHeaderLabelFiltered");
            this.filterHeaderLabelFiltered.AutoEllipsis = true;
            this.filterHeaderLabelFiltered.Name = "filterHeaderLabelFiltered";
            this.filterHeaderLabelFiltered.Click += new System.EventHandler(this.FilterHeaderLabel_Click);
            // 
            // chevronPictureBox
            // 
            resources.ApplyResources(this.chevronPictureBox, "chevronPictureBox");
            this.chevronPictureBox.BackgroundImage = global::VideoOS.Administration.Controls.Properties.Resources.Chevron_open;
            this.chevronPictureBox.Name = "chevronPictureBox";
            this.chevronPictureBox.TabStop = false;
            this.chevronPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChevronPictureBox_MouseClick);
            // 
            // searchFilterPanel
            // 
            resources.ApplyResources(this.searchFilterPanel, "searchFilterPanel");
            this.searchFilterPanel.Name = "searchFilterPanel";
            this.searchFilterPanel.Click += new System.EventHandler(this.SearchFilterPanel_Click);
            // 
            // treeRecorder
            // 
            resources.ApplyResources(this.treeRecorder, "treeRecorder");
            this.treeRecorder.HideSelection = false;
            this.treeRecorder.Name = "treeRecorder";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            treeRecorderOverride1.SelectedNodeAppearance = appearance1;
            treeRecorderOverride1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeRecorderOverride1.SortComparer = treeRecorderSortComparer1;
            this.treeRecorder.Override = treeRecorderOverride1;
            this.treeRecorder.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.treeRecorder.SettingsKey = "UserControlRecorder.treeRecorder";
            this.treeRecorder.ShowDisabledDevices = false;
            this.treeRecorder.ShowOverlayIcons = true;
            // 
            // RecorderTreeAndFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterTableLayoutPanel);
            this.Name = "RecorderTreeAndFilter";
            this.Resize += new System.EventHandler(this.RecorderTreeAndFilter_Resize);
            this.filterTableLayoutPanel.ResumeLayout(false);
            this.filterTableLayoutPanel.PerformLayout();
            this.filterOptionsPanel.ResumeLayout(false);
            this.filterOptionsPanel.PerformLayout();
            this.filterHeaderPanel.ResumeLayout(false);
            this.filterHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chevronPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeRecorder)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
		private System.Windows.Forms.TableLayoutPanel filterTableLayoutPanel;
		private System.Windows.Forms.Panel filterOptionsPanel;
		private VideoOS.Common.Controls.TextBoxAdvanced filterTextBox;
		private System.Windows.Forms.CheckBox showDisabledDevicesCheckBox;
		private RecorderTreeAndFilterHeaderPanel filterHeaderPanel;
		private System.Windows.Forms.Label filterHeaderLabelNofilter;
		private System.Windows.Forms.Label filterHeaderLabelFiltered;
		private System.Windows.Forms.PictureBox chevronPictureBox;
        private RecorderTree treeRecorder;
        private System.Windows.Forms.Button ApplyFilterButton;
        private System.Windows.Forms.FlowLayoutPanel searchFilterPanel;
    }
}
