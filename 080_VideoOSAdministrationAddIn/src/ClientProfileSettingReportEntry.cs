using System;
using VideoOS.Administration.Controls;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    ///  Provides client profile setting report entry for reporting.
    /// </summary>
    public class ClientProfileSettingReportEntry
    {
        /// <summary>
        /// Empty constructor for deserialization.
        /// </summary>
        public ClientProfileSettingReportEntry() { }

        /// <summary>
        /// Constructor from <see cref="ClientProfileUISetting"/>.
        /// </summary>
        /// <param name="uiSetting"></param>
        public ClientProfileSettingReportEntry(ClientProfileUISetting uiSetting)
        {
            if (uiSetting == null) throw new ArgumentNullException(nameof(uiSetting));

            LocalizedSettingTitle = uiSetting.Title;
            IsSeparator = uiSetting.IsSeparator;

            // Separators carry only a title. Their value and type keep defaults, and Locked stays
            // null.
            if (!IsSeparator)
            {
                // SettingControl must implement ISettingCell, otherwise the cast throws
                // InvalidCastException.
                LocalizedSettingValue = ((ISettingCell)uiSetting.SettingControl).SettingDisplayText;
                LocalizedSettingValueType = ((ISettingCell)uiSetting.SettingControl).SettingDisplayTextType;
                // A set password is shown as a fixed mask that reveals neither its value nor its
                // length. An empty one stays empty, so the report still shows that none is set.
                if (IsPasswordSetting(uiSetting.Key) && !string.IsNullOrEmpty(LocalizedSettingValue))
                {
                    LocalizedSettingValue = "********";
                }

                // Locked stays null when there is no lock control. When there is one, its Value
                // must be a boxed bool.
                if (uiSetting.LockedControl != null)
                {
                    Locked = (bool)uiSetting.LockedControl.Value;
                }
            }
        }

        /// <summary>
        /// Localized setting title.
        /// </summary>
        public string LocalizedSettingTitle { get; private set; }

        /// <summary>
        /// Localized setting value.
        /// </summary>
        public string LocalizedSettingValue { get; private set; }

        /// <summary>
        /// Setting value display type.
        /// </summary>
        public DisplayTextType LocalizedSettingValueType { get; private set; }
        
        /// <summary>
        /// Locked setting value.
        /// </summary>
        public bool? Locked { get; private set; }

        /// <summary>
        /// Defines if setting is separator or not.
        /// </summary>
        public bool IsSeparator { get; private set; }

        /// <summary>
        /// Keys are matched against OptionId names. Any new password option must be listed here, or
        /// its value appears unmasked in the report.
        /// </summary>
        private static bool IsPasswordSetting(string settingsKey)
        {
            if (settingsKey == OptionId.PasswordCommandExport.ToString() ||
                settingsKey == OptionId.PasswordPrintPreviews.ToString() ||
                settingsKey == OptionId.PasswordSavingViewLayouts.ToString() ||
                settingsKey == OptionId.PasswordSavingPrivateViews.ToString() ||
                settingsKey == OptionId.PasswordSetupForcedBookmarks.ToString())
            {
                return true;
            }

            return false;
        }
    }
}
