/*
 * Shows a server-side system log one page at a time in a grid. The user can filter it, move
 * between pages, jump to a page or a time, switch the display language, export it, and have column
 * widths remembered. Every load goes through one of the two LoadFromServer overloads. Each
 * overload puts a LogQuery into _currentLogQuery, asks UserControlLogHelper for a LogQueryResult,
 * and keeps a non-null result in _currentLogQueryResult. It then calls UpdateLogList, which copies
 * the entries into DataSourceLogSystem and rebinds LogGrid, and finally sets the paging buttons
 * and the date editor. Init loads page 1 before any handler runs, and Activate and several
 * handlers read _currentLogQuery without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using Keys = System.Windows.Forms.Keys;


namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the system log.
    /// </summary>
    public class UserControlSystemLog : FrameworkUserControl
    {
        /// <summary>
        /// The query most recently sent. LoadFromServer(int) reuses it while the page size is
        /// unchanged, so filters set by the Refresh and Clear buttons stay on it across page moves.
        /// It is assigned before the server call, so it is set even when that call returns null.
        /// </summary>
        private LogQuery _currentLogQuery;
        /// <summary>
        /// The last non-null server result. It supplies the current page, the total pages and the
        /// page sizes that drive the paging buttons and the Goto dialog.
        /// </summary>
        private LogQueryResult _currentLogQueryResult;

        /// <summary>
        /// These keys name the columns of both DataSourceLogSystem and LogGrid. Joined to
        /// MAIN_SETTING_NAME, they also form the app-setting keys under which column widths are
        /// stored.
        /// </summary>
        private const string COLUMN_TIMESTAMPUTC = "XTimeStampUTC";
        private const string COLUMN_TIMESTAMP = "XTimeStamp";
        private const string COLUMN_LOGID = "XLogID";
        private const string COLUMN_LOGLEVEL = "XLogLevel";
        private const string COLUMN_SOURCEID = "XSourceID";
        private const string COLUMN_SOURCETYPE = "XSourceType";
        private const string COLUMN_SOURCENAME = "XSourceName";
        private const string COLUMN_EVENTTYPEID = "XEventTypeID";
        private const string COLUMN_EVENTTYPE = "XEventType";
        private const string COLUMN_DESCRIPTION = "XDescription";
        /// <summary>
        /// Init sets this to the control's Name plus an underscore, so widths saved by different
        /// log views do not share keys.
        /// </summary>
        private string MAIN_SETTING_NAME;

        /// <summary>
        /// This stays false until Init has run LoadColumnWidths, so LogGrid_AfterColPosChanged
        /// writes nothing to the config file before then.
        /// </summary>
        private bool AllowSaveColPos;
        /// <summary>
        /// This is true only while btnTimeSearch_Click runs its load. It stops the loaders from
        /// overwriting the time the user typed with the first row's timestamp.
        /// </summary>
        private bool SkipUpdateLogDateTime;

        /// <summary>
        /// Activate raises this while it refills cmbLanguage, so the SelectedIndexChanged events
        /// caused by filling are not taken as a user choice.
        /// </summary>
        private bool fillingLanguageCombo;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelBottom;
        private Infragistics.Win.Misc.UltraButton btnClear;
        private System.Windows.Forms.Panel panelTop;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraButton btnRefresh;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSource;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbEventType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbLevel;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private System.Windows.Forms.Panel mainPanel;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinGrid.UltraGrid LogGrid;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.Misc.UltraLabel lblLevel;
        private Infragistics.Win.Misc.UltraLabel lblEventType;
        private Infragistics.Win.Misc.UltraLabel lblSource;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceLogSystem;
        private Infragistics.Win.Misc.UltraButton btnGoto;
        private Infragistics.Win.Misc.UltraButton btnNext;
        private Infragistics.Win.Misc.UltraButton btnPrevious;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnTimeSearch;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor LogDateTime;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private System.Windows.Forms.ComboBox cmbLanguage;


        public UserControlSystemLog()
        {
            InitializeComponent();

            btnGoto.AutoSize = true;

            // subscribe to language change
            UserControlLogHelper.LanguageChangedEvent += delegate
            {
                // The visible view is left as it is, and a hidden view only drops its rows.
                // Activate later sees that the query language differs from ShowLogInLanguage and
                // reloads the rows.
                if (!IsActiveControl)
                {
                    DataSourceLogSystem.Rows.Clear(); // data will be reloaded in Activate()
                }
            };
        }

        /// <summary>
        /// Hands the toolbar manager to the framework through the base class's object-typed
        /// property.
        /// </summary>
        public override object ToolbarManager
        {
            get
            {
                return ToolbarsManager;
            }
        }

        public override object DockMan
        {
            get
            {
                return DockManager;
            }
        }

        /// <summary>
        /// Initialisation
        /// </summary>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            // The order matters. The first page is loaded before the saved widths are applied to
            // LogGrid's columns, and saving is enabled only afterwards.
            base.Init(app, form, imageList);
            LogGrid.ImageList = imageList;
            LoadFromServer(1);
            MAIN_SETTING_NAME = Name + "_";
            LoadColumnWidths();
            AllowSaveColPos = true;
        }


        /// <summary>
        /// De-initialisation
        /// </summary>
        public override void Deinitialize()
        {
            base.Deinitialize();
            // Detaches the ToolClick handler that InitializeComponent attached.
            ToolbarsManager.ToolClick -= new ToolClickEventHandler(ToolbarsManager_ToolClick);            
        }


        /// <summary>
        /// User control is activated
        /// </summary>
        public override void Activate(NavigationItem item)
        {
            // The reload runs only when the global display language differs from the language of
            // the last query. RefreshLanguageChanges receives LoadFromServer as the callback that
            // fetches data again.
            base.Activate(item);

            // check for change of language                        
            if (_currentLogQuery.LanguageName != UserControlLogHelper.ShowLogInLanguage)
            {
                UserControlLogHelper.RefreshLanguageChanges(UserControlLogHelper.ShowLogInLanguage, 
                                                            _currentLogQuery, 
                                                            _currentLogQueryResult,
                                                            LoadFromServer);
                
            }

            // The flag brackets the refill, so the combo can be set to the current language
            // without starting a second reload.
            fillingLanguageCombo = true;
            DialogUtils.LoadLanguageSettings(cmbLanguage, UserControlLogHelper.ShowLogInLanguage);
            fillingLanguageCombo = false;                    
        }

        /// <summary>
        /// User control is de-activated
        /// </summary>
        public override void Deactivate()
        {
            // Adds nothing to the base behaviour.
            base.Deactivate();
        }


        /// <summary>
        /// Toolbar command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The keys match the ButtonTool keys created in InitializeComponent. Any other key,
            // such as the "Action" popup itself, is ignored.
            switch (e.Tool.Key)
            {
                case "ActionGoto":
                    // Reuses the button handler, which reads neither of its arguments.
                    btnGoto_Click(this, null);
                    break;

                case "ActionGotoTime":
                    GotoTime();
                    break;

                case "ActionExport":
                    Export();
                    break;
            }
        }


        /// <summary>
        /// Refresh LogGrid from server.
        /// </summary>
        private void LoadFromServer(int page)
        {
            // This is the page-number path. When the configured page size equals the last query's
            // size, only Page changes, and filters, language, QueryFormat and EndDate are kept.
            // For example, with size 100 before and after, the same query is sent with the new
            // page. Otherwise a fresh query is built, without the old query's filters.
            using (new WaitCursor())
            {
                int numberOfRecordsToRequest = UserControlLogHelper.NumberOfRecordsToRequest(App.ServerManager.OfflineConfigurationManager);

                if (_currentLogQuery != null && _currentLogQuery.PageSize == numberOfRecordsToRequest)
                {
                    _currentLogQuery.Page = page;
                }
                else
                {
                    _currentLogQuery = new LogQuery(LogType.SystemLog, 
                                                    UserControlLogHelper.ShowLogInLanguage, 
                                                    page, 
                                                    numberOfRecordsToRequest);
                }                

                LogQueryResult logQueryResult = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
                // On a null result the grid, the buttons and _currentLogQueryResult keep their old
                // state, although _currentLogQuery already carries the new page.
                if (logQueryResult == null)
                {
                    return;
                }

                _currentLogQueryResult = logQueryResult;

                UpdateLogList();

                // update text on "Goto" button  
                btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(CultureInfo.InvariantCulture);
                // The date editor shows the first row's local timestamp, raised to the editor's
                // MinDate when it is earlier, or DateTime.Now when the page is empty. The (object)
                // cast gives both branches of the conditional the same type.
                if (!SkipUpdateLogDateTime)
                {
                    LogDateTime.Value = DataSourceLogSystem.Rows.Count > 0 
                                        ? ((DateTime)DataSourceLogSystem.Rows[0][COLUMN_TIMESTAMP] < LogDateTime.MinDate ? (object)LogDateTime.MinDate : DataSourceLogSystem.Rows[0][COLUMN_TIMESTAMP]) 
                                        : DateTime.Now;
                }

                // update prev/next state
                btnGoto.Enabled = _currentLogQueryResult.TotalPages > 1;
                // Previous is enabled from page 2 on. Next is enabled only when the page came back
                // full: with PageSize 100, a page of 100 rows enables it and a page of 37 disables
                // it.
                btnPrevious.Enabled = _currentLogQueryResult.CurrentPage > 1;
                btnNext.Enabled = _currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize;
            }
        }

        /// <summary>
        /// This is the time path. It always builds a new page-1 query in DateEnd format with the
        /// given EndDate, instead of reusing the current query. Filters set on the previous query
        /// object are therefore not copied to it.
        /// </summary>
        private void LoadFromServer(DateTime endTime)
        {
            using (new WaitCursor())
            {
                int numberOfRecordsToRequest =
                    UserControlLogHelper.NumberOfRecordsToRequest(App.ServerManager.OfflineConfigurationManager);

                _currentLogQuery = new LogQuery(LogType.SystemLog,
                                                UserControlLogHelper.ShowLogInLanguage,
                                                1,
                                                numberOfRecordsToRequest)
                {
                    EndDate = endTime,
                    QueryFormat = LogQueryFormat.DateEnd
                };

                // A null result is handled as in the page-number overload. After that, the grid,
                // the Goto text, the date editor and the buttons are updated the same way.
                LogQueryResult logQueryResult = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
                if (logQueryResult == null)
                {
                    return;
                }

                _currentLogQueryResult = logQueryResult;
                UpdateLogList();

                // update text on "Goto" button  
                btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(CultureInfo.InvariantCulture);
                if (!SkipUpdateLogDateTime)
                {
                    LogDateTime.Value = DataSourceLogSystem.Rows.Count > 0 
                                        ? ((DateTime)DataSourceLogSystem.Rows[0][COLUMN_TIMESTAMP] < LogDateTime.MinDate ? (object)LogDateTime.MinDate : DataSourceLogSystem.Rows[0][COLUMN_TIMESTAMP]) 
                                        : DateTime.Now;
                }

                // update prev/next state
                btnGoto.Enabled = _currentLogQueryResult.TotalPages > 1;
                btnPrevious.Enabled = _currentLogQueryResult.CurrentPage > 1;
                btnNext.Enabled = _currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize;
            }
        }

        /// <summary>
        /// Get new LogEntries and update grid.
        /// </summary>
        private void UpdateLogList()
        {
            // SetCount resizes the row collection to the number of entries returned, and each row
            // i is then written from entry i. An entry that is not a LogEntrySystem is skipped,
            // and its row is not written. The hidden source-id and event-type-id columns are not
            // filled here.
            try
            {
                CultureInfo currentCulture = new CultureInfo(UserControlLogHelper.ShowLogInLanguage);
                // Binding notifications stay suspended while the cells are written, and the
                // finally block resumes them even if a cell assignment throws.
                DataSourceLogSystem.SuspendBindingNotifications();
                DataSourceLogSystem.Rows.SetCount(_currentLogQueryResult.ActualPageSize);
                for (int i = 0; i < _currentLogQueryResult.ActualPageSize; i++)
                {
                    LogEntrySystem logEntrySystem = _currentLogQueryResult.LogEntries[i] as LogEntrySystem;
                    if (logEntrySystem != null)
                    {
                        DataSourceLogSystem.Rows[i][COLUMN_TIMESTAMP] = logEntrySystem.TimeStampLocal;
                        DataSourceLogSystem.Rows[i][COLUMN_TIMESTAMPUTC] = logEntrySystem.TimeStampUtc;
                        DataSourceLogSystem.Rows[i][COLUMN_LOGID] = logEntrySystem.LogId;
                        DataSourceLogSystem.Rows[i][COLUMN_LOGLEVEL] = logEntrySystem.LogLevel;
                        DataSourceLogSystem.Rows[i][COLUMN_SOURCETYPE] = logEntrySystem.SourceTypeValue;
                        DataSourceLogSystem.Rows[i][COLUMN_SOURCENAME] = logEntrySystem.SourceName;
                        // The event type name is localized with the culture built from
                        // ShowLogInLanguage, not with the UI culture.
                        DataSourceLogSystem.Rows[i][COLUMN_EVENTTYPE] = UserControlLogHelper.GetLocalizedEventTypeName(logEntrySystem.EventTypeId, logEntrySystem.EventType, currentCulture);
                        DataSourceLogSystem.Rows[i][COLUMN_DESCRIPTION] = logEntrySystem.Description;
                    }
                }
            }
            finally
            {
                DataSourceLogSystem.ResumeBindingNotifications();
            }

            try
            {
                // DataBind and the level-icon update run inside BeginUpdate/EndUpdate, so the grid
                // repaints once. EndUpdate is in finally so the grid is never left suspended.
                LogGrid.BeginUpdate();
                LogGrid.DataBind();
                UserControlLogHelper.UpdateLogLevelIcons(LogGrid, COLUMN_LOGLEVEL);
            }
            finally
            {
                LogGrid.EndUpdate();
            }
        }

        /// <summary>
        /// The dialog gets the result of Clone() rather than the live query. Any exception from
        /// building or showing it is reported in an error message box captioned with the
        /// application name.
        /// </summary>
        private void Export()
        {
            try
            {
                using (DialogLogExport dlgLogExport = new DialogLogExport(_currentLogQuery.Clone()))
                    dlgLogExport.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        #region Event handlers

        /// <summary>
        /// Drops every filter from the current query and resets the three combos to their first
        /// item. It then reloads the current page, or page 1 when nothing has been loaded yet,
        /// through the reuse path of LoadFromServer(int).
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            _currentLogQuery.ClearLogFilters();

            cmbLevel.SelectedIndex = 0;
            cmbSource.SelectedIndex = 0;
            cmbEventType.SelectedIndex = 0;

            int currentPage = (_currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage : 1);
            LoadFromServer(currentPage);
        }


        /// <summary>
        /// Sets Like filters on level, source name and event name from each combo's Value and Text.
        /// It switches QueryFormat back to PageSize, which also leaves a time-search query. It
        /// restarts at page 1 because the filtered result can have fewer pages.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _currentLogQuery.SetFilter(new LogFilter(LogType.SystemLog, LogFilterEntry.Level, (string)cmbLevel.Value, cmbLevel.Text, LogFilterCondition.Like));
            _currentLogQuery.SetFilter(new LogFilter(LogType.SystemLog, LogFilterEntry.SourceName, (string)cmbSource.Value, cmbSource.Text, LogFilterCondition.Like));
            _currentLogQuery.SetFilter(new LogFilter(LogType.SystemLog, LogFilterEntry.EventName, (string)cmbEventType.Value, cmbEventType.Text, LogFilterCondition.Like));
            _currentLogQuery.QueryFormat = LogQueryFormat.PageSize;

            int currentPage = 1;
            LoadFromServer(currentPage);
        }
        
        /// <summary>
        /// The dialog is bounded by the total page count, or 1 before any result exists, and starts
        /// at the current page. A page is loaded only when the user confirms with OK.
        /// </summary>
        private void btnGoto_Click(object sender, EventArgs e)
        {            
            using (DialogGotoPage dlgGotoPage = new DialogGotoPage(_currentLogQueryResult != null ? _currentLogQueryResult.TotalPages : 1))
            {
                if (_currentLogQueryResult != null)
                    dlgGotoPage.PageNumber = _currentLogQueryResult.CurrentPage;
                else
                    dlgGotoPage.PageNumber = 1;

                if (DialogResult.OK == dlgGotoPage.ShowDialog(this))
                {
                    LoadFromServer(dlgGotoPage.PageNumber);
                }
            }            
        }

        /// <summary>
        /// The time dialog is preset to the active row's local timestamp, or to now when no row is
        /// active. Confirming with OK loads the page that ends at the chosen time.
        /// </summary>
        private void GotoTime()
        {
            using (var timeTool = new DialogSelectLogTime("NAV_SystemLog"))
            {
                if (LogGrid.ActiveRow != null)
                {
                    // ListIndex maps the grid row back to its data-source row. Header clicks can
                    // multi-sort the grid, so the visible order may differ from the data-source
                    // order.
                    var logrow = ((UltraDataSource) LogGrid.DataSource).Rows[LogGrid.ActiveRow.ListIndex];
                    var dateTime =
                        Convert.ToDateTime(logrow.GetCellValue(COLUMN_TIMESTAMP), CultureInfo.CurrentCulture);

                    timeTool.SelectedDateTime = dateTime;
                    timeTool.SetValue();
                }
                else
                {
                    timeTool.SelectedDateTime = DateTime.Now;
                    timeTool.SetValue();
                }

                if (DialogResult.OK == timeTool.ShowDialog(this))
                {
                    LoadFromServer(timeTool.SelectedDateTime);
                }
            }
        }
        /// <summary>
        /// Moves one page back, for example from page 3 to page 2. The button is disabled on page
        /// 1.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            var page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage -1 : 1;
            LoadFromServer(page);            
        }

        /// <summary>
        /// Moves one page forward, for example from page 3 to page 4. The button is enabled only
        /// after a full page.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            var page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage + 1 : 1;
            LoadFromServer(page);
        }

        /// <summary>
        /// The item list is fetched from the server each time the drop-down opens, under a wait
        /// cursor. The other two filter combos work the same way.
        /// </summary>
        private void cmbLevel_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.SystemLog, LogFilterEntry.Level, cmbLevel);
            }
        }


        private void cmbSource_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.SystemLog, LogFilterEntry.SourceName, cmbSource);
            }
        }


        private void cmbEventType_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.SystemLog, LogFilterEntry.EventName, cmbEventType);
            }
        }

        /// <summary>
        /// On a right click, the row under the pointer is selected and made active, so
        /// "ActionGotoTime" starts from it. The Action popup opens even when the click missed every
        /// row.
        /// </summary>
        private void LogGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e != null && (e.Button == MouseButtons.Right))
            {
                Point point = new Point(e.X, e.Y);
                var elem = LogGrid.DisplayLayout.UIElement.ElementFromPoint(point);
                if (elem != null)
                {
                    var row = (UltraGridRow)elem.GetContext(typeof(UltraGridRow));
                    if (row != null)
                    {
                        row.Selected = true;
                        LogGrid.ActiveRow = row;
                    }
                }
                ShowPopup(this.PointToScreen(point));
            }
        }

        /// <summary>
        /// The grid gets focus before the "Action" popup menu from ToolbarsManager is shown at the
        /// given screen point.
        /// </summary>
        private void ShowPopup(Point point)
        {
            LogGrid.Focus();
            ToolbarsManager.ShowPopup("Action", point);
        }


        #endregion

        /// <summary>
        /// Nothing happens when the editor is empty. The flag is set only for the duration of the
        /// load, so the typed time stays in the editor.
        /// </summary>
        private void btnTimeSearch_Click(object sender, EventArgs e)
        {
            if (LogDateTime.Value == null)
                return;
            SkipUpdateLogDateTime = true;
            LoadFromServer((DateTime)LogDateTime.Value);
            SkipUpdateLogDateTime = false;
        }
        /// <summary>
        /// Pressing Enter in the date editor runs the same time search as the button.
        /// </summary>
        private void LogDateTime_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnTimeSearch_Click(null, null);
            }
        }

        /// <summary>
        /// Selections made while Activate fills the combo, or a cleared selection (index -1), are
        /// ignored. Otherwise the culture name of the chosen item is passed on as the new display
        /// language.
        /// </summary>
        private void cmbLanguage_SelectionChanged(object sender, EventArgs e)
        {
            if (!fillingLanguageCombo && cmbLanguage.SelectedIndex >= 0)
            {
                UserControlLogHelper.RefreshLanguageChanges((cmbLanguage.SelectedItem as CultureInfo).Name,
                                                             _currentLogQuery, 
                                                             _currentLogQueryResult,
                                                             LoadFromServer);                
            }
        }

        /// <summary>
        /// Help ID
        /// </summary>
        public override string HelpTopic
        {
            // Returns the key under which the host looks up help for this view.
            get { return "Log_SystemLog"; }
        }

        /// <summary>
        /// Only the first header in the event is saved, and only when its width is greater than 9,
        /// the same limit that LoadColumnWidths uses. Any exception is swallowed, so a config write
        /// error never reaches the user.
        /// </summary>
        private void LogGrid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            if (AllowSaveColPos)
            {
                try
                {
                    if (e.ColumnHeaders[0].Column.Width > 9)
                        SaveGridSettings(e.ColumnHeaders[0].Column.Key, e.ColumnHeaders[0].Column.Width);
                }
                catch { }
            }
        }

        /// <summary>
        /// Saves passed values under passed grid key
        /// </summary>
        private bool SaveGridSettings(string Key, object Value)
        {
            // Opens the executable's configuration on every call. The key is removed before it is
            // added so that it holds only the new value. Any failure returns false, and the only
            // caller ignores the result.
            try
            {
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
                config.AppSettings.Settings.Remove(MAIN_SETTING_NAME + Key);
                config.AppSettings.Settings.Add(MAIN_SETTING_NAME + Key, Value.ToString());
                config.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Loads passed grid key settings
        /// </summary>
        private object LoadGridSettings(string Key)
        {
            // Opens the configuration again for each key and returns the stored string, or null
            // when the key is absent. Exceptions reach the caller.
            System.Configuration.KeyValueConfigurationElement value = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath).AppSettings.Settings[MAIN_SETTING_NAME + Key];
            if (value != null)
            {
                return value.Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Applies a stored width to each column of band 0, parsed with the current culture. For
        /// example, a stored "227" sets width 227, while a missing value, "abc" or "5" leaves the
        /// designer width. The value is reset to 0 after each column so a width never carries over
        /// to the next one.
        /// </summary>
        private void LoadColumnWidths()
        {
            int colIndex = 0;
            int value = 0;
            for (colIndex = 0; colIndex < LogGrid.DisplayLayout.Bands[0].Columns.Count; colIndex++)
            {
                try
                {
                    // Load column widths
                    var width = LoadGridSettings(LogGrid.DisplayLayout.Bands[0].Columns[colIndex].Key);
                    if (width != null)
                        value = int.Parse(width.ToString(), CultureInfo.CurrentCulture);
                }
                catch
                {
                }

                if (value > 9)
                    LogGrid.DisplayLayout.Bands[0].Columns[colIndex].Width = value;
                value = 0;
            }
        }

        /// <summary>
        /// Disposes the designer components container, which holds DataSourceLogSystem, DockManager
        /// and ToolbarsManager, and then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Initialize

        /// <summary>
        /// This is designer layout. It creates the ten grid columns, of which the source-id and
        /// event-type-id columns are hidden, and sets the data-source column types. It places the
        /// filter, paging, time and language controls, builds the "Action" popup with its three
        /// commands, and attaches every event handler used above.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlSystemLog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn11 = new UltraGridColumn(COLUMN_TIMESTAMPUTC);
            UltraGridColumn ultraGridColumn12 = new UltraGridColumn(COLUMN_TIMESTAMP, -1, null, 0, SortIndicator.Ascending, false);
            UltraGridColumn ultraGridColumn13 = new UltraGridColumn(COLUMN_LOGID);
            UltraGridColumn ultraGridColumn14 = new UltraGridColumn(COLUMN_LOGLEVEL);
            UltraGridColumn ultraGridColumn15 = new UltraGridColumn(COLUMN_SOURCEID);
            UltraGridColumn ultraGridColumn16 = new UltraGridColumn(COLUMN_SOURCETYPE);
            UltraGridColumn ultraGridColumn17 = new UltraGridColumn(COLUMN_SOURCENAME);
            UltraGridColumn ultraGridColumn18 = new UltraGridColumn(COLUMN_EVENTTYPEID);
            UltraGridColumn ultraGridColumn19 = new UltraGridColumn(COLUMN_EVENTTYPE);
            UltraGridColumn ultraGridColumn20 = new UltraGridColumn(COLUMN_DESCRIPTION);
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            UltraDataColumn timeStampUTC = new UltraDataColumn(COLUMN_TIMESTAMPUTC);
            UltraDataColumn timeStamp = new UltraDataColumn(COLUMN_TIMESTAMP);
            UltraDataColumn logId = new UltraDataColumn(COLUMN_LOGID);
            UltraDataColumn logLevel = new UltraDataColumn(COLUMN_LOGLEVEL);
            UltraDataColumn sourceId = new UltraDataColumn(COLUMN_SOURCEID);
            UltraDataColumn sourceType = new UltraDataColumn(COLUMN_SOURCETYPE);
            UltraDataColumn sourceName = new UltraDataColumn(COLUMN_SOURCENAME);
            UltraDataColumn eventTypeId = new UltraDataColumn(COLUMN_EVENTTYPEID);
            UltraDataColumn eventType = new UltraDataColumn(COLUMN_EVENTTYPE);
            UltraDataColumn description = new UltraDataColumn(COLUMN_DESCRIPTION);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            DockAreaPane dockAreaPane1 = new DockAreaPane(DockedLocation.DockedLeft, new System.Guid("cc63a764-59c1-41fc-a547-a4212c4ab3a6"));
            DockableControlPane dockableControlPane1 = new DockableControlPane(new System.Guid("8d6a5397-1271-43d0-9dd8-e0aab0e8585d"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc63a764-59c1-41fc-a547-a4212c4ab3a6"), -1);
            UltraToolbar ultraToolbar1 = new UltraToolbar("Standard");
            PopupMenuTool popupMenuTool1 = new PopupMenuTool("Action");
            PopupMenuTool popupMenuTool2 = new PopupMenuTool("Action");
            ButtonTool buttonTool1 = new ButtonTool("ActionGoto");
            ButtonTool buttonTool2 = new ButtonTool("ActionGotoTime");
            ButtonTool buttonTool3 = new ButtonTool("ActionExport");
            ButtonTool buttonTool4 = new ButtonTool("ActionGoto");
            ButtonTool buttonTool5 = new ButtonTool("ActionExport");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool6 = new ButtonTool("ActionGotoTime");
            this.mainPanel = new System.Windows.Forms.Panel();
            this.LogGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.DataSourceLogSystem = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnTimeSearch = new System.Windows.Forms.Button();
            this.LogDateTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnPrevious = new Infragistics.Win.Misc.UltraButton();
            this.btnGoto = new Infragistics.Win.Misc.UltraButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblLevel = new Infragistics.Win.Misc.UltraLabel();
            this.cmbLevel = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblEventType = new Infragistics.Win.Misc.UltraLabel();
            this.btnClear = new Infragistics.Win.Misc.UltraButton();
            this.cmbEventType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSource = new Infragistics.Win.Misc.UltraLabel();
            this.cmbSource = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceLogSystem)).BeginInit();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEventType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.LogGrid);
            this.mainPanel.Controls.Add(this.panelBottom);
            this.mainPanel.Controls.Add(this.panelTop);
            this.mainPanel.Name = "mainPanel";
            // 
            // LogGrid
            // 
            this.LogGrid.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LogGrid.DataSource = this.DataSourceLogSystem;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.LogGrid.DisplayLayout.Appearance = appearance1;
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn11.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn11.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            resources.ApplyResources(ultraGridColumn11, "ultraGridColumn11");
            ultraGridColumn11.Header.VisiblePosition = 1;
            ultraGridColumn11.Width = 123;
            ultraGridColumn11.ForceApplyResources = "";
            ultraGridColumn12.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn12.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            resources.ApplyResources(ultraGridColumn12, "ultraGridColumn12");
            ultraGridColumn12.Header.VisiblePosition = 2;
            ultraGridColumn12.Width = 123;
            ultraGridColumn12.ForceApplyResources = "";
            ultraGridColumn13.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn13.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn13.Header.VisiblePosition = 4;
            ultraGridColumn13.Width = 45;
            ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn14.Header.VisiblePosition = 0;
            ultraGridColumn14.Width = 62;
            ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn15.Header.VisiblePosition = 6;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn15.Width = 90;
            ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn16.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn16.Header.VisiblePosition = 5;
            ultraGridColumn16.Width = 78;
            ultraGridColumn17.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn17.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn17.Header.VisiblePosition = 7;
            ultraGridColumn17.Width = 256;
            ultraGridColumn18.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn18.Header.VisiblePosition = 9;
            ultraGridColumn18.Hidden = true;
            ultraGridColumn18.Width = 95;
            ultraGridColumn19.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn19.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn19.Header.VisiblePosition = 8;
            ultraGridColumn19.Width = 155;
            ultraGridColumn20.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn20.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn20.Header.VisiblePosition = 3;
            ultraGridColumn20.Width = 227;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn20});
            this.LogGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.LogGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.LogGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.LogGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.LogGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.LogGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.LogGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.LogGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.LogGrid.DisplayLayout.Override.MaxSelectedRows = 1;
            this.LogGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance12.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            this.LogGrid.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.LogGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.LogGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.LogGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.LogGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.LogGrid, "LogGrid");
            this.LogGrid.Name = "LogGrid";
            this.LogGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.LogGrid_InitializeLayout);
            this.LogGrid.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.LogGrid_DoubleClickRow);
            this.LogGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.LogGrid_AfterColPosChanged);
            this.LogGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LogGrid_MouseUp);
            // 
            // DataSourceLogSystem
            // 
            timeStampUTC.DataType = typeof(System.DateTime);
            timeStamp.DataType = typeof(System.DateTime);
            logId.DataType = typeof(int);
            sourceId.DataType = typeof(System.Guid);
            eventTypeId.DataType = typeof(System.Guid);
            this.DataSourceLogSystem.Band.Columns.AddRange(new object[] {
            timeStampUTC,
            timeStamp,
            logId,
            logLevel,
            sourceId,
            sourceType,
            sourceName,
            eventTypeId,
            eventType,
            description});
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;            
            this.panelBottom.Controls.Add(this.cmbLanguage);
            this.panelBottom.Controls.Add(this.ultraLabel1);
            this.panelBottom.Controls.Add(this.btnTimeSearch);
            this.panelBottom.Controls.Add(this.LogDateTime);
            this.panelBottom.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectionChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "FontData|";
            this.ultraLabel1.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // btnTimeSearch
            // 
            this.btnTimeSearch.Image = global::VideoOS.Administration.AddIn.Properties.Resources.search;
            resources.ApplyResources(this.btnTimeSearch, "btnTimeSearch");
            this.btnTimeSearch.Name = "btnTimeSearch";
            this.btnTimeSearch.UseVisualStyleBackColor = true;
            this.btnTimeSearch.Click += new System.EventHandler(this.btnTimeSearch_Click);
            // 
            // LogDateTime
            // 
            this.LogDateTime.DateTime = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            resources.ApplyResources(this.LogDateTime, "LogDateTime");
            this.LogDateTime.MaskInput = "{date} {longtime}";
            this.LogDateTime.Name = "LogDateTime";
            this.LogDateTime.Value = null;
            this.LogDateTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LogDateTime_KeyUp);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnNext, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPrevious, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnGoto, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnGoto
            // 
            resources.ApplyResources(this.btnGoto, "btnGoto");
            this.btnGoto.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.btnGoto.Name = "btnGoto";
            this.btnGoto.Click += new System.EventHandler(this.btnGoto_Click);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BackColorInternal = System.Drawing.SystemColors.Control;
            this.ultraGroupBox1.Controls.Add(this.lblLevel);
            this.ultraGroupBox1.Controls.Add(this.cmbLevel);
            this.ultraGroupBox1.Controls.Add(this.lblEventType);
            this.ultraGroupBox1.Controls.Add(this.btnClear);
            this.ultraGroupBox1.Controls.Add(this.cmbEventType);
            this.ultraGroupBox1.Controls.Add(this.lblSource);
            this.ultraGroupBox1.Controls.Add(this.cmbSource);
            this.ultraGroupBox1.Controls.Add(this.btnRefresh);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // lblLevel
            // 
            resources.ApplyResources(this.lblLevel, "lblLevel");
            this.lblLevel.Name = "lblLevel";
            // 
            // cmbLevel
            // 
            this.cmbLevel.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cmbLevel, "cmbLevel");
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cmbLevel.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbLevel_BeforeDropDown);
            // 
            // lblEventType
            // 
            resources.ApplyResources(this.lblEventType, "lblEventType");
            this.lblEventType.Name = "lblEventType";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // cmbEventType
            // 
            this.cmbEventType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cmbEventType, "cmbEventType");
            this.cmbEventType.Name = "cmbEventType";
            this.cmbEventType.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cmbEventType.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbEventType_BeforeDropDown);
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // cmbSource
            // 
            this.cmbSource.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cmbSource, "cmbSource");
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cmbSource.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbSource_BeforeDropDown);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // DockManager
            // 
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.WindowsVista;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.AttachedGroups;
            this.DockManager.ShowDisabledButtons = false;
            dockableControlPane1.Control = this.mainPanel;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(136, 8, 608, 464);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(840, 440);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ultraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.ForceApplyResources = "SharedPropsInternal";
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(buttonTool5.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            buttonTool5.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlSystemLog";
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LogGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceLogSystem)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEventType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion



        /// <summary>
        /// Replaces the column keys with localized captions from LogResources each time the grid
        /// layout is initialized.
        /// </summary>
        private void LogGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Bands[0].Columns[COLUMN_TIMESTAMPUTC].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogTimeStampUTCHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_TIMESTAMP].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogTimeStampHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_LOGID].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogLogIdHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_LOGLEVEL].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogLogLevelHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCEID].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogSourceIDHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCETYPE].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogSourceTypeHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCENAME].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogSourceNameHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_EVENTTYPEID].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogEventTypeIDHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_EVENTTYPE].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogEventTypeHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_DESCRIPTION].Header.Caption = VideoOS.Administration.AddIn.Properties.LogResources.SystemLogDescriptionHeaderCaption;
        }
        
        /// <summary>
        /// Opens a modal details window for the double-clicked row, giving it the description and
        /// level column keys, the grid layout and the image list.
        /// </summary>
        private void LogGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            ShowLogDetails showDetails = new ShowLogDetails(e.Row, COLUMN_DESCRIPTION, COLUMN_LOGLEVEL, LogGrid.DisplayLayout, LogGrid.ImageList);
            showDetails.ShowDialog();
        }
    }
}
