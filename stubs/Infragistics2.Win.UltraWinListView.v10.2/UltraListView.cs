// Stand-in for Infragistics.Win.UltraWinListView.UltraListView: a Windows Forms list view whose
// items show their Value under the main column, with the image of the list's ImageList that the
// item's appearance names by index, and their sub-item values under the sub-item columns.
// ItemSelectionChanged is raised once the selection changed; SelectedItems are the list's items.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ItemSelectionChangedEventArgs : System.EventArgs
    {
    }

    public class UltraListView : ListView, ISupportInitialize
    {
        private readonly ColumnHeader _mainColumn = new ColumnHeader();

        public UltraListView()
        {
            Columns.Add(_mainColumn);
            Items = new UltraListViewItemsCollection(this);
            MainColumn = new UltraListViewMainColumn(_mainColumn);
            SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
            ItemSettings = new UltraListViewItemSettings(this);
        }

        public new UltraListViewSelectedItemsCollection SelectedItems => new UltraListViewSelectedItemsCollection(this);

        public UltraListViewSubItemColumnsCollection SubItemColumns { get; }

        public UltraListViewItemSettings ItemSettings { get; }

        public new event ItemSelectionChangedEventHandler ItemSelectionChanged;

        public new UltraListViewItemsCollection Items { get; }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
        }

        public UltraListViewMainColumn MainColumn { get; }

        public new UltraListViewStyle View
        {
            get { return base.View == System.Windows.Forms.View.Details ? UltraListViewStyle.Details : UltraListViewStyle.List; }
            set { base.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : System.Windows.Forms.View.List; }
        }

        public UltraListViewSettingsDetails ViewSettingsDetails => new UltraListViewSettingsDetails(this);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraListViewItemsCollection : Collection<UltraListViewItem>
    {
        private readonly UltraListView _list;

        internal UltraListViewItemsCollection(UltraListView list)
        {
            _list = list;
        }

        protected override void InsertItem(int index, UltraListViewItem item)
        {
            base.InsertItem(index, item);
            ((ListView)_list).Items.Insert(index, item.Shown);
        }

        protected override void RemoveItem(int index)
        {
            ((ListView)_list).Items.Remove(this[index].Shown);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ((ListView)_list).Items.Clear();
        }

        public void AddRange(UltraListViewItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>Whether an item has the key.</summary>
        public bool Exists(string key)
        {
            return this.Any(item => item.Key == key);
        }
    }

    /// <summary>The list's selected items, in the list's order; Clear selects none.</summary>
    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView _list;

        internal UltraListViewSelectedItemsCollection(UltraListView list)
        {
            _list = list;
        }

        private List<UltraListViewItem> Selected => ((ListView)_list).SelectedItems.Cast<ListViewItem>().Select(shown => _list.Items.First(item => item.Shown == shown)).ToList();

        public int Count => ((ListView)_list).SelectedIndices.Count;

        public UltraListViewItem this[int index] => Selected[index];

        public void Clear()
        {
            ((ListView)_list).SelectedItems.Clear();
        }

        public IEnumerator<UltraListViewItem> GetEnumerator() => Selected.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewItemSettings
    {
        private readonly UltraListView _list;

        internal UltraListViewItemSettings(UltraListView list)
        {
            _list = list;
        }

        public bool HideSelection
        {
            get { return _list.HideSelection; }
            set { _list.HideSelection = value; }
        }
    }

    /// <summary>A column that shows the items' sub-item values (in the order of the columns).</summary>
    public class UltraListViewSubItemColumn
    {
        public UltraListViewSubItemColumn()
        {
        }

        /// <summary>The designer's form: a column with its key.</summary>
        public UltraListViewSubItemColumn(string key)
        {
            Key = key;
        }

        internal ColumnHeader Header { get; } = new ColumnHeader();

        public string Key
        {
            get { return Header.Name; }
            set { Header.Name = value; }
        }

        public string Text
        {
            get { return Header.Text; }
            set { Header.Text = value; }
        }

        public int Width
        {
            get { return Header.Width; }
            set { Header.Width = value; }
        }

        /// <summary>
        /// The stub only stores this value, so columns stay in the order they were added. The
        /// library places the column in details view by this position.
        /// </summary>
        public int VisiblePositionInDetailsView { get; set; }
    }

    public class UltraListViewSubItemColumnsCollection : Collection<UltraListViewSubItemColumn>
    {
        private readonly UltraListView _list;

        internal UltraListViewSubItemColumnsCollection(UltraListView list)
        {
            _list = list;
        }

        protected override void InsertItem(int index, UltraListViewSubItemColumn column)
        {
            base.InsertItem(index, column);
            _list.Columns.Insert(index + 1, column.Header);
        }

        public void AddRange(UltraListViewSubItemColumn[] columns)
        {
            foreach (var column in columns)
                Add(column);
        }
    }

    public class UltraListViewItem
    {
        public UltraListViewItem(string key)
        {
            Shown = new ListViewItem { Name = key };
            Appearance.PropertyChanged += (sender, e) =>
            {
                // Only an int is honoured here, as an index into the small image list; the
                // library's appearance also accepts an Image object, which this stub ignores.
                if (Appearance.Image is int)
                    Shown.ImageIndex = (int)Appearance.Image;
            };
        }

        /// <summary>An item with its value and its sub-items' values.</summary>
        public UltraListViewItem(object value, object[] subItemValues)
            : this((string)null)
        {
            Value = value;
            foreach (object subItemValue in subItemValues ?? new object[0])
                Shown.SubItems.Add(subItemValue?.ToString() ?? string.Empty);
        }

        public string Key
        {
            get { return Shown.Name; }
            set { Shown.Name = value; }
        }

        public object Tag { get; set; }

        /// <summary>The text shown: the value's.</summary>
        public string Text => Shown.Text;

        public bool IsSelected => Shown.Selected;

        /// <summary>The item's place in its list's items; -1 while it is in none.</summary>
        public int Index => (Shown.ListView as UltraListView)?.Items.IndexOf(this) ?? -1;

        /// <summary>The item's area in its list; null while it is in none.</summary>
        public UIElement UIElement => Shown.ListView != null ? new UIElement(Shown.Bounds, this) : null;

        /// <summary>Takes the item out of its list.</summary>
        public void Dispose()
        {
            Shown.Remove();
        }

        internal ListViewItem Shown { get; }

        public Appearance Appearance { get; } = new Appearance();

        public object Value
        {
            get { return Shown.Tag; }
            set
            {
                Shown.Tag = value;
                Shown.Text = value?.ToString() ?? string.Empty;
            }
        }
    }

    public class UltraListViewMainColumn
    {
        private readonly ColumnHeader _column;

        internal UltraListViewMainColumn(ColumnHeader column)
        {
            _column = column;
        }

        public string Text
        {
            get { return _column.Text; }
            set { _column.Text = value; }
        }

        public int Width
        {
            get { return _column.Width; }
            set { _column.Width = value; }
        }

        /// <summary>
        /// The stub only stores this value and draws no sort arrow in the header, whereas the
        /// library shows sort indicators in the column header when this is enabled.
        /// </summary>
        public DefaultableBoolean ShowSortIndicators { get; set; }

        /// <summary>The items' order by their text.</summary>
        public Sorting Sorting
        {
            get { return (Sorting)((ListView)_column.ListView)?.Sorting; }
            set
            {
                if (_column.ListView != null)
                    _column.ListView.Sorting = (SortOrder)value;
            }
        }

        /// <summary>
        /// The stub only stores this value, and the main column stays first in details view. The
        /// library places the column by this position.
        /// </summary>
        public int VisiblePositionInDetailsView { get; set; }
    }

    public enum Sorting
    {
        None = SortOrder.None,
        Ascending = SortOrder.Ascending,
        Descending = SortOrder.Descending
    }

    public class UltraListViewSettingsDetails
    {
        private readonly UltraListView _list;

        internal UltraListViewSettingsDetails(UltraListView list)
        {
            _list = list;
        }

        /// <summary>Every header style shows the columns' headers, which are not clicked.</summary>
        public HeaderStyle ColumnHeaderStyle
        {
            // The getter always gives Standard, whatever was set, and the setter ignores its value
            // and always makes the headers nonclickable. The library keeps and applies the style
            // that is set.
            get { return HeaderStyle.Standard; }
            set { _list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable; }
        }

        /// <summary>The images the items' appearances name by index.</summary>
        public ImageList ImageList
        {
            get { return _list.SmallImageList; }
            set { _list.SmallImageList = value; }
        }

        public bool FullRowSelect
        {
            get { return _list.FullRowSelect; }
            set { _list.FullRowSelect = value; }
        }
    }

    public enum UltraListViewStyle
    {
        List,
        Details
    }
}
