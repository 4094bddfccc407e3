/*
 * A window built in code that lists disabled alarms in a three-column list view over an observable
 * collection of Row wrappers. Update replaces all rows, turning each item's time into text through
 * the convert-time callback. The context menu enables Modify only for exactly one selected row and
 * Delete for one or more. Modify opens a DisableSetupWindow modally with the row's item and the
 * callbacks. Delete asks the delete callback about each selected row and removes only the rows it
 * approves.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.DisableAlarm
{
    /// <summary>
    /// Lists the disabled alarms; its context menu modifies one in a DisableSetupWindow or deletes
    /// the selected ones.
    /// </summary>
    public class DisableWindow : Window
    {
        /// <summary>
        /// The change and convert-time callbacks are passed on to each DisableSetupWindow opened by
        /// Modify.
        /// </summary>
        private readonly DisableWindowCallback _callBack;
        private readonly DisableWindowDeleteCallback _deleteCallBack;
        private readonly DisableWindowConvertTimeCallback _convertTimeCallBack;
        private readonly ObservableCollection<Row> _rows = new ObservableCollection<Row>();
        private readonly ListView _listView = new ListView();

        public DisableWindow(DisableWindowCallback callBack, DisableWindowDeleteCallback deleteCallBack, DisableWindowConvertTimeCallback convertTimeCallBack)
        {
            _callBack = callBack;
            _deleteCallBack = deleteCallBack;
            _convertTimeCallBack = convertTimeCallBack;
            Width = 500;
            Height = 300;
            var gridView = new GridView();
            gridView.Columns.Add(new GridViewColumn { Header = "Source", DisplayMemberBinding = new Binding(nameof(Row.Source)), Width = 200 });
            gridView.Columns.Add(new GridViewColumn { Header = "Disabled until", DisplayMemberBinding = new Binding(nameof(Row.Time)), Width = 140 });
            gridView.Columns.Add(new GridViewColumn { Header = "Comment", DisplayMemberBinding = new Binding(nameof(Row.Comment)), Width = 140 });
            _listView.View = gridView;
            _listView.ItemsSource = _rows;
            var modify = new MenuItem { Header = "Modify" };
            modify.Click += (s, e) => Modify();
            var delete = new MenuItem { Header = "Delete" };
            delete.Click += (s, e) => Delete();
            _listView.ContextMenu = new ContextMenu { Items = { modify, delete } };
            // Menu states are recomputed each time the menu opens, so they always match the
            // current selection.
            _listView.ContextMenuOpening += (s, e) =>
            {
                modify.IsEnabled = _listView.SelectedItems.Count == 1;
                delete.IsEnabled = _listView.SelectedItems.Count > 0;
            };
            Content = _listView;
        }

        /// <summary>
        /// Shows the given items in place of the earlier ones.
        /// </summary>
        public void Update(DisableAlarmListItem[] disableAlarmListItems)
        {
            // Clearing first means rows from an earlier call never remain. A null array throws
            // after the clear, which leaves the list empty.
            _rows.Clear();
            foreach (DisableAlarmListItem item in disableAlarmListItems)
            {
                // The display text is whatever ToString gives for the callback's result, computed
                // once here and not refreshed later.
                _rows.Add(new Row(item, _convertTimeCallBack(item.Time).ToString()));
            }
        }

        private void Modify()
        {
            if (_listView.SelectedItem is Row row)
            {
                // ShowDialog blocks until the setup window closes, with this window as its owner.
                // Nothing here reloads the rows afterwards; the list changes only when Update is
                // called again.
                new DisableSetupWindow(row.Item, row.Item.ServerId, true, _callBack, _convertTimeCallBack) { Owner = this }.ShowDialog();
            }
        }

        private void Delete()
        {
            // The selection is copied first because removing a row from _rows also changes
            // SelectedItems, which the loop would otherwise be enumerating.
            foreach (Row row in _listView.SelectedItems.Cast<Row>().ToList())
            {
                // A row stays in the list when the callback returns false.
                if (_deleteCallBack(row.Item.DisableAlarmItemId, row.Item.SourceId, row.Item.ServerId))
                {
                    _rows.Remove(row);
                }
            }
        }

        /// <summary>
        /// Wraps one list item for display. Source and Comment are read from the item on each
        /// access, while Time is the text fixed when the row was made.
        /// </summary>
        private class Row
        {
            public Row(DisableAlarmListItem item, string time)
            {
                Item = item;
                Time = time;
            }

            public DisableAlarmListItem Item { get; }

            public string Source => Item.SourceName;

            public string Time { get; }

            public string Comment => Item.Comment;
        }
    }
}
