/*
 * Hosts a sun-clock time-profile editor control inside a help-enabled dialog and saves the entered
 * values on the management server. The constructor hands the application object to the control and
 * seeds the profile name from the dialog caption. Each data-changed event from the control
 * re-validates the inputs and toggles OK and the appointments controls. On OK,
 * AddingSunClockTimeProfile, which the caller must set before showing the dialog, chooses between
 * creating a new profile and updating the one held by the control. A rejected name keeps the
 * dialog open for correction, while other handled failures roll back pending edits and close it
 * with Cancel.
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
    /// A standardized way of adding and editing Sun clock time profiles.
    /// </summary>
    public class DialogAddEditSunClockTimeProfile : HelpForm
    {
        /// <summary>
        /// Hides the base form's container with the new keyword; Dispose releases this one and then
        /// defers to the base.
        /// </summary>
        private new System.ComponentModel.IContainer components;
        private UltraButton btnCancel;
        private UltraButton btnOk;
        private UltraButton btnHelp;
        /// <summary>
        /// The editor control holds both the entered values and the SunClockTimeProfile being
        /// saved, so the dialog reads and writes everything through it.
        /// </summary>
        private UserControlSunClockTimeProfileInfo userControlSunClockTimeProfileInfo;

        /// <summary>
        /// Is this a new time profile or an old one
        /// </summary>
        public bool AddingSunClockTimeProfile { get; set; }

        /// <summary>
        /// Is the button for the appointments shown or is not
        /// </summary>
        public bool ShowAllAppointmentsButton { get; set; }

        /// <summary>
        /// Create a new DialogAddEditSunClockTimeProfile
        /// </summary>
        public DialogAddEditSunClockTimeProfile(App app)
        {
            // The child control is created here, so App and the profile name can only be assigned
            // after this call.
            InitializeComponent();
            userControlSunClockTimeProfileInfo.App = app;
            // The caption comes from the resources applied in InitializeComponent, so the default
            // profile name equals the dialog title.
            TimeProfileInfo.NameOfProfile = this.Text;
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
        public UserControlSunClockTimeProfileInfo TimeProfileInfo
        {
            get { return userControlSunClockTimeProfileInfo; }
        }

        /// <summary>
        /// Event: UserControlTimeProfileInfo has a data changed.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void userControlTimeProfileInfo1_DataChangedEvent(object sender, EventArgs e)
        {
            // Stays false unless the definition below can be built without throwing one of the
            // three caught exception types; any other exception type is not caught here and
            // propagates.
            bool gpsCorrect = false;
            try
            {
                // Building the definition is the validation: the coordinate string, the two
                // offsets and the time-zone id go through its constructors, and success only sets
                // the flag.
                TimeProfileSunClockDefinition t = new TimeProfileSunClockDefinition(userControlSunClockTimeProfileInfo.SunriseOffset,
                    userControlSunClockTimeProfileInfo.SunsetOffset,
                    new GPSCoordinate(userControlSunClockTimeProfileInfo.CoordinateString),
                    userControlSunClockTimeProfileInfo.TimeZoneInfo.Id);
                gpsCorrect = true;
            }
            catch (FormatException) { } // Information in Fields is NOT valid
            catch (ArgumentException) { } // Information in Fields is NOT valid
            catch (InvalidCastException) { } // Information in Fields is NOT valid

            // Example: with a coordinate that parses but an empty name, OK is disabled; with the
            // name "Dusk" and a coordinate string that throws FormatException, OK is also
            // disabled.
            this.btnOk.Enabled = (userControlSunClockTimeProfileInfo.NameOfProfile.Length > 0) && gpsCorrect;

            // The appointments button and text box are enabled and shown only when the caller
            // asked for them and the inputs are valid, so invalid input hides them rather than
            // just disabling them.
            this.userControlSunClockTimeProfileInfo.btnAppointments.Enabled =
                ShowAllAppointmentsButton && this.btnOk.Enabled;
            this.userControlSunClockTimeProfileInfo.btnAppointments.Visible =
                ShowAllAppointmentsButton && this.btnOk.Enabled;
            this.userControlSunClockTimeProfileInfo.rtbAppointments.Enabled =
                ShowAllAppointmentsButton && this.btnOk.Enabled;
            this.userControlSunClockTimeProfileInfo.rtbAppointments.Visible =
                ShowAllAppointmentsButton && this.btnOk.Enabled;
        }

        /// <summary>
        /// Draw the time profile
        /// </summary>
        void DialogAddEditTimeProfile_Load(object sender, EventArgs e)
        {
            // Load fires when the dialog is shown, after the constructor and any properties the
            // caller set, so the overview is drawn from those values.
            userControlSunClockTimeProfileInfo.DrawTimeProfileOverview();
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
                // The wait cursor is disposed when the block exits, including when a server call
                // throws into the handlers below.
                using (new WaitCursor())
                {
                    // When true, a new profile is created on the control's App management server;
                    // when false, the profile already held by the control is edited, so that
                    // profile must not be null.
                    if (AddingSunClockTimeProfile)
                    {
                        SunClockTimeProfile newTimeProfile = new SunClockTimeProfile(userControlSunClockTimeProfileInfo.App.VmoClient.ManagementServer);
                        newTimeProfile.Name = userControlSunClockTimeProfileInfo.NameOfProfile;
                        newTimeProfile.Description = userControlSunClockTimeProfileInfo.Description;
                        // The definition is serialized with ToXml into DefinitionXml; because the
                        // coordinate-string assignment comes last, its parsed value is the one
                        // that is stored.
                        var subTimeProfilesString = new TimeProfileSunClockDefinition();
                        subTimeProfilesString.GPSCoordinate = new GPSCoordinate(userControlSunClockTimeProfileInfo.Latitude, userControlSunClockTimeProfileInfo.Longitude);
                        subTimeProfilesString.GPSCoordinate = new GPSCoordinate(userControlSunClockTimeProfileInfo.CoordinateString);
                        subTimeProfilesString.SunRiseOffset = userControlSunClockTimeProfileInfo.SunriseOffset;
                        subTimeProfilesString.SunSetOffset = userControlSunClockTimeProfileInfo.SunsetOffset;
                        subTimeProfilesString.TimeZone = userControlSunClockTimeProfileInfo.TimeZoneInfo;
                        newTimeProfile.DefinitionXml = subTimeProfilesString.ToXml();
                        // The profile is handed back to the control only after Create returns, so
                        // a failed create leaves the control's previous profile in place.
                        newTimeProfile.Create();
                        userControlSunClockTimeProfileInfo.SunClockTimeProfile = newTimeProfile;
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // These changes go onto the existing object and are committed by Update;
                        // if Update fails, the steps after the catch blocks revert them through
                        // IsDirty and Undo.
                        userControlSunClockTimeProfileInfo.SunClockTimeProfile.Name = userControlSunClockTimeProfileInfo.NameOfProfile;
                        userControlSunClockTimeProfileInfo.SunClockTimeProfile.Description = userControlSunClockTimeProfileInfo.Description;

                        var subTimeProfilesString = new TimeProfileSunClockDefinition();
                        subTimeProfilesString.GPSCoordinate = new GPSCoordinate(userControlSunClockTimeProfileInfo.Latitude, userControlSunClockTimeProfileInfo.Longitude);
                        subTimeProfilesString.GPSCoordinate = new GPSCoordinate(userControlSunClockTimeProfileInfo.CoordinateString);
                        subTimeProfilesString.SunRiseOffset = userControlSunClockTimeProfileInfo.SunriseOffset;
                        subTimeProfilesString.SunSetOffset = userControlSunClockTimeProfileInfo.SunsetOffset;
                        subTimeProfilesString.TimeZone = userControlSunClockTimeProfileInfo.TimeZoneInfo;
                        userControlSunClockTimeProfileInfo.SunClockTimeProfile.DefinitionXml = subTimeProfilesString.ToXml();
                        userControlSunClockTimeProfileInfo.SunClockTimeProfile.Update();
                        this.DialogResult = DialogResult.OK;
                    }
                }
                // Returning here leaves DialogResult at OK, which closes the dialog.
                return;
            }
            catch (TimeProfileCreationException) // This should not occur since we have checked the name
            {
                // Setting None overrides the OK button's own DialogResult so the dialog stays
                // open, and focus moves to the name box for another try; pending edits are kept
                // rather than undone.
                this.DialogResult = DialogResult.None;
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileCreation, userControlSunClockTimeProfileInfo.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
                userControlSunClockTimeProfileInfo.txtName.Focus();
                return;
            }
            catch (TimeProfileRenameException) // This should not occur since we have checked the name
            {
                this.DialogResult = DialogResult.None;
                // The recovery is the same as for a failed creation, this time with the rename
                // message.
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileRename, userControlSunClockTimeProfileInfo.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
                userControlSunClockTimeProfileInfo.txtName.Focus();
                return;
            }
            catch (TimeProfileUpdateException)
            {
                // After the message, control falls through to the undo-and-cancel steps below the
                // catch blocks.
                String st = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxTimeProfileUpdate, userControlSunClockTimeProfileInfo.NameOfProfile);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, st, this);
            }
            catch (VmoException ex)
            {
                // When the shared handler returns true, the exception is rethrown with its stack
                // intact; otherwise control falls through to undo and cancel.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
            // We may have changed the information a little.
            if (userControlSunClockTimeProfileInfo.SunClockTimeProfile != null && userControlSunClockTimeProfileInfo.SunClockTimeProfile.IsDirty)
                userControlSunClockTimeProfileInfo.SunClockTimeProfile.Undo();
            // This is reached only after a handled update failure or VmoException, and closes the
            // dialog reporting that nothing was saved.
            this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// Undo the changes if needed
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button's designer DialogResult already closes the dialog; this only reverts
            // unsaved edits on a held profile, and does nothing in add mode when no profile exists
            // yet.
            if (userControlSunClockTimeProfileInfo.SunClockTimeProfile != null && userControlSunClockTimeProfileInfo.SunClockTimeProfile.IsDirty)
                userControlSunClockTimeProfileInfo.SunClockTimeProfile.Undo();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the container created for this form is disposed here; base.Dispose handles the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private new void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogAddEditSunClockTimeProfile));
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.userControlSunClockTimeProfileInfo = new UserControlSunClockTimeProfileInfo();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // userControlSunClockTimeProfileInfo
            // 
            resources.ApplyResources(this.userControlSunClockTimeProfileInfo, "userControlSunClockTimeProfileInfo");
            this.userControlSunClockTimeProfileInfo.App = null;
            this.userControlSunClockTimeProfileInfo.CoordinateString = "-33.858255,151.214876";
            this.userControlSunClockTimeProfileInfo.Description = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.HomePageHeaderCaption;
            this.userControlSunClockTimeProfileInfo.Latitude = -33.858254999999996D;
            this.userControlSunClockTimeProfileInfo.Longitude = 151.21487600000001D;
            this.userControlSunClockTimeProfileInfo.Name = "userControlSunClockTimeProfileInfo";
            this.userControlSunClockTimeProfileInfo.NameOfProfile = "Time Profile";
            this.userControlSunClockTimeProfileInfo.SunriseOffset = 0;
            this.userControlSunClockTimeProfileInfo.SunsetOffset = 0;
            this.userControlSunClockTimeProfileInfo.TimeXml = "<SunClockTimeProfile><GPSCoordinate>-33.858255,151.214876</GPSCoordinate><SunRiseOffset>0</SunRiseOffset><SunSetOffset>0</SunSetOffset><TimeZone>Romance Standard Time</TimeZone></SunClockTimeProfile>";
            this.userControlSunClockTimeProfileInfo.DataChangedEvent += new System.EventHandler(this.userControlTimeProfileInfo1_DataChangedEvent);
            // 
            // DialogAddEditSunClockTimeProfile
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.userControlSunClockTimeProfileInfo);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MinimizeBox = false;
            this.Name = "DialogAddEditSunClockTimeProfile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddEditTimeProfile_Load);
            this.ResumeLayout(false);
        }
    }
    #endregion
}
