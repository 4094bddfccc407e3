using System;

namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    /// <summary>
    /// T is the concrete subclass, so Matches rejects settings of any other scope even when their
    /// keys are equal.
    /// </summary>
    public abstract class Setting<T> : ISetting where T : class, ISetting
    {
        /// <summary>
        /// A setting's key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// A setting's value.
        /// </summary>
        public string Value { get; set; }

        protected Setting(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Updates a setting's value
        /// </summary>
        /// <param name="value">The value that will be set.</param>
        public void Update(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Matches a setting with another setting. The key and other parameters must match.
        /// </summary>
        public bool Matches(ISetting setting)
        {
            // Returns null for a null setting or a different setting type, and Matches then
            // returns false.
            T typedSetting = setting as T;

            // The key is checked first, so CheckMatches only ever sees a non-null T with an equal
            // key.
            return typedSetting != null && KeyMatches(typedSetting) && CheckMatches(typedSetting);
        }

        private bool KeyMatches(ISetting setting)
        {
            // Case-sensitive. Two null keys are equal.
            return string.Equals(setting.Key, Key, StringComparison.Ordinal);
        }
        
        /// <summary>
        /// CheckMatches must check all type specific parameters. The key is already checked and diconations a match.
        /// </summary>
        /// <param name="setting">Setting to compare with.</param>
        /// <returns>true if all parameters match.</returns>
        protected abstract bool CheckMatches(T setting);
    }
}
