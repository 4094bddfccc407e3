/*
 * Shows a string option as editable text; every changed value stops following the server, raises
 * notification and is written to the option unchanged.
 */
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class SettingModelString : SettingModelBase
    {
        private StringOption StrOption { get { return OptionBase as StringOption; } }

        private string _selectedValue = "";
        public string SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    FollowServer = false;
                    FirePropertyChanged("SelectedValue");
                    StrOption.SetValue(value);
                }
            }
        }

        public SettingModelString(StringOption option)
            : base(option)
        {
            // Written to the field, not the property, so constructing the model neither notifies
            // nor changes FollowServer nor writes back to the option.
            _selectedValue = option.Value.ToString();
        }

        /// <summary>
        /// Uses the setter, so a server value that differs from the shown text is notified and
        /// written to the option.
        /// </summary>
        protected override void ResetSelectedValue()
        {
            SelectedValue = StrOption.ServerValue.ToString();
        }
    }
}
