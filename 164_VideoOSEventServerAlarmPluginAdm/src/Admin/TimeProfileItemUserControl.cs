/*
 * Detail control for one time profile. It wraps a shared time profile editor and moves data
 * between that editor and a time profile item. FillContent strips time-zone offsets from the
 * stored definition before loading it, and GetContent copies the name, description and definition
 * back. Edits made in the editor are forwarded to the manager through ConfigurationChangedByUser.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Controls.TimeProfile;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Util;
using VideoOS.Platform;
using VideoOS.Platform.Admin;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class TimeProfileItemUserControl : ItemNodeUserControl
    {
        internal event EventHandler ConfigurationChangedByUser;
        public string DisplayName
        {
            get { return userControlTimeProfileInfo1.NameOfProfile; }
            set { userControlTimeProfileInfo1.NameOfProfile = value; }
        }

        public TimeProfileItemUserControl()
        {
            InitializeComponent();

            // Builds a new instance when no shared one exists yet.
            SharedGUIdata shared = SharedGUIdata.Instance;
            if (shared == null) shared = new SharedGUIdata("VideoOS.Central.ClientControl");
            userControlTimeProfileInfo1.App = shared;                     // Data shared with all control instances

            userControlTimeProfileInfo1.DataChangedEvent += OnUserChange;
        }

        private void OnUserChange(object sender, EventArgs e)
        {
            ConfigurationChangedByUser?.Invoke(sender, e);
        }

        public void FillContent(TimeProfileItem timeProfileItem)
        {
            if (timeProfileItem != null)
            {
                // Matches an element typed xsd:dateTime whose text ends in a sign, two digits, a
                // colon and two digits. The replacement keeps the tags and the text before that
                // suffix, so a value such as 08:00:00+02:00 comes out as 08:00:00.
                var converter = new Regex(@"(?<startTag><(?<tag>\w+)\s+xsi:type=""xsd:dateTime""\s*>)(?<dateTime>.+)(?<timeZone>[\+-]\d{2}:\d{2})(?<endTag></\k<tag>\s*>)");
                string timeXml = converter.Replace(timeProfileItem.Definition, @"${startTag}${dateTime}${endTag}");
                VideoOS.EventServer.Util.TimeProfile timeProfile = new VideoOS.EventServer.Util.TimeProfile(timeProfileItem.FQID.ObjectId, timeProfileItem.Name, timeProfileItem.Description, timeXml);
                userControlTimeProfileInfo1.SetTimeProfile(timeProfile);

                // ClearContent turns Enabled off again and also runs for a null item.
                Enabled = true;
            }
            else
            {
                ClearContent();
            }
        }

        /// <summary>
        /// Never returns false; every failure is thrown, either UnauthorizedAccessException or
        /// ValidateAndSaveDRARIVELException.
        /// </summary>
        public bool ValidateContent(string currentName, TimeProfileItemManager.IsUniqueNameDelegate IsUniqueTimeProfileName)
        {
            if (!AlarmPluginDefinition.HasManageAccessGlobal())
            {
                throw new UnauthorizedAccessException();
            }
            // The name is compared untrimmed, so a name made only of spaces passes this check.
            if (DisplayName == string.Empty)
            {
                throw new ValidateAndSaveDRARIVELException(string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name));
            }
            // Skips the uniqueness check when the name is unchanged, so the item does not clash
            // with itself.
            if (currentName != DisplayName)
            {
                if (!IsUniqueTimeProfileName(DisplayName))
                {
                    throw new ValidateAndSaveDRARIVELException(StringResources.TimeProfileNotUniqueName);
                }
            }
            return true;
        }

        public void GetContent(TimeProfileItem timeProfileItem)
        {
            // Writes into the passed item directly. Nothing is persisted until the manager calls
            // the configuration manager.
            timeProfileItem.Name = userControlTimeProfileInfo1.NameOfProfile;
            timeProfileItem.Description = userControlTimeProfileInfo1.Description;
            timeProfileItem.Definition = userControlTimeProfileInfo1.TimeXML;
        }

        public void ClearContent()
        {
            userControlTimeProfileInfo1.SetTimeProfile(null);

            Enabled = false;
        }
    }
}
