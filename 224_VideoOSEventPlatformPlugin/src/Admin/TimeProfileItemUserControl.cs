using System.Windows.Forms;
using VideoOS.Platform.Admin;
using VideoOS.Central.ClientControl.Controls.TimeProfile;
using VideoOS.Central.ClientControl.Shared;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Util;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// User control for Time Profile information
    /// </summary>
    public class TimeProfileItemUserControl : ItemNodeUserControl
    {
        internal event EventHandler ConfigurationChangedByUser;

        private VideoOS.Central.ClientControl.Controls.TimeProfile.UserControlTimeProfileInfo userControlTimeProfileInfo1;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Gets/Sets the name of the user control
        /// </summary>
        public string DisplayName
        {
            get
            {
                return userControlTimeProfileInfo1.NameOfProfile;
            }
            set
            {
                userControlTimeProfileInfo1.NameOfProfile = value;
            }
        }

        /// <summary>
        /// Constructs the TimeProfileItemUserControl
        /// </summary>
        public TimeProfileItemUserControl()
        {
            InitializeComponent();

            // see if we already have an instance of SharedGUIdata
            // we need this object for new TimeProfile configuration dialogs to use the same "Shared Application parameters
            SharedGUIdata appPara = SharedGUIdata.Instance;
            if (appPara == null)
                appPara = new SharedGUIdata("VideoOS.Central.ClientControl");
            userControlTimeProfileInfo1.App = appPara;

            userControlTimeProfileInfo1.DataChangedEvent += OnUserChange;
        }

        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeProfileItemUserControl));
            this.userControlTimeProfileInfo1 = new VideoOS.Central.ClientControl.Controls.TimeProfile.UserControlTimeProfileInfo();
            this.SuspendLayout();
            // 
            // userControlTimeProfileInfo1
            // 
            this.userControlTimeProfileInfo1.App = null;
            this.userControlTimeProfileInfo1.Description = "";
            this.userControlTimeProfileInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlTimeProfileInfo1.Name = "userControlTimeProfileInfo1";
            this.userControlTimeProfileInfo1.NameOfProfile = "";
            this.userControlTimeProfileInfo1.TimeXML = "<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"ht" +
    "tp://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encodin" +
    "g/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:clr=\"http://schema" +
    "s.microsoft.com/soap/encoding/clr/1.0\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.o" +
    "rg/soap/encoding/\">\r\n<SOAP-ENV:Body>\r\n<a1:CalendarInfoStreamerAllProps id=\"ref-1\" xmlns" +
    ":a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinSchedule/Infrag" +
    "istics.Win.UltraWinSchedule.v5.1\">\r\n<AllowRecurringAppointments>true</AllowRecurringApp" +
    "ointments>\r\n</a1:CalendarInfoStreamerAllProps>\r\n</SOAP-ENV:Body>\r\n</SOAP-ENV:Envelope>" +
    "\r\n";
            // 
            // TimeProfileItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.userControlTimeProfileInfo1);
            this.Name = "TimeProfileItemUserControl";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Fill control with configuration
        /// </summary>
        /// <param name="timeProfileItem">Time Profile for which information shall be shown</param>
        public void FillContent(TimeProfileItem timeProfileItem)
        {
            // A null item clears and disables the control instead of failing.
            if (timeProfileItem != null)
            {
                // Removes the trailing offset after "+" or "-" from xsd:dateTime element values,
                // so "2010-01-01T08:00:00+02:00" becomes "2010-01-01T08:00:00".
                var dateTimeRegEx = new Regex("(?<startTag><(?<tag>\\w+)\\s+xsi:type=\"xsd:dateTime\"\\s*>)(?<dateTime>.+)(?<timeZone>[\\+-]\\d{2}:\\d{2})(?<endTag></\\k<tag>\\s*>)");
                var def = dateTimeRegEx.Replace(timeProfileItem.Definition, "${startTag}${dateTime}${endTag}");

                TimeProfile profile = new TimeProfile(timeProfileItem.FQID.ObjectId, timeProfileItem.Name, timeProfileItem.Description, def);
                userControlTimeProfileInfo1.SetTimeProfile(profile);
                Enabled = true;
            }
            else
            {
                ClearContent();
            }
        }

        /// <summary>
        /// Validates the content of the user control
        /// </summary>
        /// <param name="currentName"></param>
        /// <param name="IsUniqueTimeProfileName">Delegate used to determine if specified time profile name is unique.</param>
        /// <returns>True if content was valid</returns>
        public bool ValidateContent(string currentName, TimeProfileItemManager.IsUniqueNameDelegate IsUniqueTimeProfileName)
        {
            // A blank name is rejected by throwing rather than by returning false, so the method
            // only ever returns true.
            if (DisplayName == string.Empty)
            {
                throw new ValidateAndSaveDRARIVELException(string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name));
            }

            // The uniqueness check is skipped when the name is unchanged, so an item is not
            // rejected for clashing with itself.
            if (currentName != DisplayName)
            {
                if (!IsUniqueTimeProfileName(DisplayName))
                {
                    throw new ValidateAndSaveDRARIVELException(StringResources.TimeProfileNotUniqueName);
                }
            }

            return true;
        }

        /// <summary>
        /// Get the content and place it on the timeProfileItem 
        /// </summary>
        /// <param name="timeProfileItem">The time profile item on which to put the new configuration</param>
        public void GetContent(TimeProfileItem timeProfileItem)
        {
            timeProfileItem.Name = userControlTimeProfileInfo1.NameOfProfile;
            timeProfileItem.Description = userControlTimeProfileInfo1.Description;
            // The definition is saved exactly as the editor returns it; the time-zone stripping in
            // FillContent is not undone here.
            timeProfileItem.Definition = userControlTimeProfileInfo1.TimeXML;
        }

        /// <summary>
        /// Clear control
        /// </summary>
        public void ClearContent()
        {
            userControlTimeProfileInfo1.SetTimeProfile(null);
            Enabled = false;
        }

        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(sender, e);
            }
        }
    }
}
