namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    partial class NewSmartWallViewItemForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSmartWallViewItemForm));
            this.groupBoxNewSmartWallAlarmMatrixViewItem = new System.Windows.Forms.GroupBox();
            this.labelSCViewItemCloseAction = new System.Windows.Forms.Label();
            this.labelSCViewItemMode = new System.Windows.Forms.Label();
            this.comboBoxCloseAlarmAction = new System.Windows.Forms.ComboBox();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.labelSCViewItemOrientation = new System.Windows.Forms.Label();
            this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
            this.numericUpDownSplitter = new System.Windows.Forms.NumericUpDown();
            this.labelSCViewItemSplitter = new System.Windows.Forms.Label();
            this.numericUpDownViewItemIndex = new System.Windows.Forms.NumericUpDown();
            this.labelSCViewItemIndex = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxShowAlarmList = new System.Windows.Forms.CheckBox();
            this.groupBoxAlarmList = new System.Windows.Forms.GroupBox();
            this.numericUpDownAlarmListHeight = new System.Windows.Forms.NumericUpDown();
            this.labelAlarmListHeight = new System.Windows.Forms.Label();
            this.groupBoxNewSmartWallAlarmMatrixViewItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSplitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownViewItemIndex)).BeginInit();
            this.groupBoxAlarmList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmListHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxNewSmartWallAlarmMatrixViewItem
            // 
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.groupBoxAlarmList);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.labelSCViewItemCloseAction);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.labelSCViewItemMode);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.comboBoxCloseAlarmAction);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.comboBoxMode);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.labelSCViewItemOrientation);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.comboBoxOrientation);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.numericUpDownSplitter);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.labelSCViewItemSplitter);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.numericUpDownViewItemIndex);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Controls.Add(this.labelSCViewItemIndex);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Location = new System.Drawing.Point(12, 12);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Name = "groupBoxNewSmartWallAlarmMatrixViewItem";
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Size = new System.Drawing.Size(405, 208);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.TabIndex = 46;
            this.groupBoxNewSmartWallAlarmMatrixViewItem.TabStop = false;
            this.groupBoxNewSmartWallAlarmMatrixViewItem.Text = "New AlarmMatrix view Item";
            // 
            // labelSCViewItemCloseAction
            // 
            this.labelSCViewItemCloseAction.AutoSize = true;
            this.labelSCViewItemCloseAction.Location = new System.Drawing.Point(6, 127);
            this.labelSCViewItemCloseAction.Name = "labelSCViewItemCloseAction";
            this.labelSCViewItemCloseAction.Size = new System.Drawing.Size(65, 13);
            this.labelSCViewItemCloseAction.TabIndex = 55;
            this.labelSCViewItemCloseAction.Text = "Close action";
            // 
            // labelSCViewItemMode
            // 
            this.labelSCViewItemMode.AutoSize = true;
            this.labelSCViewItemMode.Location = new System.Drawing.Point(6, 100);
            this.labelSCViewItemMode.Name = "labelSCViewItemMode";
            this.labelSCViewItemMode.Size = new System.Drawing.Size(34, 13);
            this.labelSCViewItemMode.TabIndex = 54;
            this.labelSCViewItemMode.Text = "Mode";
            // 
            // comboBoxCloseAlarmAction
            // 
            this.comboBoxCloseAlarmAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCloseAlarmAction.DropDownWidth = 200;
            this.comboBoxCloseAlarmAction.FormattingEnabled = true;
            this.comboBoxCloseAlarmAction.Location = new System.Drawing.Point(153, 124);
            this.comboBoxCloseAlarmAction.Name = "comboBoxCloseAlarmAction";
            this.comboBoxCloseAlarmAction.Size = new System.Drawing.Size(246, 21);
            this.comboBoxCloseAlarmAction.TabIndex = 53;
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxMode.DropDownWidth = 200;
            this.comboBoxMode.FormattingEnabled = true;
            this.comboBoxMode.Location = new System.Drawing.Point(153, 97);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(246, 21);
            this.comboBoxMode.TabIndex = 52;
            // 
            // labelSCViewItemOrientation
            // 
            this.labelSCViewItemOrientation.AutoSize = true;
            this.labelSCViewItemOrientation.Location = new System.Drawing.Point(6, 73);
            this.labelSCViewItemOrientation.Name = "labelSCViewItemOrientation";
            this.labelSCViewItemOrientation.Size = new System.Drawing.Size(58, 13);
            this.labelSCViewItemOrientation.TabIndex = 51;
            this.labelSCViewItemOrientation.Text = "Orientation";
            // 
            // comboBoxOrientation
            // 
            this.comboBoxOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxOrientation.DropDownWidth = 200;
            this.comboBoxOrientation.FormattingEnabled = true;
            this.comboBoxOrientation.Location = new System.Drawing.Point(153, 70);
            this.comboBoxOrientation.Name = "comboBoxOrientation";
            this.comboBoxOrientation.Size = new System.Drawing.Size(246, 21);
            this.comboBoxOrientation.TabIndex = 48;
            // 
            // numericUpDownSplitter
            // 
            this.numericUpDownSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownSplitter.Location = new System.Drawing.Point(153, 44);
            this.numericUpDownSplitter.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownSplitter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSplitter.Name = "numericUpDownSplitter";
            this.numericUpDownSplitter.Size = new System.Drawing.Size(246, 20);
            this.numericUpDownSplitter.TabIndex = 50;
            this.numericUpDownSplitter.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // labelSCViewItemSplitter
            // 
            this.labelSCViewItemSplitter.AutoSize = true;
            this.labelSCViewItemSplitter.Location = new System.Drawing.Point(6, 46);
            this.labelSCViewItemSplitter.Name = "labelSCViewItemSplitter";
            this.labelSCViewItemSplitter.Size = new System.Drawing.Size(56, 13);
            this.labelSCViewItemSplitter.TabIndex = 49;
            this.labelSCViewItemSplitter.Text = "Splitter (%)";
            // 
            // numericUpDownViewItemIndex
            // 
            this.numericUpDownViewItemIndex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownViewItemIndex.Location = new System.Drawing.Point(153, 18);
            this.numericUpDownViewItemIndex.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDownViewItemIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownViewItemIndex.Name = "numericUpDownViewItemIndex";
            this.numericUpDownViewItemIndex.Size = new System.Drawing.Size(246, 20);
            this.numericUpDownViewItemIndex.TabIndex = 48;
            this.numericUpDownViewItemIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelSCViewItemIndex
            // 
            this.labelSCViewItemIndex.AutoSize = true;
            this.labelSCViewItemIndex.Location = new System.Drawing.Point(6, 20);
            this.labelSCViewItemIndex.Name = "labelSCViewItemIndex";
            this.labelSCViewItemIndex.Size = new System.Drawing.Size(36, 13);
            this.labelSCViewItemIndex.TabIndex = 0;
            this.labelSCViewItemIndex.Text = "Index:";
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(347, 226);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(70, 23);
            this.buttonOk.TabIndex = 46;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(266, 226);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxShowAlarmList
            // 
            this.checkBoxShowAlarmList.AutoSize = true;
            this.checkBoxShowAlarmList.Location = new System.Drawing.Point(10, 0);
            this.checkBoxShowAlarmList.Name = "checkBoxShowAlarmList";
            this.checkBoxShowAlarmList.Size = new System.Drawing.Size(101, 17);
            this.checkBoxShowAlarmList.TabIndex = 19;
            this.checkBoxShowAlarmList.Text = "Show Alarm List";
            this.checkBoxShowAlarmList.UseVisualStyleBackColor = true;
            // 
            // groupBoxAlarmList
            // 
            this.groupBoxAlarmList.Controls.Add(this.numericUpDownAlarmListHeight);
            this.groupBoxAlarmList.Controls.Add(this.labelAlarmListHeight);
            this.groupBoxAlarmList.Controls.Add(this.checkBoxShowAlarmList);
            this.groupBoxAlarmList.Location = new System.Drawing.Point(9, 151);
            this.groupBoxAlarmList.Name = "groupBoxAlarmList";
            this.groupBoxAlarmList.Size = new System.Drawing.Size(390, 50);
            this.groupBoxAlarmList.TabIndex = 56;
            this.groupBoxAlarmList.TabStop = false;
            this.groupBoxAlarmList.Text = "                               ";
            // 
            // numericUpDownAlarmListHeight
            // 
            this.numericUpDownAlarmListHeight.Location = new System.Drawing.Point(144, 20);
            this.numericUpDownAlarmListHeight.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.numericUpDownAlarmListHeight.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownAlarmListHeight.Name = "numericUpDownAlarmListHeight";
            this.numericUpDownAlarmListHeight.Size = new System.Drawing.Size(240, 20);
            this.numericUpDownAlarmListHeight.TabIndex = 21;
            this.numericUpDownAlarmListHeight.Value = new decimal(new int[] {
            55,
            0,
            0,
            0});
            // 
            // labelAlarmListHeight
            // 
            this.labelAlarmListHeight.AutoSize = true;
            this.labelAlarmListHeight.Location = new System.Drawing.Point(6, 22);
            this.labelAlarmListHeight.Name = "labelAlarmListHeight";
            this.labelAlarmListHeight.Size = new System.Drawing.Size(41, 13);
            this.labelAlarmListHeight.TabIndex = 20;
            this.labelAlarmListHeight.Text = "Height:";
            // 
            // NewSmartWallViewItemForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(429, 261);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxNewSmartWallAlarmMatrixViewItem);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSmartWallViewItemForm";
            this.ShowInTaskbar = false;
            this.Text = "SmartWall AlarmMatrix ViewItem Setup";
            this.groupBoxNewSmartWallAlarmMatrixViewItem.ResumeLayout(false);
            this.groupBoxNewSmartWallAlarmMatrixViewItem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSplitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownViewItemIndex)).EndInit();
            this.groupBoxAlarmList.ResumeLayout(false);
            this.groupBoxAlarmList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmListHeight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxNewSmartWallAlarmMatrixViewItem;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelSCViewItemCloseAction;
        private System.Windows.Forms.Label labelSCViewItemMode;
        private System.Windows.Forms.ComboBox comboBoxCloseAlarmAction;
        private System.Windows.Forms.ComboBox comboBoxMode;
        private System.Windows.Forms.Label labelSCViewItemOrientation;
        private System.Windows.Forms.ComboBox comboBoxOrientation;
        private System.Windows.Forms.NumericUpDown numericUpDownSplitter;
        private System.Windows.Forms.Label labelSCViewItemSplitter;
        private System.Windows.Forms.NumericUpDown numericUpDownViewItemIndex;
        private System.Windows.Forms.Label labelSCViewItemIndex;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxAlarmList;
        private System.Windows.Forms.NumericUpDown numericUpDownAlarmListHeight;
        private System.Windows.Forms.Label labelAlarmListHeight;
        private System.Windows.Forms.CheckBox checkBoxShowAlarmList;
    }
}
