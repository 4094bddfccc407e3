using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.AddIn
{
    partial class DialogLogExport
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogLogExport));
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.grpInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblFilter = new Infragistics.Win.Misc.UltraLabel();
            this.txtFilter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblFilename = new Infragistics.Win.Misc.UltraLabel();
            this.txtFilename = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnBrowse = new Infragistics.Win.Misc.UltraButton();
            this.grpRange = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblEndDateTime = new Infragistics.Win.Misc.UltraLabel();
            this.dtEnd = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblStartDateTime = new Infragistics.Win.Misc.UltraLabel();
            this.dtStart = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.grpInfo)).BeginInit();
            this.grpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilename)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpRange)).BeginInit();
            this.grpRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStart)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.OnOK);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            // 
            // grpInfo
            // 
            this.grpInfo.Controls.Add(this.lblFilter);
            this.grpInfo.Controls.Add(this.txtFilter);
            this.grpInfo.Controls.Add(this.lblFilename);
            this.grpInfo.Controls.Add(this.txtFilename);
            this.grpInfo.Controls.Add(this.btnBrowse);
            resources.ApplyResources(this.grpInfo, "grpInfo");
            this.grpInfo.Name = "grpInfo";
            // 
            // lblFilter
            // 
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.Name = "lblFilter";
            // 
            // txtFilter
            // 
            resources.ApplyResources(this.txtFilter, "txtFilter");
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.ReadOnly = true;
            this.txtFilter.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // lblFilename
            // 
            resources.ApplyResources(this.lblFilename, "lblFilename");
            this.lblFilename.Name = "lblFilename";
            // 
            // txtFilename
            // 
            resources.ApplyResources(this.txtFilename, "txtFilename");
            this.txtFilename.Name = "txtFilename";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.OnBrowse);
            // 
            // grpRange
            // 
            this.grpRange.Controls.Add(this.lblEndDateTime);
            this.grpRange.Controls.Add(this.dtEnd);
            this.grpRange.Controls.Add(this.lblStartDateTime);
            this.grpRange.Controls.Add(this.dtStart);
            resources.ApplyResources(this.grpRange, "grpRange");
            this.grpRange.Name = "grpRange";
            // 
            // lblEndDateTime
            // 
            resources.ApplyResources(this.lblEndDateTime, "lblEndDateTime");
            this.lblEndDateTime.Name = "lblEndDateTime";
            // 
            // dtEnd
            // 
            this.dtEnd.DateTime = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            resources.ApplyResources(this.dtEnd, "dtEnd");
            this.dtEnd.MaskInput = "{date} {longtime}";
            this.dtEnd.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dtEnd.Name = "dtEnd";
            this.dtEnd.Value = null;
            // 
            // lblStartDateTime
            // 
            resources.ApplyResources(this.lblStartDateTime, "lblStartDateTime");
            this.lblStartDateTime.Name = "lblStartDateTime";
            // 
            // dtStart
            // 
            this.dtStart.DateTime = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            resources.ApplyResources(this.dtStart, "dtStart");
            this.dtStart.MaskInput = "{date} {longtime}";
            this.dtStart.MinDate = new System.DateTime(2006, 1, 1, 0, 0, 0, 0);
            this.dtStart.Name = "dtStart";
            this.dtStart.Value = null;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "txt";
            this.saveFileDialog.RestoreDirectory = true;
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // DialogLogExport
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.grpRange);
            this.Controls.Add(this.grpInfo);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogLogExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogLogExport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grpInfo)).EndInit();
            this.grpInfo.ResumeLayout(false);
            this.grpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFilename)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpRange)).EndInit();
            this.grpRange.ResumeLayout(false);
            this.grpRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton btnBrowse;
        private Infragistics.Win.Misc.UltraButton btnHelp;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private UltraGroupBox grpInfo;
        private UltraLabel lblFilter;
        private UltraTextEditor txtFilter;
        private UltraLabel lblFilename;
        private UltraTextEditor txtFilename;
        private UltraGroupBox grpRange;
        private UltraLabel lblEndDateTime;
        private UltraLabel lblStartDateTime;
        private UltraDateTimeEditor dtEnd;
        private UltraDateTimeEditor dtStart;
    }
}
