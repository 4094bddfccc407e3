namespace VideoOS.Common.Integration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Describes settings entry in SettingsCollection.
    /// </summary>
    public class SettingEntry
    {
        /// <summary>
        /// Gets or sets a Section - same as file name in system based settings.
        /// </summary>
        public string Section { get; set; }

        public string Name { get; set; }

        public string TypeId { get; set; }

        public string Value { get; set; }

        /// <param name="section">The section/file to store this setting.</param>
        /// <param name="name">The name of this setting.</param>
        /// <param name="value">The setting value, which is a string. You can use this to store even lists or structures serialized to string.</param>
        public SettingEntry(string section, string name, string value)
        {
            Section = section;
            Name = name;
            Value = value;
        }

        /// <param name="section">The section/file to store this setting.</param>
        /// <param name="name">The name of this setting.</param>
        /// <param name="value">The setting value, which is a string. You can use this to store even lists or structures serialized to string.</param>
        /// <param name="typeId">This value may be used to specify an UI representation of this setting. (not used on service side, used in eg. administrator tools in C# object model).</param>
        public SettingEntry(string section, string name, string value, string typeId)
        {
            Section = section;
            Name = name;
            Value = value;
            TypeId = typeId;
        }

        /// <summary>
        /// Produces a new entry with the same four values, so changing the copy leaves the original
        /// alone.
        /// </summary>
        public SettingEntry Clone()
        {
            return new SettingEntry(Section, Name, Value, TypeId);
        }
    }

    /// <summary>
    /// A collection of settings. Unique per entry name.
    /// </summary>
    public class SettingsCollection : KeyedCollection<string, SettingEntry>
    {
        protected override string GetKeyForItem(SettingEntry item)
        {
            if (item == null) throw new ArgumentNullException("item");
            // The Name is the key, so two entries with the same name cannot coexist, and renaming
            // one already in the collection does not update its key.
            return item.Name;
        }

        public bool TryGetValue(string name, out SettingEntry settingEntry)
        {
            // KeyedCollection builds its lookup dictionary only once items exist, so it can be
            // null for an empty collection.
            if (Dictionary == null)
            {
                settingEntry = null;
                return false;
            }

            return Dictionary.TryGetValue(name, out settingEntry);
        }

        internal ICollection<string> Keys
        {
            get
            {
                if (Dictionary == null)
                {
                    // Returns null rather than an empty set while the collection has no lookup
                    // dictionary.
                    return null;
                }

                return Dictionary.Keys;
            }
        }
    }
}
