/*
 * Combo box over the Items in its DataContext that shows a summary label instead of a selection.
 * The ComboBox's own selection is cleared as soon as it is set, so only the label text matters.
 * The label is AllItemsSelectedLabel when every item is selected, NoItemsSelectedLabel when none
 * is, and otherwise the selected texts joined by commas. When the drop-down closes or Update is
 * called, an empty selection is turned into a full one and SelectedItemsChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Item = VideoOS.LPR.Plugin.Client.LPRWorkspace.MultiSelectComboBoxControl.Item;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.MultiSelectComboBoxControl
{
    public partial class MultiSelectComboBox
    {
        public String NoItemsSelectedLabel { get; set; }
        public String AllItemsSelectedLabel { get; set; }
        public String AllItemsCheckBoxLabel { get; set; }

        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without a check.
        /// </summary>
        public event EventHandler SelectedItemsChanged = delegate { };

        public MultiSelectComboBox()
        {
            InitializeComponent();
        }

        // This one gets called when the value of this control has been externally changed
        internal void Update()
        {
            // The selection is repaired before the label is rebuilt, so the label shows any items
            // this reselected.
            EnsureItemSelected();

            UpdateItemSelection();
        }

        #region UI events

        private void _combobox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This control is a label (non selectable)
            _combobox.SelectedItem = null;
        }

        private void MultiSelectComboBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Ensure the combobox label shows the correct content
            UpdateItemSelection();
        }

        private void MultiSelectComboBox_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Ensure the combobox label shows the correct content
            UpdateItemSelection();
        }

        /// <summary>
        /// Refreshes the label, then forwards the change to listeners of this control.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void MultiSelectComboBoxItem_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            UpdateItemSelection();
            SelectedItemsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Closing the drop-down applies the same repair and label refresh as Update.
        /// </summary>
        private void _combobox_OnDropDownClosed(object sender, EventArgs e)
        {
            EnsureItemSelected();

            UpdateItemSelection();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Does nothing unless DataContext is an IEnumerable of Item; an empty sequence counts as
        /// all unselected, so SelectedItemsChanged is still raised although no item changes.
        /// </summary>
        private void EnsureItemSelected()
        {
            var items = DataContext as IEnumerable<Item>;
            if (items != null)
            {
                bool allItemsUnselected = true;

                foreach (Item item in items)
                {
                    if (item.IsSelected)
                    {
                        allItemsUnselected = false;
                        break;
                    }
                }

                // Ensure there's always at least one item selected
                if (allItemsUnselected)
                {
                    foreach (Item item in items)
                    {
                        item.IsSelected = true;
                    }

                    // Notify others of the changes
                    SelectedItemsChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// For items A (selected), B (not selected) and C (selected) the loop builds "A, C, ", and
        /// the trailing separator is cut to give "A, C"; a missing or empty item sequence leaves
        /// allItemsSelected true and shows AllItemsSelectedLabel.
        /// </summary>
        private void UpdateItemSelection()
        {
            string newContent = string.Empty;
            bool allItemsSelected = true;

            var items = DataContext as IEnumerable<Item>;
            if (items != null)
            {
                foreach (Item item in items)
                {
                    // Compose new content
                    if (item.IsSelected)
                    {
                        newContent += item.Text + ", ";
                    }
                    else
                    {
                        allItemsSelected = false;
                    }
                }
            }

            // See if the new content is a summarized version
            if (allItemsSelected)
            {
                newContent = AllItemsSelectedLabel;
            }
            else if (string.IsNullOrEmpty(newContent))
            {
                newContent = NoItemsSelectedLabel;
            }
            else
            {
                // Drops the final ", " added after the last selected text.
                newContent = newContent.Substring(0, newContent.Length - 2);
            }

            // Update label
            _comboBoxTextBlock.Text = newContent;
        }

        #endregion
    }
}
