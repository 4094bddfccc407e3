/*
 * Records changes to setting entries and hands them to event handlers. SettingChangedEventData
 * holds one change: its action, section, entry and the values before and after. SettingsEventArgs
 * carries one or more such records as an array read through SettingsEvents.
 */
namespace VideoOS.Common.Integration
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Contains information about one change to a setting entry.
    /// </summary>
    [DebuggerDisplay("{section} {setting.Name}")]
    public class SettingChangedEventData
    {
        /// <summary>
        /// These fields are readonly and set only by the constructor, so a record cannot change
        /// after it is built.
        /// </summary>
        private readonly SettingChangedAction action;
        private readonly string section;
        private readonly SettingEntry setting;
        private readonly string valueBefore;
        private readonly string valueAfter;

        /// <summary>
        /// Arguments are stored as given, with no null checks.
        /// </summary>
        public SettingChangedEventData(SettingChangedAction action, string section, SettingEntry setting, string valueBefore, string valueAfter)
        {
            this.action = action;
            this.section = section;
            this.setting = setting;
            this.valueBefore = valueBefore;
            this.valueAfter = valueAfter;
        }

        public SettingChangedAction Action
        {
            [DebuggerStepThrough]
            get => action;
        }

        public string Section
        {
            [DebuggerStepThrough]
            get => section;
        }


        public SettingEntry Setting
        {
            [DebuggerStepThrough]
            get => setting;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            // Reads through the stored SettingEntry reference, so it shows the entry's current
            // Name and throws NullReferenceException if setting was null.
            [DebuggerStepThrough]
            get => setting.Name;
        }

        public string ValueBefore
        {
            [DebuggerStepThrough]
            get => valueBefore;
        }

        public string ValueAfter
        {
            [DebuggerStepThrough]
            get => valueAfter;
        }

    }

    /// <summary>
    /// Standard arguments you will receive on SettingsSystem settings changes.
    /// </summary>
    public class SettingsEventArgs : EventArgs
    {
        private readonly SettingChangedEventData[] _events;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SettingsEventArgs(SettingChangedEventData settingChangedEventData)
        {
            // Wraps the single record in a one-element array, so handlers read SettingsEvents the
            // same way for both constructors.
            _events = new[] { settingChangedEventData };
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SettingsEventArgs(SettingChangedEventData[] settingChangedEventDataItems)
        {
            // Keeps the caller's array itself, so later changes to that array show through
            // SettingsEvents, and a null argument stays null.
            _events = settingChangedEventDataItems;
        }

        /// <summary>
        /// The setting changes.
        /// </summary>
        public SettingChangedEventData[] SettingsEvents
        {
            [DebuggerStepThrough]
            get => _events;
        }
    }
}
