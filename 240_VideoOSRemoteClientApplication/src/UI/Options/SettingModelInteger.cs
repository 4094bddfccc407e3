/*
 * Shows an integer option as editable text. A changed value stops following the server, raises
 * change notification, and is written to the option only when it parses as an int.
 */
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class SettingModelInteger : SettingModelBase
    {
        private IntegerOption IntOption { get { return OptionBase as IntegerOption; } }

        /// <summary>
        /// Starts from the option's value in invariant culture, so the text box opens with the
        /// option's current number.
        /// </summary>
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
                    int intValue;
                    // Text such as "42" sets 42; text such as "4x" or "" is kept and shown but
                    // leaves the option's value as it was.
                    if (int.TryParse(value, out intValue))
                    {
                        IntOption.SetValue(intValue);
                    }
                }
            }
        }

        public SettingModelInteger(IntegerOption option)
            : base(option)
        {
            // Sets the field directly, so FollowServer keeps the state the option started with.
            _selectedValue = option.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Goes through the setter, so when the server value's text differs from the shown text, it
        /// is shown, notified and written back to the option.
        /// </summary>
        protected override void ResetSelectedValue()
        {
            SelectedValue = IntOption.ServerValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
