/*
 * Hosts a calendar time-profile editor control in a help-enabled dialog and saves its values on
 * the management server. The constructor gives the control the application object and seeds the
 * profile name from the dialog caption. The control's data-changed event keeps OK enabled only
 * while a name is entered. On OK, AddingTimeProfile, set by the caller beforehand, chooses between
 * creating a new calendar profile and updating the one the control holds; either way the control's
 * XML is passed through unchanged. A rejected name keeps the dialog open, while other handled
 * failures undo pending edits and close it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;


using VideoOS.Management.VmoClient;

using VideoOS.Common.SharedTimeProfile;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

using Infragistics.Win.Misc;

using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A standardized way of adding and editing time profiles.
    /// </summary>
	public class DialogAddEditTimeProfile : HelpForm
	{
		/// <summary>
		/// Hides the base form's container; Dispose releases this one before calling the base.
		/// </summary>
		private new System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOk;
		/// <summary>
		/// The editor control holds the name, description, definition XML and, when editing or
		/// after a create, the TimeProfile being saved.
		/// </summary>
		private UserControlTimeProfileInfo userControlTimeProfileInfo1;
        private UltraButton btnHelp;

        /// <summary>
        /// Is this a new time profile or an old one
        /// </summary>
        public bool AddingTimeProfile { get; set; }

        /// <summary>
        /// Create a new DialogAddEditTimeProfile
        /// </summary>
		public DialogAddEditTimeProfile(VideoOS.Administration.Client.App app)
		{
			// The child control exists only after this call, so App and the name must be set
			// afterwards.
			InitializeComponent();
            userControlTimeProfileInfo1.App = app;
		    // The caption comes from the resources applied in InitializeComponent, so the default
		    // profile name matches the dialog title.
		    TimeProfileInfo.NameOfProfile = this.Text;
		}

        /// <summary>
        /// Return the specific help topic (online information)
        /// </summary>
        /// <returns>Help Topic</returns>
        protected override string GetHelpTopic()
        {
            // Unlike the sun-clock dialog, this form overrides the topic key with a fixed value.
            return "TimeProfile_AddEdit";
        }

        /// <summary>
        /// Event: Help button is clicked.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Return the user control in order to get the information in the controls when using the Dialog
        /// </summary>
        public UserControlTimeProfileInfo TimeProfileInfo
        {
            get { return userControlTimeProfileInfo1; }
        }

        /// <summary>
        /// Event: UserControlTimeProfileInfo has a data changed.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
		private void userControlTimeProfileInfo1_DataChangedEvent(object sender, EventArgs e)
		{
		    // Only the name length is checked, so any rejection of the definition surfaces through
		    // the exceptions in btnOk_Click; for example, a name of "" disables OK.
		    this.btnOk.Enabled = (userControlTimeProfileInfo1.NameOfProfile.Length > 0);
		}

        private void DialogAddEditTimeProfile_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Add or edit event for the user control
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
		private void btnOk_Click(object sender, EventArgs e)
		{
            try
            {
                // The wait cursor is disposed on every exit from the block, including exceptions
                // caught below.
                using (new WaitCursor())
                {
                    // When true, a new CalendarTimeProfile is created on the App's management
                    // server; when false, the control's existing TimeProfile is edited and must
                    // not be null.
                    if (AddingTimeProfile)
                    {
                        CalendarTimeProfile newTimeProfile = new CalendarTimeProfile(userControlTimeProfileInfo1.App.VmoClient.ManagementServer);
                        newTimeProfile.Name = userControlTimeProfileInfo1.NameOfProfile;
                        newTimeProfile.Description = userControlTimeProfileInfo1.Description;
                        newTimeProfile.DefinitionXml = userControlTimeProfileInfo1.TimeXml;
                        // The profile is handed to the control only after Create returns, so a
                        // failed create leaves the control's previous profile unchanged.
                        newTimeProfile.Create();
                        userControlTimeProfileInfo1.TimeProfile = newTimeProfile;
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // These edits are pending on the object until Update commits them; if
                        // Update fails, the steps after the catch blocks revert them.
                        userControlTimeProfileInfo1.TimeProfile.Name = userControlTimeProfileInfo1.NameOfProfile;
                        userControlTimeProfileInfo1.TimeProfile.Description = userControlTimeProfileInfo1.Description;
                        userControlTimeProfileInfo1.TimeProfile.DefinitionXml = userControlTimeProfileInfo1.TimeXml;
                        userControlTimeProfileInfo1.TimeProfile.Update();
                        this.DialogResult = DialogResult.OK;
                    }
                }
                // Returning here leaves DialogResult at OK, so the dialog closes.
                return;
            }
            catch (TimeProfileCreationException) // This should not occur since we have checked the name
            {
                // None overrides the OK button's DialogResult so the dialog stays open with focus
                // on the name box; the pending edits are kept.
                this.DialogResult = DialogResult.None;
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileCreation, userControlTimeProfileInfo1.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
                userControlTimeProfileInfo1.txtName.Focus();
                return;
            }
            catch (TimeProfileRenameException) // This should not occur since we have checked the name
            {
                // The recovery is the same as for a failed create, this time with the rename
                // message.
                this.DialogResult = DialogResult.None;
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileRename, userControlTimeProfileInfo1.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
                userControlTimeProfileInfo1.txtName.Focus();
                return;
            }
            catch (TimeProfileUpdateException)
            {
                // After the message, control falls through to the undo and Cancel steps below.
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileUpdate, userControlTimeProfileInfo1.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
            }
            catch (VmoException ex)
            {
                // When the shared handler returns true, the exception is rethrown unchanged;
                // otherwise the edits are undone and the dialog is cancelled.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
            // We may have changed the information a little.
            if (userControlTimeProfileInfo1.TimeProfile != null && userControlTimeProfileInfo1.TimeProfile.IsDirty)
                userControlTimeProfileInfo1.TimeProfile.Undo();
            // This is reached only after a handled update failure or VmoException, and closes the
            // dialog as cancelled.
            this.DialogResult = DialogResult.Cancel;

		}

        /// <summary>
        /// Undo the changes if needed
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer's DialogResult already closes the dialog; this only reverts unsaved
            // edits on a held profile, and does nothing in add mode before one exists.
            if (userControlTimeProfileInfo1.TimeProfile != null && userControlTimeProfileInfo1.TimeProfile.IsDirty)
                userControlTimeProfileInfo1.TimeProfile.Undo();
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
		private new void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogAddEditTimeProfile));
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOk = new Infragistics.Win.Misc.UltraButton();
			this.userControlTimeProfileInfo1 = new UserControlTimeProfileInfo();
			this.btnHelp = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // userControlTimeProfileInfo1
            // 
            resources.ApplyResources(this.userControlTimeProfileInfo1, "userControlTimeProfileInfo1");
            this.userControlTimeProfileInfo1.App = null;
            this.userControlTimeProfileInfo1.Description = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.StatusHeaderCaption;
            this.userControlTimeProfileInfo1.Name = "userControlTimeProfileInfo1";
            this.userControlTimeProfileInfo1.NameOfProfile = "Time profile";
            this.userControlTimeProfileInfo1.TimeXml = resources.GetString("userControlTimeProfileInfo1.TimeXml");
            this.userControlTimeProfileInfo1.DataChangedEvent += new System.EventHandler(this.userControlTimeProfileInfo1_DataChangedEvent);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // DialogAddEditTimeProfile
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.userControlTimeProfileInfo1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MinimizeBox = false;
            this.Name = "DialogAddEditTimeProfile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddEditTimeProfile_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
