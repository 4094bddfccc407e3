namespace VideoOS.UI.Common.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    /// <summary>
    /// Control for setting password for a protected project
    /// </summary>
    public class OpenProjectProjPwdControl : UserControl, IOpenProjectControl
    {
        /// <summary>
        /// Guid for password entry
        /// </summary>
        public static readonly Guid ProjectPasswordGuid = new Guid("A8763E2A-5550-4F10-BF83-CA44EFA8C173");

        private System.ComponentModel.IContainer components;
        private Label _projectNameText;
        private Label _projectNameLabel;
        private Label _projectPasswordLabel;
        private MaskedTextBox _projectPasswordTextBox;
        private Label _wrongPasswordLabel;
        private PictureBox _warningPicture;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProjectProjPwdControl"/> class.
        /// </summary>
        public OpenProjectProjPwdControl()
        {
            InitializeComponent();
        }

        void _projectPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            HideWrongPasswordMessage();
        }

        /// <summary>
        /// Shows wrong password message below password text box
        /// </summary>
        public void ShowWrongPasswordMessage()
        {
            _wrongPasswordLabel.Visible = true;
            _warningPicture.Visible = true;
        }

        private void HideWrongPasswordMessage()
        {
            _wrongPasswordLabel.Visible = false;
            _warningPicture.Visible = false;
        }

        #region IOpenProjectControl Members

        /// <summary>
        /// Sets the project name in the control
        /// </summary>
        /// <value>The project name.</value>
        public string ProjectName
        {
            set
            {
                _projectNameText.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the passwords.
        /// </summary>
        /// <value>The passwords.</value>
        public Dictionary<Guid, PasswordSourceInfo> Passwords
        {
            get
            {
                Dictionary<Guid, PasswordSourceInfo> dictionary = new Dictionary<Guid, PasswordSourceInfo>();
                PasswordSourceInfo passwordSourceInfo = new PasswordSourceInfo(ProjectPasswordGuid, "", _projectPasswordTextBox.Text);
                dictionary.Add(ProjectPasswordGuid, passwordSourceInfo);
                return dictionary;
            }
            set
            {
            }
        }

        /// <summary>
        /// Enables the controls for user input.
        /// </summary>
        public void EnableControls()
        {
            _projectPasswordTextBox.Enabled = true;
            _projectPasswordTextBox.Focus();
        }

        /// <summary>
        /// Disables the controls from receiving input.
        /// </summary>
        public void DisableControls()
        {
            _projectPasswordTextBox.Enabled = false;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenProjectProjPwdControl));
            this._projectNameText = new System.Windows.Forms.Label();
            this._projectNameLabel = new System.Windows.Forms.Label();
            this._projectPasswordLabel = new System.Windows.Forms.Label();
            this._projectPasswordTextBox = new System.Windows.Forms.MaskedTextBox();
            this._wrongPasswordLabel = new System.Windows.Forms.Label();
            this._warningPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._warningPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // _projectNameText
            // 
            resources.ApplyResources(this._projectNameText, "_projectNameText");
            this._projectNameText.Name = "_projectNameText";
            // 
            // _projectNameLabel
            // 
            resources.ApplyResources(this._projectNameLabel, "_projectNameLabel");
            this._projectNameLabel.Name = "_projectNameLabel";
            // 
            // _projectPasswordLabel
            // 
            resources.ApplyResources(this._projectPasswordLabel, "_projectPasswordLabel");
            this._projectPasswordLabel.Name = "_projectPasswordLabel";
            // 
            // _projectPasswordTextBox
            // 
            resources.ApplyResources(this._projectPasswordTextBox, "_projectPasswordTextBox");
            this._projectPasswordTextBox.Name = "_projectPasswordTextBox";
            this._projectPasswordTextBox.PasswordChar = '*';
            this._projectPasswordTextBox.TextChanged += new System.EventHandler(this._projectPasswordTextBox_TextChanged);
            // 
            // _wrongPasswordLabel
            // 
            resources.ApplyResources(this._wrongPasswordLabel, "_wrongPasswordLabel");
            this._wrongPasswordLabel.Name = "_wrongPasswordLabel";
            // 
            // _warningPicture
            // 
            this._warningPicture.Image = global::VideoOS.UI.Common.Forms.Properties.Resources.Alert_or_Warning_1_16_n_p;
            resources.ApplyResources(this._warningPicture, "_warningPicture");
            this._warningPicture.Name = "_warningPicture";
            this._warningPicture.TabStop = false;
            // 
            // OpenProjectProjPwdControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._warningPicture);
            this.Controls.Add(this._wrongPasswordLabel);
            this.Controls.Add(this._projectPasswordTextBox);
            this.Controls.Add(this._projectPasswordLabel);
            this.Controls.Add(this._projectNameText);
            this.Controls.Add(this._projectNameLabel);
            this.Name = "OpenProjectProjPwdControl";
            ((System.ComponentModel.ISupportInitialize)(this._warningPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
