/*
 * Edits an integer option as text. The display text is updated and follow-server is switched off
 * even when the text does not parse. The option only changes when it does.
 */
using System.Globalization;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingModelInteger : SettingModelBase
    {
        /// <summary>
        /// Holds the raw text the user typed, which may not be a valid number.
        /// </summary>
        string _selectedValue = "";

        private IntegerOption IntOption => OptionBase as IntegerOption;

        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    FollowServer = false;
                    FirePropertyChanged(nameof(SelectedValue));
                    // int.TryParse uses the current culture; for example "12a" keeps the option's
                    // old value while the box still shows "12a".
                    if (int.TryParse(value, out var newValue))
                        IntOption.SetValue(newValue);
                }
            }
        }
        public SettingModelInteger(IntegerOption option) : base(option)
        {
            // Formatted with the invariant culture.
            _selectedValue = option.Value.ToString(CultureInfo.InvariantCulture);
        }
        protected override void ResetSelectedValue()
        {
            SelectedValue = IntOption.ServerValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
