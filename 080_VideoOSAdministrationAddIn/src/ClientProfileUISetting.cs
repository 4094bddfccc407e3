using System.Windows.Forms;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// ClientProfile UI Settings
    /// </summary>
    public class ClientProfileUISetting
    {
        /// <summary>
        /// ClientProfile UI settings
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="title">Title</param>
        /// <param name="settingControl">Setting control</param>
        /// <param name="lockedControl">Locked control</param>
        /// <param name="settingSpecification">Client profile setting specification</param>
        public ClientProfileUISetting(string key, string title, DataGridViewCell settingControl, DataGridViewCheckBoxCell lockedControl, ClientProfileSettingSpecification settingSpecification)
        {
            Key = key;
            Title = title;
            SettingControl = settingControl;
            LockedControl = lockedControl;
            SettingSpecification = settingSpecification;
            // Only this constructor makes a real setting with a key and controls.
            IsSeparator = false;
        }

        /// <summary>
        /// Setting control
        /// </summary>
        /// <param name="title">Title</param>
        public ClientProfileUISetting(string title)
        {
            // Only Title and IsSeparator are set here. Key, the controls and SettingSpecification
            // stay null.
            Title = title;
            IsSeparator = true;
        }

        /// <summary>
        /// Get the WarningTriggersOnNonDefaultValue
        /// </summary>
        public bool WarningTriggerOnNonDefaultValue
        {
            // Needs SettingSpecification, so use it only on non-separator settings. It is false
            // whenever no Warning or no WarningTrigger is defined.
            get { return SettingSpecification.Warning != null && SettingSpecification.WarningTrigger != null && SettingSpecification.WarningTrigger.TriggerOnNonDefaultValue; }
        }

        /// <summary>
        /// Gets the WarningTriggerOnLocked
        /// </summary>
        public bool WarningTriggerOnLocked
        {
            // Same rule: it is false unless a Warning and a WarningTrigger are both present.
            get { return SettingSpecification.Warning != null && SettingSpecification.WarningTrigger != null && SettingSpecification.WarningTrigger.TriggerLocked; }
        }

        /// <summary>
        /// Gets the WarningTriggerOnUnlocked
        /// </summary>
        public bool WarningTriggerOnUnlocked
        {
            // Same rule: it is false unless a Warning and a WarningTrigger are both present.
            get { return SettingSpecification.Warning != null && SettingSpecification.WarningTrigger != null && SettingSpecification.WarningTrigger.TriggerUnlocked; }
        }

        /// <summary>
        /// Gets the unique key
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets setting's Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets setting control
        /// </summary>
        public DataGridViewCell SettingControl { get; private set; }

        /// <summary>
        /// Gets locked control
        /// </summary>
        public DataGridViewCheckBoxCell LockedControl { get; private set; }

        /// <summary>
        /// Gets Client profile setting specification
        /// </summary>
        public ClientProfileSettingSpecification SettingSpecification { get; private set; }

        /// <summary>
        /// Indicates whether UI setting is a separator
        /// </summary>
        public bool IsSeparator { get; private set; }
    }
}
