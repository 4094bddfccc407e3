// Stand-in for the layout of an Infragistics.Win.UltraWinGrid.UltraGrid: its bands of columns (a
// column's caption and width go to the grid's column that shows it) and the look that designer
// code sets.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private AutoFitStyle _autoFitStyle;

        internal DataGridView Grid { get; set; }

        /// <summary>ResizeAllColumns makes the columns fill the grid's width.</summary>
        public AutoFitStyle AutoFitStyle
        {
            get { return _autoFitStyle; }
            set
            {
                _autoFitStyle = value;
                if (Grid != null)
                    Grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        public BandsCollection Bands { get; } = new BandsCollection();

        /// <summary>The bands of the designer's layout.</summary>
        public BandsCollection BandsSerializer => Bands;

        public Appearance Appearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public DefaultableBoolean CaptionVisible { get; set; }

        public List<ColScrollRegion> ColScrollRegions { get; } = new List<ColScrollRegion>();

        public GroupByBox GroupByBox { get; } = new GroupByBox();

        public int MaxColScrollRegions { get; set; }

        public int MaxRowScrollRegions { get; set; }

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public ScrollBounds ScrollBounds { get; set; }

        public ScrollStyle ScrollStyle { get; set; }

        public Scrollbars Scrollbars { get; set; }

        public ViewStyle ViewStyle { get; set; }
    }

    public class BandsCollection : Collection<UltraGridBand>
    {
    }

    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
        }

        public string Key { get; }

        public ColumnsCollection Columns { get; } = new ColumnsCollection();
    }

    public class ColumnsCollection : Collection<UltraGridColumn>
    {
        public UltraGridColumn this[string key]
        {
            get
            {
                foreach (UltraGridColumn column in this)
                {
                    if (column.Key == key)
                        return column;
                }
                return null;
            }
        }

        public void AddRange(object[] columns)
        {
            foreach (UltraGridColumn column in columns)
                Add(column);
        }
    }

    public class UltraGridColumn
    {
        private int _width;

        public UltraGridColumn(string key)
        {
            Key = key;
            Header = new ColumnHeader(this);
        }

        public string Key { get; }

        public ColumnHeader Header { get; }

        public AutoCompleteMode AutoCompleteMode { get; set; }

        public string ForceApplyResources { get; set; }

        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                if (GridColumn != null && value > 0)
                    GridColumn.Width = value;
            }
        }

        internal DataGridViewColumn GridColumn { get; private set; }

        internal void Attach(DataGridViewColumn gridColumn)
        {
            GridColumn = gridColumn;
            Width = _width;
            Header.Caption = Header.Caption;
            if (Header.VisiblePosition >= 0 && Header.VisiblePosition < gridColumn.DataGridView.ColumnCount)
                gridColumn.DisplayIndex = Header.VisiblePosition;
        }
    }

    // A column's place in the row layout, as the designer sets it (the DataGridView shows one row of cells).
    public class RowLayoutColumnInfo
    {
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; }
        public int SpanY { get; set; }
        public System.Drawing.Size PreferredCellSize { get; set; }
        public LabelPosition LabelPosition { get; set; }
    }

    public enum LabelPosition
    {
        Default,
        LabelOnly
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn _column;
        private string _caption;

        internal ColumnHeader(UltraGridColumn column)
        {
            _column = column;
        }

        public UltraGridColumn Column => _column;

        public string Caption
        {
            get { return _caption ?? _column.Key; }
            set
            {
                _caption = value;
                if (_column.GridColumn != null)
                    _column.GridColumn.HeaderText = Caption;
            }
        }

        public int VisiblePosition { get; set; }
    }

    public class ColScrollRegion
    {
        public ColScrollRegion(int width)
        {
            Width = width;
        }

        public int Width { get; }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; }

        public Appearance BandLabelAppearance { get; set; }

        public Appearance PromptAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public bool Hidden { get; set; }
    }

    public class UltraGridOverride
    {
        public Appearance ActiveCellAppearance { get; set; }

        public Appearance ActiveRowAppearance { get; set; }

        public Appearance CardAreaAppearance { get; set; }

        public Appearance CellAppearance { get; set; }

        public Appearance GroupByRowAppearance { get; set; }

        public Appearance HeaderAppearance { get; set; }

        public Appearance RowAppearance { get; set; }

        public Appearance TemplateAddRowAppearance { get; set; }

        public AllowColMoving AllowColMoving { get; set; }

        public AllowColSizing AllowColSizing { get; set; }

        public AllowColSwapping AllowColSwapping { get; set; }

        public UIElementBorderStyle BorderStyleCell { get; set; }

        public UIElementBorderStyle BorderStyleRow { get; set; }

        public CellClickAction CellClickAction { get; set; }

        public int CellPadding { get; set; }

        public DefaultableBoolean RowSelectors { get; set; }

        public RowSizing RowSizing { get; set; }
    }

    public enum UltraGridAction
    {
        EnterEditMode,
        ExitEditMode,
        AboveCell,
        BelowCell,
        FirstRowInGrid,
        LastRowInGrid,
        NextCellByTab
    }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum AllowColMoving { Default, NotAllowed, WithinBand }

    public enum AllowColSizing { Default, None, Free, Synchronized }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand }

    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }

    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }

    public enum Scrollbars { Default, None, Horizontal, Vertical, Both, Automatic }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill, Scroll }

    public enum ScrollStyle { Deferred, Immediate }

    public enum ViewStyle { MultiBand, SingleBand }
}
