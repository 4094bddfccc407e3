/*
 * Provides a modal dialog in which the user enters the name and description of a profile. The
 * caller sets ProfileName and ProfileDescription before showing it, and the Load handler copies
 * them into the text boxes. On OK, the trimmed values are written back and the ValidateUIProfile
 * event is raised with the name. A subscriber rejects a name by throwing
 * ValidationManagementClientNameAlreadyExistException, which shows a warning and keeps the dialog
 * open. Otherwise the dialog closes with DialogResult.OK. The OK button stays disabled while the
 * trimmed name is empty.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management;
using System.ComponentModel;

namespace VideoOS.Administration.AddIn
{
    public class DialogAddUIProfile : HelpForm
	{
		private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtName;
        private Label label2;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtDescription;

        #region Private fields
        /// <summary>
        /// Raised from the OK handler with the trimmed name. To reject the name, a subscriber
        /// throws ValidationManagementClientNameAlreadyExistException. Any other exception type is
        /// not caught here and leaves the click handler.
        /// </summary>
        public event EventHandler<UIProfileEventArgs> ValidateUIProfile;
        #endregion //Private fields

        #region Public properties

        /// <summary>
        /// Gets or sets the display name of the ManagementClientProfile that is being edited.
        /// </summary>
        /// <value>The display name.</value>
        public string ProfileName { get; set; }

        /// <summary>
        /// The description of the ManagementClientProfile that is being edited.
        /// </summary>
        public string ProfileDescription { get; set; }

        /// <summary>
        /// Whether this form is used for adding new or editing an existing ManagementClientProfile.
        /// </summary>
        public DialogMode FormDialogMode { get; set; }
        #endregion //Public properties

        #region Initialization and termination

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogAddUIProfile"/> class.
        /// </summary>
        public DialogAddUIProfile()
		{
			InitializeComponent();
		}
		#endregion //Initialization and termination

        #region Event handling

        /// <summary>
        /// Handles the event when the form is loaded.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Additional event data.</param>
        private void DialogAddUIProfiles_Load(object sender, EventArgs e)
		{
			// The caption resource is a format string filled with the short application name from
			// the OEM resources.
			Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.UIProfileResource.DialogAddNewCaption, 
                OemResources.Instance.Manager.ApplicationNameShort);
            txtName.Text = ProfileName;
            txtDescription.Text = ProfileDescription;
            // Runs after the name box is filled, so a dialog opened with a null or blank
            // ProfileName starts with OK disabled.
            UpdateControls();
		}

	
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // validate name first.
            ProfileName = txtName.Text.Trim();
            // Both properties are overwritten before validation, so after a rejected name they
            // hold the rejected text, even if the user then cancels.
            ProfileDescription = txtDescription.Text.Trim();
            // With no subscriber attached, any non-blank name is accepted without a check.
            if (ValidateUIProfile != null)
            {
                try
                {
                    ValidateUIProfile(this, new UIProfileEventArgs(ProfileName));
                }
                catch (ValidationManagementClientNameAlreadyExistException)
                {
                    // The warning text takes the short application name and the rejected profile
                    // name as its format arguments.
                    string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture,Properties.UIProfileResource.DialogAddUIProfilesAlreadyExists, 
                        OemResources.Instance.Manager.ApplicationNameShort, ProfileName);
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, msg, this);
                    // Focusing the box and selecting all its text lets the user type a replacement
                    // at once. Returning early leaves DialogResult unset, so the form stays open.
                    txtName.Focus();
                    txtName.SelectAll();
                    return;
                }
            }

            // DialogResult is set before Close, so a caller using ShowDialog sees OK. Cancel
            // instead comes from cmdCancel's DialogResult and the form's CancelButton.
            DialogResult = DialogResult.OK;
            Close();
        }


        private void UpdateControls()
        {
            // The name is trimmed before its length is checked, so a name of only spaces leaves OK
            // disabled, matching the trim applied when OK is clicked.
            cmdOK.Enabled = txtName.Text.Trim().Length != 0;
        }

        /// <summary>
        /// Runs on every keystroke, keeping the OK button's enabled state in step with the name
        /// box.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        #endregion //Event handling

        #region Overrides
        /// <summary>
        /// When overridden in a derived class, gets the help topic corresponding to the form.
        /// </summary>
        /// <returns></returns>
        protected override string GetHelpTopic()
        {
            // Key of the help topic that HelpForm looks up for this dialog.
            return "UIProfile_AddNew";
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not when called from a
			// finalizer. The base class always runs afterwards.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //Overrides

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed because InitializeComponent is so long.")]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogAddUIProfile));
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.txtDescription = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Value = OnlineActivationResources.StatusGetLicenseRequestFailedDescription2;
            // 
            // DialogAddUIProfile
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddUIProfile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddUIProfiles_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion //Windows Form Designer generated code
	}
}
