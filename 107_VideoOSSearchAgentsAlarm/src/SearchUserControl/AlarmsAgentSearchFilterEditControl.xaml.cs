/*
 * Checkbox editor kept in step in both directions with a boolean filter value. Init subscribes to
 * the value's Changed event and copies the value to the checkbox. Every later change copies it
 * again, and checkbox events write the box state back to the value. Close removes the
 * subscription, so Init must come before Close.
 */
using System.Windows;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Alarm.SearchUserControl
{
    public partial class AlarmsAgentSearchFilterEditControl : SearchFilterEditControl
    {
        public AlarmsAgentSearchFilterEditControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            FilterValue.Changed += FilterValue_Changed;
            // The cast throws if the filter value is not a BoolFilterValue.
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }

        void FilterValue_Changed(object sender, System.EventArgs e)
        {
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        /// <summary>
        /// An unchecked or indeterminate box is stored as false.
        /// </summary>
        private void _checkBox_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            ((BoolFilterValue)FilterValue).Value = _checkBox.IsChecked.GetValueOrDefault(false);
        }
    }
}
