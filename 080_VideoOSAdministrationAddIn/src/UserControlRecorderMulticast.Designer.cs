namespace VideoOS.Administration.AddIn
{
    partial class UserControlRecorderMulticast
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRecorderMulticast));
            this.chkEnableMulticast = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.groupDatagramOptions = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.textMTU = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.textTTL = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.groupAddressRange = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.textRecorderAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.textClientIPAddressEnd = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.textClientIPAddressStart = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.textClientPortRangeStart = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.textClientPortRangeEnd = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.numExitClientPortEnd = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableMulticast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupDatagramOptions)).BeginInit();
            this.groupDatagramOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textMTU)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTTL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupAddressRange)).BeginInit();
            this.groupAddressRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textRecorderAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientIPAddressEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientIPAddressStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientPortRangeStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientPortRangeEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExitClientPortEnd)).BeginInit();
            this.SuspendLayout();
            // 
            // chkEnableMulticast
            // 
            resources.ApplyResources(this.chkEnableMulticast, "chkEnableMulticast");
            this.chkEnableMulticast.Name = "chkEnableMulticast";
            this.chkEnableMulticast.CheckedChanged += new System.EventHandler(this.chkEnableMulticast_CheckedChanged);
            this.chkEnableMulticast.CheckedValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // groupDatagramOptions
            // 
            resources.ApplyResources(this.groupDatagramOptions, "groupDatagramOptions");
            this.groupDatagramOptions.Controls.Add(this.ultraLabel6);
            this.groupDatagramOptions.Controls.Add(this.ultraLabel7);
            this.groupDatagramOptions.Controls.Add(this.textMTU);
            this.groupDatagramOptions.Controls.Add(this.textTTL);
            this.groupDatagramOptions.Name = "groupDatagramOptions";
            // 
            // ultraLabel6
            // 
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // ultraLabel7
            // 
            resources.ApplyResources(this.ultraLabel7, "ultraLabel7");
            this.ultraLabel7.Name = "ultraLabel7";
            // 
            // textMTU
            // 
            resources.ApplyResources(this.textMTU, "textMTU");
            this.textMTU.Name = "textMTU";
            this.textMTU.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // textTTL
            // 
            resources.ApplyResources(this.textTTL, "textTTL");
            this.textTTL.Name = "textTTL";
            this.textTTL.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // groupAddressRange
            // 
            resources.ApplyResources(this.groupAddressRange, "groupAddressRange");
            this.groupAddressRange.Controls.Add(this.ultraLabel13);
            this.groupAddressRange.Controls.Add(this.textRecorderAddress);
            this.groupAddressRange.Controls.Add(this.textClientIPAddressEnd);
            this.groupAddressRange.Controls.Add(this.textClientIPAddressStart);
            this.groupAddressRange.Controls.Add(this.ultraLabel10);
            this.groupAddressRange.Controls.Add(this.ultraLabel5);
            this.groupAddressRange.Controls.Add(this.ultraLabel12);
            this.groupAddressRange.Controls.Add(this.ultraLabel9);
            this.groupAddressRange.Controls.Add(this.ultraLabel8);
            this.groupAddressRange.Controls.Add(this.ultraLabel11);
            this.groupAddressRange.Controls.Add(this.ultraLabel1);
            this.groupAddressRange.Controls.Add(this.ultraLabel2);
            this.groupAddressRange.Controls.Add(this.ultraLabel3);
            this.groupAddressRange.Controls.Add(this.textClientPortRangeStart);
            this.groupAddressRange.Controls.Add(this.textClientPortRangeEnd);
            this.groupAddressRange.Controls.Add(this.ultraLabel4);
            this.groupAddressRange.Name = "groupAddressRange";
            // 
            // ultraLabel13
            // 
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            this.ultraLabel13.Name = "ultraLabel13";
            // 
            // textRecorderAddress
            // 
            resources.ApplyResources(this.textRecorderAddress, "textRecorderAddress");
            this.textRecorderAddress.Name = "textRecorderAddress";
            this.textRecorderAddress.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // textClientIPAddressEnd
            // 
            resources.ApplyResources(this.textClientIPAddressEnd, "textClientIPAddressEnd");
            this.textClientIPAddressEnd.Name = "textClientIPAddressEnd";
            this.textClientIPAddressEnd.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // textClientIPAddressStart
            // 
            resources.ApplyResources(this.textClientIPAddressStart, "textClientIPAddressStart");
            this.textClientIPAddressStart.Name = "textClientIPAddressStart";
            this.textClientIPAddressStart.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // ultraLabel10
            // 
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            this.ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraLabel12
            // 
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            this.ultraLabel12.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.ultraLabel12.Name = "ultraLabel12";
            // 
            // ultraLabel9
            // 
            resources.ApplyResources(this.ultraLabel9, "ultraLabel9");
            this.ultraLabel9.Name = "ultraLabel9";
            // 
            // ultraLabel8
            // 
            resources.ApplyResources(this.ultraLabel8, "ultraLabel8");
            this.ultraLabel8.Name = "ultraLabel8";
            // 
            // ultraLabel11
            // 
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // textClientPortRangeStart
            // 
            resources.ApplyResources(this.textClientPortRangeStart, "textClientPortRangeStart");
            this.textClientPortRangeStart.Name = "textClientPortRangeStart";
            this.textClientPortRangeStart.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // textClientPortRangeEnd
            // 
            resources.ApplyResources(this.textClientPortRangeEnd, "textClientPortRangeEnd");
            this.textClientPortRangeEnd.Name = "textClientPortRangeEnd";
            this.textClientPortRangeEnd.ValueChanged += new System.EventHandler(this.Control_valueChanged);
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // numExitClientPortEnd
            // 
            resources.ApplyResources(this.numExitClientPortEnd, "numExitClientPortEnd");
            this.numExitClientPortEnd.MaxValue = 65535;
            this.numExitClientPortEnd.MinValue = 1;
            this.numExitClientPortEnd.Name = "numExitClientPortEnd";
            this.numExitClientPortEnd.PromptChar = ' ';
            // 
            // UserControlRecorderMulticast
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkEnableMulticast);
            this.Controls.Add(this.groupDatagramOptions);
            this.Controls.Add(this.groupAddressRange);
            this.Name = "UserControlRecorderMulticast";
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableMulticast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupDatagramOptions)).EndInit();
            this.groupDatagramOptions.ResumeLayout(false);
            this.groupDatagramOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textMTU)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textTTL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupAddressRange)).EndInit();
            this.groupAddressRange.ResumeLayout(false);
            this.groupAddressRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textRecorderAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientIPAddressEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientIPAddressStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientPortRangeStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textClientPortRangeEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExitClientPortEnd)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numExitClientPortEnd;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textTTL;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textClientPortRangeEnd;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textClientPortRangeStart;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textMTU;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.Misc.UltraGroupBox groupAddressRange;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.Misc.UltraGroupBox groupDatagramOptions;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textClientIPAddressEnd;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textClientIPAddressStart;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textRecorderAddress;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnableMulticast;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
    }
}
