/*
 * Drop-down content of the multi-select combo box: a tri-state "All" check box over the Items in
 * its DataContext. Clicking "All" sets every item to the check box's state, and an item toggle
 * reaches OnUpdateAllCheckBox through UpdateAllCheckBoxCommand to recompute it. The check box is
 * checked when every item is selected, unchecked when none is, and indeterminate otherwise. Both
 * paths raise SelectedItemsChanged to listeners.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.MultiSelectComboBoxControl
{
    /// <summary>
    /// Holder for the routed command; the private constructor prevents instances.
    /// </summary>
    public sealed class Commands
    {
        private Commands()
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static RoutedUICommand UpdateAllCheckBoxCommand = new RoutedUICommand("UpdateAllCheckBoxCommand", "UpdateAllCheckBoxCommand", typeof(MultiSelectComboBoxItem));
    }

    public partial class MultiSelectComboBoxItem
    {
        public String AllItemsCheckBoxLabel { get; set; }

        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without a check.
        /// </summary>
        public event EventHandler SelectedItemsChanged = delegate { };

        public MultiSelectComboBoxItem()
        {
            InitializeComponent();
        }

        #region UI events

        private void MultiSelectComboBoxItem_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Ensure the 'All' checkbox is in the correct state
            UpdateAllCheckBox();
        }

        private void MultiSelectComboBoxItem_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This prevents the parent combobox from closing when this control is clicked on
            e.Handled = true;
        }

        /// <summary>
        /// A null state after the click is turned into unchecked, so a click never leaves the items
        /// undecided; only items whose state differs are changed, and the event fires only if at
        /// least one did.
        /// </summary>
        private void _allCheckbox_OnClick(object sender, RoutedEventArgs e)
        {
            bool changed = false;

            if (!_allCheckbox.IsChecked.HasValue)
                _allCheckbox.IsChecked = false;

            bool isChecked = _allCheckbox.IsChecked.GetValueOrDefault();

            var items = DataContext as IEnumerable<Item>;
            if (items != null)
            {
                foreach (Item item in items)
                {
                    // Change selection

                    if (item.IsSelected != isChecked)
                    {
                        item.IsSelected = isChecked;
                        changed = true;
                    }
                }
            }

            if (changed)
            {
                // Listeners get null EventArgs from this path, unlike the other places that raise
                // this event.
                SelectedItemsChanged(this, null);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// This event gets send if one of the listboxitems has been checked/unchecked.
        /// The state of the 'All' checkbox needs to be updated accordingly.
        /// </summary>
        private void OnUpdateAllCheckBox(object sender, ExecutedRoutedEventArgs e)
        {
            // The check box state is recomputed before listeners are told, so they see it already
            // matching the items.
            UpdateAllCheckBox();
            this.SelectedItemsChanged(this, new EventArgs());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// With three items of which two are selected, both flags end false and the check box
        /// becomes indeterminate; a missing or empty item sequence leaves both flags true, and the
        /// first branch checks it.
        /// </summary>
        private void UpdateAllCheckBox()
        {
            bool allItemsSelected = true;
            bool allItemsUnselected = true;

            var items = DataContext as IEnumerable<Item>;
            if (items != null)
            {
                foreach (Item item in items)
                {
                    if (item.IsSelected)
                    {
                        allItemsUnselected = false;
                    }
                    else
                    {
                        allItemsSelected = false;
                    }
                }
            }

            if (allItemsSelected)
            {
                _allCheckbox.IsChecked = true;
            }
            else if (allItemsUnselected)
            {
                _allCheckbox.IsChecked = false;
            }
            else
            {
                _allCheckbox.IsChecked = null;
            }
        }

        #endregion
    }
}
