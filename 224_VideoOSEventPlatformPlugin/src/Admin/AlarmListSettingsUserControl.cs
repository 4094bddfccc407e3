using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using System.Collections.Generic;
using System;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Settings for getting settings regarding list of columns in the Alarm Manager
    /// </summary>
    public partial class AlarmListSettingsUserControl : UserControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets the columns in the smart client Alarm Manager
        /// </summary>
        /// <value>The columns.</value>
        public List<AlarmListColumn> Columns
        {
            get
            {
                // The selected list box is sorted, so columns come back in display-name order, not
                // in the order they were added or set.
                List<AlarmListColumn> l = new List<AlarmListColumn>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsSelectedListBox.Items)
                    l.Add(item.Column);
                return l;
            }
            // Adds to both lists without clearing them, so call Clear first or every column will
            // appear twice. Each enum value goes into exactly one list, and value must not be
            // null.
            set
            {
                foreach (AlarmListColumn item in Enum.GetValues(typeof(AlarmListColumn)))
                {
                    AlarmListColumnListBoxItem i = new AlarmListColumnListBoxItem(item);
                    if (value.Contains(item))
                        _listSettingsSelectedListBox.Items.Add(i);
                    else
                        _listSettingsAvailableListBox.Items.Add(i);
                }
            }
        }

        /// <summary>
        /// Gets or sets the alarm data settings user control. Used to raise configuration chaged event when user change setting</summary>
        /// <value>The alarm data settings user control.</value>
        public AlarmDataSettingsUserControl AlarmDataSettingsUserControl
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public AlarmListSettingsUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Internal methods

        internal void Clear()
        {
            _listSettingsAvailableListBox.Items.Clear();
            _listSettingsSelectedListBox.Items.Clear();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles the Click event of the _listSettingsAddButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _listSettingsAddButton_Click(object sender, EventArgs e)
        {
            if (_listSettingsAvailableListBox.SelectedItems.Count > 0)
            {
                // The selected items are copied first because removing from Items while
                // enumerating SelectedItems changes the collection being enumerated.
                List<AlarmListColumnListBoxItem> items = new List<AlarmListColumnListBoxItem>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsAvailableListBox.SelectedItems)
                    items.Add(item);

                foreach (AlarmListColumnListBoxItem item in items)
                {
                    _listSettingsSelectedListBox.Items.Add(item);
                    _listSettingsAvailableListBox.Items.Remove(item);
                }

                // The change is reported only when at least one item was moved, and only if a data
                // settings control has been attached.
                if (AlarmDataSettingsUserControl != null)
                    AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handles the Click event of the _listSettingsRemoveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _listSettingsRemoveButton_Click(object sender, EventArgs e)
        {
            if (_listSettingsSelectedListBox.SelectedItems.Count > 0)
            {
                // The selection is copied before moving for the same reason as in the add handler.
                List<AlarmListColumnListBoxItem> items = new List<AlarmListColumnListBoxItem>();
                foreach (AlarmListColumnListBoxItem item in _listSettingsSelectedListBox.SelectedItems)
                    items.Add(item);

                foreach (AlarmListColumnListBoxItem item in items)
                {
                    _listSettingsAvailableListBox.Items.Add(item);
                    _listSettingsSelectedListBox.Items.Remove(item);
                }

                if (AlarmDataSettingsUserControl != null)
                    AlarmDataSettingsUserControl.OnConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the _listSettingsSelectedListBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _listSettingsSelectedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove is disabled when every selected column is highlighted, so the user cannot
            // empty the selected list in one step. This also applies when that list is empty.
            if (_listSettingsSelectedListBox.Items.Count == _listSettingsSelectedListBox.SelectedItems.Count)
                _listSettingsRemoveButton.Enabled = false;
            else
                _listSettingsRemoveButton.Enabled = true;
        }
        #endregion
    }


    #region List of columns helper class

    /// <summary>
    /// Wraps a column so the list box shows its translated name while Columns can still read back
    /// the enum value.
    /// </summary>
    public class AlarmListColumnListBoxItem
    {
        private AlarmListColumn _column;
        public AlarmListColumn Column
        {
            get
            {
                return _column;
            }
        }

        public AlarmListColumnListBoxItem(AlarmListColumn column)
        {
            _column = column;
        }

        public override string ToString()
        {
            return VideoOS.Event.PlatformPlugin.Shared.Util.TranslateColumnName(_column);
        }
    }

    #endregion
}
