namespace VideoOS.Administration.AddIn.ConfigReports
{
    partial class FrontPageForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrontPageForm));
            this.pnlSections = new System.Windows.Forms.Panel();
            this.tbSection4Text = new System.Windows.Forms.TextBox();
            this.tbSection4Title = new System.Windows.Forms.TextBox();
            this.tbSection3Text = new System.Windows.Forms.TextBox();
            this.tbSection3Title = new System.Windows.Forms.TextBox();
            this.tbSection2Text = new System.Windows.Forms.TextBox();
            this.tbSection2Title = new System.Windows.Forms.TextBox();
            this.tbSection1Text = new System.Windows.Forms.TextBox();
            this.tbSection1Title = new System.Windows.Forms.TextBox();
            this.lblSignName2 = new System.Windows.Forms.Label();
            this.lblSignName1 = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.btnSelectImage = new System.Windows.Forms.Button();
            this.picBoxLogo = new System.Windows.Forms.PictureBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSignLine1 = new System.Windows.Forms.Label();
            this.lblSignLine2 = new System.Windows.Forms.Label();
            this.btnResetImage = new System.Windows.Forms.Button();
            this.pnlSections.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSections
            // 
            resources.ApplyResources(this.pnlSections, "pnlSections");
            this.pnlSections.Controls.Add(this.tbSection4Text);
            this.pnlSections.Controls.Add(this.tbSection4Title);
            this.pnlSections.Controls.Add(this.tbSection3Text);
            this.pnlSections.Controls.Add(this.tbSection3Title);
            this.pnlSections.Controls.Add(this.tbSection2Text);
            this.pnlSections.Controls.Add(this.tbSection2Title);
            this.pnlSections.Controls.Add(this.tbSection1Text);
            this.pnlSections.Controls.Add(this.tbSection1Title);
            this.pnlSections.Name = "pnlSections";
            // 
            // tbSection4Text
            // 
            this.tbSection4Text.AcceptsReturn = true;
            resources.ApplyResources(this.tbSection4Text, "tbSection4Text");
            this.tbSection4Text.Name = "tbSection4Text";
            this.tbSection4Text.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection4Title
            // 
            resources.ApplyResources(this.tbSection4Title, "tbSection4Title");
            this.tbSection4Title.Name = "tbSection4Title";
            this.tbSection4Title.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection3Text
            // 
            this.tbSection3Text.AcceptsReturn = true;
            resources.ApplyResources(this.tbSection3Text, "tbSection3Text");
            this.tbSection3Text.Name = "tbSection3Text";
            this.tbSection3Text.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection3Title
            // 
            resources.ApplyResources(this.tbSection3Title, "tbSection3Title");
            this.tbSection3Title.Name = "tbSection3Title";
            this.tbSection3Title.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection2Text
            // 
            this.tbSection2Text.AcceptsReturn = true;
            resources.ApplyResources(this.tbSection2Text, "tbSection2Text");
            this.tbSection2Text.Name = "tbSection2Text";
            this.tbSection2Text.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection2Title
            // 
            resources.ApplyResources(this.tbSection2Title, "tbSection2Title");
            this.tbSection2Title.Name = "tbSection2Title";
            this.tbSection2Title.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection1Text
            // 
            this.tbSection1Text.AcceptsReturn = true;
            resources.ApplyResources(this.tbSection1Text, "tbSection1Text");
            this.tbSection1Text.Name = "tbSection1Text";
            this.tbSection1Text.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbSection1Title
            // 
            resources.ApplyResources(this.tbSection1Title, "tbSection1Title");
            this.tbSection1Title.Name = "tbSection1Title";
            this.tbSection1Title.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // lblSignName2
            // 
            resources.ApplyResources(this.lblSignName2, "lblSignName2");
            this.lblSignName2.Name = "lblSignName2";
            // 
            // lblSignName1
            // 
            resources.ApplyResources(this.lblSignName1, "lblSignName1");
            this.lblSignName1.Name = "lblSignName1";
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.Name = "lblDate";
            // 
            // btnSelectImage
            // 
            resources.ApplyResources(this.btnSelectImage, "btnSelectImage");
            this.btnSelectImage.Name = "btnSelectImage";
            this.btnSelectImage.UseVisualStyleBackColor = true;
            this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
            // 
            // picBoxLogo
            // 
            resources.ApplyResources(this.picBoxLogo, "picBoxLogo");
            this.picBoxLogo.BackColor = System.Drawing.Color.White;
            this.picBoxLogo.Name = "picBoxLogo";
            this.picBoxLogo.TabStop = false;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblSignLine1
            // 
            resources.ApplyResources(this.lblSignLine1, "lblSignLine1");
            this.lblSignLine1.Name = "lblSignLine1";
            // 
            // lblSignLine2
            // 
            resources.ApplyResources(this.lblSignLine2, "lblSignLine2");
            this.lblSignLine2.Name = "lblSignLine2";
            // 
            // btnResetImage
            // 
            resources.ApplyResources(this.btnResetImage, "btnResetImage");
            this.btnResetImage.Name = "btnResetImage";
            this.btnResetImage.UseVisualStyleBackColor = true;
            this.btnResetImage.Click += new System.EventHandler(this.btnResetImage_Click);
            // 
            // FrontPageForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnResetImage);
            this.Controls.Add(this.lblSignLine2);
            this.Controls.Add(this.lblSignLine1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.picBoxLogo);
            this.Controls.Add(this.btnSelectImage);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblSignName1);
            this.Controls.Add(this.lblSignName2);
            this.Controls.Add(this.pnlSections);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrontPageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlSections.ResumeLayout(false);
            this.pnlSections.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel pnlSections;
        private System.Windows.Forms.TextBox tbSection4Text;
        private System.Windows.Forms.TextBox tbSection4Title;
        private System.Windows.Forms.TextBox tbSection3Text;
        private System.Windows.Forms.TextBox tbSection3Title;
        private System.Windows.Forms.TextBox tbSection2Text;
        private System.Windows.Forms.TextBox tbSection2Title;
        private System.Windows.Forms.TextBox tbSection1Text;
        private System.Windows.Forms.TextBox tbSection1Title;
        private System.Windows.Forms.Label lblSignName2;
        private System.Windows.Forms.Label lblSignName1;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Button btnSelectImage;
        private System.Windows.Forms.PictureBox picBoxLogo;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSignLine1;
        private System.Windows.Forms.Label lblSignLine2;
        private System.Windows.Forms.Button btnResetImage;
    }
}
