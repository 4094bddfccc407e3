// Stand-in for Infragistics.Win.UltraWinListView.UltraListView: a Windows Forms list view whose
// items show their Value under the main column, with the image of the list's ImageList that the
// item's appearance names by index. ItemSelectionChanged is raised once the selection changed.
using System.Collections.ObjectModel;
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
        }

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
            base.RemoveItem(index);
            ((ListView)_list).Items.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ((ListView)_list).Items.Clear();
        }
    }

    public class UltraListViewItem
    {
        public UltraListViewItem(string key)
        {
            Key = key;
            Shown = new ListViewItem { Name = key };
            Appearance.PropertyChanged += (sender, e) =>
            {
                if (Appearance.Image is int)
                    Shown.ImageIndex = (int)Appearance.Image;
            };
        }

        public string Key { get; }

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
            get { return HeaderStyle.Standard; }
            set { _list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable; }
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
