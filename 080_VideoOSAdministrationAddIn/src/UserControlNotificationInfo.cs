/*
 * Binds one notification profile to the name and description boxes and an embedded email settings
 * control, and writes edits back into that profile. Init must run before SetNotificationProfile,
 * because settings lookups use the configuration manager it stores. SetNotificationProfile fills
 * the controls while the suppression flag is set, so loading raises no change handling. After
 * that, user edits go through control_ValueChanged and raise DataChangedEvent. ValidateAndSave
 * checks the email page and then copies every field into the profile's per-type settings; the two
 * static methods build report rows without touching instance state.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.AddIn.ConfigReports;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Control for editing Notification Profiles.
    /// </summary>
    public partial class UserControlNotificationInfo : UserControl
    {
        private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;
        private App _app;
        /// <summary>
        /// Profile currently shown; null means nothing is bound, and ValidateAndSave then succeeds
        /// without writing anything.
        /// </summary>
        private NotificationProfile saveNotificationProfile;

        /// <summary>
        /// True only while SetNotificationProfile fills the controls, so the ValueChanged handlers
        /// and UpdateNotification ignore values that are still being loaded.
        /// </summary>
        private bool surpressUpdateProfile = false;

        /// <summary>
        /// Create user control instance
        /// </summary>
        public UserControlNotificationInfo()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Initialize content and subscribe to events
        /// </summary>
        public void Init(VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager,
            App app)
        {
            _configurationManager = configurationManager;
            _app = app;

            // The email child gets the same app and manager, because it later reads and writes the
            // email settings XML.
            userControlNotificationEmail1.Init(_app, _configurationManager);

        }


        /// <summary>
        /// Validate content and save.
        /// </summary>
        /// <returns></returns>
        public bool ValidateAndSave()
        {
            if (saveNotificationProfile == null)
                return true;

            // On failed email validation the email tab is brought forward so the user sees the
            // problem, and the profile is left unchanged.
            if (userControlNotificationEmail1.ValidateEmail() == false)
            {
                tabControl.SelectedTab = tabPageEmail.Tab;
                return false;
            }

            UpdateNotification();
            return true;
        }

        /// <summary>
        /// Save all data.
        /// </summary>
        private void UpdateNotification()
        {
            if (saveNotificationProfile != null && !surpressUpdateProfile)
            {
                // Reading or writing fields of a deleted DataRow throws in ADO.NET, so a profile
                // removed elsewhere is skipped.
                if (saveNotificationProfile.DataRow.RowState == System.Data.DataRowState.Deleted)
                    return;

                // A blank or whitespace-only name such as "  " trims to length 0 and is ignored,
                // so the profile keeps its previous name.
                if (txtName.Text.Trim().Length > 0)
                    saveNotificationProfile.Name = txtName.Text.Trim();
                saveNotificationProfile.Description = txtDescription.Text.Trim();

                NotificationSettings ns = new NotificationSettings(_configurationManager, saveNotificationProfile.ID);

                // Every known notification type is visited, but only types that have a setting for
                // this profile are written.
                foreach (NotificationType nt in new NotificationTypes(_configurationManager).Values)
                {
                    NotificationSetting curSetting = ns[saveNotificationProfile.ID, nt.IDNotificationType];
                    if (curSetting == null)
                        continue;

                    if (nt.PageName == "tabEmail")
                    {
                        ((SectionSettings)curSetting.Settings).LoadXml( userControlNotificationEmail1.ReadSettings(), SettingsLoadMethod.OnlyExisting);
                    }
                    else
                    if (nt.PageName == "tabSMS")
                    {
                        curSetting.Settings.Set("Recipients", txtRecipentsSMS.Text.Trim());
                        curSetting.Settings.Set("Text", txtTextSMS.Text.Trim());
                        // The text is parsed as an integer in the current culture and stored in
                        // the invariant culture, so the saved value does not depend on the user's
                        // locale; text that is not an integer makes Convert.ToInt32 throw
                        // FormatException.
                        curSetting.Settings.Set("TimeBetweenMessages",
                            System.Convert.ToString(System.Convert.ToInt32(txtTimeBtwSMS.Text.Trim(), System.Globalization.CultureInfo.CurrentCulture), System.Globalization.CultureInfo.InvariantCulture));
                    }

                }

                // Listeners are told once, after all settings have been written.
                OnDataChangedEvent();
            }

        }

        /// <summary>
        /// Set the notification profile
        /// </summary>
        /// <param name="notificationProfile">The profile to set</param>
        public void SetNotificationProfile(NotificationProfile notificationProfile)
        {
            // The flag is set before the fields change and is cleared at the end, so the text
            // assignments below do not write back into the profile.
            surpressUpdateProfile = true;
            saveNotificationProfile = notificationProfile;

            // With no profile, the name and description controls are disabled and emptied, and the
            // email child is cleared.
            if (notificationProfile == null)
            {
                lblName.Enabled = lblDescription.Enabled = false;
                txtName.Enabled = txtDescription.Enabled = false;
                txtName.Text = txtDescription.Text = string.Empty;

                userControlNotificationEmail1.ClearData();
            }
            else
            {
                lblName.Enabled = txtName.Enabled = true;
                txtName.Text = notificationProfile.Name;
                lblDescription.Enabled = txtDescription.Enabled = true;
                txtDescription.Text = notificationProfile.Description;

                NotificationSettings ns = new NotificationSettings(_configurationManager, notificationProfile.ID);

                // Only the email type is loaded back into the UI; its settings go to the child as
                // XML.
                foreach (NotificationType nt in new NotificationTypes(_configurationManager).Values)
                {
                    NotificationSetting curSetting = ns[notificationProfile.ID, nt.IDNotificationType];
                    if (curSetting == null)
                        continue;

                    if (nt.PageName == "tabEmail")
                    {
                        userControlNotificationEmail1.LoadSettings(((SectionSettings)curSetting.Settings).SaveAsXml());
                        continue;
                    }
                }
            }
            surpressUpdateProfile = false;
        }


        /// <summary>
        /// Set name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SetName(string name)
        {
            txtName.Text = name;
            return true;
        }

        /// <summary>
        /// Set description
        /// </summary>
        /// <param name="description"></param>
        public void SetDescription(string description)
        {
            txtDescription.Text = description;
        }

        /// <summary>
        /// Define event that will be raised when data has changed 
        /// </summary>
        public event EventHandler DataChangedEvent;

        /// <summary>
        /// Called when user makes changes
        /// </summary>
        protected void OnDataChangedEvent()
        {
            // The null check keeps the event from being invoked when nobody has subscribed.
            if (DataChangedEvent != null)
                DataChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Wired to the name and description boxes and to the email child's DataChangedEvent. A
        /// non-blank name is written straight into the profile, while other fields wait for
        /// ValidateAndSave.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (surpressUpdateProfile) return;
            if (txtName.Text.Trim().Length > 0)
                saveNotificationProfile.Name = txtName.Text.Trim();
            OnDataChangedEvent();
        }

        /// <summary>
        /// Based on a notification profile, extract the settings and format as a table for the report
        /// </summary>
        /// <param name="notificationProfile"></param>
        /// <param name="table"></param>
        public static void GetNotificationInfo(NotificationProfile notificationProfile, KeyValueTable table)
        {
            // Static and independent of any bound profile; it only adds the description row to the
            // report table.
            if (notificationProfile == null)
                throw new ArgumentNullException(nameof(notificationProfile));
            if (table == null)
                throw new ArgumentNullException(nameof(table));

            table.AddRow(ConfigReportResources.DescriptionProperty, notificationProfile.Description);

        }

        /// <summary>
        /// Get notification settings.
        /// </summary>
        /// <param name="notificationProfile">The profile to get settings from</param>
        /// <param name="configurationManager">Needed for information about which pages are relevant</param>
        /// <param name="table">The table to update with information</param>
        public static void GetNotificationSettings(NotificationProfile notificationProfile, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager, KeyValueSectionsTable table)
        {
            if (notificationProfile == null)
                throw new ArgumentNullException(nameof(notificationProfile));

            // Uses the configuration manager passed in rather than an instance field, so it works
            // without a control instance.
            NotificationSettings ns = new NotificationSettings(configurationManager, notificationProfile.ID);

            foreach (NotificationType nt in new NotificationTypes(configurationManager).Values)
            {
                NotificationSetting curSetting = ns[notificationProfile.ID, nt.IDNotificationType];
                if (curSetting == null)
                    continue;

                // Get email settings
                if (nt.PageName == "tabEmail")
                {
                    // Email settings are formatted by the email control's static method, using the
                    // same XML that SetNotificationProfile loads into the UI.
                    UserControlNotificationEmail.GetNotificationSettings(((SectionSettings)curSetting.Settings).SaveAsXml(), table);
                }

            }

        }
    }
}
