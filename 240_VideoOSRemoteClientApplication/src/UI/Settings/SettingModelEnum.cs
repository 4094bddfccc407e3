/*
 * Shows an enum option as a list of display strings and maps the chosen string back to its enum
 * value. The current and server values are found by comparing their ToString text. Picking a
 * string by hand switches follow-server off.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Options;


namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingModelEnum : SettingModelBase
    {
        /// <summary>
        /// Stays "" when the constructor finds no match, so the setter's Equals call has a non-null
        /// string to work on.
        /// </summary>
        string _selectedValue = "";
        private IList<string> _outcome;
        private EnumOption EnumOption => OptionBase as EnumOption;

        public IList<string> Outcome => _outcome;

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
                    // Changed by hand, so follow-server is switched off unless the base class is
                    // resetting.
                    FollowServer = false;
                    FirePropertyChanged(nameof(SelectedValue));
                    // The text must equal a pair's DisplayString for the option to change;
                    // otherwise only the shown text changes.
                    foreach (VideoOS.RemoteClient.Application.Data.Options.UIOptionValue optionPair in EnumOption.UIOptionValue)
                    {
                        if (optionPair.DisplayString.ToString() == _selectedValue)
                        {
                            EnumOption.SetValue(optionPair.EnumValue);
                            break;
                        }
                    }
                }
            }
        }

        public SettingModelEnum(EnumOption enumOption) : base(enumOption)
        {
            _outcome = new List<string>();

            foreach (UIOptionValue enumValue in enumOption.UIOptionValue)
            {
                Outcome.Add(enumValue.ToString());
                // Matches by the enum values' text rather than by the values themselves.
                if (enumValue.EnumValue.ToString() == enumOption.Value.ToString())
                    _selectedValue = enumValue.ToString();
            }
        }
        /// <summary>
        /// Finds the pair whose enum text equals the server value's text; if none matches, nothing
        /// changes.
        /// </summary>
        protected override void ResetSelectedValue()
        {
            foreach (UIOptionValue optionPair in EnumOption.UIOptionValue)
            {
                if (optionPair.EnumValue.ToString() == EnumOption.ServerValue.ToString())
                {
                    SelectedValue = optionPair.ToString();
                    break;
                }
            }
        }
    }
}
