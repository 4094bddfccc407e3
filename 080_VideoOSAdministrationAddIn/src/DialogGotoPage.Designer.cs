using Infragistics.Win;
using Infragistics.Win.Misc;

namespace VideoOS.Administration.AddIn
{
    partial class DialogGotoPage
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
            Appearance appearance1 = new Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogGotoPage));
            this.lblPageNumber = new Infragistics.Win.Misc.UltraLabel();
            this.txtPageNumber = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtPageNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPageNumber
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.lblPageNumber.Appearance = appearance1;
            resources.ApplyResources(this.lblPageNumber, "lblPageNumber");
            this.lblPageNumber.Name = "lblPageNumber";
            // 
            // txtPageNumber
            // 
            resources.ApplyResources(this.txtPageNumber, "txtPageNumber");
            this.txtPageNumber.Name = "txtPageNumber";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // DialogGotoPage
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPageNumber);
            this.Controls.Add(this.lblPageNumber);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogGotoPage";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogGotoPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtPageNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private UltraLabel lblPageNumber;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPageNumber;
        private UltraButton btnOK;
        private UltraButton btnCancel;
    }
}
