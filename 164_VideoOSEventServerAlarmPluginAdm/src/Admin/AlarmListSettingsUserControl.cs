/*
 * Lets the user split the alarm list columns between an "available" list and a "selected" list,
 * moving highlighted entries between them with the Add and Remove buttons. The Columns setter
 * places every AlarmListColumn value into one of the two list boxes. The getter reads the chosen
 * columns back from the selected box. Each move notifies the linked AlarmDataSettingsUserControl,
 * if one is set, that the user changed the configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AlarmPlugin.Shared;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class AlarmListSettingsUserControl : UserControl
    {
        public List<AlarmListColumn> Columns
        {
            get
            {
                // Both list boxes are Sorted, so the returned order follows the displayed,
                // translated names rather than the enum order.
                var columns = new List<AlarmListColumn>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsSelectedListBox.Items)
                {
                    columns.Add(item.Column);
                }

                return columns;
            }
            set
            {
                // Each enum value lands in exactly one list: the selected list if value contains
                // it, otherwise the available list. Items are appended, so entries already present
                // remain unless Clear was called first.
                foreach (AlarmListColumn column in Enum.GetValues(typeof(AlarmListColumn)))
                {
                    var listItem = new AlarmListColumnListBoxItem(column);
                    if (value.Contains(column))
                    {
                        _listSettingsSelectedListBox.Items.Add(listItem);
                    }
                    else
                    {

                        _listSettingsAvailableListBox.Items.Add(listItem);
                    }
                }
            }
        }

        /// <summary>
        /// Receives change notifications when columns are moved; while it is null, moves are not
        /// reported to anyone.
        /// </summary>
        public AlarmDataSettingsUserControl AlarmDataSettingsUserControl { get; set; }

        public AlarmListSettingsUserControl()
        {
            InitializeComponent();
        }

        internal void Clear()
        {
            _listSettingsAvailableListBox.Items.Clear();
            _listSettingsSelectedListBox.Items.Clear();
        }

        private void _listSettingsAddButton_Click(object sender, EventArgs e)
        {
            if (_listSettingsAvailableListBox.SelectedItems.Count > 0)
            {

                // SelectedItems shrinks as items are removed from the list box, so it is copied
                // first rather than being changed while it is being enumerated.
                var selectedItems = new List<AlarmListColumnListBoxItem>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsAvailableListBox.SelectedItems)
                {
                    selectedItems.Add(item);
                }

                foreach (var selectedItem in selectedItems)
                {
                    _listSettingsSelectedListBox.Items.Add(selectedItem);
                    _listSettingsAvailableListBox.Items.Remove(selectedItem);
                }

                AlarmDataSettingsUserControl?.OnConfigurationChangedByUser(this, EventArgs.Empty);
            }
        }          

        private void _listSettingsRemoveButton_Click(object sender, EventArgs e)
        {
            if (_listSettingsSelectedListBox.SelectedItems.Count > 0)
            {
                // Copied before moving for the same reason as in the Add handler.
                var selectedItems = new List<AlarmListColumnListBoxItem>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsSelectedListBox.SelectedItems)
                {
                    selectedItems.Add(item);
                }

                foreach (var selectedItem in selectedItems)
                {
                    _listSettingsAvailableListBox.Items.Add(selectedItem);
                    _listSettingsSelectedListBox.Items.Remove(selectedItem);
                }

                AlarmDataSettingsUserControl?.OnConfigurationChangedByUser(this, EventArgs.Empty);
            }
        }

        private void _listSettingsSelectedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove is disabled whenever every item in the selected list is highlighted, so the
            // button cannot empty that list. With three columns and all three highlighted it is
            // off; with two highlighted it is on. An empty list with nothing highlighted also
            // compares equal and disables it.
            if (_listSettingsSelectedListBox.Items.Count == _listSettingsSelectedListBox.SelectedItems.Count)
            {
                _listSettingsRemoveButton.Enabled = false;
            }
            else
            {
                _listSettingsRemoveButton.Enabled = true;
            }
        }
    }

    public class AlarmListColumnListBoxItem
    {
        public AlarmListColumn Column { get; }

        public AlarmListColumnListBoxItem(AlarmListColumn column)
        {
            Column = column;
        }

        /// <summary>
        /// The list boxes display items through ToString, so each entry shows the translated column
        /// name.
        /// </summary>
        public override string ToString()
        {
            return TranslateColumnName.Translate(Column);
        }
    }
}
