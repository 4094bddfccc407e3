/*
 * View model for the properties panel, bound to one AlarmViewItemManager. The constructor copies
 * the manager's current values into the bindable properties. Each setter then writes back to the
 * manager, which stores the values as view item properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    internal class AlarmViewPropertiesUserControlViewModel : ViewModelBase
    {
        private readonly AlarmViewItemManager _viewItemManager;

        private const int MIN_ROWS_COUNT = 1;
        private const int MAX_ROWS_COUNT = 999;

        /// <summary>
        /// Item order matters: index 0 is the alarm source and index 1 the event source, matching
        /// the mapping to EventMode below.
        /// </summary>
        static private List<string> _dataSourceComboBoxItems = new List<string> { resources.Strings.DataSourceComboBoxAlarmItem, resources.Strings.DataSourceComboBoxEventItem };

        public static List<string> DataSourceComboBoxItems
        {
            get { return _dataSourceComboBoxItems; }
        }

        private bool _showNavTreeCheckBoxChecked;
        private string _maxRowsTextBox;
        private int _selectedDataSourceItemIndex;

        public AlarmViewPropertiesUserControlViewModel(AlarmViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;

            // Set view values from model
            ShowNavTreeCheckBoxChecked = _viewItemManager.ShowTreeView;
            MaxRowsTextBox = _viewItemManager.MaxRows.ToString();
            // EventMode true selects index 1 (event), false selects index 0 (alarm).
            SelectedDataSourceItemIndex = _viewItemManager.EventMode ? 1 : 0;
        }

        public int SelectedDataSourceItemIndex
        {
            get { return _selectedDataSourceItemIndex; }
            set
            {
                if (SetProperty(ref _selectedDataSourceItemIndex, value))
                {
                    // The manager is written only when the selected index changed and disagrees
                    // with its current EventMode. An index other than 0 or 1 leaves the manager
                    // unchanged.
                    if (_selectedDataSourceItemIndex == 1 && !_viewItemManager.EventMode)
                        _viewItemManager.EventMode = true;
                    else if (_selectedDataSourceItemIndex == 0 && _viewItemManager.EventMode)
                        _viewItemManager.EventMode = false;
                }
            }
        }

        public bool ShowNavTreeCheckBoxChecked
        {
            get { return _showNavTreeCheckBoxChecked; }
            set
            {
                if (SetProperty(ref _showNavTreeCheckBoxChecked, value))
                    _viewItemManager.ShowTreeView = _showNavTreeCheckBoxChecked;
            }
        }

        /// <summary>
        /// Typed text is rejected when any character is not a digit. The 1 to 999 range is enforced
        /// in the MaxRowsTextBox setter.
        /// </summary>
        public void ValidateNumericEntry(object sender, TextCompositionEventArgs e)
        {
            // if you want to define a minimum or maximum, it's easier to just handle  
            // the digits check and allow the TextChanged function to enforce min and max
            e.Handled = e.Text.Any(c => !Char.IsDigit(c));

        }

        public string MaxRowsTextBox
        {
            get { return _maxRowsTextBox; }
            set
            {
                int val;
                // A failed parse leaves val at 0, which clamps to 1. For example, "" becomes 1 and
                // "1500" becomes 999.
                Int32.TryParse(value, out val);
                if (val < MIN_ROWS_COUNT)
                    val = MIN_ROWS_COUNT;
                else if (val > MAX_ROWS_COUNT)
                    val = MAX_ROWS_COUNT;

                // The text box shows the clamped value. The manager's MaxRows is assigned on every
                // set, even when the text did not change.
                SetProperty(ref _maxRowsTextBox, val.ToString());
                _viewItemManager.MaxRows = val;
            }
        }
    }
}
