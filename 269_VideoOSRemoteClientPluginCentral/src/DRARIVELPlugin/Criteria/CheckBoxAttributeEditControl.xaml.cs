/*
 * Keeps a check box and a boolean filter value in step in both directions. Init must run first: it
 * subscribes to the value's Changed event, copies the value into the box, then wires the box's
 * Checked and Unchecked events to write back. Close removes only the filter subscription.
 */
using System;
using System.Windows;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria
{
    /// <summary>
    /// Interaction logic for CheckBoxAttributeEditControl.xaml
    /// </summary>
    internal partial class CheckBoxAttributeEditControl : SearchFilterEditControl
    {
        public static readonly DependencyProperty CheckBoxTextValueProperty =
            DependencyProperty.Register(nameof(CheckBoxTextValue), typeof(string), typeof(CheckBoxAttributeEditControl), new PropertyMetadata(string.Empty));

        public string CheckBoxTextValue
        {
            get => (string)GetValue(CheckBoxTextValueProperty);
            set => SetValue(CheckBoxTextValueProperty, value);
        }

        public CheckBoxAttributeEditControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            FilterValue.Changed += FilterValue_Changed;

            // The value is copied before the check handlers are attached, so this first assignment
            // does not write back to the filter value.
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;

            _checkBox.Checked += OnCheckChanged;
            _checkBox.Unchecked += OnCheckChanged;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }

        private void FilterValue_Changed(object sender, EventArgs e)
        {
            // If this changes the box's state, the raised Checked or Unchecked event writes the
            // same value back to the filter value.
            _checkBox.IsChecked = ((BoolFilterValue)FilterValue).Value;
        }

        private void OnCheckChanged(object sender, RoutedEventArgs e)
        {
            var filterValue = (BoolFilterValue)FilterValue;
            // IsChecked is nullable, and a null (indeterminate) state is stored as false.
            filterValue.Value = _checkBox.IsChecked.GetValueOrDefault();
        }
    }
}
