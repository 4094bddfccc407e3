using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    /// <summary>
    /// TwoStepsVerification None Provider class
    /// </summary>
    public class NoneTwoStepsVerificationProvider : ITwoStepsVerificationProvider
    {
        private NoneProviderType _type;
        private string _name;
        private string _displayName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type"></param>
        public NoneTwoStepsVerificationProvider(NoneProviderType type)
        {
                _type = type;
                // The key name is the description text of the enum value, not its identifier.
                _name = EnumsHelper.GetDescription(type);

                // Only the two listed types get a display name; any other value leaves DisplayName
                // null.
                switch (type)
                {
                    case NoneProviderType.SkipVerification:
                        _displayName = TwoStepsVerificationUserControlLocalization.SkipVerivicationName;
                        break;
                    case NoneProviderType.NoLogin:
                        _displayName = TwoStepsVerificationUserControlLocalization.NoLoginName;
                        break;
                }
        }

        /// <summary>
        /// Provider type
        /// </summary>
        public NoneProviderType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// None provider key - name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// None provider display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        /// <summary>
        /// if true, DATA input is required to validate verification process
        /// </summary>
        public bool IsDataRequired
        {
            // The none providers never ask the user for verification data.
            get { return false; }
        }

        /// <summary>
        /// DATA hint text
        /// </summary>
        public string DataHint
        {
            // With no data required there is no hint to show.
            get { return string.Empty; }
        }

        /// <summary>
        /// None provider doesn't have settings user control
        /// </summary>
        public UserControl SettingsUserControl
        {
            // Callers must accept a null settings control for these providers.
            get { return null; }
        }

        /// <summary>
        /// None provider doesn't have settings user control viewmodel
        /// </summary>
        public ITwoStepsVerificationViewModel SettingsUserControlViewModel
        {
            // Likewise null, as there is no settings control to back.
            get { return null; }
        }

        /// <summary>
        /// None provider doesn't have config schema
        /// </summary>
        public IPropertiesSchema PropertiesSchema { get; }

        /// <summary>
        /// Validate user/provider data.
        /// Example - email address, mobile number
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="data">user data</param>
        /// <returns>true/false</returns>
        public bool ValidateData(string userName, string data)
        {
            // always validate
            return true;
        }

        /// <summary>
        /// Provides a config report for provider settings.
        /// </summary>
        public ITwoStepsVerificationConfigurationReport ConfigurationReportConfig { get; private set; }

        /// <summary>
        /// Initial provider settings
        /// Key-Value collection
        /// </summary>
        /// <param name="settings">key-value collection of provider settings</param>
        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {}
    }
}
