using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The overview of a platform plug-in's items that its item manager summarizes: a row per item
    /// with GetItemSummary's values under the GetItemSummaryHeaders columns. Values of columns that are
    /// not read-only can be edited; ValidateAndSave hands each changed row with its changed columns to
    /// ValidateAndSaveItemSummary. With an update interval (seconds) the unchanged rows are read anew.
    /// </summary>
    internal class PlatformStatusPaneControl : UserControlSourceGrid
    {
        private readonly ItemNode _itemNode;
        private readonly bool _editable;
        private readonly Timer _updateTimer = new Timer();
        private List<ItemManager.ItemSummaryHeader> _headers = new List<ItemManager.ItemSummaryHeader>();

        /// <summary>
        /// The changed column indexes of each changed row (zero-based row index).
        /// </summary>
        private readonly Dictionary<int, List<int>> _changedIndices = new Dictionary<int, List<int>>();
        private bool _updating;

        public event EventHandler ConfigChanged;

        public PlatformStatusPaneControl(ItemNode itemNode, bool editable)
        {
            _itemNode = itemNode;
            _editable = editable;
            _updateTimer.Tick += (sender, e) => UpdateValues();
            Grid.CellValueChanged += OnCellValueChanged;
        }

        /// <summary>
        /// The item manager's summary update interval in seconds; 0 or less reads the values once.
        /// </summary>
        public int SetUpdateInterval
        {
            set
            {
                _updateTimer.Enabled = false;
                if (value > 0)
                {
                    _updateTimer.Interval = value * 1000;
                    _updateTimer.Enabled = true;
                }
            }
        }

        public void SetHeaders(List<ItemManager.ItemSummaryHeader> headers)
        {
            _headers = headers;
            base.SetHeaders(headers.Select(header => (object)new GridHeader(header.Name, header.Type)).ToList());
        }

        public void SetItems(List<Item> items)
        {
            _updating = true;
            Clear(false);
            _changedIndices.Clear();
            foreach (Item item in items)
            {
                AddRow(GetCells(item).Cast<object>().ToList(), item);
            }
            _updating = false;
        }

        /// <summary>
        /// Saves the changed rows; false, with the refused cell selected, when the item manager refuses one.
        /// </summary>
        public bool ValidateAndSave()
        {
            Grid.EndEdit();
            foreach (KeyValuePair<int, List<int>> changed in _changedIndices.ToList())
            {
                List<object> values = GetRow(changed.Key + 1, out object item).ToList();
                if (!_itemNode.ItemManager.ValidateAndSaveItemSummary((Item)item, values, changed.Value, out int errIndex))
                {
                    SetFocus(new Position(changed.Key, errIndex));
                    return false;
                }
                _changedIndices.Remove(changed.Key);
            }
            return true;
        }

        private List<GridCell> GetCells(Item item)
        {
            return _itemNode.ItemManager.GetItemSummary(item)
                .Select((value, i) => new GridCell(value, !_editable || i >= _headers.Count || _headers[i].ReadOnly))
                .ToList();
        }

        private void UpdateValues()
        {
            _updating = true;
            for (int row = 0; row < Grid.RowCount; row++)
            {
                // A row being edited or holding unsaved changes keeps what the user entered.
                if (!_changedIndices.ContainsKey(row) && !(Grid.IsCurrentCellInEditMode && Grid.CurrentCell.RowIndex == row))
                {
                    SetRow(GetCells((Item)GetTag(row + 1)), row + 1);
                }
            }
            _updating = false;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updating || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (!_changedIndices.TryGetValue(e.RowIndex, out List<int> changed))
            {
                _changedIndices[e.RowIndex] = changed = new List<int>();
            }
            if (!changed.Contains(e.ColumnIndex))
            {
                changed.Add(e.ColumnIndex);
            }
            ConfigChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _updateTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
