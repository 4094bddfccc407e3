/*
 * Keeps a checkbox and a boolean filter value in step in both directions. Init subscribes to the
 * value's Changed event and copies the current value into the checkbox. Close removes that
 * handler, so each Init should be paired with a later Close. FilterValue must be a
 * BoolFilterValue, or every cast here throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchUserControl
{
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterValues;

    /// <summary>
    /// Interaction logic for AlarmsAgentSearchFilterEditControl.xaml
    /// </summary>
    public partial class AlarmsAgentSearchFilterEditControl : SearchFilterEditControl
    {
        public AlarmsAgentSearchFilterEditControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            FilterValue.Changed += FilterValue_Changed;
            _checkBox.IsChecked = ((BoolFilterValue) FilterValue).Value;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }
        
        private void FilterValue_Changed(object sender, EventArgs e)
        {
            // Changes made to the filter value elsewhere are copied back into the checkbox.
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        /// <summary>
        /// A checkbox in the indeterminate state, where IsChecked is null, is stored as false.
        /// </summary>
        private void _checkBox_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            ((BoolFilterValue)FilterValue).Value = _checkBox.IsChecked.GetValueOrDefault(false);
        }
    }
}
