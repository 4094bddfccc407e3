namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    partial class UserControlPasswordBoxWithShow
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPasswordBoxWithShow));
            this.panelPassword = new System.Windows.Forms.Panel();
            this.imgViewPassword = new System.Windows.Forms.PictureBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.showPasswordToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgViewPassword)).BeginInit();
            this.SuspendLayout();
            // 
            // panelPassword
            // 
            this.panelPassword.BackColor = System.Drawing.SystemColors.Window;
            this.panelPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPassword.Controls.Add(this.imgViewPassword);
            this.panelPassword.Controls.Add(this.txtPassword);
            resources.ApplyResources(this.panelPassword, "panelPassword");
            this.panelPassword.Name = "panelPassword";
            // 
            // imgViewPassword
            // 
            resources.ApplyResources(this.imgViewPassword, "imgViewPassword");
            this.imgViewPassword.Name = "imgViewPassword";
            this.imgViewPassword.TabStop = false;
            this.showPasswordToolTip.SetToolTip(this.imgViewPassword, resources.GetString("imgViewPassword.ToolTip"));
            this.imgViewPassword.Click += new System.EventHandler(this.imgViewPassword_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // showPasswordToolTip
            // 
            this.showPasswordToolTip.BackColor = System.Drawing.SystemColors.Control;
            // 
            // UserControlPasswordBoxWithShow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPassword);
            this.Name = "UserControlPasswordBoxWithShow";
            this.Load += new System.EventHandler(this.UserControlPasswordBoxWithShow_Load);
            this.panelPassword.ResumeLayout(false);
            this.panelPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgViewPassword)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelPassword;
        private System.Windows.Forms.PictureBox imgViewPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.ToolTip showPasswordToolTip;
    }
}
