namespace VideoOS.Administration.AddIn
{
    partial class UserControlRemoteRetrieval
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRemoteRetrieval));
            this.lblIPAddress = new Infragistics.Win.Misc.UltraLabel();
            this.grpRemoteRetrieval = new System.Windows.Forms.GroupBox();
            this.numParallelLimit = new System.Windows.Forms.NumericUpDown();
            this.lblParallelLimit = new System.Windows.Forms.Label();
            this.numMaxTransferBitrate = new System.Windows.Forms.NumericUpDown();
            this.chkRetrievalTimeSpanEnabled = new System.Windows.Forms.CheckBox();
            this.chkMaxTransferBitrateEnabled = new System.Windows.Forms.CheckBox();
            this.lblFromTo = new System.Windows.Forms.Label();
            this.lblMaxTransferBitrateUnit = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.grpRemoteRetrieval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numParallelLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxTransferBitrate)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIPAddress
            // 
            resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
            this.lblIPAddress.Name = "lblIPAddress";
            // 
            // grpRemoteRetrieval
            // 
            this.grpRemoteRetrieval.Controls.Add(this.numParallelLimit);
            this.grpRemoteRetrieval.Controls.Add(this.lblParallelLimit);
            this.grpRemoteRetrieval.Controls.Add(this.numMaxTransferBitrate);
            this.grpRemoteRetrieval.Controls.Add(this.chkRetrievalTimeSpanEnabled);
            this.grpRemoteRetrieval.Controls.Add(this.chkMaxTransferBitrateEnabled);
            this.grpRemoteRetrieval.Controls.Add(this.lblFromTo);
            this.grpRemoteRetrieval.Controls.Add(this.lblMaxTransferBitrateUnit);
            this.grpRemoteRetrieval.Controls.Add(this.dtpEnd);
            this.grpRemoteRetrieval.Controls.Add(this.dtpStart);
            resources.ApplyResources(this.grpRemoteRetrieval, "grpRemoteRetrieval");
            this.grpRemoteRetrieval.Name = "grpRemoteRetrieval";
            this.grpRemoteRetrieval.TabStop = false;
            // 
            // numParallelLimit
            // 
            this.numParallelLimit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numParallelLimit, "numParallelLimit");
            this.numParallelLimit.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numParallelLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numParallelLimit.Name = "numParallelLimit";
            this.numParallelLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numParallelLimit.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // lblParallelLimit
            // 
            resources.ApplyResources(this.lblParallelLimit, "lblParallelLimit");
            this.lblParallelLimit.Name = "lblParallelLimit";
            // 
            // numMaxTransferBitrate
            // 
            this.numMaxTransferBitrate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.numMaxTransferBitrate, "numMaxTransferBitrate");
            this.numMaxTransferBitrate.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numMaxTransferBitrate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaxTransferBitrate.Name = "numMaxTransferBitrate";
            this.numMaxTransferBitrate.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaxTransferBitrate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // chkRetrievalTimeSpanEnabled
            // 
            resources.ApplyResources(this.chkRetrievalTimeSpanEnabled, "chkRetrievalTimeSpanEnabled");
            this.chkRetrievalTimeSpanEnabled.Name = "chkRetrievalTimeSpanEnabled";
            this.chkRetrievalTimeSpanEnabled.UseVisualStyleBackColor = true;
            this.chkRetrievalTimeSpanEnabled.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // chkMaxTransferBitrateEnabled
            // 
            resources.ApplyResources(this.chkMaxTransferBitrateEnabled, "chkMaxTransferBitrateEnabled");
            this.chkMaxTransferBitrateEnabled.Name = "chkMaxTransferBitrateEnabled";
            this.chkMaxTransferBitrateEnabled.UseVisualStyleBackColor = true;
            this.chkMaxTransferBitrateEnabled.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // lblFromTo
            // 
            resources.ApplyResources(this.lblFromTo, "lblFromTo");
            this.lblFromTo.Name = "lblFromTo";
            // 
            // lblMaxTransferBitrateUnit
            // 
            resources.ApplyResources(this.lblMaxTransferBitrateUnit, "lblMaxTransferBitrateUnit");
            this.lblMaxTransferBitrateUnit.Name = "lblMaxTransferBitrateUnit";
            // 
            // dtpEnd
            // 
            resources.ApplyResources(this.dtpEnd, "dtpEnd");
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.ShowUpDown = true;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // dtpStart
            // 
            resources.ApplyResources(this.dtpStart, "dtpStart");
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // UserControlRemoteRetrieval
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpRemoteRetrieval);
            this.Name = "UserControlRemoteRetrieval";
            this.grpRemoteRetrieval.ResumeLayout(false);
            this.grpRemoteRetrieval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numParallelLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxTransferBitrate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblIPAddress;
        private System.Windows.Forms.GroupBox grpRemoteRetrieval;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.CheckBox chkRetrievalTimeSpanEnabled;
        private System.Windows.Forms.CheckBox chkMaxTransferBitrateEnabled;
        private System.Windows.Forms.Label lblFromTo;
        private System.Windows.Forms.Label lblMaxTransferBitrateUnit;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.NumericUpDown numMaxTransferBitrate;
        private System.Windows.Forms.NumericUpDown numParallelLimit;
        private System.Windows.Forms.Label lblParallelLimit;
    }
}
