namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    internal partial class LoginControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginControl));
            this.chkRememberPassword = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
            this.cbUserName = new System.Windows.Forms.ComboBox();
            this.cbAuthentication = new System.Windows.Forms.ComboBox();
            this.cbServerName = new System.Windows.Forms.ComboBox();
            this.chkAutoLogin = new System.Windows.Forms.CheckBox();
            this.chkSecureOnly = new System.Windows.Forms.CheckBox();
            this.toolTipSecureOnly = new System.Windows.Forms.ToolTip(this.components);
            this.linkLabelChangePassword = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // chkRememberPassword
            // 
            resources.ApplyResources(this.chkRememberPassword, "chkRememberPassword");
            this.chkRememberPassword.Name = "chkRememberPassword";
            this.chkRememberPassword.UseVisualStyleBackColor = true;
            this.chkRememberPassword.CheckedChanged += new System.EventHandler(this.OnRememberPasswordCheckedChanged);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblAuthentication
            // 
            resources.ApplyResources(this.lblAuthentication, "lblAuthentication");
            this.lblAuthentication.Name = "lblAuthentication";
            // 
            // lblServerName
            // 
            resources.ApplyResources(this.lblServerName, "lblServerName");
            this.lblServerName.Name = "lblServerName";
            // 
            // cbUserName
            // 
            this.cbUserName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbUserName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.cbUserName, "cbUserName");
            this.cbUserName.Name = "cbUserName";
            this.cbUserName.Sorted = true;
            this.cbUserName.SelectedIndexChanged += new System.EventHandler(this.OnUserNameSelectedIndexChanged);
            this.cbUserName.TextUpdate += new System.EventHandler(this.OnUserNameTextUpdate);
            this.cbUserName.Leave += new System.EventHandler(this.OnUserNameLeave);
            // 
            // cbAuthentication
            // 
            this.cbAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAuthentication, "cbAuthentication");
            this.cbAuthentication.FormattingEnabled = true;
            this.cbAuthentication.Name = "cbAuthentication";
            this.cbAuthentication.SelectedIndexChanged += new System.EventHandler(this.OnAuthenticationChanged);
            // 
            // cbServerName
            // 
            this.cbServerName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbServerName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbServerName.DropDownWidth = 310;
            resources.ApplyResources(this.cbServerName, "cbServerName");
            this.cbServerName.Name = "cbServerName";
            this.cbServerName.Sorted = true;
            this.cbServerName.TextUpdate += new System.EventHandler(this.cbServerName_TextUpdate);
            this.cbServerName.SelectedIndexChanged += new System.EventHandler(this.cbServerName_SelectedIndexChanged);
            // 
            // chkAutoLogin
            // 
            resources.ApplyResources(this.chkAutoLogin, "chkAutoLogin");
            this.chkAutoLogin.Name = "chkAutoLogin";
            this.chkAutoLogin.UseVisualStyleBackColor = true;
            // 
            // chkSecureOnly
            // 
            this.chkSecureOnly.Checked = true;
            this.chkSecureOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkSecureOnly, "chkSecureOnly");
            this.chkSecureOnly.Name = "chkSecureOnly";
            this.toolTipSecureOnly.SetToolTip(this.chkSecureOnly, resources.GetString("chkSecureOnly.ToolTip"));
            this.chkSecureOnly.UseVisualStyleBackColor = true;
            // 
            // linkLabelChangePassword
            // 
            resources.ApplyResources(this.linkLabelChangePassword, "linkLabelChangePassword");
            this.linkLabelChangePassword.Name = "linkLabelChangePassword";
            this.linkLabelChangePassword.TabStop = true;
            this.linkLabelChangePassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkLabelChangePasswordClicked);
            // 
            // LoginControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelChangePassword);
            this.Controls.Add(this.chkSecureOnly);
            this.Controls.Add(this.chkAutoLogin);
            this.Controls.Add(this.chkRememberPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lblAuthentication);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.cbUserName);
            this.Controls.Add(this.cbAuthentication);
            this.Controls.Add(this.cbServerName);
            this.Name = "LoginControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkRememberPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.ComboBox cbUserName;
        private System.Windows.Forms.ComboBox cbAuthentication;
        private System.Windows.Forms.ComboBox cbServerName;
        private System.Windows.Forms.CheckBox chkAutoLogin;
        private System.Windows.Forms.CheckBox chkSecureOnly;
        private System.Windows.Forms.ToolTip toolTipSecureOnly;
        private System.Windows.Forms.LinkLabel linkLabelChangePassword;
    }
}
