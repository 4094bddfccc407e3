/*
 * Shows alarm grid items in a details ListView, with optional checkboxes, sortable columns and
 * filtering from a context menu. Every item is kept in a key-indexed store. Only items that pass
 * WithInFilter become rows, built by BuildListViewItem, which also records each row in a
 * key-to-row map. The view filter dictionary mixes negative keys, which are checked through the
 * item's Compare, with field keys, which are matched against the shown text. A server-wide load
 * filter is applied before either. Add only stores an item, while Update, RefreshDisplay and the
 * filter menu actions build rows; the add and remove events report items that pass the counting
 * part of the filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.ClientControl.Controls;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.Util;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
    public class DisplayGridControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem selectToolStripMenuItem;
        private ToolStripMenuItem filterOnValueToolStripMenuItem;
        private ToolStripMenuItem filterOffToolStripMenuItem;
        private ToolStripMenuItem filterOnToolStripMenuItem;

        /// <summary>
        /// Appended after a space to the sort column's header text when the sort is descending;
        /// _UpChar marks an ascending sort.
        /// </summary>
        private static char _DownChar = (char)0x25BC;
        private static char _UpChar = (char)0x25B2;

        /// <summary>
        /// Shared by every instance. ColumnHeaders sets it as the list font, and its Size (8.25,
        /// which converts to 8) is the unit that ColumnWidths multiplies.
        /// </summary>
        private static Font _HeaderFont = new Font("Arial", 8.25F);

        /// <summary>
        /// Displayed column index that currently carries the sort arrow. It is -1 until
        /// ColumnHeaders sets it, so OnColumnClick has no old header to restore.
        /// </summary>
        private int _CurrentSortColumn = -1;
        /// <summary>
        /// Number of columns set by ColumnHeaders; BuildListViewItem asks each item for fields 0 to
        /// _MaxCol - 1.
        /// </summary>
        private int _MaxCol = 0;
        /// <summary>
        /// Every item known to the grid, keyed by GetKey, whether or not the filter shows it; Count
        /// and CountPrioritiesAndStates read this store.
        /// </summary>
        private Dictionary<long, IDisplayGridItem> _AllItems = new Dictionary<long, IDisplayGridItem>();
        /// <summary>
        /// Rows currently in the list view, under the same keys. Only BuildListViewItem fills it,
        /// and it is used to find, scroll to or remove a shown row.
        /// </summary>
        private Dictionary<long, ListViewItem> _AllListViewItems = new Dictionary<long, ListViewItem>();
        private Dictionary<long, IDisplayGridItem> _DisplayedItems = new Dictionary<long, IDisplayGridItem>();
        /// <summary>
        /// Headings as given, without sort arrows; used to restore or re-mark header text and to
        /// name columns in the context menu.
        /// </summary>
        string[] _OriginalColumnHeadings = new string[] { "" };
        /// <summary>
        /// Negative keys are criteria passed to the item's Compare; other keys are field indexes
        /// matched against the field text. Null means no view filter.
        /// </summary>
        private Dictionary<int, string> _ViewFilter = null;
        /// <summary>
        /// Negative-key subset of the last dictionary passed to SetFilter, kept so that
        /// context-menu filters and OnFilterOff retain those criteria.
        /// </summary>
        private Dictionary<int, string> _ViewFilterTreeSelected = null;
        /// <summary>
        /// Cell under the pointer at the last right-click; read when a filter menu item is chosen.
        /// </summary>
        private ListViewItem.ListViewSubItem _ContextMenuSubItem;
        private ListViewItem _ContextMenuItem;
        /// <summary>
        /// Base label of the filter-on-value menu item. It is captured once because every
        /// right-click overwrites the item's text.
        /// </summary>
        string _FilterOnValueToolStripMenuItemOriginal = "";

        private bool _TickMarkColumn = false;
        /// <summary>
        /// Largest key among shown rows; 0 means unknown and makes MaxKey rescan the rows.
        /// </summary>
        private long maxKey = 0;
        /// <summary>
        /// Format for DateTime fields, used both in rows and in filter matching; null leaves dates
        /// to their default ToString.
        /// </summary>
        string _DateFormat = null;

        private event EventHandler _ItemSelectedEvent;

        /// <summary>
        /// Raised by Remove for an item that passes the counting part of the filter, and by
        /// RemoveAll with null.
        /// </summary>
        public delegate void OnRemoveEventHandler(IDisplayGridItem item);
        private event OnRemoveEventHandler onRemoveEvent;

        /// <summary>
        /// Raised by Update when the stored item passes the counting part of the filter.
        /// </summary>
        public delegate void OnAddEventHandler(IDisplayGridItem item);
        private event OnAddEventHandler onAddEvent;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayGridControl));
            this.listView = new System.Windows.Forms.ListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterOnValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.listView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectToolStripMenuItem,
            this.filterOnValueToolStripMenuItem,
            this.filterOnToolStripMenuItem,
            this.filterOffToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            resources.ApplyResources(this.selectToolStripMenuItem, "selectToolStripMenuItem");
            this.selectToolStripMenuItem.Click += new System.EventHandler(this.OnSelect);
            // 
            // filterOnValueToolStripMenuItem
            // 
            this.filterOnValueToolStripMenuItem.Name = "filterOnValueToolStripMenuItem";
            resources.ApplyResources(this.filterOnValueToolStripMenuItem, "filterOnValueToolStripMenuItem");
            this.filterOnValueToolStripMenuItem.Click += new System.EventHandler(this.OnFilterValue);
            // 
            // filterOnToolStripMenuItem
            // 
            this.filterOnToolStripMenuItem.Name = "filterOnToolStripMenuItem";
            resources.ApplyResources(this.filterOnToolStripMenuItem, "filterOnToolStripMenuItem");
            this.filterOnToolStripMenuItem.Click += new System.EventHandler(this.OnFilterValue);
            // 
            // filterOffToolStripMenuItem
            // 
            this.filterOffToolStripMenuItem.Name = "filterOffToolStripMenuItem";
            resources.ApplyResources(this.filterOffToolStripMenuItem, "filterOffToolStripMenuItem");
            this.filterOffToolStripMenuItem.Click += new System.EventHandler(this.OnFilterOff);
            // 
            // DisplayGridControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Name = "DisplayGridControl";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public DisplayGridControl()
        {
            InitializeComponent();
            listView.GridLines = true;
            // Read after InitializeComponent has applied the resource text, so OnMouseClick can
            // rebuild the label from it each time.
            _FilterOnValueToolStripMenuItemOriginal = filterOnValueToolStripMenuItem.Text;
        }

        public string[] ColumnHeaders
        {
            set {
                listView.Columns.Clear();
                _OriginalColumnHeadings = value;
                listView.Font = _HeaderFont;
                foreach (string s in value)
                {
                    listView.Columns.Add(s);
                }
                // With checkboxes, column 0 holds the tick mark, so column 1 gets the ascending
                // arrow. The comparer is still built with 0, which matches the minus-one offset
                // that OnColumnClick applies.
                ColumnHeader col = listView.Columns[_TickMarkColumn ? 1 : 0];
                col.Text = col.Text + " " + _UpChar;
                listView.Sorting = SortOrder.Ascending;
                listView.ListViewItemSorter = new ListViewItemComparer(0, listView.Sorting);
                _CurrentSortColumn = _TickMarkColumn ? 1 : 0;
                // TickMarkColumn must already be set, because the lines above read it.
                _MaxCol = listView.Columns.Count;
            }
        }

        public int[] ColumnWidths
        {
            set
            {
                // Widths are in units of the font size: Convert.ToInt32(8.25F) gives 8, so a value
                // of 10 sets 80 pixels. Values beyond the column count are ignored.
                for (int i = 0; i < value.Length && i < listView.Columns.Count; i++)
                {
                    listView.Columns[i].Width = value[i] * Convert.ToInt32(_HeaderFont.Size);
                }
            }
        }

        public bool TickMarkColumn
        {
            get { return _TickMarkColumn; }
            // With this on, rows built afterwards place field i in displayed column i + 1.
            set { _TickMarkColumn = value; listView.CheckBoxes = value; }
        }

        public event EventHandler ItemSelected
        {
            add
            {
                _ItemSelectedEvent += value;
            }
            remove
            {
                _ItemSelectedEvent -= value;
            }
        }

        public void SetFilter(Dictionary<int, string> filter)
        {
            _ViewFilter = filter;
			_ViewFilterTreeSelected = new Dictionary<int, string>();
			// Only negative keys are copied; for example, {-1:"a", 3:"Open"} keeps {-1:"a"}.
			foreach (int key in filter.Keys)
			{
				if (key < 0)
				{
					_ViewFilterTreeSelected.Add(key, filter[key]);
				}
			}
            RefreshDisplay();
        }

        public string DateFormat
        {
            set { _DateFormat = value; }
        }

        public ArrayList GetSelectedItems()
        {
            ArrayList rt = new ArrayList();
            // Returns the IDisplayGridItem objects held in the rows' Tag, not the ListViewItems;
            // there is at most one, since MultiSelect is off.
            foreach (ListViewItem item in listView.SelectedItems)
            {
                rt.Add(item.Tag);
            }
            return rt;
        }

        public ArrayList GetCheckedItems()
        {
            ArrayList rt = new ArrayList();
            // Only shown rows can be checked, so items hidden by the filter never appear in this
            // list.
            foreach (ListViewItem item in listView.CheckedItems)
            {
                rt.Add(item.Tag);
            }
            return rt;
        }

        /// <summary>
        /// Set the tick marks of the entire control as definitive.
        /// </summary>
        /// <param name="selected"></param>
        public void SetAllTickMark(bool selected)
        {
            // Affects only the rows shown now; rows rebuilt later by RefreshDisplay are new
            // ListViewItems.
            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = selected;
            }
        }

        public long MaxKey
        {
            get
            {
                // Because 0 also means "not known", the scan runs again on every call while no
                // shown key is above 0.
                if (maxKey == 0)
                {
                    foreach (ListViewItem item in listView.Items)
                    {
                        IDisplayGridItem di = item.Tag as IDisplayGridItem;
                        if (di != null && di.GetKey() > maxKey)
                            maxKey = di.GetKey();
                    }
                }
                return maxKey;
            }
        }

        public void EnsureVisible(long key)
        {
            // Only shown rows are found; a key that is stored but filtered out does nothing.
            if (_AllListViewItems.ContainsKey(key))
            {
                ListViewItem item = _AllListViewItems[key];
                if (item != null) item.EnsureVisible();
            }
        }

        public bool IsVisible(long key)
        {
            // Visibility is judged by sampling pixel positions, so the result depends on the
            // current size and scroll position.
            ArrayList list = VisibleItems(true);
            if (_AllListViewItems.ContainsKey(key))
            {
                ListViewItem item = _AllListViewItems[key];
                return list.Contains(item);
            }
            return false;
        }

        /// <summary>
        /// Return a list of visible items in the current DisplayGridControl (user interface)
        /// </summary>
        /// <param name="IncludeLastHalf"></param>
        /// <returns></returns>
        public ArrayList VisibleItems(bool IncludeLastHalf)
        {
            // if IncludeLastHalf is true,a partially visible item in the display will be added to the list that is returned.
            ArrayList items = new ArrayList();
            // halfItem is 1 or 2 and scales the margin left at the bottom. With a font height of
            // 13, the scan stops 17 pixels above the bottom edge, or 34 when IncludeLastHalf is
            // true.
            int halfItem = 1 + (IncludeLastHalf?1:0);
            try
            {
                Point start = listView.Location;
                start.X += 20;
                // Sampling starts 20 pixels in from the list's location and below a header
                // estimated as one font height, plus the top margin, plus 10.
                start.Y = start.Y + listView.Font.Height + listView.Margin.Top + 10; // 10 pixel for header row.

                ListViewItem item;
                while (start.Y < listView.Location.Y + listView.Height - ((listView.Font.Height + 4) * halfItem))
                {
                    item = listView.GetItemAt(start.X, start.Y);
                    // Stepping by one font height can land on the same row twice, hence the
                    // Contains check.
                    if (item != null && !items.Contains(item))
                    {
                        items.Add(item);
                    }
                    start.Y += listView.Font.Height;
                }
            }
            catch (Exception ) { }
            // An exception in the scan is swallowed, and the rows found before it are returned.
            return items;
        }

        public bool ViewableItem(long key)
        {
            // True only when the item got a row, i.e. it passed the filter at the last build or
            // Update.
            return _AllListViewItems.ContainsKey(key);
        }

        public event OnRemoveEventHandler OnRemoveEvent
        {
            add
            {
                onRemoveEvent += value;
            }
            remove
            {
                onRemoveEvent -= value;
            }
        }

        private void FireOnRemoveEvent(IDisplayGridItem item)
        {
            if (onRemoveEvent != null) onRemoveEvent(item);
        }


        public event OnAddEventHandler OnAddEvent
        {
            add
            {
                onAddEvent += value;
            }
            remove
            {
                onAddEvent -= value;
            }
        }

        private void FireOnAddEvent(IDisplayGridItem item)
        {
            if (onAddEvent != null) onAddEvent(item);
        }

        public void Add(IDisplayGridItem item)
        {
            long key = item.GetKey();
            if (_AllItems.ContainsKey(key))
            {
                IDisplayGridItem Original = _AllItems[key];
                // An equal stored item makes the call a no-op. Otherwise the old item is removed
                // first, which raises the remove event for it if it counted.
                if (Original.Equals(item)) return;
                Remove(key);
            }

            // The item is only stored: no row is built and no add event fires, so it appears at
            // the next RefreshDisplay.
            _AllItems[item.GetKey()] = item;


        }

        public void Update(IDisplayGridItem item)
        {
            long key = item.GetKey();
            if (_AllItems.ContainsKey(key))
            {
                IDisplayGridItem Original = _AllItems[key];
                if (Original.Equals(item)) return;

                Remove(key);
            }
            _AllItems[key] = item;

            bool isInCountFilter;
            // WithInFilter sets isInCountFilter even when it returns false, so an item hidden by a
            // field filter still raises the add event.
            if (WithInFilter(item, out isInCountFilter))
            {
                // The item is not currently present, but it will be because we just added it as above...
                listView.Items.Add(BuildListViewItem(item));
            }
            if (isInCountFilter) FireOnAddEvent(item);
        }

        public void Remove(long key)
        {
            if (_AllListViewItems.ContainsKey(key))
            {
                var item = _AllListViewItems[key];
                // Removing the row that holds the largest key invalidates the cached MaxKey.
                if (((IDisplayGridItem)item.Tag).GetKey() == maxKey)
                    maxKey = 0;
                listView.Items.Remove(item);
                _AllListViewItems.Remove(key);
            }

            if (_AllItems.ContainsKey(key))
            {
                bool isInCountFilter;
                IDisplayGridItem item = _AllItems[key];
                // The counting part of the filter is checked again, so the remove event mirrors
                // what the add event reported.
                WithInFilter(item, out isInCountFilter);
                if (isInCountFilter) FireOnRemoveEvent(item);
                _AllItems.Remove(key);
            }
        }

        public void RemoveAll()
        {
            try
            {
                // Listeners receive null first, meaning all items are going; any exception, from
                // them or from clearing, is swallowed.
                FireOnRemoveEvent(null);
                listView.Items.Clear();
                _AllListViewItems.Clear();
                _AllItems.Clear();
            }
            catch (Exception ) { }
        }

        public void RemoveAllInView()
        {
            try
            {
                // Clears only the rows; _AllItems keeps the items, so the next RefreshDisplay
                // brings back those that pass the filter.
                listView.Items.Clear();
                _AllListViewItems.Clear();
            }
            catch (Exception ) { }
        }

        public void SetFilter(int Column, string value)
        {
            // Changes the current filter dictionary in place and does not refresh; call
            // RefreshDisplay to apply the change.
            _ViewFilter[Column] = value;
        }

        public void ClearFilter()
        {
            // After the next RefreshDisplay, only the load filter applies.
            _ViewFilter = null;
        }

        public long Count()
        {
            // Counts every stored item, including those filtered out of view.
            return _AllItems.Count;
        }

        public object Items(int index)
        {
            // The index is in display order, which follows the current sort; an out-of-range index
            // gives null.
            if (index >= 0 && index < listView.Items.Count)
                return listView.Items[index].Tag;
            return null;
        }

        public void CountPrioritiesAndStates(out Hashtable StateCount, out int[] priorityCount)
        {
            // Indexed by priority value. Only priorities 1 to 15 are counted, so index 0 stays 0
            // and other values are dropped.
            int[] pc = new int[16];
            for (int i = 0; i < 16; i++)
            pc[i] = 0;

            Hashtable sc = new Hashtable();

            // The foreach casts every stored value to AlarmDisplayGridItem.
            foreach (AlarmDisplayGridItem adgi in _AllItems.Values)
            {
                // test with filter....
                bool isInCountFilter;
                // Only the counting part of the filter matters here, so items hidden by a field
                // filter are still counted.
                WithInFilter(adgi, out isInCountFilter);
                if (isInCountFilter)
                {
                    int pri = (int)adgi.AlarmInfo.priority;
                    if (pri > 0 &&
                        pri < 16)
                    pc[pri]++;

                    AlarmInfo.stateEnum state = adgi.AlarmInfo.state;
                    // Values are boxed ints, one entry per state seen; a state with no items has
                    // no entry.
                    if (sc[state] == null)
                    {
                        sc[state] = 1;
                    }
                    else
                    {
                        sc[state] = (int)sc[state] + 1;
                    }
                }
            }
            StateCount = sc;
            priorityCount = pc;
        }

        public void RefreshDisplay()
        {
            TimerCheck.Start("Grid::RefreshDisplay");
            listView.BeginUpdate();
            // The top row's key is remembered so the view can scroll back to that row after the
            // rebuild; 0 stands for none.
            ListViewItem sel = listView.TopItem;
            long key = 0;
            // Reset because BuildListViewItem raises maxKey again for each row it builds.
            maxKey = 0;
            if (sel != null && sel.Tag != null)
            {
                key = ((IDisplayGridItem)sel.Tag).GetKey();
            }
            var lst = new List<ListViewItem>();
            // Cleared before the loop because BuildListViewItem registers each shown row again.
            _AllListViewItems.Clear();
            bool isInCountFilter;
            foreach (IDisplayGridItem item in _AllItems.Values)
            {
                if (WithInFilter(item, out isInCountFilter))
                {
                    lst.Add(BuildListViewItem(item));
                }
            }
            listView.Items.Clear(); // Do not optimize.
            // Rows are added in one batch between BeginUpdate and EndUpdate, so the control
            // redraws once.
            listView.Items.AddRange(lst.ToArray());
            // If the old top item is still shown, it is scrolled into view again.
            if (_AllListViewItems.ContainsKey(key))
            {
                sel = _AllListViewItems[key];
                if (sel.Index >= 0 && sel.Index < listView.Items.Count)
                {
                    listView.EnsureVisible(sel.Index);
                }
            }
            listView.EndUpdate();
            TimerCheck.End("Grid::RefreshDisplay");
        }

        private bool WithInFilter(IDisplayGridItem item, out bool InCountFilter)
        {
            bool retVal = true;
            InCountFilter = true;
            // The load filter of the shared ServerData instance is checked first; a
            // NoMatchingFilter result both hides the item and keeps it out of counts.
            if ((int)LoadFilter.LoadFilterMode.NoMatchingFilter == ServerData.getInstance().loadFilter.Selected(((AlarmDisplayGridItem)item).AlarmInfo))
            {
                InCountFilter = false;
                return false;
            }
			// OnlyOurServers excludes the item only when a non-empty server list is set.
			if (((int)LoadFilter.LoadFilterMode.OnlyOurServers == ServerData.getInstance().loadFilter.Selected(((AlarmDisplayGridItem)item).AlarmInfo)) &&
			    ServerData.getInstance().loadFilter.serverGuids != null && ServerData.getInstance().loadFilter.serverGuids.Count != 0)
			{
				InCountFilter = false;
				return false;
			}
            if (_ViewFilter != null)
            {
                string value;
				bool ok;
                foreach (int column in _ViewFilter.Keys)
                {
                    value = _ViewFilter[column];
                    // Null values are skipped, so setting a key to null drops that criterion while
                    // the key stays in the dictionary.
                    if (value != null)
					{
						// A negative key hides the item and removes it from counts together,
						// except -2, which only affects display. For example, {-2:"x"} with
						// Compare false gives false but leaves InCountFilter true.
						if (column < 0)
						{
							ok = item.Compare(column, value);
							retVal &= ok;
							if (column != -2) InCountFilter &= ok;
						}
						else
						{
							// Positive keys match the exact string of the field, or for a date
							// the text formatted with DateFormat as shown in the grid.
							object fieldValue = item.Field(column);
							// Field keys affect display only. For example, {3:"Open"} hides an
							// item whose field 3 is "Closed", but CountPrioritiesAndStates still
							// counts it.
							bool included = fieldValue.ToString() == value ||
								(fieldValue is DateTime && _DateFormat != null && ((DateTime)fieldValue).ToString(_DateFormat) == value);
							retVal &= included;
						}
					}
                    // The loop stops once both the display result and InCountFilter have failed,
                    // so later tree criteria still decide the count.
                    if (!retVal && !InCountFilter) break;
                }
            }
            return retVal;
        }

        private ListViewItem BuildListViewItem(IDisplayGridItem item)
        {
            ListViewItem lvi = new ListViewItem();
            for (int i = 0; i < _MaxCol; i++)
            {
                object value = item.Field(i);
                String v;
                if (value is DateTime && _DateFormat != null)
                {
                    v = ((DateTime)value).ToString(_DateFormat);
                }
                else
                {
                    v = value.ToString();
                }
                // Without checkboxes, field 0 becomes the row's own text. With checkboxes, every
                // field becomes a sub-item, so field i lands in displayed column i + 1 and the
                // first cell holds the checkbox.
                if (i == 0 && !_TickMarkColumn)
                {
                    lvi.Text = v;
                }
                else
                {
                    ListViewItem.ListViewSubItem lvsi = lvi.SubItems.Add(v);
                    // The sub-item tag is the field index, which OnMouseClick uses to map a cell
                    // to a filter key; the row's own text cell has no tag.
                    lvsi.Tag = i;
                }
            }
            lvi.Tag = item;
            lvi.BackColor = item.BackColor();
            // This registers the row as shown, so every row built here must be added to the list
            // view, as Update and RefreshDisplay do.
            _AllListViewItems[item.GetKey()] = lvi;
            if (item.GetKey() > maxKey) maxKey = item.GetKey();
            return lvi;
        }

        private void OnColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips the direction. A different column starts
            // ascending, and the old header loses its arrow.
            if (_CurrentSortColumn == e.Column)
            {
                if (listView.Sorting == SortOrder.Ascending)
                {
                    listView.Sorting = SortOrder.Descending;
                    listView.Columns[e.Column].Text = _OriginalColumnHeadings[e.Column] + " " + _DownChar;
                }
                else
                {
                    listView.Sorting = SortOrder.Ascending;
                    listView.Columns[e.Column].Text = _OriginalColumnHeadings[e.Column] + " " + _UpChar;
                }
            }
            else
            {
                if (_CurrentSortColumn >= 0)
                    listView.Columns[_CurrentSortColumn].Text = _OriginalColumnHeadings[_CurrentSortColumn];
                listView.Columns[e.Column].Text = _OriginalColumnHeadings[e.Column] + " " + _UpChar;
                listView.Sorting = SortOrder.Ascending;
            }
            _CurrentSortColumn = e.Column;
            // The comparer index skips the checkbox column. With checkboxes, clicking displayed
            // column 3 sorts on 2, and clicking column 0 is clamped to 0.
            int col = e.Column + (_TickMarkColumn ? -1 : 0);
            if (col < 0) col = 0;
            listView.ListViewItemSorter = new ListViewItemComparer(col, listView.Sorting);
            listView.Sort();
        }


        private void OnSelect(object sender, EventArgs e)
        {
            if(listView.SelectedItems.Count>0)
            {
                // The row's item is passed as sender, the same as for a double-click.
                ListViewItem lvi = listView.SelectedItems[0];
                if (lvi != null && _ItemSelectedEvent != null)
                    _ItemSelectedEvent(lvi.Tag, new EventArgs());
            }
        }
        
        private void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The point is taken from Cursor.Position, converted to list coordinates,
                    // rather than from the event args.
                    Point p = listView.PointToClient(Cursor.Position);
                    ListViewItem lvi = listView.GetItemAt(p.X, p.Y);
                    if (lvi != null)
                    {
                        if (listView.CheckBoxes)
                        {
                            ListViewItem.ListViewSubItem lvsi = lvi.GetSubItemAt(p.X, p.Y);
                            // With checkboxes, a click on the untagged first cell returns without
                            // toggling; a click on a field cell toggles the tick.
                            if (lvsi.Tag == null) return;
                        }
                        lvi.Checked = !lvi.Checked; // I.e. toggle tick mark!
                    }
                }
                if (e.Button == MouseButtons.Right)
                {
                    Point p = listView.PointToClient(Cursor.Position);
                    _ContextMenuItem = listView.GetItemAt(p.X, p.Y);
                    if (_ContextMenuItem != null)
                    {
                        _ContextMenuSubItem = _ContextMenuItem.GetSubItemAt(p.X, p.Y);
                    }
                    // A filter menu is prepared only for tagged field cells. The first cell of a
                    // row without checkboxes has no tag, so it gets no menu.
                    if (_ContextMenuSubItem != null && _ContextMenuSubItem.Tag != null)
                    {
                        Dictionary<int, string> filter = new Dictionary<int, string>();
                        // With checkboxes, the heading index is the field index plus one, matching
                        // BuildListViewItem's layout.
                        string columnName = _OriginalColumnHeadings[(int)_ContextMenuSubItem.Tag + (_TickMarkColumn ? 1 : 0)];
                        string column = _ContextMenuSubItem.Text;
                        filterOnValueToolStripMenuItem.Text = _FilterOnValueToolStripMenuItemOriginal + " " + columnName + " = " + column;

                        // This requires SetFilter(dictionary) to have run, since
                        // _ViewFilterTreeSelected is read here. The filter-on-value choice keeps
                        // only the tree criteria plus the clicked cell's text, dropping the other
                        // field filters.
                        foreach (int key in _ViewFilterTreeSelected.Keys)
                        {
                            if (key < 0)
                            {
                                filter.Add(key, _ViewFilterTreeSelected[key]);
                            }
                        }
                        filter[(int)_ContextMenuSubItem.Tag] = column;

                        filterOnValueToolStripMenuItem.Tag = filter;
                        {
                            string adjustToolsup = filterOnValueToolStripMenuItem.Text;
                            // The second menu item combines the clicked cell with every other
                            // non-null current key below the heading count, negative keys
                            // included. Only keys above 0 are named in its label.
                            if (_ViewFilter != null)
                            {
                                filter = new Dictionary<int, string>();
                                filter[(int)_ContextMenuSubItem.Tag] = column;
                                foreach (int key in _ViewFilter.Keys)
                                {
                                    if (key != (int)_ContextMenuSubItem.Tag && 
                                        _ViewFilter[key] != null &&
                                        key < _OriginalColumnHeadings.Length)
                                    {
                                        column = _ViewFilter[key];
                                        if (key > 0)
                                        {
                                            adjustToolsup = adjustToolsup + ", " + _OriginalColumnHeadings[key + (_TickMarkColumn ? 1 : 0)] + " = " + column;
                                        }
                                        filter[key] = column;
                                    }
                                }
                                filterOnToolStripMenuItem.Text = adjustToolsup;
                                // Shown only when the label grew. For example, current {-1:"a",
                                // 2:"Open"} with clicked field 4 "High" gives {4:"High", -1:"a",
                                // 2:"Open"} and a label ending ", heading = Open".
                                filterOnToolStripMenuItem.Visible = adjustToolsup != filterOnValueToolStripMenuItem.Text;
                            }
                            else
                            {
                                filterOnToolStripMenuItem.Visible = false;
                            }
                            filterOnToolStripMenuItem.Tag = filter;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError("Error", ex, this);
            }
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            Point p = listView.PointToClient(Cursor.Position);
            ListViewItem lvi = listView.GetItemAt(p.X, p.Y);
            if (lvi != null && _ItemSelectedEvent != null)
                _ItemSelectedEvent(lvi.Tag, new EventArgs());
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void OnFilterValue(object sender, EventArgs e)
        {
            if (_ContextMenuSubItem != null && sender != null)
            {
                ToolStripDropDownItem mi = sender as ToolStripDropDownItem;
                // Both filter menu items use this handler. The dictionary prepared at the
                // right-click replaces the view filter rather than merging into it, and
                // _ViewFilterTreeSelected is left unchanged.
                if (mi.Tag != null)
                {
                    _ViewFilter = (Dictionary<int, string>)mi.Tag;
                    RefreshDisplay();
                }
            }
        }

        private void OnFilterOff(object sender, EventArgs e)
        {
            // Returns to only the tree criteria from the last SetFilter(dictionary) call.
            _ViewFilter = _ViewFilterTreeSelected;
            RefreshDisplay();
        }
    }
}
