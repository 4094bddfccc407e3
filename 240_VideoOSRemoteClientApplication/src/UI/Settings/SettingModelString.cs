/*
 * Edits a string option as text. Each change is written to the option and switches follow-server
 * off. Reset restores the server value.
 */
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingModelString : SettingModelBase
    {
        string _selectedValue = "";
        private StringOption StrOption => OptionBase as StringOption;

        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                // Only an actual change writes to the option and fires a notification.
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    FollowServer = false;
                    FirePropertyChanged(nameof(SelectedValue));
                    // Writes on every change.
                    StrOption.SetValue(value);
                }
            }
        }
        public SettingModelString(StringOption option) : base(option)
        {
            _selectedValue = option.Value.ToString();
        }
        protected override void ResetSelectedValue()
        {
            // Setting SelectedValue here also writes the server value to the option.
            SelectedValue = StrOption.ServerValue.ToString();
        }
    }
}
