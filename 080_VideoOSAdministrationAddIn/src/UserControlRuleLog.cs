/*
 * Shows the rule log as a paged, filterable grid that can be exported. LoadFromServer builds or
 * reuses a LogQuery from the configured page size and display language and fetches it through
 * UserControlLogHelper. UpdateLogList then copies the result row by row into DataSourceLogRule and
 * rebinds LogGrid. The navigation buttons, filter combos, export, time search and language
 * handlers all share _currentLogQuery and _currentLogQueryResult, and most of them dereference the
 * query that the first load in Init creates. Column widths are saved per control name in the
 * executable's appSettings and read back during Init.
 */
using System;
using System.Drawing;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// UserControlRuleLog.
    /// </summary>
    public partial class UserControlRuleLog : FrameworkUserControl
	{
        /// <summary>
        /// Subscribes to the shared language-change event. While another control is active, this
        /// grid's rows are cleared so entries in the old language are not left visible; Activate
        /// reloads when the query's language differs from ShowLogInLanguage.
        /// </summary>
        public UserControlRuleLog()
        {
            InitializeComponent();

            // btnGoto's text is the current page number, so AutoSize lets it widen as the number
            // gains digits.
            btnGoto.AutoSize = true;

            UserControlLogHelper.LanguageChangedEvent += (sender, args) =>
            {
                if (!IsActiveControl)
                {
                    DataSourceLogRule.Rows.Clear();
                }
            };
        }

        /// <summary>
        /// Hands the designer-created toolbar and dock managers to the framework base class as
        /// plain objects.
        /// </summary>
        public override object ToolbarManager => ToolbarsManager;
        public override object DockMan => DockManager;

        /// <summary>
        /// The order matters here. MAIN_SETTING_NAME must be set before LoadColumnWidths builds
        /// keys from it, and AllowSaveColPos is turned on last so that the width changes made while
        /// loading are not written back to the config file.
        /// </summary>
        public override void Init(VideoOS.Administration.Client.App app, System.Windows.Forms.Form form, System.Windows.Forms.ImageList imageList)
        {
            base.Init(app, form, imageList);

            // Give grid same image list as the tree views
            LogGrid.ImageList = imageList;
            // The first load creates _currentLogQuery, which the button, export and Activate code
            // later dereference without a null check.
            LoadFromServer(1);

            // Settings keys are the control name, an underscore and the column key. With the
            // designer name, the timestamp width is stored under "UserControlRuleLog_XTimeStamp".
            MAIN_SETTING_NAME = this.Name+"_";
            LoadColumnWidths();

            // Save column position if we move or resize them from now.
            // This will not trigger on the loadup
            AllowSaveColPos = true;
        }
        /// <summary>
        /// Detaches the ToolClick handler that InitializeComponent attached.
        /// </summary>
        public override void Deinitialize()
        {
            base.Deinitialize();
            ToolbarsManager.ToolClick	-= new ToolClickEventHandler(ToolbarsManager_ToolClick);
        }
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            // When the language changed while this control was inactive, RefreshLanguageChanges
            // receives the current query, the current result and LoadFromServer as the callback
            // used to reload.
            if (_currentLogQuery.LanguageName != UserControlLogHelper.ShowLogInLanguage)
            {
                UserControlLogHelper.RefreshLanguageChanges(UserControlLogHelper.ShowLogInLanguage, _currentLogQuery, _currentLogQueryResult, LoadFromServer);
            }

            // The guard stops cmbLanguage_SelectionChanged from reloading while the combo is being
            // filled and its selection set in code.
            fillingLanguageCombo = true;
            VideoOS.Administration.Controls.DialogUtils.LoadLanguageSettings(cmbLanguage, UserControlLogHelper.ShowLogInLanguage);
            fillingLanguageCombo = false;
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        #region Events
        #region Toolbar events
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys match the ButtonTool keys built in InitializeComponent for the "Action" popup
            // menu. Any other key is ignored, and ActionGoto reuses the button handler with null
            // event args.
            switch (e.Tool.Key)
            {
                case "ActionGoto":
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
        #endregion
        #endregion
        //Data related
        #region Support methods
        private void LoadFromServer(int page)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                // max is the number of records per page, read from the offline configuration.
                int max = UserControlLogHelper.NumberOfRecordsToRequest(this.App.ServerManager.OfflineConfigurationManager);
                // The existing query, with its filters, language and format, is kept only while
                // the page size is unchanged. If the configured size changes from 100 to 200, a
                // new query is built, and filters set by Refresh are dropped.
                if (_currentLogQuery != null && _currentLogQuery.PageSize == max)
                {
                    _currentLogQuery.Page = page;
                }
                else
                {
                    _currentLogQuery = new VideoOS.Common.Integration.LogQuery(VideoOS.Common.Integration.LogType.RuleLog, UserControlLogHelper.ShowLogInLanguage, page, max);
                }


                VideoOS.Common.Integration.LogQueryResult newresult = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
                // On a null result the grid, buttons and _currentLogQueryResult keep the previous
                // data, although the query's Page has already been changed.
                if (newresult == null)
                    return;

                _currentLogQueryResult = newresult;
                UpdateLogList();
                btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(CultureInfo.InvariantCulture);
                // A time search sets SkipUpdateLogDateTime so that the time the user typed stays
                // in the editor.
                if (!SkipUpdateLogDateTime)
                {
                    if (DataSourceLogRule.Rows.Count > 0)
                    {
                        // The editor takes the first data row's local timestamp. Values earlier
                        // than the editor's MinDate are clamped to MinDate.
                        LogDateTime.Value = ((DateTime)DataSourceLogRule.Rows[0][COLUMN_TIMESTAMP] < LogDateTime.MinDate) ? LogDateTime.MinDate : DataSourceLogRule.Rows[0][COLUMN_TIMESTAMP];
                    }
                    else
                    {
                        // On an empty page the editor shows the current time.
                        LogDateTime.Value = DateTime.Now;
                    }
                }

                // Goto needs more than one page and Previous needs a page after the first. Next is
                // enabled while the page came back full: PageSize 100 with ActualPageSize 100
                // enables it, while 37 disables it.
                btnGoto.Enabled = _currentLogQueryResult.TotalPages > 1;
                btnPrevious.Enabled = _currentLogQueryResult.CurrentPage > 1;
                btnNext.Enabled = _currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize;
            }
        }
        
        /// <summary>
        /// Loads the newest entries at or before endTime. This always builds a new query, so any
        /// filters set earlier are dropped. The query stays in DateEnd format until Refresh
        /// switches it back to Paging.
        /// </summary>
        private void LoadFromServer(DateTime endTime)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                int max = UserControlLogHelper.NumberOfRecordsToRequest(this.App.ServerManager.OfflineConfigurationManager);

                // Page 1 in DateEnd format asks for the newest max entries up to endTime, not a
                // page by number.
                _currentLogQuery = new VideoOS.Common.Integration.LogQuery(VideoOS.Common.Integration.LogType.RuleLog, UserControlLogHelper.ShowLogInLanguage, 1, max);
                _currentLogQuery.EndDate = endTime;
                _currentLogQuery.QueryFormat = VideoOS.Common.Integration.LogQueryFormat.DateEnd;

                VideoOS.Common.Integration.LogQueryResult newresult = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
                if (newresult == null)
                    return;

                // From here on, the handling of the result is the same as in the paged overload.
                _currentLogQueryResult = newresult;
                UpdateLogList();
                btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(CultureInfo.InvariantCulture);
                if (!SkipUpdateLogDateTime)
                {
                    if (DataSourceLogRule.Rows.Count > 0)
                    {
                        LogDateTime.Value = ((DateTime)DataSourceLogRule.Rows[0][COLUMN_TIMESTAMP] < LogDateTime.MinDate) ? LogDateTime.MinDate : DataSourceLogRule.Rows[0][COLUMN_TIMESTAMP];
                    }
                    else
                    {
                        LogDateTime.Value = DateTime.Now;
                    }
                }

                btnGoto.Enabled = _currentLogQueryResult.TotalPages > 1;
                btnPrevious.Enabled = _currentLogQueryResult.CurrentPage > 1;
                btnNext.Enabled = _currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize;
            }
        }

        /// <summary>
        /// Fills DataSourceLogRule from _currentLogQueryResult, then rebinds the grid and sets the
        /// log level icons. Notifications are suspended while the cells are written so that the
        /// grid does not react to each cell change.
        /// </summary>
        private void UpdateLogList()
        {
            // suspend binding notification while updating log datasource
            try
            {
                // This culture is used only to localize the event type names. Its name comes from
                // ShowLogInLanguage.
                CultureInfo cultureInfo = new CultureInfo(UserControlLogHelper.ShowLogInLanguage);
                DataSourceLogRule.SuspendBindingNotifications();
                // SetCount makes the row count equal ActualPageSize, so a 37-entry page after a
                // 100-entry page leaves 37 rows.
                DataSourceLogRule.Rows.SetCount(_currentLogQueryResult.ActualPageSize);

                for (int index = 0; index < _currentLogQueryResult.ActualPageSize; index++)
                {
                    VideoOS.Common.Integration.LogEntryRule currentLogEntry = _currentLogQueryResult.LogEntries[index] as VideoOS.Common.Integration.LogEntryRule;
                    // Entries that are not LogEntryRule get no cell values written in their row.
                    if (currentLogEntry != null)
                    {
                        DataSourceLogRule.Rows[index][COLUMN_TIMESTAMP] = currentLogEntry.TimeStampLocal;
                        DataSourceLogRule.Rows[index][COLUMN_TIMESTAMPUTC] = currentLogEntry.TimeStampUtc;
                        DataSourceLogRule.Rows[index][COLUMN_LOGID] = currentLogEntry.LogId;
                        // Every rule entry is shown at Info level, and UpdateLogLevelIcons uses
                        // that level to choose the icon.
                        DataSourceLogRule.Rows[index][COLUMN_LOGLEVEL] = VideoOS.Common.Integration.LogLevel.Info;
                        DataSourceLogRule.Rows[index][COLUMN_SERVICENAME] = currentLogEntry.ServiceName;
                        DataSourceLogRule.Rows[index][COLUMN_RULENAME] = currentLogEntry.RuleName;
                        DataSourceLogRule.Rows[index][COLUMN_SOURCETYPE] = currentLogEntry.SourceTypeValue;
                        DataSourceLogRule.Rows[index][COLUMN_SOURCENAME] = currentLogEntry.SourceName;
                        // The event type text is looked up by its id, and the entry's own
                        // EventType is also passed to the helper.
                        DataSourceLogRule.Rows[index][COLUMN_EVENTTYPE] = UserControlLogHelper.GetLocalizedEventTypeName(currentLogEntry.EventTypeId, currentLogEntry.EventType, cultureInfo);
                        DataSourceLogRule.Rows[index][COLUMN_GENERATORTYPE] = currentLogEntry.GeneratorTypeValue;
                        DataSourceLogRule.Rows[index][COLUMN_GENERATORNAME] = currentLogEntry.GeneratorName;
                        DataSourceLogRule.Rows[index][COLUMN_DESCRIPTION] = currentLogEntry.Description;
                    }
                }
            }
            finally
            {
                DataSourceLogRule.ResumeBindingNotifications(); // make sure to resume notifications even if exception is thrown
            }

            // This will trigger a binding notification, which will populate the log database with data
            // Use a BeginUpdate EndUpdate block to improve performance
            try
            {
                LogGrid.BeginUpdate();
                LogGrid.DataBind();
                //add the LogLevel Icons after binding to grid
                UserControlLogHelper.UpdateLogLevelIcons(LogGrid, COLUMN_LOGLEVEL);
            }
            finally
            {
                LogGrid.EndUpdate();
            }
        }

        private void Export()
        {
            try
            {
                // The dialog gets a clone of the current query, so it starts from the grid's
                // filters and language.
                using (DialogLogExport logExport = new DialogLogExport(_currentLogQuery.Clone()))
                {
                    logExport.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the export dialog is shown in an error box captioned with the
                // application name rather than being passed to the caller.
                VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }
        #endregion
        #region Button events
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Filters are removed from the query and each combo returns to index 0 before the
            // reload, so the grid and the combos agree.
            _currentLogQuery.ClearLogFilters();
            cmbServiceName.SelectedIndex = 0;
            cmbSource.SelectedIndex = 0;
            cmbEventType.SelectedIndex = 0;
            cmbRuleName.SelectedIndex = 0;
            // Clearing stays on the current page, or uses page 1 when nothing has loaded yet.
            int page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage : 1;
            LoadFromServer(page);
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Each combo's Value (cast to string) and display Text become an Equal filter for one
            // field. A Value that is not a string makes the cast throw.
            _currentLogQuery.SetFilter(new VideoOS.Common.Integration.LogFilter(VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.ServiceName, (string)cmbServiceName.Value, cmbServiceName.Text, VideoOS.Common.Integration.LogFilterCondition.Equal));
            _currentLogQuery.SetFilter(new VideoOS.Common.Integration.LogFilter(VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.SourceName, (string)cmbSource.Value, cmbSource.Text, VideoOS.Common.Integration.LogFilterCondition.Equal));
            _currentLogQuery.SetFilter(new VideoOS.Common.Integration.LogFilter(VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.EventName, (string)cmbEventType.Value, cmbEventType.Text, VideoOS.Common.Integration.LogFilterCondition.Equal));
            _currentLogQuery.SetFilter(new VideoOS.Common.Integration.LogFilter(VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.RuleName, (string)cmbRuleName.Value, cmbRuleName.Text, VideoOS.Common.Integration.LogFilterCondition.Equal));
            // A time search leaves the query in DateEnd format, so Refresh switches it back to
            // paging.
            _currentLogQuery.QueryFormat = VideoOS.Common.Integration.LogQueryFormat.PageSize;
            // always show first page if refresh button
            int pageNumber = 1;
            LoadFromServer(pageNumber);
        }

        private void btnGoto_Click(object sender, EventArgs e)
        {
            // The dialog's range is capped at TotalPages and it starts at the current page, or at
            // 1 before any result. The page loads only when the dialog returns OK.
            using (DialogGotoPage dialogGotoPage = new DialogGotoPage(_currentLogQueryResult != null ? _currentLogQueryResult.TotalPages : 1))
            {
                if (_currentLogQueryResult != null)
                {
                    dialogGotoPage.PageNumber = _currentLogQueryResult.CurrentPage;
                }
                else
                {
                    dialogGotoPage.PageNumber = 1;
                }

                if (DialogResult.OK == dialogGotoPage.ShowDialog(this))
                {
                    LoadFromServer(dialogGotoPage.PageNumber);
                }
            }
        }

        private void GotoTime()
        {
            using (DialogSelectLogTime dlg = new DialogSelectLogTime("NAV_RuleLog"))
            {
                if (LogGrid.ActiveRow != null)
                {
                    // The time is read from the data-source row at the active row's ListIndex.
                    // Grid sorting can put grid rows in a different order from the data source.
                    UltraDataRow row = ((UltraDataSource)LogGrid.DataSource).Rows[LogGrid.ActiveRow.ListIndex];
                    // The stored timestamp is converted with the current culture to seed the
                    // dialog.
                    dlg.SelectedDateTime = Convert.ToDateTime(row.GetCellValue(COLUMN_TIMESTAMP), CultureInfo.CurrentCulture);
                    dlg.SetValue();

                }
                else
                {
                    // With no active row the dialog starts at the current time.
                    dlg.SelectedDateTime = DateTime.Now;
                    dlg.SetValue();
                }

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    // Unlike btnTimeSearch, SkipUpdateLogDateTime stays false here, so the date
                    // editor moves to the first loaded row.
                    LoadFromServer(dlg.SelectedDateTime);
                }
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // btnPrevious is enabled only when CurrentPage is above 1, so a click on it asks for
            // page 1 or later.
            int page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage - 1 : 1;
            LoadFromServer(page);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Next requests the page after the current one. Before any result it requests page 1.
            int page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage + 1 : 1;
            LoadFromServer(page);
        }

        private void cmbServiceName_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // All four filter combos are filled from the server every time they are about to open,
            // so their lists follow the current log contents. They differ only in the
            // LogFilterEntry they pass.
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.ServiceName, cmbServiceName);
            }
        }

        private void cmbSource_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.SourceName, cmbSource);
            }
         }

        private void cmbEventType_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.EventName, cmbEventType);
            }
        }

        private void cmbRuleName_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                UserControlLogHelper.PopulateFilter(App.ServerLogging, VideoOS.Common.Integration.LogType.RuleLog, VideoOS.Common.Integration.LogFilterEntry.RuleName, cmbRuleName);
            }
        }

        #endregion
        #region Grid
        /// <summary>
        /// A right-click selects and activates the row under the pointer, so Goto time then uses
        /// that row. The popup opens even when the click misses every row.
        /// </summary>
        private void LogGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Just show popup on right click as well as focus in row ( cell selection)
            if ((e != null) && (e.Button == MouseButtons.Right))
            {
                Point point = new Point(e.X, e.Y);
                // Hit testing uses grid client coordinates. The popup at 376 needs screen
                // coordinates, hence the PointToScreen call.
                UIElement selectedElement = LogGrid.DisplayLayout.UIElement.ElementFromPoint(point);
                if (selectedElement != null)
                {
                    UltraGridRow row = (UltraGridRow)selectedElement.GetContext(typeof(UltraGridRow));
                    if (row != null)
                    {
                        row.Selected = true;
                        LogGrid.ActiveRow = row;
                    }
                }
                ShowPopup(LogGrid.PointToScreen(point));
            }
        }

        void ShowPopup(Point point)
        {
            // Have to focus on the grid as well, for the cell selection to show - before showing the menu !
            LogGrid.Focus();
            // "Action" is the PopupMenuTool key whose items are ActionGoto, ActionGotoTime and
            // ActionExport.
            ToolbarsManager.ShowPopup("Action", point);
        }
        #endregion

        private void btnTimeSearch_Click(object sender, EventArgs e)
        {
            // An empty date editor means no search is run.
            if (LogDateTime.Value == null)
                return;
            // The flag is set only for this load, so the editor keeps the searched time instead of
            // jumping to the first result row.
            SkipUpdateLogDateTime = true;
            LoadFromServer((DateTime)LogDateTime.Value);
            SkipUpdateLogDateTime = false;
        }
        private void LogDateTime_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the date editor runs the same search as the button. The null arguments are
            // not used by the handler.
            if (e.KeyCode == Keys.Return)
            {
                btnTimeSearch_Click(null, null);
            }
        }

        private void cmbLanguage_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the combo has no selection. The selected item's culture
            // Name becomes the language the log is reloaded in.
            if (!fillingLanguageCombo && cmbLanguage.SelectedIndex >= 0)
            {
                UserControlLogHelper.RefreshLanguageChanges((cmbLanguage.SelectedItem as CultureInfo).Name, _currentLogQuery, _currentLogQueryResult, LoadFromServer);
            }
        }

        public override string HelpTopic
        {
            get { return "Log_RuleLog"; }
        }

        #region Save & Load column position

        void LogGrid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            // Widths are saved only after Init has finished loading. Widths of 9 pixels or less
            // are ignored, matching the threshold in LoadColumnWidths: 9 is not saved, 10 is
            // saved.
            if (AllowSaveColPos)
            {
                // Any failure while saving is swallowed, so a config file that cannot be written
                // never interrupts work in the grid.
                try
                {
                    if (e.ColumnHeaders[0].Column.Width > 9)
                    {
                        // Layout changed - save position etc
                        SaveGridSettings(e.ColumnHeaders[0].Column.Key, e.ColumnHeaders[0].Column.Width);
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Opens the executable's config file and stores the value's text under the prefixed key.
        /// It returns false on any exception.
        /// </summary>
        bool SaveGridSettings(string Key, object Value)
        {
            try
            {
                System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                // Removing the key first means the entry ends up holding only the new value.
                cfg.AppSettings.Settings.Remove(MAIN_SETTING_NAME + Key);
                cfg.AppSettings.Settings.Add(MAIN_SETTING_NAME + Key, Value.ToString());
                cfg.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Returns the stored text for the prefixed key, or null when there is none. Exceptions
        /// from opening the config file pass to the caller.
        /// </summary>
        object LoadGridSettings(string Key)
        {
            System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
            KeyValueConfigurationElement element = cfg.AppSettings.Settings[MAIN_SETTING_NAME + Key];
            if (element != null)
                return element.Value;
            return null;
        }

        /// <summary>
        /// Applies each saved width to the band-0 column with the same key. A missing, unparsable
        /// or small value leaves the designer width: "150" gives 150, while "abc" or "8" keep the
        /// default.
        /// </summary>
        void LoadColumnWidths()
        {
            // Load column widths from settings
            for (int ix = 0; ix < LogGrid.DisplayLayout.Bands[0].Columns.Count; ix++)
            {
                int value = 0;
                try
                {
                    object o = LoadGridSettings(LogGrid.DisplayLayout.Bands[0].Columns[ix].Key);
                    if (o != null)
                        value = int.Parse(o.ToString(), CultureInfo.CurrentCulture);
                }
                catch
                {
                }
                if (value > 9)
                    LogGrid.DisplayLayout.Bands[0].Columns[ix].Width = value;
            }
        }

        #endregion
        private void LogGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Header captions come from LogResources for all fifteen columns, hidden ones
            // included, and replace the captions set by the designer.
            e.Layout.Bands[0].Columns[COLUMN_TIMESTAMPUTC].Header.Caption = LogResources.RuleLogTimeStampUTCHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_TIMESTAMP].Header.Caption = LogResources.RuleLogTimeStampHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_LOGID].Header.Caption = LogResources.RuleLogLogIdHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_LOGLEVEL].Header.Caption = LogResources.RuleLogLogLevelHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SERVICENAME].Header.Caption = LogResources.RuleLogServiceNameHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_RULENAME].Header.Caption = LogResources.RuleLogRuleNameHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCEID].Header.Caption = LogResources.RuleLogSourceIDHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCETYPE].Header.Caption = LogResources.RuleLogSourceTypeHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_SOURCENAME].Header.Caption = LogResources.RuleLogSourceNameHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_GENERATORID].Header.Caption = LogResources.RuleLogGeneratorIDHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_GENERATORTYPE].Header.Caption = LogResources.RuleLogGeneratorTypeHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_GENERATORNAME].Header.Caption = LogResources.RuleLogGeneratorNameHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_EVENTTYPEID].Header.Caption = LogResources.RuleLogEventTypeIDHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_EVENTTYPE].Header.Caption = LogResources.RuleLogEventTypeHeaderCaption;
            e.Layout.Bands[0].Columns[COLUMN_DESCRIPTION].Header.Caption = LogResources.RuleLogDescriptionHeaderCaption;
        }

        private void LogGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Opens a modal details window for the double-clicked row. It receives the description
            // and log level column keys plus the grid layout and image list to render them.
            ShowLogDetails frm = new ShowLogDetails(e.Row, COLUMN_DESCRIPTION, COLUMN_LOGLEVEL, LogGrid.DisplayLayout, LogGrid.ImageList);
            frm.ShowDialog();
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which holds DockManager,
            // DataSourceLogRule and ToolbarsManager.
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRuleLog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_TIMESTAMPUTC);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_TIMESTAMP, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_LOGID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_LOGLEVEL);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_SERVICENAME);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_RULENAME);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_SOURCEID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_SOURCETYPE);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_SOURCENAME);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_EVENTTYPEID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_EVENTTYPE);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_GENERATORID);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_GENERATORTYPE);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_GENERATORNAME);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_DESCRIPTION);
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_TIMESTAMPUTC);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_TIMESTAMP);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_LOGID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_LOGLEVEL);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_SERVICENAME);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_RULENAME);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_SOURCEID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_SOURCETYPE);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn9 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_SOURCENAME);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn10 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_EVENTTYPEID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn11 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_EVENTTYPE);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn12 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_GENERATORID);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn13 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_GENERATORTYPE);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn14 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_GENERATORNAME);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn15 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_DESCRIPTION);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("5f85544e-63b5-4362-9e75-0d55052f5d42"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("f2371e8f-c4f2-4ac3-b7bf-80b29547daac"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("5f85544e-63b5-4362-9e75-0d55052f5d42"), -1);
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoto");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGotoTime");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExport");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoto");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExport");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGotoTime");
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.LogGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.DataSourceLogRule = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnTimeSearch = new System.Windows.Forms.Button();
            this.LogDateTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnPrevious = new Infragistics.Win.Misc.UltraButton();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnGoto = new Infragistics.Win.Misc.UltraButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblServiceName = new Infragistics.Win.Misc.UltraLabel();
            this.cmbServiceName = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblRuleName = new Infragistics.Win.Misc.UltraLabel();
            this.btnClear = new Infragistics.Win.Misc.UltraButton();
            this.cmbRuleName = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblEventType = new Infragistics.Win.Misc.UltraLabel();
            this.cmbEventType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSource = new Infragistics.Win.Misc.UltraLabel();
            this.cmbSource = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceLogRule)).BeginInit();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbServiceName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRuleName)).BeginInit();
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
            this.LogGrid.DataMember = null;
            this.LogGrid.DataSource = this.DataSourceLogRule;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.LogGrid.DisplayLayout.Appearance = appearance1;
            ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn16.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn16.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn16.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            resources.ApplyResources(ultraGridColumn16, "ultraGridColumn16");
            ultraGridColumn16.Header.VisiblePosition = 1;
            ultraGridColumn16.Width = 123;
            ultraGridColumn16.ForceApplyResources = "";
            ultraGridColumn17.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn17.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn17.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            resources.ApplyResources(ultraGridColumn17, "ultraGridColumn17");
            ultraGridColumn17.Header.VisiblePosition = 2;
            ultraGridColumn17.Width = 123;
            ultraGridColumn17.ForceApplyResources = "";
            ultraGridColumn18.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn18.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn18.Header.VisiblePosition = 3;
            ultraGridColumn18.Width = 45;
            ultraGridColumn19.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn19.Header.VisiblePosition = 0;
            ultraGridColumn19.Width = 62;
            ultraGridColumn20.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn20.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn20.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn20.Header.VisiblePosition = 4;
            ultraGridColumn20.Width = 91;
            ultraGridColumn21.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn21.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn21.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn21.Header.VisiblePosition = 5;
            ultraGridColumn21.Width = 91;
            ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn22.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn22.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn22.Header.VisiblePosition = 6;
            ultraGridColumn22.Hidden = true;
            ultraGridColumn23.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn23.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn23.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn23.Header.VisiblePosition = 7;
            ultraGridColumn23.Width = 73;
            ultraGridColumn24.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn24.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn24.Header.VisiblePosition = 8;
            ultraGridColumn24.Width = 256;
            ultraGridColumn25.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn25.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn25.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn25.Header.VisiblePosition = 9;
            ultraGridColumn25.Hidden = true;
            ultraGridColumn26.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn26.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn26.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn26.Header.VisiblePosition = 10;
            ultraGridColumn26.Width = 155;
            ultraGridColumn27.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn27.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn27.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn27.Header.VisiblePosition = 11;
            ultraGridColumn27.Hidden = true;
            ultraGridColumn28.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn28.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn28.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn28.Header.VisiblePosition = 12;
            ultraGridColumn28.Width = 96;
            ultraGridColumn29.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn29.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn29.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn29.Header.VisiblePosition = 13;
            ultraGridColumn29.Width = 94;
            ultraGridColumn30.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            ultraGridColumn30.Header.VisiblePosition = 14;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn20,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28,
            ultraGridColumn29,
            ultraGridColumn30});
            this.LogGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.LogGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.LogGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.LogGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.LogGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.LogGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.LogGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.LogGrid.DisplayLayout.Override.MaxSelectedRows = 1;
            this.LogGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance15.BackColor = System.Drawing.Color.LightSteelBlue;
            appearance15.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.LogGrid.DisplayLayout.Override.SelectedRowAppearance = appearance15;
            this.LogGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.LogGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.LogGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            resources.ApplyResources(this.LogGrid, "LogGrid");
            this.LogGrid.Name = "LogGrid";
            this.LogGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.LogGrid_InitializeLayout);
            this.LogGrid.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.LogGrid_DoubleClickRow);
            this.LogGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.LogGrid_AfterColPosChanged);
            this.LogGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LogGrid_MouseUp);
            // 
            // DataSourceLogRule
            // 
            ultraDataColumn1.DataType = typeof(System.DateTime);
            ultraDataColumn2.DataType = typeof(System.DateTime);
            ultraDataColumn3.DataType = typeof(int);
            ultraDataColumn7.DataType = typeof(System.Guid);
            ultraDataColumn10.DataType = typeof(System.Guid);
            this.DataSourceLogRule.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8,
            ultraDataColumn9,
            ultraDataColumn10,
            ultraDataColumn11,
            ultraDataColumn12,
            ultraDataColumn13,
            ultraDataColumn14,
            ultraDataColumn15});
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
            this.tableLayoutPanel1.Controls.Add(this.btnPrevious, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNext, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnGoto, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnPrevious
            // 
            resources.ApplyResources(this.btnPrevious, "btnPrevious");
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnGoto
            // 
            resources.ApplyResources(this.btnGoto, "btnGoto");
            this.btnGoto.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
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
            this.ultraGroupBox1.Controls.Add(this.lblServiceName);
            this.ultraGroupBox1.Controls.Add(this.cmbServiceName);
            this.ultraGroupBox1.Controls.Add(this.lblRuleName);
            this.ultraGroupBox1.Controls.Add(this.btnClear);
            this.ultraGroupBox1.Controls.Add(this.cmbRuleName);
            this.ultraGroupBox1.Controls.Add(this.lblEventType);
            this.ultraGroupBox1.Controls.Add(this.cmbEventType);
            this.ultraGroupBox1.Controls.Add(this.lblSource);
            this.ultraGroupBox1.Controls.Add(this.cmbSource);
            this.ultraGroupBox1.Controls.Add(this.btnRefresh);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // lblServiceName
            // 
            resources.ApplyResources(this.lblServiceName, "lblServiceName");
            this.lblServiceName.Name = "lblServiceName";
            // 
            // cmbServiceName
            // 
            this.cmbServiceName.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cmbServiceName, "cmbServiceName");
            this.cmbServiceName.Name = "cmbServiceName";
            this.cmbServiceName.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cmbServiceName.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbServiceName_BeforeDropDown);
            // 
            // lblRuleName
            // 
            resources.ApplyResources(this.lblRuleName, "lblRuleName");
            this.lblRuleName.Name = "lblRuleName";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // cmbRuleName
            // 
            this.cmbRuleName.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.cmbRuleName, "cmbRuleName");
            this.cmbRuleName.Name = "cmbRuleName";
            this.cmbRuleName.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.cmbRuleName.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbRuleName_BeforeDropDown);
            // 
            // lblEventType
            // 
            resources.ApplyResources(this.lblEventType, "lblEventType");
            this.lblEventType.Name = "lblEventType";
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
            // dockableControlPane1
            // 
            dockableControlPane1.Control = this.mainPanel;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(376, 40, 480, 472);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            // 
            // dockAreaPane1
            // 
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(970, 440);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
            // 
            // DockManager
            // 
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2003;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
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
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
            appearance16.ForceApplyResources = "FontData|";
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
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
            // UserControlRuleLog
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
            this.Name = "UserControlRuleLog";
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LogGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSourceLogRule)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbServiceName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRuleName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEventType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
