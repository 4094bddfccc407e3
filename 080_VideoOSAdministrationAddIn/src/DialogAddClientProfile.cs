using System;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog to add new client profile.
    /// </summary>
    public class DialogAddClientProfile : HelpForm
    {
        private string ClientName;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;
        private UltraFormattedTextEditor txtDescription;

        /// <summary>
        /// Occurs when validating new Client Profile
        /// </summary>
        public event EventHandler<ClientProfileEventArgs> ValidateClientProfile;

        /// <summary>
        /// Gets and sets name of the new client profile
        /// </summary>
        public string ProfileName { get; set; }

        /// <summary>
        /// Gets and sets description of new client profile.
        /// </summary>
        public string ProfileDescription { get; set; }

        /// <summary>
        /// Gets and sets dialog mode
        /// </summary>
        public DialogMode DialogMode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogAddClientProfile"/> class.
        /// </summary>
        public DialogAddClientProfile()
        {
            DialogMode = DialogMode.Add;
            InitializeComponent();
        }

        /// <summary>
        /// Loads <see cref="DialogAddClientProfile"/> part of Environment Administrator
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void DialogAddClientProfiles_Load(object sender, EventArgs e)
        {
            // The caption resource takes the smart client name as its format argument.
            Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.ClientProfileResources.DialogAddNewCaption, OemResources.Instance.SmartClient.ClientName);
            // Callers set ProfileName and ProfileDescription before showing the dialog to prefill
            // the fields. UpdateControls runs after this so the OK state matches a prefilled name.
            txtName.Text = ProfileName;
            txtDescription.Text = ProfileDescription;
            UpdateControls();
        }

        /// <summary>
        /// Validates the entered profile and closes the dialog when the user clicks OK button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Both values are stored trimmed before validation, so the handler and the caller
            // receive the same text the OK check measured.
            ProfileName = txtName.Text.Trim();
            ProfileDescription = txtDescription.Text.Trim();
            if (ValidateClientProfile != null)
            {
                try
                {
                    // Subscribers reject a name by throwing. Any exception, whatever its type, is
                    // shown as the name-already-exists warning, and the dialog stays open with the
                    // name selected for retyping.
                    ValidateClientProfile.Invoke(this, new ClientProfileEventArgs(ProfileName));
                }
                catch (Exception)
                {
                    string warningString = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.ClientProfileResources.DialogAddClientProfilesAlreadyExists, ClientName, ProfileName);
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, warningString, this);
                    txtName.Focus();
                    txtName.SelectAll();
                    return;
                }
            }
            // Reached only when no handler is subscribed or the handler returned without throwing.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }


        /// <summary>
        /// The OK button is enabled only if a name has been entered.
        /// </summary>
        private void UpdateControls()
        {
            // Trimming first means a name of only spaces, such as "   ", counts as empty and
            // leaves OK disabled.
            cmdOK.Enabled = (txtName.Text.Trim().Length != 0);
        }

        /// <summary>
        /// This event handler is executed whenever the text in the textbox txtname is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Gets the help topic of the dialog.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "ClientProfile_AddNew";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddClientProfile));
            label1 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            cmdOK = new UltraButton();
            cmdCancel = new UltraButton();
            txtDescription = new UltraFormattedTextEditor();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            txtName.TextChanged += txtName_TextChanged;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // cmdOK
            // 
            resources.ApplyResources(cmdOK, "cmdOK");
            cmdOK.Name = "cmdOK";
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            resources.ApplyResources(cmdCancel, "cmdCancel");
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Name = "cmdCancel";
            // 
            // txtDescription
            // 
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            txtDescription.Value = OnlineActivationResources.StatusGetLicenseRequestFailedDescription2;
            // 
            // DialogAddClientProfile
            // 
            AcceptButton = cmdOK;
            resources.ApplyResources(this, "$this");
            CancelButton = cmdCancel;
            Controls.Add(txtDescription);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(label2);
            Controls.Add(txtName);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogAddtClientProfile";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += DialogAddClientProfiles_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// This is Client Profile EventArgs that contains client profile's name.
    /// </summary>
    public class ClientProfileEventArgs : EventArgs
    {
        private string clientProfileName;

        /// <summary>Initializes a new instance of the <see cref="ClientProfileEventArgs" /> class.</summary>
        /// <param name="name">The client profile name to use in the new instance.</param>
        public ClientProfileEventArgs(string name)
        {
            this.clientProfileName = name;
        }

        /// <summary>
        /// Gets the name of the client profile.
        /// </summary>
        /// <value>The name of the client profile.</value>
        public string Name
        {
            get
            {
                return this.clientProfileName;
            }
        }
    }
}
