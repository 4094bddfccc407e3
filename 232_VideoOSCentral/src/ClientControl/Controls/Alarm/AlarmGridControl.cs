using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Dialogs.Management;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Alarm;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Controls.Alarm
{
    /// <summary>
    /// Alarm grid control Class
    /// </summary>
    public class AlarmGridControl : System.Windows.Forms.UserControl, IServerResponseHandler
    {
        #region Private fields

        /// <summary>
        /// Support class handling updates of AlarmInfo
        /// </summary>
        private AlarmDataViewHelper alarmDataViewHelper = new AlarmDataViewHelper();
        private ServerData serverData = null;
        private SharedGUIdata sharedGUIdata = null;
        private AlarmFilterSettings alarmFilterSettings = null;
        private bool showLatestAlarms = true;    // determines if grid should auto scroll

        private Form anOpenDialog = null;        // Keeps track of the open detail window so that two are not open at the same time.

        /// <summary>
        /// These start as an empty range, with max at 0 and min at Int64.MaxValue. The first alarm
        /// key received sets both.
        /// </summary>
        public long maxAlarm = 0;               // Highest key in the current table
        public long minAlarm = Int64.MaxValue;  // Lowest key in the current table

        /// <summary>
        /// List control id
        /// </summary>
        private int IxId = 0;
        /// <summary>
        /// List control id
        /// </summary>
        private int IxServer = 1;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxSource = 2;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxAlarm = 3;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxType = 4;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxDate = 5;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxState = 6;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxOwner = 7;
        /// <summary>
        /// List control column index
        /// </summary>
        private int IxPriority = 8;

        private IContainer components = null;
        private Panel panelWithControls;
        private Button buttonViewFilter;
        private Button buttonMultiChange;
        private CheckBox checkBoxSelect;
        private Button buttonLoadFilter;
        private DisplayGridControl displayGridControl;

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new instance of the AlarmGridControl class.
        /// </summary>
        public AlarmGridControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize grid
        /// </summary>
        private void initGrid()
        {
            #region work needed due to some static based solution shared by other classes

            // The helper must have its references before the filter settings are built and before
            // SetFilter runs.
            alarmDataViewHelper.setBaseReferences(serverData, sharedGUIdata);

            // create empty filter settings
            alarmFilterSettings = new AlarmFilterSettings(sharedGUIdata);
            #endregion

            // Turns on the tick mark column. It is the first, empty header below, and
            // GetCheckedItems depends on it.
            displayGridControl.TickMarkColumn = true;

            displayGridControl.ColumnHeaders = new string[] { "",
                Strings.AlarmOverview_Id,
                 Strings.AlarmOverview_Server,
                 Strings.AlarmOverview_Source,
                 Strings.AlarmOverview_Alarm,
                 Strings.AlarmOverview_Type,
                 Strings.AlarmOverview_Date,
                 Strings.AlarmOverview_State,
                 Strings.AlarmOverview_Owner,
                 Strings.AlarmOverview_Priority };

            // One width per header, including the tick column, so this array must stay the same
            // length as the headers.
            displayGridControl.ColumnWidths = new int[] { 3, 8, 18, 18, 18, 18, 18, 10, 15, 5 };

            displayGridControl.ItemSelected += new EventHandler(ItemSelectedHandler);

            SetFilter();

            serverData.ConfigAccessEvent += new ServerData.ConfigAccessDelegate(ConfigAccessHandler);
            serverData.ScrollToAlarmEvent += new ServerData.ScrollToAlarmDelegate(ScrollToAlarmHandler);
            displayGridControl.OnRemoveEvent += new DisplayGridControl.OnRemoveEventHandler(OnRemoveHandler);
            displayGridControl.OnAddEvent += new DisplayGridControl.OnAddEventHandler(OnAddHandler);
            sharedGUIdata.showAlarmDetailEvent += new SharedGUIdata.ShowAlarmDetailDelegate(alarmUpdateFromMap);
        }

        /// <summary>
        /// Set up object base references
        /// </summary>
        /// <param name="serverData">Client information with callbacks</param>
        /// <param name="sharedGUIdata">Interconnecting shared information</param>
        internal void setBaseReferences(ServerData serverData, SharedGUIdata sharedGUIdata)
        {
            this.serverData = serverData;
            this.sharedGUIdata = sharedGUIdata;

            // initGrid needs both references set first. It uses them for the helper, the filter
            // settings and the event hookups.
            initGrid();

            // Set up alarm data callbacks
            sharedGUIdata.alarmUpdateEvent += new VideoOS.Central.ClientControl.Shared.SharedGUIdata.alarmUpdateDelegate(alarmUpdateFromPreview);

            // Let sharedGUIdata call setAlarmStatusFilter when the user opens the Options/General Setting dialog and clicks OK.
            sharedGUIdata.GUIsettingsChangedEvent += new VoidFunctionDelegate(setAlarmStatusFilter);
            // Sets the load filter to every alarm from tick 1 to the largest possible tick, with
            // loadAll on.
            serverData.loadFilter.startTimeTick = 1;
            serverData.loadFilter.endTimeTick = Int64.MaxValue;
            serverData.loadFilter.loadAll = true;
        }

        /// <summary>
        /// Clear objects
        /// </summary>
        public void ClearBaseReferences()
        {
            // Unsubscribing with a new delegate works because delegate equality compares target
            // and method.
            sharedGUIdata.GUIsettingsChangedEvent -= new VoidFunctionDelegate(setAlarmStatusFilter);
            serverData.ConfigAccessEvent -= new ServerData.ConfigAccessDelegate(ConfigAccessHandler);
            sharedGUIdata.alarmUpdateEvent -= new VideoOS.Central.ClientControl.Shared.SharedGUIdata.alarmUpdateDelegate(alarmUpdateFromPreview);
            serverData.ScrollToAlarmEvent -= new ServerData.ScrollToAlarmDelegate(ScrollToAlarmHandler);
            displayGridControl.OnRemoveEvent -= new DisplayGridControl.OnRemoveEventHandler(OnRemoveHandler);
            displayGridControl.OnAddEvent -= new DisplayGridControl.OnAddEventHandler(OnAddHandler);
        }

        /// <summary>
        /// Set up alarm state filter content
        /// </summary>
        internal void setAlarmStatusFilter()
        {
            if (sharedGUIdata.GUIsettings.alarmStatusFilter != null)
            {
                alarmFilterSettings.StateChoice = sharedGUIdata.GUIsettings.alarmStatusFilter;
            }

            SetFilter();

            // Then Administrator can change the application buttons layout for the Alarm Overview.
            buttonLoadFilter.Visible = sharedGUIdata.GUIsettings.AlarmOverviewButtons;
            buttonMultiChange.Visible = sharedGUIdata.GUIsettings.AlarmOverviewButtons;
            buttonViewFilter.Visible = sharedGUIdata.GUIsettings.AlarmOverviewButtons;

            // Then Administrator can't change the application buttons layout for the Alarm Overview.
            if (sharedGUIdata.GUIsettings.locked)
            {
                // Create new buttons based on what is configured in the Alarm manager Role Settings
                int x = buttonMultiChange.Location.X;
                int y = buttonMultiChange.Location.Y;
                int width = buttonMultiChange.Width + 16;

                // The loop covers states 1 through STATEMAX - 1.
                for (int i = 1; i < AlarmInfo.STATEMAX; i++) // skip state 0, since it's your old alarms.
                {
                    // Alarm states that is possible to use.
                    if (sharedGUIdata.StateAvailable((AlarmInfo.stateEnum)i))
                    {
                        if (AlarmInfo.canUserSelect((AlarmInfo.stateEnum)i))
                        {
                            string text = sharedGUIdata.GetStateText((AlarmInfo.stateEnum)i); // "New", "Assigned", "In process", "On Hold", "Delayed", "Opened", "Closed", "Locked Out"
                            Button b = new Button();
                            b.Location = new Point(x, y);
                            x += width;
                            b.Size = buttonMultiChange.Size;
                            b.Text = text;
                            // The state is stored in Tag and read back in StateChangeClicked.
                            b.Tag = (AlarmInfo.stateEnum)i;
                            b.Click += new EventHandler(StateChangeClicked);

                            // Remove the Z shape.
                            b.FlatStyle = FlatStyle.System;
                            b.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

                            // Buttons are added every time this runs in locked mode, and existing
                            // ones are never removed. Calling it twice gives duplicate buttons.
                            panelWithControls.Controls.Add(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alarm state change button clicked.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Not used, but just the standard e-for-event convention.</param>
        private void StateChangeClicked(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                Button b = sender as Button;
                // The Tag must hold a stateEnum, as set in setAlarmStatusFilter. Any other button
                // reaching this handler would fail the cast.
                AlarmInfo.stateEnum stateChange = (AlarmInfo.stateEnum)b.Tag;
                ArrayList checkedItems = displayGridControl.GetCheckedItems();
                this.Cursor = Cursors.WaitCursor;

                ArrayList items = new ArrayList();
                foreach (AlarmDisplayGridItem adgi in checkedItems)
                {
                    items.Add(adgi.GetKey());
                }
                // Sends the keys of all ticked rows in one command. An empty list is sent as it
                // is.
                serverData.serverCommandThread.setAlarmStates(items, (int)stateChange, sharedGUIdata.DisplayName);

                // Unticking the checkbox fires its CheckedChanged handler, which clears the tick
                // marks on all rows.
                checkBoxSelect.Checked = false;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Count unique states and priorities
        /// </summary>
        /// <param name="StateCount">return hashtable of states and count</param>
        /// <param name="priorityCount">return array of 5 integers with number of alarms with various priorities</param>
        internal void CountPrioritiesAndStates(out Hashtable StateCount, out int[] priorityCount)
        {
            displayGridControl.CountPrioritiesAndStates(out StateCount, out priorityCount);
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Get or set the alarm filter settings for the alarm view grid
        /// </summary>
        internal AlarmFilterSettings AlarmFilterSettings
        {
            get { return alarmFilterSettings; }
            set { alarmFilterSettings = value; }
        }

        /// <summary>
        /// Get or set the display of the latest alarms in the grid
        /// </summary>
        internal bool ShowLatestAlarms
        {
            get { return showLatestAlarms; }
            set { showLatestAlarms = value; }
        }

        /// <summary>
        /// Class for info the on remove alarm Events
        /// </summary>
        public delegate void OnRemoveEventHandler(AlarmInfo ai);

        /// <summary>
        /// Class for info the on add alarm Events
        /// </summary>
        public delegate void OnAddEventHandler(AlarmInfo ai);

        private event OnRemoveEventHandler onRemoveEvent;
        /// <summary>
        /// The OnRemoveEventHandler delegates are invoked when an alarm is
        /// removed from the alarm view.
        /// </summary>
        public event OnRemoveEventHandler OnRemoveEvent
        {
            add { onRemoveEvent += value; }
            remove { onRemoveEvent -= value; }
        }

        private void FireOnRemoveEvent(AlarmInfo ai)
        {
            if (onRemoveEvent != null)
                onRemoveEvent(ai);
        }

        private event OnAddEventHandler onAddEvent;
        /// <summary>
        /// The OnAddEventHandler delegates are invoked when an alarm is
        /// added to the alarm view.
        /// </summary>
        public event OnAddEventHandler OnAddEvent
        {
            add { onAddEvent += value; }
            remove { onAddEvent -= value; }
        }

        private void FireOnAddEvent(AlarmInfo ai)
        {
            if (onAddEvent != null)
                onAddEvent(ai);
        }

        /// <summary>
        /// Delegate used by Event to identify the method(s) that can receive
        /// a IdEventHandler event
        /// </summary>
        public delegate EventArgs IdEventHandler(object sender, long Id);

        /// <summary>
        /// Find the highest alarm key for a specifik camera
        /// </summary>
        /// <param name="itemID">Id of unit to find alarms for</param>
        /// <returns>The key of the newest alarm found for specifik id</returns>
        public long FindMaxIdForItem(ItemID itemID)
        {
            return alarmDataViewHelper.FindMaxIdForItem(displayGridControl, itemID);
        }

        /// <summary>
        /// Handler used for configuration access change event
        /// </summary>
        internal void ConfigAccessHandler()
        {
            // Multi change needs both the managealarms and multichange rights. Without either, the
            // button and the select-all checkbox are disabled.
            if (!serverData.isAllowed("managealarms", null) || !serverData.isAllowed("multichange", null))
            {
                buttonMultiChange.Enabled = false;
                checkBoxSelect.Enabled = false;
            }
            else
            {
                buttonMultiChange.Enabled = true;
                checkBoxSelect.Enabled = true;
            }
        }

        /// <summary>
        /// Logout 
        /// </summary>
        internal void logout()
        {
            if (anOpenDialog != null)
            {
                anOpenDialog.Close();
                anOpenDialog = null;
            }
            anOpenDialog = null;
            alarmFilterSettings = new AlarmFilterSettings(sharedGUIdata);
            SetFilter();
            displayGridControl.RemoveAll();
        }

        /// <summary>
        /// Handler for scrolling to a wanted alarm
        /// </summary>
        /// <param name="Id">Alarm Id</param>
        public void ScrollToAlarmHandler(long Id)
        {
            // Events can arrive from worker threads. The call is posted to the GUI thread and
            // returns without waiting.
            if (this.InvokeRequired)
            {
                ServerData.ScrollToAlarmDelegate d = new ServerData.ScrollToAlarmDelegate(ScrollToAlarmHandler);
                this.BeginInvoke(d, new object[] { Id });
                return;
            }

            // presume bit zero is set as new
            if (Id == 0)
            {
                // Select highest key (latest alarm)
                Id = displayGridControl.MaxKey;
            }

            // scroll
            displayGridControl.EnsureVisible(Id);
        }

        internal void alarmToggleAll(bool newSelect)
        {
            displayGridControl.SetAllTickMark(newSelect);
        }

        /// <summary>
        /// Server is down, remove all
        /// </summary>
        public void ServerDownHandler()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new VoidFunctionDelegate(ServerDownHandler));
                return;
            }
            // Resets the key range to empty, as at startup, so the next alarms received set it
            // again.
            minAlarm = Int64.MaxValue;
            maxAlarm = 0;
            displayGridControl.RemoveAll();
        }

        /// <summary>
        /// Request alarm and detail data
        /// </summary>
        /// <param name="id">Id of alarm</param>
        private void requestAlarmAndDetail(long id)
        {
            // Both overloads send command 54. One passes the alarm id; the other passes an item id
            // with alarm id 0.
            serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(54, null, "", id, 54));
        }

        /// <summary>
        /// Request alarm and detail data
        /// </summary>
        /// <param name="itemId">Id of item which is source of alarm</param>
        private void requestAlarmAndDetail(ItemID itemId)
        {
            serverData.serverCommandThread.ExecuteServerRequest(this, new ServerRequest(54, null, itemId.ID, 0, 54));
        }

        /// <summary>
        /// Request from this class has returned - no need to wait for us
        /// </summary>
        /// <param name="serverRequest">The request which was passed to ExecuteServerRequest</param>
        /// <param name="response">The response</param>
        public void ResponseReceived(ServerRequest serverRequest, ServerResponse response)
        {
            // Responses come back on a worker thread. They are handled on the GUI thread, where
            // the detail dialog is shown.
            if (this.InvokeRequired)
            {
                DelegateResponseReceived d = new DelegateResponseReceived(ResponseReceived);
                this.BeginInvoke(d, new object[] { serverRequest, response });
                return;
            }

            int command = response.response;


            if (command == (int)ServerCommandEnum.ALARM_ANDDETAIL)
            {
                AlarmAndDetailResponse embedded = response.obj as AlarmAndDetailResponse;
                ArrayList list = embedded.alarmDetailList;
                AlarmInfo ai = embedded.alarmInfo;
                // A null detail list is taken to mean the alarm detail is in use. This check comes
                // before the alarm check, so a response with both null shows the in-use message.
                if (list == null)
                {
                    ExceptionDialog.Utils.ShowMessageAsInformation(Strings.INFORMATION,
                        Strings.AlarmDetail_InUse, this);
                }
                else if (ai == null)
                {
                    ExceptionDialog.Utils.ShowMessageAsInformation(Strings.INFORMATION,
                        Strings.AlarmDetail_AlarmDeleted, this);
                    // Have to remove this from the alarm bar
                    displayGridControl.Remove(serverRequest.idLong);
                }
                else
                {
                    AlarmManagementForm aaf = new AlarmManagementForm(ai.key, list, sharedGUIdata.DisplayName,
                                                sharedGUIdata, serverData, ai);
                    // anOpenDialog is set while the modal dialog is open, so logout can close it.
                    // ShowDialog blocks until the dialog closes.
                    anOpenDialog = aaf;

                    aaf.ShowDialog();

                    anOpenDialog = null;
                }
            }
        }

        internal void statusContentHandler(StatusContentResponse scr)
        {
            try
            {
                // A redisplay request clears the grid and resets the key range before the new
                // alarms are added. Min is set to MaxValue so the first key received becomes the
                // new minimum.
                if (scr.redisplayAlarms)
                {
                    displayGridControl.RemoveAll();
                    minAlarm = long.MaxValue;
                    maxAlarm = 0;
                }


                // Additions are handled before removals. An alarm that is both added and removed
                // in the same response therefore ends up removed.
                if (scr.alarms != null && scr.alarms.Count > 0)
                {
                    alarmListResponse(scr.alarms, (scr.alarmsPending > 0));
                }

                if (scr.removeAlarms != null && scr.removeAlarms.Count > 0)
                {
                    checkRemoveAlarms(scr.removeAlarms, (scr.alarmsPending > 0));
                }

            }
            catch (Exception)
            {
            }

        }


        // =====================  MeltaLio Smart Client asynchronous response methods ==========================//

        private delegate void AlarmListResponseDelegate(ArrayList alarms, bool moreAlarms);

        /// <summary>
        /// Invoke blocks until the GUI thread has applied the list, so batches are handled in
        /// order. Called from the GUI thread, it runs at once.
        /// </summary>
        private void alarmListResponse(ArrayList alarms, bool moreAlarms)
        {
            if (alarms != null)
            {
                AlarmListResponseDelegate d = new AlarmListResponseDelegate(alarmListResponseGUI);
                this.Invoke(d, new object[] { alarms, moreAlarms });
            }
        }
        private void alarmListResponseGUI(ArrayList alarms, bool moreAlarms)
        {

            long scrollTo = 0;
            try
            {
                if (alarms != null)
                {

                    // Taken before the update, so it is the newest key already shown, not one from
                    // this batch.
                    long maxKey = displayGridControl.MaxKey;        // This is really only necessary for the historic alarm display where we look back in time
                    // If we first pushed the latest alarm we would get it here. Then we only add these after the maxKey was displayed
                    // Before we did it the other way around but this took into account that older alarms haven't loaded yet
                    // We can now save some performance
                    ArrayList visible = displayGridControl.VisibleItems(true);
                    // This is read before the table is updated. It says whether the newest row was
                    // on screen before the batch arrived, which decides whether the view follows
                    // the new alarms.
                    bool topIsVisible = displayGridControl.IsVisible(maxKey);       // True if we should autoscroll the display
                    scrollTo = UpdateDataTable(alarms, moreAlarms);
                    // Each row that was visible before the update is made visible again, which
                    // keeps the view steady while rows are inserted. When the top row was not
                    // visible, the last captured row is dropped before the loop.
                    if (visible.Count > 0)
                    {
                        if (!topIsVisible)
                        {
                            visible.RemoveAt(visible.Count - 1);
                        }
                        foreach (ListViewItem item in visible)
                        {
                            if (item.Tag != null)
                            {
                                displayGridControl.EnsureVisible(((AlarmDisplayGridItem)item.Tag).GetKey());
                            }
                        }

                        if (scrollTo > 0)
                        {
                            // The newest key is only reported for scrolling when the top was
                            // visible before the update. An operator who has scrolled into older
                            // alarms is not moved.
                            if (topIsVisible)
                            {
                                VideoOS.Central.ClientControl.Connection.ServerData.getInstance().ScrollToAlarm(scrollTo);	// tell the server to change the High priority alarm preview card
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private long UpdateDataTable(ArrayList alarms, bool moreAlarms)
        {
            // Returns the highest key in this batch, or 0 for an empty batch. The caller treats 0
            // as "nothing to scroll to".
            long maxKey = 0;

            // Lists with more than 25 entries, or ones the server says continue, are added in
            // bulk; shorter ones go through Update. Example: 30 alarms with nothing pending are
            // added, and the grid is refreshed once at the end.
            bool addItems = moreAlarms || (alarms.Count > 25);

            // Walks the list from its last entry to its first. A key above maxAlarm raises it and
            // pushes a preview, so when several new keys arrive together, each preview push
            // happens in that reverse order.
            for (int k = (alarms.Count - 1); k >= 0; k--)
            {
                AlarmInfo ai = (AlarmInfo)alarms[k];

                // minAlarm and maxAlarm only ever widen here. They are reset to their starting
                // values only by ServerDownHandler and by a redisplay.
                if (ai.key < minAlarm)
                {
                    minAlarm = ai.key;
                }
                if (ai.key > maxAlarm)
                {
                    maxAlarm = ai.key;
                    VideoOS.Central.ClientControl.Connection.ServerData.getInstance().pushAlarmPreview(ai);
                }

                if (addItems)
                {
                    displayGridControl.Add(new AlarmDisplayGridItem(ai));
                }
                else
                {
                    displayGridControl.Update(new AlarmDisplayGridItem(ai));
                }
                if (ai.key > maxKey)
                {
                    maxKey = ai.key;
                }
            }
            // The refresh and the null add event happen only on the final batch of a bulk load.
            // Batches with more pending skip them, so the display is redrawn once rather than once
            // per batch.
            if (addItems && !moreAlarms)
            {
                displayGridControl.RefreshDisplay();
                // A null argument goes out as a single notice that a whole batch was added, not
                // one alarm. Subscribers must accept null.
                FireOnAddEvent(null);
            }
            return maxKey;
        }

        /// <summary>
        /// Like alarmListResponse, this blocks on Invoke. Removals are applied after the additions
        /// from the same status response.
        /// </summary>
        private void checkRemoveAlarms(ArrayList alarms, bool moreAlarms)
        {
            if (alarms != null)
            {
                AlarmListResponseDelegate d = new AlarmListResponseDelegate(checkRemoveAlarmsGUI);
                this.Invoke(d, new object[] { alarms, moreAlarms });
            }
        }
        private void checkRemoveAlarmsGUI(ArrayList removedAlarms, bool more)
        {
            if (removedAlarms != null)
            {
                foreach (long key in removedAlarms)
                {
                    displayGridControl.Remove(key);
                }
            }
        }

        #endregion

        #region handlers

        internal void OnRemoveHandler(IDisplayGridItem item)
        {
            if (item == null)
            {
                FireOnRemoveEvent(null);
                return;
            }
            // The item must be an AlarmDisplayGridItem. A null item is passed on as a null alarm.
            FireOnRemoveEvent(((AlarmDisplayGridItem)item).AlarmInfo);
        }

        internal void OnAddHandler(IDisplayGridItem item)
        {
            if (item != null)
            {
                FireOnAddEvent(((AlarmDisplayGridItem)item).AlarmInfo);
            }
        }

        #endregion

        #region callback management methods

        private void ItemSelectedHandler(object sender, EventArgs e)
        {
            if (sender is AlarmDisplayGridItem)
            {
                alarmUpdateFromPreview(((AlarmDisplayGridItem)sender).GetKey());
            }
        }

        #endregion callback management methods


        #region internal methods


        /// <summary>
        /// Update alarm information
        /// </summary>
        /// <param name="idnum">Id of alarm</param>
        internal void alarmUpdateFromPreview(long idnum)
        {
            if (!sharedGUIdata.showAlarmDetail(idnum))
            {
                requestAlarmAndDetail(idnum);
            }
        }

        internal bool alarmUpdateFromMap(long idnum)
        {
            // 0 means "use the item currently selected on the map". Any other value is an alarm
            // id.
            if (idnum == 0)
            {
                requestAlarmAndDetail(sharedGUIdata.currSelectedItem.itemID);
            }
            else
            {
                requestAlarmAndDetail(idnum);
            }
            return true;
        }

        /// <summary>
        /// Used when source, type or new name entry has been made
        /// </summary>
        internal void SetFilter()
        {
            // Posted to the GUI thread when called from elsewhere, so callers on other threads
            // return before the filter is applied.
            if (this.InvokeRequired)
            {
                BeginInvoke(new VoidFunctionDelegate(SetFilter));
                return;
            }

            // Filter keys are negative column codes: -1 camera, -2 state, -3 start date, -4 end
            // date.
            Dictionary<int, string> multiFilter = new Dictionary<int, string>();

            if (alarmFilterSettings.StateFilterWithComma.Length > 0)
                multiFilter.Add(-2, alarmFilterSettings.StateFilter);
            if (alarmFilterSettings.CameraFilterWithComma.Length > 0)
                multiFilter.Add(-1, alarmFilterSettings.CameraFilter);
            // The Other text shares key -2 with the state filter and is only used when no state
            // filter is set. Adding it as well would throw on the duplicate key.
            if (alarmFilterSettings.Other.Length > 0 && !multiFilter.ContainsKey(-2))
                multiFilter.Add(-2, alarmFilterSettings.Other);
            if (alarmFilterSettings.DateFilter.Length > 0)
                multiFilter.Add(-3, alarmFilterSettings.DateFilter);
            if (alarmFilterSettings.DateEndFilter.Length > 0)
                multiFilter.Add(-4, alarmFilterSettings.DateEndFilter);
            displayGridControl.SetFilter(multiFilter);

            // With auto scroll on, a new filter jumps the view to the newest alarm.
            if (showLatestAlarms)
            {
                long maxKey = displayGridControl.MaxKey;

                displayGridControl.EnsureVisible(maxKey);
            }
        }

        #endregion internal methods

        /// <summary>
        /// Toggle all selections in grid
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Not used, but just the standard e-for-event convention.</param>
        private void alarmToggleAll(object sender, EventArgs e)
        {
            alarmToggleAll(checkBoxSelect.Checked);
        }

        private void OnViewFilter(object sender, EventArgs e)
        {
            AlarmFilterForm af = new AlarmFilterForm(serverData, sharedGUIdata, alarmFilterSettings);
            if (af.ShowDialog() == DialogResult.OK)
            {
                alarmFilterSettings = af.GetAlarmFilterSettings();
                SetFilter();
                sharedGUIdata.ViewFilterValueChanged();
            }
        }

        private void OnMultiChange(object sender, EventArgs e)
        {
            ArrayList checkedItems = displayGridControl.GetCheckedItems();


            AlarmMultiChangeForm am = new AlarmMultiChangeForm(serverData, sharedGUIdata, checkedItems);
            if (am.ShowDialog() == DialogResult.OK)
            {
                checkBoxSelect.Checked = false;
            }
        }

        private void OnLoadFilter(object sender, EventArgs e)
        {
            AlarmLoadForm alf = new AlarmLoadForm(EnvContainer.Instance);
            if (alf.ShowDialog() == DialogResult.OK)
            {
                if (alf.ToRemove != null && alf.ToRemove.Count > 0)
                {
                    foreach (AlarmInfo.stateEnum state in alf.ToRemove.Keys)
                    {
                        // Each state listed for removal drops its alarms from the grid. The
                        // state's display text is passed alongside.
                        alarmDataViewHelper.RemoveAlarmWithState(state, sharedGUIdata.GetStateText(state), displayGridControl);
                    }
                }
                // Clears the Other filter before the filter is reapplied and the alarm list
                // reloaded.
                alarmFilterSettings.Other = "";
                SetFilter();
                serverData.AlarmListChanged();

                alarmDataViewHelper.RemoveUnselectedAlarms(displayGridControl);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelWithControls = new System.Windows.Forms.Panel();
            this.buttonLoadFilter = new System.Windows.Forms.Button();
            this.buttonMultiChange = new System.Windows.Forms.Button();
            this.checkBoxSelect = new System.Windows.Forms.CheckBox();
            this.buttonViewFilter = new System.Windows.Forms.Button();
            this.displayGridControl = new DisplayGridControl();
            this.panelWithControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWithControls
            // 
            this.panelWithControls.BackColor = System.Drawing.Color.Transparent;
            this.panelWithControls.Controls.Add(this.buttonLoadFilter);
            this.panelWithControls.Controls.Add(this.buttonMultiChange);
            this.panelWithControls.Controls.Add(this.checkBoxSelect);
            this.panelWithControls.Controls.Add(this.buttonViewFilter);
            this.panelWithControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelWithControls.Location = new System.Drawing.Point(0, 320);
            this.panelWithControls.Name = "panelWithControls";
            this.panelWithControls.Size = new System.Drawing.Size(668, 39);
            this.panelWithControls.TabIndex = 1;
            // 
            // buttonLoadFilter
            // 
            this.buttonLoadFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonLoadFilter.Location = new System.Drawing.Point(340, 10);
            this.buttonLoadFilter.Name = "buttonLoadFilter";
            this.buttonLoadFilter.Size = new System.Drawing.Size(92, 23);
            this.buttonLoadFilter.TabIndex = 4;
            this.buttonLoadFilter.Text = "Load Filter";
            this.buttonLoadFilter.UseVisualStyleBackColor = true;
            this.buttonLoadFilter.Click += new System.EventHandler(this.OnLoadFilter);
            // 
            // buttonMultiChange
            // 
            this.buttonMultiChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonMultiChange.Location = new System.Drawing.Point(119, 9);
            this.buttonMultiChange.Name = "buttonMultiChange";
            this.buttonMultiChange.Size = new System.Drawing.Size(96, 23);
            this.buttonMultiChange.TabIndex = 2;
            this.buttonMultiChange.Text = "Multi Change";
            this.buttonMultiChange.UseVisualStyleBackColor = true;
            this.buttonMultiChange.Click += new System.EventHandler(this.OnMultiChange);
            // 
            // checkBoxSelect
            // 
            this.checkBoxSelect.Location = new System.Drawing.Point(9, 9);
            this.checkBoxSelect.Name = "checkBoxSelect";
            this.checkBoxSelect.Size = new System.Drawing.Size(104, 24);
            this.checkBoxSelect.TabIndex = 1;
            this.checkBoxSelect.Text = "Toggle all";
            this.checkBoxSelect.CheckedChanged += new System.EventHandler(this.alarmToggleAll);
            // 
            // buttonViewFilter
            // 
            this.buttonViewFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonViewFilter.Location = new System.Drawing.Point(232, 9);
            this.buttonViewFilter.Name = "buttonViewFilter";
            this.buttonViewFilter.Size = new System.Drawing.Size(92, 23);
            this.buttonViewFilter.TabIndex = 3;
            this.buttonViewFilter.Text = "View Filter";
            this.buttonViewFilter.UseVisualStyleBackColor = true;
            this.buttonViewFilter.Click += new System.EventHandler(this.OnViewFilter);
            // 
            // displayGridControl
            // 
            this.displayGridControl.AutoScroll = true;
            this.displayGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayGridControl.Location = new System.Drawing.Point(0, 0);
            this.displayGridControl.Margin = new System.Windows.Forms.Padding(0);
            this.displayGridControl.Name = "displayGridControl";
            this.displayGridControl.Size = new System.Drawing.Size(668, 320);
            this.displayGridControl.TabIndex = 2;
            this.displayGridControl.TickMarkColumn = false;
            // 
            // AlarmGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.displayGridControl);
            this.Controls.Add(this.panelWithControls);
            this.Name = "AlarmGridControl";
            this.Size = new System.Drawing.Size(668, 359);
            this.panelWithControls.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
