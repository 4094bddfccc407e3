using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Model for value that can be selected <see cref="System.Windows.Controls.ComboBox" /> in UI.
    /// </summary>
    internal class RetentionValueModel
    {
        /// <summary>
        /// The display text is the number itself, for example 30 is shown as "30".
        /// </summary>
        public RetentionValueModel(int value)
            : this($"{value}", value)
        {
        }

        public RetentionValueModel(string displayName, int value)
        {
            DisplayName = displayName;
            Value = value;
        }

        public int Value { get; }
        public string DisplayName { get; }
    }
}
