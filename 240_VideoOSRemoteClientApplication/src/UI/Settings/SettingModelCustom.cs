/*
 * Lets the user pick one display name from a custom option's values and writes the matching value
 * id back to the option. Choosing a value by hand switches follow-server off. Reset picks the
 * server value's display name.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingModelCustom : SettingModelBase
    {
        /// <summary>
        /// The display names of all values, in the option's own order, for the combo box.
        /// </summary>
        private readonly IList<string> _outcome;
        /// <summary>
        /// Stays null when no value matches the option's current value in the constructor.
        /// </summary>
        private string _selectedValue;

        private CustomOption CustomOption => OptionBase as CustomOption;

        public IList<string> Outcome => _outcome;

        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                // The static Equals also handles a null current or new value.
                if (Equals(_selectedValue, value))
                    return;

                _selectedValue = value;
                // A value chosen by hand switches follow-server off, except during
                // ResetSelectedValue, where the base guard blocks it.
                FollowServer = false;
                FirePropertyChanged(nameof(SelectedValue));
                
                // Looked up by display name; with duplicate names the first one wins, and with no
                // match the option keeps its previous value.
                CustomOptionValue val = CustomOption.Values.FirstOrDefault(x => x.DisplayName.Equals(_selectedValue));

                if (val != null)
                {
                    CustomOption.SetValue(val.ValueId, false);
                }
            }
        }

        public SettingModelCustom(CustomOption customOption) : base(customOption)
        {
            _outcome = new List<string>();

            foreach (CustomOptionValue value in customOption.Values)
            {
                Outcome.Add(value.DisplayName);
                // The selection is the value that == matches against the option's current Value.
                if (value == customOption.Value)
                    _selectedValue = value.DisplayName;
            }
 
        }
        protected override void ResetSelectedValue()
        {
            // Setting SelectedValue here also writes the server value's id to the option.
            SelectedValue = CustomOption.ServerValue.DisplayName;
        }
    }
}
