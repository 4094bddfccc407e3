/*
 * Shows alarm lines from AlarmListUpdateWatcher in a checkbox list view, switching between a
 * new-alarm mode and a closed-alarm mode. initializeAlarmList loads one page, expandAlarmList
 * appends the next page when the view is scrolled to its end, and updateAlarmList applies single
 * live changes. The shared fields currentMode, actualNewAlarms and alarmRequestedAmount decide
 * what is fetched and how the count label reads. The public list methods re-invoke themselves on
 * the UI thread when called from another thread. Clicks and hovers are passed to SmartDeskForm or
 * raised as events whose sender is an object array.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Platform;

using VideoOS.Platform.Proxy.Alarm;


using SELRANO.Calbevia.UI.CustomControl;
using SELRANO.SmartDesk.Alarm.Logging;


namespace SELRANO.SmartDesk.Alarm
{
    /// <summary>
    /// Summary description for AlarmListForm.
    /// </summary>
    public class AlarmListForm : CustomForm
    {
        /// <summary>
        /// Selects which set of alarms is fetched and shown; the mode buttons change it and every
        /// fetch passes it on.
        /// </summary>
        public enum AlarmListMode
        {
            closedAlarm,
            newAlarm
        }
        /// <summary>
        /// Designer container; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AlarmListView listViewAlarms;

        /// <summary>
        /// Owning desk form: supplies the NewestOnTop sort preference and plays back a clicked
        /// alarm.
        /// </summary>
        private SmartDeskForm _SmartDesk = null;

        /// <summary>
        /// Starts in new mode, which matches the designer making NEW green, showing Close and
        /// hiding Re-open.
        /// </summary>
        private AlarmListMode currentMode = AlarmListMode.newAlarm;

        /// <summary>
        /// Page size used for the first fetch and for each scroll-driven fetch.
        /// </summary>
        private int alarmAmount = 200;
        /// <summary>
        /// Number of rows currently listed in either mode, despite its name; raised per added row
        /// and lowered per removed row.
        /// </summary>
        private int actualNewAlarms = 0;
        /// <summary>
        /// Total rows asked for so far: set to alarmAmount on reload, raised by alarmAmount per
        /// page and moved by one with each live add or remove, so its gap to actualNewAlarms stays
        /// the same.
        /// </summary>
        private int alarmRequestedAmount = 0;

        /// <summary>
        /// Mirrors visibility: ShowWindow sets it, HideWindow clears it.
        /// </summary>
        private bool isShown = false;


        /// <summary>
        /// Row last painted yellow on hover, so the next hover or mouse leave can paint it white
        /// again.
        /// </summary>
        private ListViewItem currentHoveredItem = null;

        private System.Windows.Forms.Label _LblAlarmAmount;
        private Button _BtnReopenSelected;
        private TextButton _BtnShowNewAlarms;
        private TextButton _BtnShowClosedAlarms;
        private Button _BtnCloseSelected;


        /// <summary>
        /// Sets up the designer controls, then the columns. Their order must match the sub-item
        /// order every row builder uses: LocalId, timestamp, Name, SourceName, Message,
        /// ObjectValue, Type, StateName.
        /// </summary>
        public AlarmListForm(SmartDeskForm smartDesk)
        {

            this._SmartDesk = smartDesk;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // imposta le columns della lista

            this.listViewAlarms.Columns.Add("Id", 50);
            this.listViewAlarms.Columns.Add("Datetime", 120);
            this.listViewAlarms.Columns.Add("Name", 120);
            this.listViewAlarms.Columns.Add("Source", 120);
            this.listViewAlarms.Columns.Add("Message", 110);
            this.listViewAlarms.Columns.Add("Object", 80);
            this.listViewAlarms.Columns.Add("Type", 100);
            this.listViewAlarms.Columns.Add("Status", 50);

            // None leaves the widths given above as they are.
            this.listViewAlarms.AutoResizeColumns(ColumnHeaderAutoResizeStyle.None);

            // onScroll is the custom list view's scroll event; it is wired here rather than in
            // InitializeComponent.
            this.listViewAlarms.onScroll += listViewAlarms_Scroll;
        }

        /// <summary>
        /// Pages in more alarms when the view reaches its last position. It only does so when the
        /// last fetch filled its request, that is alarmRequestedAmount &lt;= actualNewAlarms; after
        /// a short page nothing more is asked for.
        /// </summary>
        private void listViewAlarms_Scroll(object sender, ScrollEventArgs e)
        {
            if ((e.Type == ScrollEventType.Last) && (this.alarmRequestedAmount <= this.actualNewAlarms))
            {
                Logging.Logging.getLoggingInstance(true).printOut("Scroll end reached... going for more Alarms...", false);

                this.expandAlarmList();
            }
        }

        /// <summary>
        /// Read and write access to the visibility flag; ShowWindow and HideWindow also keep it
        /// current.
        /// </summary>
        public bool IsShown
        {
            get
            {
                return this.isShown;
            }

            set 
            {
                this.isShown = value;
            }
        }

        /// <summary>
        /// Reloads the list from scratch for the current mode and resets both counters.
        /// </summary>
        public void initializeAlarmList()
        {
            // A call from another thread is re-run on the UI thread through Invoke, which waits
            // for it to finish.
            if (this.InvokeRequired)
            {
                initializeAlarmListDelegate initializeAlarmListHandler = new initializeAlarmListDelegate(initializeAlarmList);
                this.Invoke(initializeAlarmListHandler);
            }
            else
            {
                try
                {
                    // The fetch runs before Clear, so if it throws, the old rows and counters stay
                    // and only the label shows the error.
                    AlarmLine[] alarmLines = AlarmListUpdateWatcher.Instance().GetLastAlarms(this.alarmAmount, this.currentMode, this._SmartDesk.NewestOnTop);

                    this.listViewAlarms.Items.Clear();
                    this.actualNewAlarms = 0;
                    alarmRequestedAmount = alarmAmount;

                    // A new sorter is installed on every reload; listViewAlarms_ColumnClick relies
                    // on it being present.
                    AlarmListColumnSorter alarmListColumnSorter = new AlarmListColumnSorter();

                    // aggiunge gli allarmi alla lista
                    foreach (AlarmLine alarm in alarmLines)
                    {
                        ListViewItem itemAlarm = new ListViewItem();
                        itemAlarm.Text = alarm.LocalId.ToString();
                        itemAlarm.Tag = alarm;
                        itemAlarm.SubItems.Add(alarm.Timestamp.ToLocalTime().ToString());
                        itemAlarm.SubItems.Add(alarm.Name);
                        itemAlarm.SubItems.Add(alarm.SourceName);
                        itemAlarm.SubItems.Add(alarm.Message);
                        itemAlarm.SubItems.Add(alarm.ObjectValue);
                        itemAlarm.SubItems.Add(alarm.Type);
                        itemAlarm.SubItems.Add(alarm.StateName);

                        // Inserting each line at index 0 reverses the fetched order; the Sort
                        // below sets the final order.
                        this.listViewAlarms.Items.Insert(0, itemAlarm);
                        this.actualNewAlarms++;

                    }

                    // NewestOnTop chooses descending, otherwise ascending.
                    if (this._SmartDesk.NewestOnTop)
                    {
                        alarmListColumnSorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        alarmListColumnSorter.Order = SortOrder.Ascending;
                    }

                    this.listViewAlarms.ListViewItemSorter = alarmListColumnSorter;
                    //sort alarm list
                    this.listViewAlarms.Sort();

                    // A "+" suffix means the fetch filled its whole request, so more may exist.
                    // For example, with 200 requested, 150 returned reads "150 new Alarms!" and
                    // 200 returned reads "200+ new Alarms!".
                    if (this.currentMode == AlarmListMode.newAlarm)
                    {
                        if (this.alarmRequestedAmount > this.actualNewAlarms)
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + " new Alarms!";
                        }
                        else
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + "+ new Alarms!";
                        }
                    }
                    else if (this.alarmRequestedAmount > this.actualNewAlarms)
                    {
                        this._LblAlarmAmount.Text = this.actualNewAlarms + " closed Alarms!";
                    }
                    else
                    {
                        this._LblAlarmAmount.Text = this.actualNewAlarms + "+ closed Alarms!";
                    }
                }
                catch (Exception)
                {
                    this._LblAlarmAmount.Text = "Could not get Alarms!";
                }
            }
        }
        /// <summary>
        /// Applies one live change. isNew adds a row only in new mode; in closed mode a new alarm
        /// is ignored. A change to a known alarm refreshes or removes its row; an unlisted one is
        /// added only in closed mode with state 11. An empty list triggers a full reload instead.
        /// </summary>
        public void updateAlarmList(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, bool isNew)
        {
            // The check is made on the list view's handle, and the call with its two arguments is
            // re-run on the UI thread.
            if (this.listViewAlarms.InvokeRequired)
            {
                updateAlarmListDelegate updateAlarmListHandler = new updateAlarmListDelegate(updateAlarmList);
                this.listViewAlarms.Invoke(updateAlarmListHandler, new object[] { alarmLine, isNew });
            }
            else
            {
                //serialize update-events to protect against multithreaded action..
                lock (this.listViewAlarms)
                {
                    // The new row goes to the top without re-sorting, so it can sit out of the
                    // current column sort until the next Sort.
                    if (isNew && currentMode == AlarmListMode.newAlarm)
                    {
                        this.listViewAlarms.BeginUpdate();
                        ListViewItem item = new ListViewItem();
                        item.Text = alarmLine.LocalId.ToString();
                        item.Tag = alarmLine;
                        item.SubItems.Add(alarmLine.Timestamp.ToLocalTime().ToString());
                        item.SubItems.Add(alarmLine.Name);
                        item.SubItems.Add(alarmLine.SourceName);
                        item.SubItems.Add(alarmLine.Message);
                        item.SubItems.Add(alarmLine.ObjectValue);
                        item.SubItems.Add(alarmLine.Type);
                        item.SubItems.Add(alarmLine.StateName);

                        this.listViewAlarms.Items.Insert(0, item);
                        this.actualNewAlarms++;
                        // Both counters rise together, so the "+" state of the label does not
                        // change.
                        this.alarmRequestedAmount++;

                        if (this.alarmRequestedAmount > this.actualNewAlarms)
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + " new Alarms!";
                        }
                        else
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + "+ new Alarms!";
                        }

                        this.listViewAlarms.EndUpdate();
                        return;
                    }
                    else if (!isNew)
                    {
                        // With no rows there is nothing to match against, so the code falls back
                        // to a full reload.
                        if (this.listViewAlarms.Items.Count > 0)
                        {
                            ListViewItem alarmItem = null;

                            foreach (ListViewItem item in this.listViewAlarms.Items)
                            {
                                // Rows are matched by Id, not by the LocalId shown in the first
                                // column; the first match ends the search.
                                if ((item.Tag as AlarmLine).Id.ToString().Equals(alarmLine.Id.ToString()))
                                {
                                    alarmItem = item;
                                    break;
                                }
                            }

                            // In new mode, an alarm that is not listed is ignored.
                            if (currentMode == AlarmListMode.newAlarm)
                            {
                                if (alarmItem != null)
                                {
                                    // In new mode state 11 removes the row; any other state
                                    // refreshes it.
                                    if (alarmLine.State != 11)
                                    {
                                        // The row is rebuilt only when compareAlarmLines reports a
                                        // difference, and its Tag takes the newer line.
                                        if (this.compareAlarmLines(alarmLine, (alarmItem.Tag as AlarmLine)))
                                        {
                                            this.listViewAlarms.BeginUpdate();
                                            // The row is rebuilt in place with the same column
                                            // order as the constructor; it keeps its position and
                                            // is not re-sorted.
                                            alarmItem.SubItems.Clear();
                                            alarmItem.Text = alarmLine.LocalId.ToString();
                                            alarmItem.Tag = alarmLine;
                                            alarmItem.SubItems.Add(alarmLine.Timestamp.ToLocalTime().ToString());
                                            alarmItem.SubItems.Add(alarmLine.Name);
                                            alarmItem.SubItems.Add(alarmLine.SourceName);
                                            alarmItem.SubItems.Add(alarmLine.Message);
                                            alarmItem.SubItems.Add(alarmLine.ObjectValue);
                                            alarmItem.SubItems.Add(alarmLine.Type);
                                            alarmItem.SubItems.Add(alarmLine.StateName);

                                            this.listViewAlarms.EndUpdate();
                                        }
                                    }
                                    else
                                    {
                                        this.listViewAlarms.BeginUpdate();
                                        this.listViewAlarms.Items.Remove(alarmItem);
                                        // Both counters drop by one, so the gap that sets the "+"
                                        // suffix stays as it was.
                                        this.actualNewAlarms--;
                                        this.alarmRequestedAmount--;
                                        this.listViewAlarms.EndUpdate();
                                    }

                                    // The label is refreshed whether or not the row changed, and
                                    // the return skips the code for closed mode.
                                    if (this.alarmRequestedAmount > this.actualNewAlarms)
                                    {
                                        this._LblAlarmAmount.Text = this.actualNewAlarms + " new Alarms!";
                                        return;
                                    }
                                    else
                                    {
                                        this._LblAlarmAmount.Text = this.actualNewAlarms + "+ new Alarms!";
                                        return;
                                    }
                                }
                            }
                            else if (currentMode == AlarmListMode.closedAlarm)
                            {
                                if (alarmItem != null)
                                {
                                    // In closed mode state 5 removes the row; any other state
                                    // refreshes it.
                                    if (alarmLine.State != 5)
                                    {
                                        if (this.compareAlarmLines(alarmLine, (alarmItem.Tag as AlarmLine)))
                                        {
                                            this.listViewAlarms.BeginUpdate();
                                            alarmItem.SubItems.Clear();
                                            alarmItem.Text = alarmLine.LocalId.ToString();
                                            alarmItem.Tag = alarmLine;
                                            alarmItem.SubItems.Add(alarmLine.Timestamp.ToLocalTime().ToString());
                                            alarmItem.SubItems.Add(alarmLine.Name);
                                            alarmItem.SubItems.Add(alarmLine.SourceName);
                                            alarmItem.SubItems.Add(alarmLine.Message);
                                            alarmItem.SubItems.Add(alarmLine.ObjectValue);
                                            alarmItem.SubItems.Add(alarmLine.Type);
                                            alarmItem.SubItems.Add(alarmLine.StateName);

                                            this.listViewAlarms.EndUpdate();
                                        }
                                    }
                                    else
                                    {
                                        this.listViewAlarms.BeginUpdate();
                                        this.listViewAlarms.Items.Remove(alarmItem);
                                        this.actualNewAlarms--;
                                        this.listViewAlarms.EndUpdate();
                                        this.alarmRequestedAmount--;
                                    }

                                    // Same label rule as in new mode, using the closed wording.
                                    if (this.alarmRequestedAmount > this.actualNewAlarms)
                                    {
                                        this._LblAlarmAmount.Text = this.actualNewAlarms + " closed Alarms!";
                                        return;
                                    }
                                    else
                                    {
                                        this._LblAlarmAmount.Text = this.actualNewAlarms + "+ closed Alarms!";
                                        return;
                                    }
                                }

                                // Reached only in closed mode when the alarm is not yet listed. A
                                // closed alarm is added at the top with both counters raised, like
                                // a new alarm in new mode.
                                if (alarmLine.State != 11)
                                {
                                    // An unlisted alarm in any other state leaves the list and
                                    // counters untouched.
                                    return;
                                }
                                this.listViewAlarms.BeginUpdate();
                                alarmItem = new ListViewItem();
                                alarmItem.Text = alarmLine.LocalId.ToString();
                                alarmItem.Tag = alarmLine;
                                alarmItem.SubItems.Add(alarmLine.Timestamp.ToLocalTime().ToString());
                                alarmItem.SubItems.Add(alarmLine.Name);
                                alarmItem.SubItems.Add(alarmLine.SourceName);
                                alarmItem.SubItems.Add(alarmLine.Message);
                                alarmItem.SubItems.Add(alarmLine.ObjectValue);
                                alarmItem.SubItems.Add(alarmLine.Type);
                                alarmItem.SubItems.Add(alarmLine.StateName);

                                this.listViewAlarms.Items.Insert(0, alarmItem);
                                this.actualNewAlarms++;
                                // Both counters rise together, as they do for a new row in new
                                // mode.
                                this.alarmRequestedAmount++;

                                if (this.alarmRequestedAmount > this.actualNewAlarms)
                                {
                                    this._LblAlarmAmount.Text = this.actualNewAlarms + " closed Alarms!";
                                }
                                else
                                {
                                    this._LblAlarmAmount.Text = this.actualNewAlarms + "+ closed Alarms!";
                                }

                                this.listViewAlarms.EndUpdate();

                            }
                        }
                        else
                        {
                            this.initializeAlarmList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the next page for the current mode below the rows already listed. The number of
        /// listed rows goes in as the first argument, next to the page size. For example, after 200
        /// rows it calls GetNextAlarms(200, 200, ...) and requested becomes 400; if 50 come back,
        /// actual is 250, the label reads "250 new Alarms!" and further scrolling fetches nothing.
        /// </summary>
        public void expandAlarmList()
        {
            if (this.InvokeRequired)
            {
                expandAlarmListDelegate expandAlarmListHandler = new expandAlarmListDelegate(expandAlarmList);
                this.Invoke(expandAlarmListHandler);
            }
            else
            {

                lock (this.listViewAlarms)
                {
                    try
                    {
                        // The requested count is raised only after this call returns, so a failed
                        // fetch leaves both counters as they were.
                        AlarmLine[] alarmLines = AlarmListUpdateWatcher.Instance().GetNextAlarms(this.actualNewAlarms, this.alarmAmount, this.currentMode, this._SmartDesk.NewestOnTop);

                        this.alarmRequestedAmount += this.alarmAmount;

                        // Like a reload, a page installs a fresh sorter and re-sorts every row,
                        // old and new, by the NewestOnTop order.
                        AlarmListColumnSorter alarmListColumnSorter = new AlarmListColumnSorter();

                        // aggiunge gli allarmi alla lista
                        foreach (AlarmLine alarm in alarmLines)
                        {
                            ListViewItem itemAlarm = new ListViewItem();
                            itemAlarm.Text = alarm.LocalId.ToString();
                            itemAlarm.Tag = alarm;
                            itemAlarm.SubItems.Add(alarm.Timestamp.ToLocalTime().ToString());
                            itemAlarm.SubItems.Add(alarm.Name);
                            itemAlarm.SubItems.Add(alarm.SourceName);
                            itemAlarm.SubItems.Add(alarm.Message);
                            itemAlarm.SubItems.Add(alarm.ObjectValue);
                            itemAlarm.SubItems.Add(alarm.Type);
                            itemAlarm.SubItems.Add(alarm.StateName);

                            this.listViewAlarms.Items.Insert(0, itemAlarm);
                            this.actualNewAlarms++;
                        }

                        if (this._SmartDesk.NewestOnTop)
                        {
                            alarmListColumnSorter.Order = SortOrder.Descending;
                        }
                        else
                        {
                            alarmListColumnSorter.Order = SortOrder.Ascending;
                        }

                        this.listViewAlarms.ListViewItemSorter = alarmListColumnSorter;
                        //sort alarm list
                        this.listViewAlarms.Sort();

                        // Same label rule as initializeAlarmList.
                        if (this.currentMode == AlarmListMode.newAlarm)
                        {
                            if (this.alarmRequestedAmount > this.actualNewAlarms)
                            {
                                this._LblAlarmAmount.Text = this.actualNewAlarms + " new Alarms!";
                            }
                            else
                            {
                                this._LblAlarmAmount.Text = this.actualNewAlarms + "+ new Alarms!";
                            }
                        }
                        else if (this.alarmRequestedAmount > this.actualNewAlarms)
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + " closed Alarms!";
                        }
                        else
                        {
                            this._LblAlarmAmount.Text = this.actualNewAlarms + "+ closed Alarms!";
                        }
                    }
                    catch (Exception)
                    {
                        this._LblAlarmAmount.Text = "Could not get Alarms!";
                    }
                }                
            }

        }

        /// <summary>
        /// Returns true when the two lines differ in timestamp ticks, Name, SourceName or
        /// StateName. A change only in Message, ObjectValue or Type returns false, so
        /// updateAlarmList keeps the old row.
        /// </summary>
        private bool compareAlarmLines(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine_2)
        {
            if (alarmLine.Timestamp.Ticks != alarmLine_2.Timestamp.Ticks)
            {
                return true;
            }

            if (!alarmLine.Name.ToString().Equals(alarmLine_2.Name.ToString()))
            {
                return true;
            }

            if (!alarmLine.SourceName.ToString().Equals(alarmLine_2.SourceName.ToString()))
            {
                return true;
            }

            if (!alarmLine.StateName.ToString().Equals(alarmLine_2.StateName.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes each checked alarm through the watcher, then drops its row and lowers both
        /// counters. A failed close is swallowed, so that row stays and the loop goes on. The label
        /// always uses the new wording, because this button is only visible in new mode.
        /// </summary>
        private void _BtnCloseSelected_Click(object sender, EventArgs e)
        {
            ListView.CheckedListViewItemCollection checkedAlarms = this.listViewAlarms.CheckedItems;

            this.listViewAlarms.BeginUpdate();

            foreach (ListViewItem item in checkedAlarms)
            {
                try
                {
                    AlarmListUpdateWatcher.Instance().CloseAlarmWithId((item.Tag as AlarmLine));
                    this.listViewAlarms.Items.Remove(item);
                    this.actualNewAlarms--;
                    this.alarmRequestedAmount--;
                }
                catch (Exception)
                {
                }
            }
            this._LblAlarmAmount.Text = this.actualNewAlarms + (this.alarmRequestedAmount > this.actualNewAlarms ? " new Alarms!" : "+ new Alarms!");
            this.listViewAlarms.EndUpdate();
        }

        /// <summary>
        /// Reopens each checked alarm and removes its row from the closed view; a failure leaves
        /// that row in place. This button is only visible in closed mode, hence the closed wording.
        /// </summary>
        private void _BtnReopenSelected_Click(object sender, EventArgs e)
        {
            ListView.CheckedListViewItemCollection checkedAlarms = this.listViewAlarms.CheckedItems;

            this.listViewAlarms.BeginUpdate();

            foreach (ListViewItem item in checkedAlarms)
            {
                try
                {
                    AlarmListUpdateWatcher.Instance().ReopenAlarmWithId((item.Tag as AlarmLine));
                    this.listViewAlarms.Items.Remove(item);
                    this.actualNewAlarms--;
                    this.alarmRequestedAmount--;
                }
                catch (Exception)
                {
                }
            }
            this._LblAlarmAmount.Text = this.actualNewAlarms + (this.alarmRequestedAmount > this.actualNewAlarms ? " closed Alarms!" : "+ closed Alarms!");
            this.listViewAlarms.EndUpdate();
        }




        /// <summary>
        /// Raised when a row is hovered; the sender is an object array holding this form and the
        /// hovered AlarmLine, so subscribers must cast it.
        /// </summary>
        public event EventHandler onMouseHoverAlarmItemPanel;
        /// <summary>
        /// Moves the yellow highlight to the hovered row, then raises onMouseHoverAlarmItemPanel.
        /// Any exception, including one from a subscriber, is swallowed.
        /// </summary>
        private void listViewAlarms_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            try
            {
                if (this.currentHoveredItem != null)
                {
                    this.currentHoveredItem.BackColor = Color.White;
                }

                AlarmLine alarmLine = e.Item.Tag as AlarmLine;

                e.Item.BackColor = Color.Yellow;

                this.currentHoveredItem = e.Item;

                if (onMouseHoverAlarmItemPanel != null)
                {
                    object[] pass = new object[]{this, alarmLine};
                    onMouseHoverAlarmItemPanel.Invoke(pass, new EventArgs());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Raised with this form as sender when the mouse leaves the list and before the window
        /// hides.
        /// </summary>
        public event EventHandler onMouseLeaveItemPanel;
        /// <summary>
        /// Clears the hover highlight. currentHoveredItem still points at the old row, which the
        /// next hover paints white again.
        /// </summary>
        private void listViewAlarms_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (this.currentHoveredItem != null)
                {
                    this.currentHoveredItem.BackColor = Color.White;
                }

                if (this.onMouseLeaveItemPanel != null)
                {
                    this.onMouseLeaveItemPanel.Invoke(this, new EventArgs());
                }

            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// The hide button only hides the window; the form stays alive for the next ShowWindow.
        /// </summary>
        private void _BtnHideAlarmList_Click(object sender, EventArgs e)
        {
            this.HideWindow();
        }
        public override void ShowWindow()
        {
            base.ShowWindow();
            this.isShown = true;
        }
        /// <summary>
        /// The leave notice goes out before hiding, so subscribers react as if the mouse had left
        /// the list.
        /// </summary>
        public override void HideWindow()
        {
            if (this.onMouseLeaveItemPanel != null)
            {
                this.onMouseLeaveItemPanel.Invoke(this, new EventArgs());
            }

            base.HideWindow();
            this.isShown = false;

        }
        /// <summary>
        /// The mode must change before the reload, because the fetch reads currentMode. Both action
        /// buttons share one location, so only the one for this mode is made visible.
        /// </summary>
        private void _BtnShowClosedAlarms_Clicked(object sender, EventArgs e)
        {
            this.currentMode = AlarmListMode.closedAlarm;
            this.initializeAlarmList();
            this._BtnShowNewAlarms.BackColor = Color.Silver;
            this._BtnShowClosedAlarms.BackColor = Color.LightGreen;
            this._BtnReopenSelected.Visible = true;
            this._BtnCloseSelected.Visible = false;
        }

        /// <summary>
        /// Mirror of the closed-mode switch: new mode, reload, green NEW button and the Close
        /// button shown.
        /// </summary>
        private void _BtnShowNewAlarms_Clicked(object sender, EventArgs e)
        {
            this.currentMode = AlarmListMode.newAlarm;
            this.initializeAlarmList();
            this._BtnShowNewAlarms.BackColor = Color.LightGreen;
            this._BtnShowClosedAlarms.BackColor = Color.Silver;
            this._BtnReopenSelected.Visible = false;
            this._BtnCloseSelected.Visible = true;
        }

        /// <summary>
        /// Raised on right click over a focused row; the sender is an object array holding true and
        /// that row's AlarmLine.
        /// </summary>
        public event EventHandler onRightClicked;
        /// <summary>
        /// A left click starts playback of the selected row. A right click reports the focused row,
        /// which can differ from the checked rows.
        /// </summary>
        private void listViewAlarms_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.playbackSelected();
            }
            else if (e.Button == MouseButtons.Right)
            {
                try
                {
                    if (this.listViewAlarms.FocusedItem != null)
                    {
                        AlarmLine alarmLine = this.listViewAlarms.FocusedItem.Tag as AlarmLine;

                        if (this.onRightClicked != null)
                        {
                            object[] pass = new object[] { true, alarmLine };
                            this.onRightClicked(pass, new EventArgs());
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Plays back only when exactly one row is selected, then gives focus back to this form.
        /// Failures are swallowed.
        /// </summary>
        private void playbackSelected()
        {
            ListView.SelectedListViewItemCollection selectedAlarm = this.listViewAlarms.SelectedItems;

            if (selectedAlarm.Count == 1)
            {
                try
                {
                    AlarmLine alarmLine = selectedAlarm[0].Tag as AlarmLine;

                    this._SmartDesk.PlaybackAlarm(alarmLine);
                    this.Focus();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Nothing in this class reads or sets this flag; only outside code uses it through
        /// SizeInitialized.
        /// </summary>
        private bool isSizeInitialized = false;
        public bool SizeInitialized
        {
            get
            {
                return this.isSizeInitialized;
            }
            set
            {
                this.isSizeInitialized = value;
            }
        }

        /// <summary>
        /// Expects the sorter that initializeAlarmList or expandAlarmList installed. It sorts by
        /// the clicked column and flips the current direction, so clicking the same column twice
        /// swaps between ascending and descending.
        /// </summary>
        private void listViewAlarms_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            AlarmListColumnSorter alarmListColumnSorter = (AlarmListColumnSorter)this.listViewAlarms.ListViewItemSorter;

            // Sort by the clicked column and reverse the current sort direction.
            alarmListColumnSorter.Column = e.Column;

            if (alarmListColumnSorter.Order == SortOrder.Ascending)
            {
                alarmListColumnSorter.Order = SortOrder.Descending;
            }
            else
            {
                alarmListColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listViewAlarms.Sort();
        }



        #region Vom Visual Studio generierter Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null) 
				{
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmListForm));
            this.listViewAlarms = new SELRANO.Calbevia.UI.CustomControl.AlarmListView();
            this._LblAlarmAmount = new System.Windows.Forms.Label();
            this._BtnReopenSelected = new System.Windows.Forms.Button();
            this._BtnShowNewAlarms = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this._BtnShowClosedAlarms = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this._BtnCloseSelected = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewAlarms
            // 
            this.listViewAlarms.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewAlarms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAlarms.BackColor = System.Drawing.SystemColors.Window;
            this.listViewAlarms.CheckBoxes = true;
            this.listViewAlarms.ForeColor = System.Drawing.SystemColors.ControlText;
            this.listViewAlarms.FullRowSelect = true;
            this.listViewAlarms.GridLines = true;
            this.listViewAlarms.HideSelection = false;
            this.listViewAlarms.Location = new System.Drawing.Point(3, 20);
            this.listViewAlarms.Name = "listViewAlarms";
            this.listViewAlarms.Size = new System.Drawing.Size(808, 194);
            this.listViewAlarms.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.listViewAlarms.TabIndex = 3;
            this.listViewAlarms.UseCompatibleStateImageBehavior = false;
            this.listViewAlarms.View = System.Windows.Forms.View.Details;
            this.listViewAlarms.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewAlarms_ColumnClick);
            this.listViewAlarms.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listViewAlarms_ItemMouseHover);
            this.listViewAlarms.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewAlarms_MouseClick);
            this.listViewAlarms.MouseLeave += new System.EventHandler(this.listViewAlarms_MouseLeave);
            // 
            // _LblAlarmAmount
            // 
            this._LblAlarmAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._LblAlarmAmount.BackColor = System.Drawing.Color.Transparent;
            this._LblAlarmAmount.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this._LblAlarmAmount.Location = new System.Drawing.Point(193, 226);
            this._LblAlarmAmount.Name = "_LblAlarmAmount";
            this._LblAlarmAmount.Size = new System.Drawing.Size(228, 18);
            this._LblAlarmAmount.TabIndex = 4;
            this._LblAlarmAmount.Text = "Waiting for new alarms....";
            this._LblAlarmAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _BtnReopenSelected
            // 
            this._BtnReopenSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnReopenSelected.Location = new System.Drawing.Point(690, 224);
            this._BtnReopenSelected.Name = "_BtnReopenSelected";
            this._BtnReopenSelected.Size = new System.Drawing.Size(121, 23);
            this._BtnReopenSelected.TabIndex = 7;
            this._BtnReopenSelected.Text = "Re-open alarms";
            this._BtnReopenSelected.UseVisualStyleBackColor = true;
            this._BtnReopenSelected.Visible = false;
            this._BtnReopenSelected.Click += new System.EventHandler(this._BtnReopenSelected_Click);
            // 
            // _BtnShowNewAlarms
            // 
            this._BtnShowNewAlarms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._BtnShowNewAlarms.BackColor = System.Drawing.Color.LightGreen;
            this._BtnShowNewAlarms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._BtnShowNewAlarms.DefaultText = "NEW";
            this._BtnShowNewAlarms.DisabledText = "NEW";
            this._BtnShowNewAlarms.DownColor = System.Drawing.SystemColors.WindowFrame;
            this._BtnShowNewAlarms.DownText = "NEW";
            this._BtnShowNewAlarms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this._BtnShowNewAlarms.HoverText = "NEW";
            this._BtnShowNewAlarms.Location = new System.Drawing.Point(4, 224);
            this._BtnShowNewAlarms.Name = "_BtnShowNewAlarms";
            this._BtnShowNewAlarms.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
            this._BtnShowNewAlarms.Size = new System.Drawing.Size(77, 23);
            this._BtnShowNewAlarms.TabIndex = 9;
            this._BtnShowNewAlarms.Click += new System.EventHandler(this._BtnShowNewAlarms_Clicked);
            // 
            // _BtnShowClosedAlarms
            // 
            this._BtnShowClosedAlarms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._BtnShowClosedAlarms.BackColor = System.Drawing.Color.Silver;
            this._BtnShowClosedAlarms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._BtnShowClosedAlarms.DefaultText = "CLOSED";
            this._BtnShowClosedAlarms.DisabledText = "CLOSED";
            this._BtnShowClosedAlarms.DownColor = System.Drawing.SystemColors.WindowFrame;
            this._BtnShowClosedAlarms.DownText = "CLOSED";
            this._BtnShowClosedAlarms.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this._BtnShowClosedAlarms.HoverColor = System.Drawing.SystemColors.Info;
            this._BtnShowClosedAlarms.HoverText = "CLOSED";
            this._BtnShowClosedAlarms.Location = new System.Drawing.Point(87, 224);
            this._BtnShowClosedAlarms.Name = "_BtnShowClosedAlarms";
            this._BtnShowClosedAlarms.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
            this._BtnShowClosedAlarms.Size = new System.Drawing.Size(77, 23);
            this._BtnShowClosedAlarms.TabIndex = 10;
            this._BtnShowClosedAlarms.Click += new System.EventHandler(this._BtnShowClosedAlarms_Clicked);
            // 
            // _BtnCloseSelected
            // 
            this._BtnCloseSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnCloseSelected.Location = new System.Drawing.Point(690, 224);
            this._BtnCloseSelected.Name = "_BtnCloseSelected";
            this._BtnCloseSelected.Size = new System.Drawing.Size(121, 23);
            this._BtnCloseSelected.TabIndex = 11;
            this._BtnCloseSelected.Text = "Close checked alarms";
            this._BtnCloseSelected.UseVisualStyleBackColor = true;
            this._BtnCloseSelected.Click += new System.EventHandler(this._BtnCloseSelected_Click);
            // 
            // AlarmListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BlendTime = 300;
            this.ClientSize = new System.Drawing.Size(814, 255);
            this.CloseBox = false;
            this.Controls.Add(this._BtnShowNewAlarms);
            this.Controls.Add(this._BtnShowClosedAlarms);
            this.Controls.Add(this._BtnCloseSelected);
            this.Controls.Add(this._BtnReopenSelected);
            this.Controls.Add(this._LblAlarmAmount);
            this.Controls.Add(this.listViewAlarms);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(450, 150);
            this.Name = "AlarmListForm";
            this.SetTitleText = "List";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StandardControlBox = false;
            this.TitleHeight = 18;
            this.TopMost = true;
            this.Controls.SetChildIndex(this.listViewAlarms, 0);
            this.Controls.SetChildIndex(this._LblAlarmAmount, 0);
            this.Controls.SetChildIndex(this._BtnReopenSelected, 0);
            this.Controls.SetChildIndex(this._BtnCloseSelected, 0);
            this.Controls.SetChildIndex(this._BtnShowClosedAlarms, 0);
            this.Controls.SetChildIndex(this._BtnShowNewAlarms, 0);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Eigene Delegates
        /// </summary>
        private delegate void expandAlarmListDelegate();
        /// <summary>
        /// The three delegate types let initializeAlarmList, expandAlarmList and updateAlarmList
        /// re-invoke themselves on the UI thread with matching signatures.
        /// </summary>
        private delegate void initializeAlarmListDelegate();
        private delegate void updateAlarmListDelegate(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, bool isNew);
        #endregion
    }
}
