namespace VideoOS.UI.Common.Forms
{
    partial class SimpleLoginControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Public cotr
        /// </summary>
        public SimpleLoginControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The server type selected by the user
        /// </summary>
        public VideoOS.Common.ServerType SelectedServerType
        {
            get { return (cbServerType.SelectedItem != null) ? (VideoOS.Common.ServerType)cbServerType.SelectedItem : null; }
        }


        /// <summary>
        /// The actual control
        /// </summary>
        public System.Windows.Forms.Control Control { get { return this; } }

        
        public VideoOS.Common.AuthenticationInfo SelectedAuthenticationInfo
        {
            get { return (cbAuthentication.SelectedItem != null) ? (VideoOS.Common.AuthenticationInfo)cbAuthentication.SelectedItem : null; }
        }

        /// <summary>
        /// The server name
        /// </summary>
        public string ServerAddress { get { return cbServerName.Text; } }

        /// <summary>
        /// The user name
        /// </summary>
        public string UserName { get { return cbUserName.Text; } }

        /// <summary>
        /// The password
        /// </summary>
        public string Password { get { return txtPassword.Text; } }

        public void SetUserNamePassword(string username, string password)
        {
            cbUserName.Text = username;
            txtPassword.Text = password;
        }

        /// <summary>
        /// Peristence flag
        /// </summary>
        public bool PersistPassword { get { return chkRememberPassword.Checked; } }

        /// <summary>
        /// always False in this case
        /// </summary>
        public bool AutoLogin { get { return false; } }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleLoginControl));
            this.chkRememberPassword = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
            this.lblServerType = new System.Windows.Forms.Label();
            this.cbUserName = new System.Windows.Forms.ComboBox();
            this.cbAuthentication = new System.Windows.Forms.ComboBox();
            this.cbServerName = new System.Windows.Forms.ComboBox();
            this.cbServerType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // chkRememberPassword
            // 
            resources.ApplyResources(this.chkRememberPassword, "chkRememberPassword");
            this.chkRememberPassword.Name = "chkRememberPassword";
            this.chkRememberPassword.UseVisualStyleBackColor = true;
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
            // lblServerType
            // 
            resources.ApplyResources(this.lblServerType, "lblServerType");
            this.lblServerType.Name = "lblServerType";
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
            resources.ApplyResources(this.cbServerName, "cbServerName");
            this.cbServerName.Name = "cbServerName";
            this.cbServerName.Sorted = true;
            // 
            // cbServerType
            // 
            this.cbServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbServerType, "cbServerType");
            this.cbServerType.FormattingEnabled = true;
            this.cbServerType.Name = "cbServerType";
            this.cbServerType.SelectedIndexChanged += new System.EventHandler(this.OnServerTypeChanged);
            // 
            // SimpleLoginControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkRememberPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lblAuthentication);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.lblServerType);
            this.Controls.Add(this.cbUserName);
            this.Controls.Add(this.cbAuthentication);
            this.Controls.Add(this.cbServerName);
            this.Controls.Add(this.cbServerType);
            this.Name = "SimpleLoginControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkRememberPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.Label lblServerType;
        private System.Windows.Forms.ComboBox cbUserName;
        private System.Windows.Forms.ComboBox cbAuthentication;
        private System.Windows.Forms.ComboBox cbServerName;
        private System.Windows.Forms.ComboBox cbServerType;
    }
}
