using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// Setting control displayed as combobox
    /// </summary>
    public class SettingModelEnum : SettingModelBase
    {
        #region Private fields

        /// <summary>
        /// Starts empty and stays empty if the current value matches no choice, so the combo box
        /// then shows no selection.
        /// </summary>
        private string _selectedValue = "";

        private IList<string> _outcome;

        private EnumOption EnumOption
        {
            get { return OptionBase as EnumOption; }
        }
        #endregion

        /// <summary>
        /// Gets the enum values.
        /// </summary>
        public IList<string> Outcome
        {
            get
            {
                return _outcome;
            }
        }


        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                // A null value throws only when _selectedValue is null; from "" it is just a
                // change.
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;

                    // If a value is selected, it should no longer follow server
                    FollowServer = false;
                    FirePropertyChanged("SelectedValue");

                    // Set option value
                    foreach (UIOptionValue uiOptionValue in EnumOption.UIOptionValue)
                    {
                        // Matches on DisplayString here, while the constructor and reset use
                        // ToString; the two must give the same text or the option value is not
                        // set.
                        if (uiOptionValue.DisplayString.ToString() == _selectedValue)
                        {
                            EnumOption.SetValue(uiOptionValue.EnumValue);
                            break;
                        }
                    }
                }
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingModelEnum" /> class.
        /// </summary>
        /// <param name="enumOption">The enum option.</param>
        public SettingModelEnum(EnumOption enumOption)
            : base(enumOption)
        {
            // Get possible values for the option
            _outcome = new List<string>();

            // Get selected value for this element
            foreach (UIOptionValue uiOptionValue in enumOption.UIOptionValue)
            {
                Outcome.Add(uiOptionValue.ToString());

                // Compared as strings, so the enum value and the option value only need to print
                // the same.
                if (uiOptionValue.EnumValue.ToString() == enumOption.Value.ToString())
                {
                    _selectedValue = uiOptionValue.ToString();
                }
            }
        }
        #endregion

        protected override void ResetSelectedValue()
        {
            foreach (UIOptionValue uiOptionValue in EnumOption.UIOptionValue)
            {
                if (uiOptionValue.EnumValue.ToString() == EnumOption.ServerValue.ToString())
                {
                    // Goes through the setter, so the option value is also set to the server
                    // value.
                    SelectedValue = uiOptionValue.ToString();
                    break;
                }
            }
        }
    }

}
