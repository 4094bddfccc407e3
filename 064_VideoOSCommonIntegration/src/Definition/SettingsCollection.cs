namespace VideoOS.Common.Integration.Definition
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of setting definitions
    /// </summary>
    public class SettingsCollection : KeyedCollection<string, SettingDefinition>
    {
        private MainDefinition mainDefinition;
        private Schema.settingsType settings;

        /// <summary>
        /// Creates setting definition objects from the supplied xml objects
        /// </summary>
        /// <param name="mainDefinition">
        /// Main definition object
        /// </param>
        /// <param name="settings">
        /// settings xml object
        /// </param>
        public SettingsCollection(MainDefinition mainDefinition, Schema.settingsType settings)
        {
            this.mainDefinition = mainDefinition;
            this.settings = settings;

            if (this.settings != null)
            {
                if (this.settings.setting != null)
                {
                    foreach (Schema.settingType settingType in this.settings.setting)
                    {
                        Add(new SettingDefinition(this.mainDefinition, this.settings, settingType));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the setting corresponding to the item.
        /// </summary>
        /// <param name="item">
        /// The setting definition
        /// </param>
        /// <returns>
        /// The setting name
        /// </returns>
        protected override string GetKeyForItem(SettingDefinition item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // Keys are setting names, so Add throws when a name appears twice.
            return item.Name;
        }

        /// <summary>
        /// Gets a setting from the collection, or null if no setting is found.
        /// </summary>
        /// <param name="name">The setting name</param>
        /// <param name="setting">The setting if found, oterwise null</param>
        /// <returns>True if setting is found, otherwise false</returns>
        public bool TryGetValue(string name, out SettingDefinition setting)
        {
            // Dictionary stays null until KeyedCollection first builds it, so lookups on a new or
            // empty collection return false instead of failing.
            if (this.Dictionary == null)
            {
                setting = null;
                return false;
            }

            return this.Dictionary.TryGetValue(name, out setting);
        }
    }
}
