namespace VideoOS.Common
{
    /// <summary>
    /// This class contains data about a single setting value change for the SectionSettings class.
    /// </summary>
    public class SettingsChangedEventData
    {
        /// <summary>
        /// All four values are fixed at construction; there are no setters, so one instance
        /// describes exactly one change.
        /// </summary>
        private string _section;
        private string _name;
        private string _oldValue;
        private string _newValue;

        /// <summary>
        /// Constructor of SettingsChangedEventData class objects.
        /// </summary>
        /// <param name="section">Section name of changed value</param>
        /// <param name="name">Setting name of changed value</param>
        /// <param name="oldValue">Old value of changed setting</param>
        /// <param name="newValue">New value of changed setting</param>
        public SettingsChangedEventData(string section, string name, string oldValue, string newValue)
        {
            // Old value is null when the setting did not exist before, or when a removal reported
            // the change; new value is null for a removal.
            _section = section;
            _name = name;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// The section name identifying where the changed set value is.
        /// </summary>
        public string Section
        {
            get { return _section; }
        }

        /// <summary>
        /// The name of the changed setting value.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The old setting value for the specific setting.
        /// </summary>
        public string OldValue
        {
            get { return _oldValue; }
        }

        /// <summary>
        /// The new setting value for the specific setting.
        /// </summary>
        public string NewValue
        {
            get { return _newValue; }
        }
    }
}
