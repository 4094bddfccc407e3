/*
 * Code-behind for a combo box item whose data context is a list of selectable items, with one
 * check box that selects or clears all of them. The all box shows checked, unchecked or
 * indeterminate to match the items. SelectedItemsChanged reports selection changes to listeners.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.AccessControl.Plugin.UI.MultipleSelectComboBoxControl
{
    /// <summary>
    /// Interaction logic for MultipleSelectComboBoxItem.xaml
    /// </summary>
    public partial class MultipleSelectComboBoxItem : UserControl
    {
        /// <summary>
        /// Starts with an empty delegate so the event can be raised without a null check.
        /// </summary>
        public event EventHandler SelectedItemsChanged = delegate { };

        public MultipleSelectComboBoxItem()
        {
            InitializeComponent();
        }

        public string AllItemsCheckBoxLabel { get; set; }

        private void MultipleSelectComboBoxItem_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateAllCheckBox();
        }

        private void MultipleSelectComboBoxItem_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from routing further to ancestor elements.
            e.Handled = true;
        }

        private void _allCheckbox_OnClick(object sender, RoutedEventArgs e)
        {
            bool changed = false;

            // An indeterminate box after a click is treated as unchecked, so clicking a partly
            // selected list clears every item.
            if (!_allCheckbox.IsChecked.HasValue)
            {
                _allCheckbox.IsChecked = false;
            }

            bool tosetValue = _allCheckbox.IsChecked.GetValueOrDefault();

            if (DataContext is IEnumerable<Item> itemList)
            {
                foreach (var item in itemList)
                {
                    if (item.IsSelected != tosetValue)
                    {
                        item.IsSelected = tosetValue;
                        changed = true;
                    }
                }
            }

            if (changed)
            {
                // Raised only when at least one item actually changed, and with null event args.
                SelectedItemsChanged(this, null);
            }
        }

        /// <summary>
        /// Runs when the routed command executes. It raises SelectedItemsChanged even if no item
        /// changed.
        /// </summary>
        private void OnUpdateAllCheckBox(object sender, ExecutedRoutedEventArgs e)
        {
            UpdateAllCheckBox();
            SelectedItemsChanged(this, new EventArgs());
        }

        private void UpdateAllCheckBox()
        {
            // Both flags start true, so an empty list, or a data context that is not an item list,
            // gives a checked box. For example, one selected and one unselected item give
            // indeterminate (null).
            var allSelected = true;
            var allUnselected = true;

            if (DataContext is IEnumerable<Item> itemList)
            {
                foreach (var item in itemList)
                {
                    if (item.IsSelected)
                    {
                        allUnselected = false;
                    }
                    else
                    {
                        allSelected = false;
                    }
                }
            }

            if (allSelected)
            {
                _allCheckbox.IsChecked = true;
            }
            else if (allUnselected)
            {
                _allCheckbox.IsChecked = false;
            }
            else
            {
                _allCheckbox.IsChecked = null;
            }
        }
    }
}
