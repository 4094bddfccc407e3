namespace VideoOS.Mobile.TrayController.Common
{
    partial class SurveillanceServerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurveillanceServerForm));
            this.pbBorder = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbServerURI = new System.Windows.Forms.TextBox();
            this.panelValidating = new System.Windows.Forms.Panel();
            this.lblValidating = new System.Windows.Forms.Label();
            this.pbProgressBar = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbBorder)).BeginInit();
            this.panelValidating.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // pbBorder
            // 
            resources.ApplyResources(this.pbBorder, "pbBorder");
            this.pbBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbBorder.Name = "pbBorder";
            this.pbBorder.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbServerURI
            // 
            resources.ApplyResources(this.tbServerURI, "tbServerURI");
            this.tbServerURI.Name = "tbServerURI";
            this.tbServerURI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCommon_KeyPress);
            // 
            // panelValidating
            // 
            this.panelValidating.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelValidating.Controls.Add(this.lblValidating);
            this.panelValidating.Controls.Add(this.pbProgressBar);
            resources.ApplyResources(this.panelValidating, "panelValidating");
            this.panelValidating.Name = "panelValidating";
            // 
            // lblValidating
            // 
            resources.ApplyResources(this.lblValidating, "lblValidating");
            this.lblValidating.Name = "lblValidating";
            // 
            // pbProgressBar
            // 
            resources.ApplyResources(this.pbProgressBar, "pbProgressBar");
            this.pbProgressBar.Name = "pbProgressBar";
            this.pbProgressBar.TabStop = false;
            // 
            // SurveillanceServerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelValidating);
            this.Controls.Add(this.tbServerURI);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pbBorder);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SurveillanceServerForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbBorder)).EndInit();
            this.panelValidating.ResumeLayout(false);
            this.panelValidating.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgressBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbBorder;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbServerURI;
        private System.Windows.Forms.Panel panelValidating;
        private System.Windows.Forms.PictureBox pbProgressBar;
        private System.Windows.Forms.Label lblValidating;
    }
}
