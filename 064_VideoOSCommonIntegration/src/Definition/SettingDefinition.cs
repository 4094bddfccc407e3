using System.Diagnostics;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Provides access to a setting definition.
    /// </summary>
    public class SettingDefinition
    {
        private MainDefinition mainDefinition;
        private Schema.settingsType settings;
        private Schema.settingType setting;

        /// <summary>
        /// Initializes a new instance of the SettingDefinition class
        /// </summary>
        /// <param name="mainDefinition">
        /// The main definition this setting belongs to
        /// </param>
        /// <param name="settings">
        /// The setting collection this setting belongs to
        /// </param>
        /// <param name="setting">
        /// The setting this object supplies access to
        /// </param>
        internal SettingDefinition(MainDefinition mainDefinition, Schema.settingsType settings, Schema.settingType setting)
        {
            this.mainDefinition = mainDefinition;
            this.settings = settings;
            this.setting = setting;
        }

        /// <summary>
        /// Gets the underlying xml serializable version of the definition
        /// </summary>
        public Schema.settingType Base
        {
            [DebuggerStepThrough]
            get { return setting; }
        }

        /// <summary>
        /// Gets the name
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return setting.name; }
        }

        /// <summary>
        /// Gets the hardware id that this setting relates to
        /// </summary>
        public Hwid Hwid
        {
            get
            {
                // The hwid comes from the enclosing settings group, so all settings in one
                // collection share it.
                return Hwid.ParseHwid(settings.hwid);
            }
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public string Value
        {
            [DebuggerStepThrough]
            get { return setting.value; }
            [DebuggerStepThrough]
            set { setting.value = value; }
        }
    }
}
