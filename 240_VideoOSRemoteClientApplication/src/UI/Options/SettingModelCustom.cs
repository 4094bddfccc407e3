/*
 * Shows a custom option's values as combo box items, each tagged with its value object, and writes
 * the chosen value back to the option while clearing FollowServer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class SettingModelCustom : SettingModelBase
    {
        private IList<ComboBoxItem> _outcome;

        private ComboBoxItem _selectedValue;

        private CustomOption CustomOption => OptionBase as CustomOption;

        public IList<ComboBoxItem> Outcome => _outcome;

        public ComboBoxItem SelectedValue
        {
            get => _selectedValue;
            set
            {
                if (Equals(_selectedValue, value)) return;
                _selectedValue = value;
                // Any new pick stops following the server before the change is raised and the
                // chosen value's id is stored in the option.
                FollowServer = false;
                FirePropertyChanged("SelectedValue");
                CustomOption.SetValue(((CustomOptionValue)value.Tag).ValueId, false);
            }
        }
        
        public SettingModelCustom(CustomOption customOption) : base(customOption)
        {
            _outcome = new List<ComboBoxItem>();

            foreach (CustomOptionValue entry in customOption.Values)
            {
                var comboBoxItem = new ComboBoxItem { Content = entry.DisplayName, Tag = entry };
                Outcome.Add(comboBoxItem);

                // Setting the field, not the property, preselects the current value without
                // clearing FollowServer or writing back to the option.
                if (entry == customOption.Value)
                    _selectedValue = comboBoxItem;
            }
        }

        protected override void ResetSelectedValue()
        {
            // Tag is compared by reference with the server value, and Single throws unless exactly
            // one item matches.
            ComboBoxItem selectedValue = Outcome.Single(x => x.Tag == CustomOption.ServerValue);
            SelectedValue = selectedValue;
        }
    }
}
