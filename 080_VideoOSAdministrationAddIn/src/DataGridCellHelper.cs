/*
 * Builds WinForms combo-box grid cells from a list of ComboBoxItem objects, in a plain variant and
 * a setting-cell variant that fill their cells the same way. Each cell shows an item's Name and,
 * through the This property, uses the whole item object as the cell value, so a selected value can
 * be cast back to ComboBoxItem to reach its Tag. A null list throws ArgumentNullException, and an
 * empty list gives a cell with no choices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Administration.AddIn
{
    public static class DataGridCellHelper
    {
        public static DataGridViewComboBoxCell CreateComboBox(IList<ComboBoxItem> itemList)
        {
            if (itemList == null)
                throw new ArgumentNullException("itemList");

            // The returned cell is owned by the caller, which is responsible for disposing it.
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            {
                cell.DisplayMember = "Name";
                // Binding the value member to This makes the stored cell value the ComboBoxItem
                // instance itself rather than a string, so values set on the cell should be these
                // same item objects.
                cell.ValueMember = "This";

                foreach (ComboBoxItem item in itemList)
                {
                    cell.Items.Add(item);
                }
                return cell;
            }
        }

        public static DataGridViewComboSettingCell CreateSettingComboBox(IList<ComboBoxItem> itemList)
        {
            if (itemList == null)
                throw new ArgumentNullException("itemList");

            DataGridViewComboSettingCell cell = new DataGridViewComboSettingCell();
            {
                cell.DisplayMember = "Name";
                cell.ValueMember = "This";

                foreach (ComboBoxItem item in itemList)
                {
                    cell.Items.Add(item);
                }
                return cell;
            }
        }
    }

    public class ComboBoxItem
    {
        public ComboBoxItem(string name, object tag)
        {
            Name = name;
            Tag = tag;
        }

        /// <summary>
        /// Returns the item itself so that ValueMember can name a property whose value is the whole
        /// object.
        /// </summary>
        public object This
        {
            get
            {
                return this;
            }
        }

        public string Name { get; set;}

        public object Tag { get; protected set; }
    }
}
