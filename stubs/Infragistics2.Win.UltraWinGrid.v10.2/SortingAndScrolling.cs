// Stand-in for the sorting, scroll regions, key mappings and column chooser of
// Infragistics.Win.UltraWinGrid: a band's sorted columns (a change, by a header click with an
// external sort or by code, is first offered to BeforeSortChange, which may cancel it; the grid's
// owner sorts the data itself), the region of rows in view and its scrolling, and the dialog in
// which the user shows or hides columns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum LoadStyle { PreloadRows, LoadOnDemand }

    public enum Scrollbar { Default, Show, ShowIfNeeded, Hide }

    public enum SizingMode { Default, Free, Fixed }

    public enum RowScrollAction { First, Last, LineUp, LineDown, PageUp, PageDown }

    public enum TipStyle { Default, Show, Hide }

    public enum RowSelectorNumberStyle { Default, None, RowIndex, VisibleIndex, ListIndex }

    /// <summary>The columns a band is sorted by, in order.</summary>
    public class SortedColumnsCollection
    {
        private readonly List<UltraGridColumn> _columns = new List<UltraGridColumn>();
        private readonly UltraGridBand _band;

        internal SortedColumnsCollection(UltraGridBand band)
        {
            _band = band;
        }

        public int Count => _columns.Count;

        public UltraGridColumn this[int index] => _columns[index];

        /// <summary>Sorts by the column of the key (after those already sorted by), once BeforeSortChange lets it.</summary>
        public void Add(string key, bool descending)
        {
            UltraGridColumn column = _band.Columns[key] ?? throw new ArgumentException(key, nameof(key));
            var proposed = new SortedColumnsCollection(_band);
            proposed._columns.AddRange(_columns.Where(c => c != column));
            proposed._columns.Add(column);
            Change(proposed, column, descending ? SortIndicator.Descending : SortIndicator.Ascending);
        }

        public void Clear()
        {
            Change(new SortedColumnsCollection(_band), null, SortIndicator.None);
        }

        /// <summary>Sorts by that column alone, the other way than now (a header click).</summary>
        internal void Toggle(UltraGridColumn column)
        {
            var proposed = new SortedColumnsCollection(_band);
            proposed._columns.Add(column);
            Change(proposed, column, column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending);
        }

        private void Change(SortedColumnsCollection proposed, UltraGridColumn column, SortIndicator indicator)
        {
            // The proposal shows the new sort order: the changed column's indicator is set while it is offered.
            SortIndicator old = column?.SortIndicator ?? SortIndicator.None;
            if (column != null)
                column.SortIndicator = indicator;
            var args = new BeforeSortChangeEventArgs(_band, proposed);
            (_band.Layout?.Grid as UltraGrid)?.OnBeforeSortChange(args);
            if (args.Cancel)
            {
                if (column != null)
                    column.SortIndicator = old;
                return;
            }
            foreach (UltraGridColumn sorted in _columns.Where(c => !proposed._columns.Contains(c)))
                sorted.SortIndicator = SortIndicator.None;
            _columns.Clear();
            _columns.AddRange(proposed._columns);
        }
    }

    public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);

    public class BeforeSortChangeEventArgs : CancelEventArgs
    {
        public BeforeSortChangeEventArgs(UltraGridBand band, SortedColumnsCollection sortedColumns)
        {
            Band = band;
            SortedColumns = sortedColumns;
        }

        public UltraGridBand Band { get; }

        /// <summary>The sort order that the change gives.</summary>
        public SortedColumnsCollection SortedColumns { get; }
    }

    /// <summary>The area of the grid that shows rows: its scroll bar and the rows in view.</summary>
    public class RowScrollRegion
    {
        private readonly UltraGridLayout _layout;

        internal RowScrollRegion(UltraGridLayout layout)
        {
            _layout = layout;
        }

        private UltraGrid Grid => _layout.Grid as UltraGrid;

        /// <summary>Hide: the rows do not scroll by a bar.</summary>
        public Scrollbar Scrollbar
        {
            get { return Grid == null || (Grid.ScrollBars & ScrollBars.Vertical) != 0 ? Scrollbar.Show : Scrollbar.Hide; }
            set { if (Grid != null) Grid.ScrollBars = value == Scrollbar.Hide ? ScrollBars.Horizontal : ScrollBars.Both; }
        }

        public SizingMode SizingMode { get; set; }

        /// <summary>The index of the first row in view.</summary>
        public int ScrollPosition => Grid == null ? 0 : Math.Max(0, Grid.FirstDisplayedScrollingRowIndex);

        public VisibleRowsCollection VisibleRows
        {
            get
            {
                if (Grid == null || Grid.FirstDisplayedScrollingRowIndex < 0)
                    return new VisibleRowsCollection(Enumerable.Empty<VisibleRow>());
                int first = Grid.FirstDisplayedScrollingRowIndex;
                RowsCollection rows = Grid.Rows;
                return new VisibleRowsCollection(Enumerable.Range(first, Math.Min(Grid.DisplayedRowCount(true), rows.Count - first)).Select(i => new VisibleRow(rows[i])));
            }
        }

        public void Scroll(RowScrollAction action)
        {
            if (Grid == null || Grid.RowCount == 0)
                return;
            int page = Math.Max(1, Grid.DisplayedRowCount(false));
            int position = ScrollPosition;
            switch (action)
            {
                case RowScrollAction.First: position = 0; break;
                case RowScrollAction.Last: position = Grid.RowCount - 1; break;
                case RowScrollAction.LineUp: position--; break;
                case RowScrollAction.LineDown: position++; break;
                case RowScrollAction.PageUp: position -= page; break;
                case RowScrollAction.PageDown: position += page; break;
            }
            Grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(Grid.RowCount - 1, position));
        }
    }

    public class RowScrollRegionsCollection
    {
        private readonly RowScrollRegion _region;

        internal RowScrollRegionsCollection(UltraGridLayout layout)
        {
            _region = new RowScrollRegion(layout);
        }

        /// <summary>The stand-in has one region.</summary>
        public int Count => 1;

        public RowScrollRegion this[int index] => index == 0 ? _region : throw new ArgumentOutOfRangeException(nameof(index));
    }

    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; }
    }

    public class VisibleRowsCollection : System.Collections.ObjectModel.ReadOnlyCollection<VisibleRow>
    {
        internal VisibleRowsCollection(IEnumerable<VisibleRow> rows) : base(rows.ToList())
        {
        }
    }

    /// <summary>The keys the grid acts on: none once cleared, its own again once reset.</summary>
    public class GridKeyActionMappings
    {
        public bool Cleared { get; private set; }

        public void Clear() => Cleared = true;

        public void Reset() => Cleared = false;
    }

    /// <summary>The layout's named appearances.</summary>
    public class AppearancesCollection : System.Collections.ObjectModel.Collection<Appearance>
    {
        public Appearance this[string key] => this.FirstOrDefault(a => a.Key == key);

        public Appearance Add(string key)
        {
            var appearance = new Appearance(key);
            Add(appearance);
            return appearance;
        }
    }

    public delegate void BeforeColumnChooserDisplayedEventHandler(object sender, BeforeColumnChooserDisplayedEventArgs e);

    /// <summary>Before the column chooser shows: its dialog, which may be placed; Cancel keeps it hidden.</summary>
    public class BeforeColumnChooserDisplayedEventArgs : CancelEventArgs
    {
        public BeforeColumnChooserDisplayedEventArgs(ColumnChooserDialog dialog)
        {
            Dialog = dialog;
        }

        public ColumnChooserDialog Dialog { get; }
    }

    /// <summary>A list of the band's columns (but those excluded); checking one shows it, unchecking hides it.</summary>
    public class ColumnChooserDialog : Form
    {
        internal ColumnChooserDialog(UltraGridBand band)
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            List<UltraGridColumn> columns = band.Columns.Where(c => c.ExcludeFromColumnChooser != ExcludeFromColumnChooser.True).ToList();
            foreach (UltraGridColumn column in columns)
                list.Items.Add(column.Header.Caption, !column.Hidden);
            list.ItemCheck += (s, e) => columns[e.Index].Hidden = e.NewValue != CheckState.Checked;
            Controls.Add(list);
        }
    }
}
