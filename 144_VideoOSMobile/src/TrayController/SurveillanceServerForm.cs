using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Mobile.AdvancedThreading;
using VideoOS.Mobile.Encryption;
using VideoOS.Mobile.TrayController.Resources;
using VideoOS.Mobile.TrayController.TrayIconClient;
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.Utilities;
using System.Security.Principal;
using System.Text;

namespace VideoOS.Mobile.TrayController
{
    /// <summary>
    /// Form that propts user for server details.
    /// </summary>
    public class SurveillanceServerForm : Form
    {
        /// <summary>
        /// Mapping between validation codes and error messages.
        /// </summary>
        private static readonly Dictionary<ValidationResult, string> ValidationMessages =
            new Dictionary<ValidationResult, string>
            {
                {ValidationResult.InvalidURI, Messages.MsgErrorInvalidURI},
                {ValidationResult.InvalidUsername, Messages.MsgErrorInvalidUsername},
                {ValidationResult.CouldNotLogin, Messages.MsgErrorCouldNotLogin},
                {ValidationResult.ServerNoFound, Messages.MsgErrorServerNoFound}
            };

        /// <summary>
        /// Delegate for use with Invoke/BeginInvoke.
        /// </summary>
        private delegate void ValidationDelegate();

        /// <summary>
        /// Gets the URL speciefid as server when the form was created.
        /// </summary>
        /// <value>The old server URL.</value>
        public string OldServerURL { get; private set; }

        /// <summary>
        /// Gets the username specified in the form when it was created.
        /// </summary>
        /// <value>The old username.</value>
        public string OldUsername { get; private set; }

        /// <summary>
        /// Gets the password specified in the form when it was created.
        /// </summary>
        /// <value>The old password.</value>
        public string OldPassword { get; private set; }

        /// <summary>
        /// Index that cbLoginAs had when the form was created. ValidationRequired compares against
        /// it, so switching between explicit credentials and the local system account counts as a
        /// change.
        /// </summary>
        private int OldLoginAs;

        /// <summary>
        /// Server URL edited in the form.
        /// </summary>
        public string ServerURL;

        /// <summary>
        /// Username edited in the form.
        /// </summary>
        public string Username;

        /// <summary>
        /// Password edited in the form.
        /// </summary>
        public string Password;

        /// <summary>
        /// True if any editable fields has been changed.
        /// </summary>
        public bool Edited;

        /// <summary>
        /// Logon validation result.
        /// </summary>
        private ValidationResult LoginValidation;

        /// <summary>
        /// Thread doing the validation.
        /// </summary>
        private CycleThreadMember ValidationThread;

        /// <summary>
        /// Server URL read on the UI thread for use by the validation thread.
        /// </summary>
        private string ValidationServerURL;

        /// <summary>
        /// Username read on the UI thread for use by the validation thread.
        /// </summary>
        private string ValidationUsername;

        /// <summary>
        /// Password read on the UI thread for use by the validation thread.
        /// </summary>
        private string ValidationPassword;

        /// <summary>
        /// Proxy to use to communicate with the MSTrayService.
        /// </summary>
        private TrayIconServiceClient _wcf;

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceServerForm"/> class.
        /// </summary>
        private SurveillanceServerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceServerForm"/> class.
        /// </summary>
        /// <param name="credentials">The credentials used when login to the surevillance server.</param>
        /// <param name="wcfClient">Proxy to use to communicate with the MSTrayService.</param>
        public SurveillanceServerForm(TrayComm.ServerCredentials credentials, TrayIconServiceClient wcfClient) : this()
        {
            Edited = false;
            // The stored username and password arrive encrypted and are decrypted here before they
            // are shown or compared.
            PBE pbe = new PBE(Encoding.UTF8.GetBytes(TrayComm.PASSPHRASE));
            
            string username = pbe.GetDecryptedValue(credentials.Username);
            string password = pbe.GetDecryptedValue(credentials.Password);

            tbServerURI.Text = credentials.ServerURL.Trim();
            tbUsername.Text = username;
            tbPassword.Text = password;
            // These baselines are what ValidationRequired compares the edited values against. The
            // URL is kept as received; the username and password are kept trimmed.
            OldServerURL = credentials.ServerURL;
            OldUsername = username.Trim();
            OldPassword = password.Trim();

            TrayUtil.SelectTextBox(tbServerURI);

            // The text-box handlers are attached only after the boxes are filled, so filling them
            // with the stored values raises no tbCommon_TextChanged.
            tbServerURI.TextChanged += tbCommon_TextChanged;
            tbUsername.TextChanged += tbCommon_TextChanged;
            tbPassword.TextChanged += tbCommon_TextChanged;

            pbProgressBar.Image = ImageResources.infinite_progress_bar;
            Text = Messages.MsgCaptionSurveillanceServer;

            Icon = ImageResources.mobile16x16;

            _wcf = wcfClient;

            DetermineLocalSystemAccountName();

            // Blank stored credentials mean the local system account (index 1). Anything else
            // means explicit credentials (index 0). For example, "" and "  " select index 1.
            cbLoginAs.SelectedIndex = (string.Empty == username.Trim() && string.Empty == password.Trim()) ? 1 : 0;
            // Recorded after the initial selection, so it reflects the stored credentials rather
            // than the designer default.
            OldLoginAs = cbLoginAs.SelectedIndex;
            cbLoginAs.SelectedIndexChanged += cbLoginAs_SelectedIndexChanged;

            SetCredentialsState();
            
            SetValidationPanelWidth();
        }

        /// <summary>
        /// Sets the width of the validation panel to fit in with the current length of the validation 
        /// message in relation to the width of the form.
        /// </summary>
        private void SetValidationPanelWidth()
        {
            // The label's right edge plus the progress bar's left offset gives equal margins on
            // both sides. For example, bar at 8 and label at 40 with width 120 gives 168.
            panelValidating.Width = lblValidating.Left + lblValidating.Width + pbProgressBar.Left;
        }

        /// <summary>
        /// Retrieves a user-friendly name for the LocalSystem account and updates the
        /// UI text to display that name rather than simply 'LocalSystem'.
        /// </summary>
        private void DetermineLocalSystemAccountName()
        {
            string accountName = "LocalSystem"; // default to normal name
            try
            {
                // Create a SecurityIdentifier for the LocalSystem account so we can translate it
                var localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);

                // Now that we have the proper SID for the account, let's translate it to a friendly
                // user account name
                var account = (NTAccount)localSystemSid.Translate(typeof(NTAccount));
                accountName = account.ToString();

                // Now, update the UI text to reflect this name.
                cbLoginAs.Items[1] = accountName + " " + cbLoginAs.Items[1];
            }
            catch (Exception)
            {
                // Ignore: If we can't translate it for some reason, don't affect user experience.
            }
        }

        /// <summary>
        /// Sets the state of the username and password fields.
        /// </summary>
        private void SetCredentialsState()
        {
            // Only index 0 takes typed credentials. The local system account uses none.
            bool enableCredentials = (0 == cbLoginAs.SelectedIndex);
            
            // Visual cues
            lUsername.Enabled = enableCredentials;
            lPassword.Enabled = enableCredentials;

            // Usability
            tbUsername.Enabled = enableCredentials;
            tbPassword.Enabled = enableCredentials;
        }

        /// <summary>
        /// Checks if the input is valid.
        /// </summary>
        /// <returns>True is valid, otherwise false.</returns>
        private bool ValidateInput()
        {
            // An untouched form passes without any checks.
            if (!Edited)
                return true;

            string url = this.tbServerURI.Text.Trim();
            if (string.Empty == url)
            {
                MessageBox.Show(Messages.MsgServerURIEmpty, Messages.MsgCaptionInformation, MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                TrayUtil.SelectTextBox(this.tbServerURI);
                return false;
            }
            if (!url.StartsWith("http://"))
                url = "http://" + url;


            string username;
            string password;
            SelectUsernameAndPassword(out username, out password);
            // Empty username or password is only an error for explicit credentials. The local
            // system account sends both empty.
            if (0 == cbLoginAs.SelectedIndex)
            {
                // Username is checked before password, so focus lands on the first empty field.
                if (string.Empty == username)
                {
                    MessageBox.Show(Messages.MsgUsernameEmpty, Messages.MsgCaptionInformation, MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    TrayUtil.SelectTextBox(tbUsername);
                    return false;
                }

                if (string.Empty == password)
                {
                    MessageBox.Show(Messages.MsgPasswordEmpty, Messages.MsgCaptionInformation, MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    TrayUtil.SelectTextBox(tbPassword);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates the specified credentials.
        /// </summary>
        private void ValidateCredentials()
        {
            // On invalid input a message has already been shown and no validation thread is
            // started.
            if (!ValidateInput())
                return;

            ValidationServerURL = this.tbServerURI.Text.Trim();
            SelectUsernameAndPassword(out ValidationUsername, out ValidationPassword);
            // BeginValidation and EndValidation check InvokeRequired, so they may be called from
            // the worker thread.
            ValidationThread = new CycleThreadMember(ValidateLogin, BeginValidation, EndValidation);
            ValidationThread.StartThread();
        }

        /// <summary>
        /// Sets the enabled state of all controls in the form.
        /// </summary>
        /// <param name="state">State to set form controls to.</param>
        private void SetEnabledState(bool state)
        {
            foreach (Control control in Controls)
            {
                // Cancel stays enabled during validation. Only direct children of the form are
                // touched, so the controls inside panelValidating are left alone.
                if ((control is Button && control != btnCancel) || control is TextBox || control is ComboBox)
                    control.Enabled = state;
            }
        }

        /// <summary>
        /// Selects the username and password from the form depending on the value of <see cref="cbLoginAs"/>.
        /// </summary>
        /// <param name="username">Username from the form.</param>
        /// <param name="password">Password from the form.</param>
        private void SelectUsernameAndPassword(out string username, out string password)
        {
            // For the local system account both values are empty strings, not the hidden text-box
            // contents.
            username = cbLoginAs.SelectedIndex == 0 ? this.tbUsername.Text.Trim() : string.Empty;
            password = cbLoginAs.SelectedIndex == 0 ? this.tbPassword.Text.Trim() : string.Empty;
        }

        /// <summary>
        /// Checks if validation is required based on the edited state of the form.
        /// </summary>
        /// <returns>True if the credentials should be validated, so otherwise false.</returns>
        private bool ValidationRequired()
        {
            string url = this.tbServerURI.Text.Trim();
            if (!url.StartsWith("http://"))
                url = "http://" + url;

            string username;
            string password;
            SelectUsernameAndPassword(out username, out password);

            // A change in URL, username, password or login type triggers a check against the
            // service.
            return (url != OldServerURL || username != OldUsername || password != OldPassword || cbLoginAs.SelectedIndex != OldLoginAs);
        }

        /// <summary>
        /// Accepted the current settings.
        /// </summary>
        private void AcceptCredentials()
        {
            ServerURL = tbServerURI.Text.Trim();
            SelectUsernameAndPassword(out Username, out Password);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Begins the validation of the logon to the surveillance server.
        /// </summary>
        private void BeginValidation()
        {
            // When called off the UI thread, this reposts itself to the UI thread and returns at
            // once.
            if (InvokeRequired)
            {
                BeginInvoke(new ValidationDelegate(BeginValidation));
                return;
            }

            SetEnabledState(false);
            panelValidating.BringToFront();
            panelValidating.Visible = true;
            // ">> 1" halves the free space to centre the panel. For example, client width 400 and
            // panel width 168 gives Left 116.
            panelValidating.Left = (ClientSize.Width - panelValidating.Width) >> 1;
            // Centres the panel vertically in the area above pbBorder. For example, pbBorder.Top
            // 200 and panel height 40 gives Top 80.
            panelValidating.Top = (pbBorder.Top - panelValidating.Height) >> 1;
        }

        /// <summary>
        /// Validates the logon to the surveillance server.
        /// </summary>
        private void ValidateLogin()
        {
            string serverURL = ValidationServerURL;
            if (!serverURL.StartsWith("http://"))
                serverURL = "http://" + serverURL;

            string username = ValidationUsername;
            string password = ValidationPassword;
            // The service decides the outcome. Only ValidationResult.Valid lets the form accept.
            ValidationResult result = _wcf.CheckLogin(serverURL, username, password);
			lock(this)
            	LoginValidation = result;

            // One check per Begin/End cycle: the thread is told to stop once the result is stored.
            if (ValidationThread != null)
                ValidationThread.SignalThreadToStop();
        }

        /// <summary>
        /// Ends validation of the the logon to the surveillance server.
        /// </summary>
        private void EndValidation()
        {
            // Same marshalling as BeginValidation: runs the body only on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ValidationDelegate(EndValidation));
                return;
            }

            panelValidating.Visible = false;
            // Only a valid login closes the form. Any other result leaves it open for correction.
            if (LoginValidation == ValidationResult.Valid)
                AcceptCredentials();
            else
            {
                SetEnabledState(true);
                // Must follow SetEnabledState(true), which enables every text box. This disables
                // the credential boxes again when the local system account is selected.
                SetCredentialsState();
                PrintValidationError();
            }
        }

        /// <summary>
        /// Log the validation error recently polled from the MSTrayService.
        /// </summary>
        private void PrintValidationError()
        {
            string waring = Messages.MsgErrorValidatingServerCredentials;
            // Results without a mapped message, such as an unknown code, show only the generic
            // prefix.
            if (ValidationMessages.ContainsKey(LoginValidation))
                waring += ValidationMessages[LoginValidation];
            TrayUtil.ReportWarning(waring);
        }

        /// <summary>
        /// Accepts the current state in the form.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Unchanged values are accepted without contacting the service.
            if (!ValidationRequired())
            {
                AcceptCredentials();
                return;
            }

            ValidateCredentials();
        }

        /// <summary>
        /// Cancels the changes made to the form.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Captures enter in the form.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void tbCommon_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in any text box acts as OK.
            if (e.KeyChar == '\r')
                btnOK_Click(btnOK, new EventArgs());
        }

        /// <summary>
        /// Set the 'Edited' flag when a textbox has been edited.
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tbCommon_TextChanged(object sender, EventArgs e)
        {
            Edited = true;
        }

        /// <summary>
        /// Set the 'edited' flag when the LoginAs combobox selection changes
        /// </summary>
        /// <param name="sender">The <see cref="System.Object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbLoginAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCredentialsState();
            // Changing the login type also toggles the credential fields.
            Edited = true;
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        private IContainer components;
        private PictureBox pbBorder;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;
        private Label lUsername;
        private Label lPassword;
        private TextBox tbServerURI;
        private TextBox tbUsername;
        private TextBox tbPassword;
        private Panel panelValidating;
        private PictureBox pbProgressBar;
        private Label lblValidating;
        private Label label4;
        private ComboBox cbLoginAs;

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurveillanceServerForm));
            this.pbBorder = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lUsername = new System.Windows.Forms.Label();
            this.lPassword = new System.Windows.Forms.Label();
            this.tbServerURI = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.panelValidating = new System.Windows.Forms.Panel();
            this.lblValidating = new System.Windows.Forms.Label();
            this.pbProgressBar = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLoginAs = new System.Windows.Forms.ComboBox();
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
            // lUsername
            // 
            resources.ApplyResources(this.lUsername, "lUsername");
            this.lUsername.Name = "lUsername";
            // 
            // lPassword
            // 
            resources.ApplyResources(this.lPassword, "lPassword");
            this.lPassword.Name = "lPassword";
            // 
            // tbServerURI
            // 
            resources.ApplyResources(this.tbServerURI, "tbServerURI");
            this.tbServerURI.Name = "tbServerURI";
            this.tbServerURI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCommon_KeyPress);
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCommon_KeyPress);
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.ShortcutsEnabled = false;
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCommon_KeyPress);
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbLoginAs
            // 
            this.cbLoginAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoginAs.FormattingEnabled = true;
            this.cbLoginAs.Items.AddRange(new object[] {
            resources.GetString("cbLoginAs.Items"),
            resources.GetString("cbLoginAs.Items1")});
            resources.ApplyResources(this.cbLoginAs, "cbLoginAs");
            this.cbLoginAs.Name = "cbLoginAs";
            this.cbLoginAs.SelectedIndexChanged += new System.EventHandler(this.cbLoginAs_SelectedIndexChanged);
            // 
            // SurveillanceServerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbLoginAs);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbUsername);
            this.Controls.Add(this.tbServerURI);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.lUsername);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pbBorder);
            this.Controls.Add(this.panelValidating);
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
        #endregion
    }
}
