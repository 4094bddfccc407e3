/*
 * Provides the general settings page of the Tools/Options dialog and its part of the configuration
 * report. GenerateUserControl creates the page control and stores it. Init then loads the current
 * GeneralSettingsItem from the ConfigurationManager singleton into it, and SaveChanges sends the
 * edited item back. For the report, GetConfigurationReportSections hands out three section ids
 * with titles taken from the control's resources. GetConfigurationReportProperties turns the
 * current settings into label/value pairs for one of those ids. Section ids are generated per
 * plugin instance, so both report calls have to be made on the same instance.
 */
using System;
using VideoOS.Platform.Admin;
using VideoOS.Event.PlatformPlugin.Shared;
using System.Resources;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Shared.Properties;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class GeneralSettingsOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        /// <summary>
        /// Holds the control from the latest GenerateUserControl call; Init and SaveChanges both
        /// act on it.
        /// </summary>
        GeneralSettingsOptionsDialogUserControl _toolsOptionsDialogUserControl;

        public override Guid Id
        {
            get
            {
                return AlarmPluginDefinition.GeneralSettingsOptionsDialogPluginId;
            }
        }

        public override string Name
        {
            get
            {
                return StringResources.GeneralSettingsOptionsDialogPlugin;
            }
        }

        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            // Each call builds a new control and replaces the stored one, so later Init and
            // SaveChanges calls work on the newest page.
            _toolsOptionsDialogUserControl = new GeneralSettingsOptionsDialogUserControl();
            return _toolsOptionsDialogUserControl;
        }

        public override void Init()
        {
            // Until GenerateUserControl has run, Init does nothing.
            if (_toolsOptionsDialogUserControl != null)
            {
                using (new WaitCursor())
                {
                    //get the general settings
                    ConfigurationManager configurationManager = ConfigurationManager.Instance;
                    //Get generalsettings from the config.xml
                    GeneralSettingsItem generalSettingItem = configurationManager.GetGeneralSettings();
                    // With no settings available the page is disabled instead of filled, and
                    // SaveChanges then skips writing because it checks Enabled.
                    if (generalSettingItem == null)
                    {
                        _toolsOptionsDialogUserControl.Enabled = false;
                        return;
                    }
                    _toolsOptionsDialogUserControl.FillContent(generalSettingItem);
                }
            }
        }

        public override void Close()
        {

        }

        public override bool SaveChanges()
        {
            // An untouched or disabled page counts as a successful save. Otherwise the result of
            // SetGeneralSettings is returned as the save result.
            if (_toolsOptionsDialogUserControl.Enabled && _toolsOptionsDialogUserControl.IsChanged) //if the UserControl has been touched
            {
                //get the GeneralSettingsItem from the UserControl.
                GeneralSettingsItem generalSettingsItem = _toolsOptionsDialogUserControl.Settings();
                //Update the config.xml by sending the updated GeneralSettingsItem to the ConfigurationManager 
                ConfigurationManager configurationManager = ConfigurationManager.Instance;
                return configurationManager.SetGeneralSettings(generalSettingsItem);
            }
            else
                return true;
        }

        /// <summary>
        /// These ids are new for every plugin instance, so a section id only matches in
        /// GetConfigurationReportProperties on the instance that returned it.
        /// </summary>
        private Guid AlarmSettingsGuid = System.Guid.NewGuid();
        private Guid EventSettingsGuid = System.Guid.NewGuid();
        private Guid LogSettingsGuid = System.Guid.NewGuid();

        public override Dictionary<Guid, string> GetConfigurationReportSections()
        {
            // Section titles are the group box captions from the user control's resource set, in
            // the current UI culture.
            ResourceManager rm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.GeneralSettingsOptionsDialogUserControl", Assembly.GetAssembly(typeof(GeneralSettingsOptionsDialogPlugin)));
            Dictionary<Guid, string> retVal = new Dictionary<Guid, string>();

            string asName = rm.GetString("_alarmSettingsGroupBox.Text", CultureInfo.CurrentUICulture);
            retVal.Add(AlarmSettingsGuid, asName);

            string esName = rm.GetString("_eventSettingGroupBox.Text", CultureInfo.CurrentUICulture);
            retVal.Add(EventSettingsGuid, esName);

            string lsName = rm.GetString("_logSettingsGroupBox.Text", CultureInfo.CurrentUICulture);
            retVal.Add(LogSettingsGuid, lsName);

            return retVal;   
        }

        public override Dictionary<string, string> GetConfigurationReportProperties(Guid sectionId)
        {
      

            // Settings are read fresh on each call. The method returns null when no settings exist
            // or when sectionId is not one of this instance's three ids.
            ConfigurationManager configurationManager = ConfigurationManager.Instance;
            GeneralSettingsItem gsi = configurationManager.GetGeneralSettings();
            if (gsi != null)
            {
                ResourceManager rm = new ResourceManager("VideoOS.Event.PlatformPlugin.Admin.GeneralSettingsOptionsDialogUserControl", Assembly.GetAssembly(typeof(GeneralSettingsOptionsDialogPlugin)));
                Dictionary<string, string> retVal = new Dictionary<string, string>();
                if (sectionId.Equals(AlarmSettingsGuid))
                {
                    // TrimEnd removes every trailing colon from the label text to form the key. If
                    // two keys in one section ended up equal, Dictionary.Add would throw.
                    string key = rm.GetString("_keepClosedLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                    string lableStr = rm.GetString("_keepClosedDaysLabel.Text", CultureInfo.CurrentUICulture);

                    // The value is the number followed by the unit label; for example,
                    // DaysToKeepClosed of 30 with a unit label of "days" gives "30 days".
                    retVal.Add(key, String.Format(CultureInfo.CurrentUICulture, "{0} {1}", gsi.DaysToKeepClosed.ToString(), lableStr));

                    string key2 = rm.GetString("_keepOtherLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                    string lableStr2 = rm.GetString("_keepOtherDaysLabel.Text", CultureInfo.CurrentUICulture);

                    retVal.Add(key2, String.Format(CultureInfo.CurrentUICulture, "{0} {1}", gsi.DaysToKeepOther.ToString(), lableStr2));

                    return retVal;
                }
                if (sectionId.Equals(EventSettingsGuid))
                {
                    string key = rm.GetString("_keepEventsLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                    string lableStr = rm.GetString("_keepEventsDaysLabel.Text", CultureInfo.CurrentUICulture);              

                    retVal.Add(key, String.Format(CultureInfo.CurrentUICulture, "{0} {1}", gsi.DaysToKeepEvents.ToString(), lableStr));

                    return retVal;
                }
                if (sectionId.Equals(LogSettingsGuid))
                {
                    string key = rm.GetString("_keepLogsLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                    string lableStr = rm.GetString("_keepLogsDaysLabel.Text", CultureInfo.CurrentUICulture);

                    retVal.Add(key, String.Format(CultureInfo.CurrentUICulture, "{0} {1}", gsi.DaysToKeepLogs.ToString(), lableStr));

                    string key2 = rm.GetString("_logServerCommunicationLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(new char[] { ':' });
                    // Trace is reported as one of two localized strings rather than as a raw
                    // boolean.
                    retVal.Add(key2, gsi.Trace ? StringResources.ReportingTrue : StringResources.ReportingFalse);

                    return retVal;
                }              
            }
            return null;
        }
    }
}
