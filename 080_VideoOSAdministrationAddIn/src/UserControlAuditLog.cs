/*
 * Shows the audit log from the server one page at a time in a grid, with filter combos, page
 * navigation, a search by time, a language choice and export. The current query and its last
 * result are kept in two fields that every path shares. Each load, whether by page number or by
 * end time, builds or updates that query, gets a result through UserControlLogHelper, copies the
 * entries into DataSourceLogAudit through UpdateLogList, then sets the page buttons and the date
 * editor from the result. Filter combos are filled from the server only when they open, and their
 * choices reach the query only on Refresh. Column widths are stored in the executable's
 * appSettings, keyed by this control's Name plus the column key, and are restored in Init.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
    /// Summary description for UserControlAuditLog.
	/// </summary>
	public class UserControlAuditLog : VideoOS.Administration.Client.FrameworkUserControl
	{
        /// <summary>
        /// Prefix for the appSettings keys. Init replaces it with the control's Name plus an
        /// underscore, so a control named UserControlAuditLog stores the XUser width under
        /// UserControlAuditLog_XUser.
        /// </summary>
        private string MAIN_SETTING_NAME = "AuditLog_";

		/// <summary>
		/// These keys name both the grid columns and the data-source columns created in
		/// InitializeComponent, and UpdateLogList and LogGrid_InitializeLayout index rows and
		/// columns by them, so a key must stay the same in every place.
		/// </summary>
		private const string COLUMN_TIMESTAMPUTC = "XTimeStampUTC";
		private const string COLUMN_TIMESTAMP = "XTimeStamp";
		private const string COLUMN_LOGID = "XLogID";
		private const string COLUMN_LOGLEVEL = "XLogLevel";
		private const string COLUMN_USER = "XUser";
		private const string COLUMN_USERLOCATION = "XUserLocation";
		private const string COLUMN_ACCESSGRANTED = "XAccessGranted";
		private const string COLUMN_AUDITTYPE = "XAuditType";
		private const string COLUMN_DESCRIPTION = "XDescription";
		private const string COLUMN_RESOURCEID = "XResourceID";
		private const string COLUMN_RESOURCETYPE = "XResourceType";
		private const string COLUMN_RESOURCENAME = "XResourceName";
		private const string COLUMN_RESOURCELOCATION = "XResourceLocation";

		/// <summary>
		/// Stays false until Init has restored the saved widths, so layout changes made while
		/// building and restoring the grid are not written back to the configuration file.
		/// </summary>
		private bool AllowSaveColPos = false;
		/// <summary>
		/// Raised by btnTimeSearch_Click around its load so the time the user searched for stays in
		/// LogDateTime instead of being replaced by the first row's time.
		/// </summary>
		private bool SkipUpdateLogDateTime = false;

        public UserControlAuditLog()
		{
			InitializeComponent();
			// btnGoto shows the current page number as its text, so it sizes itself to fit longer
			// numbers.
			btnGoto.AutoSize = true;

			UserControlLogHelper.LanguageChangedEvent += delegate(object a, EventArgs c)
				{
					// There should be no case where you are on this tab, where you do not care about
					// the current entries in the log. If the current controlID is not us - then we
					// always need to try to refresh....?
					if (!IsActiveControl)
					{
						DataSourceLogAudit.Rows.Clear();
					}
				};
		}

		/// <summary>
		/// Hands the designer-created toolbar and dock managers to the framework base class.
		/// </summary>
		public override object ToolbarManager
		{
			get { return ToolbarsManager; }
		}

		public override object DockMan
		{
			get { return DockManager; }
		}

		/// <summary>
		/// Base Init runs first because LoadFromServer reads App.ServerManager and
		/// App.ServerLogging. MAIN_SETTING_NAME must be set before LoadColumnWidths reads keys with
		/// it, and saving is switched on only after the widths are restored.
		/// </summary>
		public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
		{
			base.Init (app, form, imageList);

			// The same list is later passed to ShowLogDetails through LogGrid.ImageList when a row
			// is double-clicked.
			LogGrid.ImageList = imageList;

            LoadFromServer(1);

            //this.Name  = Name is not init until after InitializeComponent() so that's why this is here...
            MAIN_SETTING_NAME = this.Name + "_";

            LoadColumnWidths();
            AllowSaveColPos = true;
        }

		public override void Deinitialize()
		{
			base.Deinitialize();

			// Detaches the handler that InitializeComponent attached, so toolbar clicks no longer
			// reach this control after Deinitialize.
			ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
		}

        /// <summary>
        /// Activate the view
        /// </summary>
        public override void Activate(VideoOS.Administration.Client.NavigationItem item)
        {
            base.Activate(item);

			// When the language chosen for showing logs differs from the language of the current
			// query, the helper gets the query, the last result and LoadFromServer as its callback
			// to bring the view up to date.
			if (_currentLogQuery.LanguageName != UserControlLogHelper.ShowLogInLanguage)
			{
				UserControlLogHelper.RefreshLanguageChanges(UserControlLogHelper.ShowLogInLanguage, _currentLogQuery, _currentLogQueryResult,
					new UserControlLogHelper.LoadLogFromServerDelegate(LoadFromServer));
			}

			// The flag is raised while the combo is refilled so that cmbLanguage_SelectionChanged
			// ignores the selection changes this refill causes and does not treat them as a choice
			// made by the user.
			fillingLanguageCombo = true;
			VideoOS.Administration.Controls.DialogUtils.LoadLanguageSettings(cmbLanguage, UserControlLogHelper.ShowLogInLanguage);
			fillingLanguageCombo = false;
        }

        /// <summary>
        /// Deactivate the view of a specific item
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

		/// <summary>
		/// The keys match the ButtonTool keys created in InitializeComponent, and a key not listed
		/// here does nothing. btnGoto_Click gets null arguments because it does not read them.
		/// </summary>
		private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "ActionGoto":
					this.btnGoto_Click(this, null);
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
		/// The query is kept and changed in place across page moves, filtering, export and language
		/// changes. The result supplies the page number and sizes from which the buttons are set.
		/// </summary>
		private VideoOS.Common.Integration.LogQuery _currentLogQuery;
		private VideoOS.Common.Integration.LogQueryResult _currentLogQueryResult;

		/// <summary>
		/// Keeps the current query and only moves its page while the page size is unchanged, and
		/// builds a new page-size query otherwise. When the helper returns null, the method returns
		/// early: the query already holds the new page, but the result, grid and buttons still show
		/// the previous one.
		/// </summary>
		private void LoadFromServer(int page)
		{
			using (new WaitCursor())
			{
				// The page size is read again on every load, so a change in the offline
				// configuration shows up as a mismatch with the query's PageSize and leads to a
				// new query.
				int pageSize = UserControlLogHelper.NumberOfRecordsToRequest(((VideoOS.Administration.Client.IServerConfiguration)App.ServerManager).OfflineConfigurationManager);
				if (null != _currentLogQuery
					&& _currentLogQuery.PageSize == pageSize)
				{
					// Change the current query to go to the new page
					_currentLogQuery.Page = page;
				}
				else
				{
					// New type of query
					_currentLogQuery = new LogQuery(LogType.AuditLog, UserControlLogHelper.ShowLogInLanguage, page, pageSize);
				}

				LogQueryResult result = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
				if (null == result)
					return;
				_currentLogQueryResult = result;
				UpdateLogList();

				// Invariant culture keeps the page number in plain digits whatever the user's
				// regional settings.
				btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(System.Globalization.CultureInfo.InvariantCulture);

				if (!SkipUpdateLogDateTime)
				{
					if (DataSourceLogAudit.Rows.Count > 0)
					{
						// The editor takes the first row's local time, raised to
						// LogDateTime.MinDate when the entry is older, so the value never falls
						// below the editor's minimum. With no rows, the current time is shown.
						LogDateTime.Value = ((DateTime) DataSourceLogAudit.Rows[0][COLUMN_TIMESTAMP]) < LogDateTime.MinDate ? LogDateTime.MinDate : DataSourceLogAudit.Rows[0][COLUMN_TIMESTAMP];
					}
					else
					{
						LogDateTime.Value = DateTime.Now;
					}
				}

				// Goto is enabled only when there is more than one page, and Previous from page 2
				// on. Next is enabled whenever the page came back full: with a page size of 100,
				// 100 entries enable it, while 37 entries disable it.
				btnGoto.Enabled = (_currentLogQueryResult.TotalPages > 1);
				btnPrevious.Enabled = (_currentLogQueryResult.CurrentPage>1);
				btnNext.Enabled = (_currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize);
			}
		}
		/// <summary>
		/// Always starts a new query at page 1 that ends at the given time, so the page-size check
		/// of the other overload does not apply here. Apart from that, the steps after the server
		/// call match LoadFromServer(int).
		/// </summary>
		private void LoadFromServer(DateTime endTime)
		{
			using (new WaitCursor())
			{
				int pageSize = UserControlLogHelper.NumberOfRecordsToRequest(((VideoOS.Administration.Client.IServerConfiguration)App.ServerManager).OfflineConfigurationManager);

				// New type of query
				_currentLogQuery = new LogQuery(LogType.AuditLog, UserControlLogHelper.ShowLogInLanguage, 1, pageSize);
				_currentLogQuery.EndDate = endTime;
				// This stays in force for later page moves until Refresh sets PageSize again.
				_currentLogQuery.QueryFormat = LogQueryFormat.DateEnd;

				LogQueryResult result = UserControlLogHelper.LoadFromServer(App.ServerLogging, _currentLogQuery);
				if (null == result)
					return;
				_currentLogQueryResult = result;
				UpdateLogList();
				btnGoto.Text = _currentLogQueryResult.CurrentPage.ToString(System.Globalization.CultureInfo.InvariantCulture);

				if (!SkipUpdateLogDateTime)
				{
					if (DataSourceLogAudit.Rows.Count > 0)
					{
						LogDateTime.Value = ((DateTime) DataSourceLogAudit.Rows[0][COLUMN_TIMESTAMP]) < LogDateTime.MinDate ? LogDateTime.MinDate : DataSourceLogAudit.Rows[0][COLUMN_TIMESTAMP];
					}
					else
					{
						LogDateTime.Value = DateTime.Now;
					}
				}

				btnGoto.Enabled = (_currentLogQueryResult.TotalPages > 1);
				btnPrevious.Enabled = (_currentLogQueryResult.CurrentPage>1);
				btnNext.Enabled = (_currentLogQueryResult.ActualPageSize == _currentLogQueryResult.PageSize);
			}
		}
		/// <summary>
		/// Resizes the row set to the page's entry count and copies each audit entry's fields into
		/// its row, with binding notifications suspended during the fill and resumed in finally
		/// even if a copy throws. It then rebinds the grid between BeginUpdate and EndUpdate so the
		/// grid is redrawn once. An entry that is not a LogEntryAudit leaves its row's cells
		/// unwritten, and the XResourceID column, which is hidden in the grid, is not filled here.
		/// </summary>
		private void UpdateLogList()
		{
			try
			{
				this.DataSourceLogAudit.SuspendBindingNotifications();
				// SetCount makes the row count equal to the page's entry count, so a page of 37
				// entries after a page of 100 leaves 37 rows.
				this.DataSourceLogAudit.Rows.SetCount(_currentLogQueryResult.ActualPageSize);
				for (int i = 0; i < _currentLogQueryResult.ActualPageSize; ++i)
				{
					var logEntryAudit = _currentLogQueryResult.LogEntries[i] as LogEntryAudit;
					if (logEntryAudit != null)
					{
						DataSourceLogAudit.Rows[i][COLUMN_TIMESTAMP] = logEntryAudit.TimeStampLocal;
						DataSourceLogAudit.Rows[i][COLUMN_TIMESTAMPUTC] = logEntryAudit.TimeStampUtc;
						DataSourceLogAudit.Rows[i][COLUMN_LOGID] = logEntryAudit.LogId;
						DataSourceLogAudit.Rows[i][COLUMN_LOGLEVEL] = logEntryAudit.LogLevel;
						DataSourceLogAudit.Rows[i][COLUMN_ACCESSGRANTED] = logEntryAudit.AccessGrantedValue;
						DataSourceLogAudit.Rows[i][COLUMN_USER] = logEntryAudit.UserCredentials;
						DataSourceLogAudit.Rows[i][COLUMN_USERLOCATION] = logEntryAudit.Location;
						DataSourceLogAudit.Rows[i][COLUMN_DESCRIPTION] = logEntryAudit.Description;
						DataSourceLogAudit.Rows[i][COLUMN_RESOURCETYPE] = logEntryAudit.ResourceTypeValue;
						DataSourceLogAudit.Rows[i][COLUMN_RESOURCENAME] = logEntryAudit.ResourceName;
						DataSourceLogAudit.Rows[i][COLUMN_RESOURCELOCATION] = logEntryAudit.ResourceLocation;
						DataSourceLogAudit.Rows[i][COLUMN_AUDITTYPE] = logEntryAudit.AuditTypeValue;
					}
				}
			}
			finally
			{
				DataSourceLogAudit.ResumeBindingNotifications();
			}
			try
			{
				LogGrid.BeginUpdate();
				LogGrid.DataBind();

				// Runs after DataBind so the log-level icons apply to the rows that were just
				// bound.
				UserControlLogHelper.UpdateLogLevelIcons(LogGrid, COLUMN_LOGLEVEL);
			}
			finally
			{
				LogGrid.EndUpdate();
			}
		}

		/// <summary>
		/// The dialog gets Clone() of the current query instead of the live object. Any exception
		/// while building or showing the dialog is shown as an error message titled with the
		/// application name.
		/// </summary>
		private void Export()
		{
			try
			{
				using (DialogLogExport dialog = new DialogLogExport(_currentLogQuery.Clone()))
				{
					dialog.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, ex, this);
			}
		}

		/// <summary>
		/// Removes every filter from the query, sets each filter combo back to its first item, and
		/// reloads the page already shown, or page 1 when there is no result yet.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			_currentLogQuery.ClearLogFilters();
			cmbUserName.SelectedIndex = 0;
			cmbAuditID.SelectedIndex = 0;
			cmbAuditCategory.SelectedIndex = 0;
			cmbPermission.SelectedIndex = 0;
			cmbSource.SelectedIndex = 0;
			cmbSourceType.SelectedIndex = 0;
			cmbSourceHost.SelectedIndex = 0;
			cmbLocation.SelectedIndex = 0;

			int page = (_currentLogQueryResult != null) ? _currentLogQueryResult.CurrentPage : 1;
			LoadFromServer(page);
		}

		/// <summary>
		/// Copies each combo's value and display text into a filter on the query. It then sets
		/// QueryFormat back to PageSize, which ends any earlier search by time, and loads page 1
		/// because filtering changes the number of pages.
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.UserName, cmbUserName.Value as string, cmbUserName.Text));
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.Location, cmbLocation.Value as string, cmbLocation.Text));
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.AuditCategory, cmbAuditCategory.Value as string, cmbAuditCategory.Text));
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.AuditId, cmbAuditID.Value as string, cmbAuditID.Text));

			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.ResourceType, cmbSourceType.Value as string, cmbSourceType.Text));
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.ResourceHost, cmbSourceHost.Value as string, cmbSourceHost.Text));
			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.ResourceName, cmbSource.Value as string, cmbSource.Text));

			_currentLogQuery.SetFilter(new LogFilter(LogType.AuditLog, LogFilterEntry.Permission, cmbPermission.Value as string, cmbPermission.Text));

			_currentLogQuery.QueryFormat = LogQueryFormat.PageSize;

			int page = 1;
			LoadFromServer(page);
		}

		/// <summary>
		/// Raised only while Activate refills cmbLanguage.
		/// </summary>
		private bool fillingLanguageCombo = false;
        
		public override string HelpTopic
		{
			get { return "Log_AuditLog"; }
		}

        /// <summary>
        /// The dialog is limited to the known number of pages, or 1 when nothing has been loaded,
        /// and is preset to the current page. The new page is loaded only when the user confirms
        /// with OK.
        /// </summary>
        private void btnGoto_Click(object sender, System.EventArgs e)
        {
			using (DialogGotoPage gotoPage = new DialogGotoPage(_currentLogQueryResult != null ? _currentLogQueryResult.TotalPages : 1))
			{
				if (_currentLogQueryResult != null)
				{
					gotoPage.PageNumber = _currentLogQueryResult.CurrentPage;
				}
				else
				{
					gotoPage.PageNumber = 1;
				}
				if (DialogResult.OK == gotoPage.ShowDialog(this))
				{
					LoadFromServer(gotoPage.PageNumber);
				}
			}
		}

		/// <summary>
		/// Starts the time dialog at the active row's local timestamp, or at the current time when
		/// no row is active, and on OK loads the entries that end at the chosen time.
		/// </summary>
		private void GotoTime()
        {
            using (DialogSelectLogTime gotoPage = new DialogSelectLogTime("NAV_AuditLog"))
            {
				if (this.LogGrid.ActiveRow != null)
				{
					// ListIndex is the row's index in the data source, so the right row is read
					// even when the grid shows its rows in a different order.
					UltraDataRow row = ((UltraDataSource) LogGrid.DataSource).Rows[LogGrid.ActiveRow.ListIndex];
					gotoPage.SelectedDateTime = Convert.ToDateTime(row.GetCellValue(COLUMN_TIMESTAMP), System.Globalization.CultureInfo.CurrentCulture);
					gotoPage.SetValue();
				}
				else
				{
					gotoPage.SelectedDateTime = DateTime.Now;
					gotoPage.SetValue();
				}
				if (DialogResult.OK == gotoPage.ShowDialog(this))
                {
					this.LoadFromServer(gotoPage.SelectedDateTime);
                }
			}
		}

		/// <summary>
		/// Previous is enabled only when CurrentPage is above 1, so clicking it asks for page 1 or
		/// higher.
		/// </summary>
		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			int page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage - 1 : 1;
			LoadFromServer(page);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			int page = _currentLogQueryResult != null ? _currentLogQueryResult.CurrentPage + 1 : 1;
			LoadFromServer(page);
		}

		/// <summary>
		/// Each filter combo fetches its choices from the server just before it opens, using the
		/// LogFilterEntry for its field, and a wait cursor covers the server call. The other seven
		/// handlers follow the same pattern.
		/// </summary>
		private void cmbUserName_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.UserName, cmbUserName);
			}
		}

		private void cmbLocation_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.Location, cmbLocation);
			}
		}

		private void cmbAuditID_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.AuditId, cmbAuditID);
			}
		}

		private void cmbAuditCategory_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.AuditCategory, cmbAuditCategory);
			}
		}

		private void cmbPermission_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.Permission, cmbPermission);
			}
		}

		private void cmbSource_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.ResourceName, cmbSource);
			}
		}

		private void cmbSourceType_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.ResourceType, cmbSourceType);
			}
		}

		private void cmbSourceHost_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				UserControlLogHelper.PopulateFilter(App.ServerLogging, LogType.AuditLog, LogFilterEntry.ResourceHost, cmbSourceHost);
			}
		}

		/// <summary>
		/// Focuses the grid, then opens the Action popup defined in the toolbars manager. Its items
		/// come back through ToolbarsManager_ToolClick.
		/// </summary>
		private void ShowPopup(Point point)
		{
			LogGrid.Focus();
			this.ToolbarsManager.ShowPopup("Action", point);
		}

		/// <summary>
		/// A right-click selects and activates the row under the pointer, so Goto Time starts from
		/// that row. The popup opens even when the click was not on a row, and the click point is
		/// turned into screen coordinates for it.
		/// </summary>
		private void LogGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if (e != null && e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				Point mouse = new Point(e.X, e.Y);
				UIElement element = LogGrid.DisplayLayout.UIElement.ElementFromPoint(mouse);
				if (element != null)
				{
					UltraGridRow rowObj = (UltraGridRow) element.GetContext(typeof(UltraGridRow));
					if (rowObj != null)
					{
						rowObj.Selected = true;
						LogGrid.ActiveRow = rowObj;
					}
				}
				this.ShowPopup(PointToScreen(mouse));
			}
		}

		private void btnTimeSearch_Click(object sender, EventArgs e)
        {
            // An empty date editor gives no time to search back from. The flag keeps the searched
            // time in the editor while the load runs.
            if (LogDateTime.Value == null)
                return;
            SkipUpdateLogDateTime = true;
		    LoadFromServer((DateTime) LogDateTime.Value);
            SkipUpdateLogDateTime = false;
        }

		/// <summary>
		/// Enter in the date editor runs the same search as the button, whose handler reads neither
		/// argument.
		/// </summary>
		private void LogDateTime_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				btnTimeSearch_Click(null, null);
			}
		}

		/// <summary>
		/// Ignores changes made during Activate's refill, and index -1, which means nothing is
		/// selected. The selected item is a CultureInfo whose Name is passed on as the language.
		/// </summary>
		private void cmbLanguage_SelectionChanged(object sender, EventArgs e)
		{
			if (fillingLanguageCombo)
				return;

			if (cmbLanguage.SelectedIndex >= 0)
			{
			    UserControlLogHelper.RefreshLanguageChanges((cmbLanguage.SelectedItem as System.Globalization.CultureInfo).Name, _currentLogQuery, _currentLogQueryResult,
                    new UserControlLogHelper.LoadLogFromServerDelegate(LoadFromServer));
			}
		}

		/// <summary>
		/// Stores the width of the first column in the event, but only after Init and only for
		/// widths above 9. Any exception is swallowed so that a configuration problem does not
		/// affect the grid.
		/// </summary>
		private void LogGrid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
		{
			if (!AllowSaveColPos) return;
			try
			{
				if (e.ColumnHeaders[0].Column.Width > 9)
				{
					SaveGridSettings(e.ColumnHeaders[0].Column.Key, e.ColumnHeaders[0].Column.Width);
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Opens the executable's configuration, removes the key and adds it again so that an
		/// existing value is replaced, then saves the file. Returns false on any failure.
		/// </summary>
		bool SaveGridSettings(string Key, object Value)
		{
			try
			{
				System.Configuration.Configuration cfg = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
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
		/// Opens the configuration on every call and returns the stored string, or null when the
		/// key is absent.
		/// </summary>
		object LoadGridSettings(string Key)
		{
			System.Configuration.KeyValueConfigurationElement element =
				System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath).AppSettings.Settings[MAIN_SETTING_NAME + Key];
			if (element != null)
			{
				return element.Value;
			}
			return null;
		}

		/// <summary>
		/// For each column in band 0, parses the stored width in invariant culture and applies it
		/// only when it is above 9. A stored "150" sets width 150, while "8", a missing key or text
		/// that does not parse leaves the designer width. r is reset on every pass so a failed read
		/// never reuses the previous column's width.
		/// </summary>
		void LoadColumnWidths()
		{
			int i = 0, r = 0;
			for (; i < LogGrid.DisplayLayout.Bands[0].Columns.Count; i++)
			{
				try
				{
					object obj = LoadGridSettings(LogGrid.DisplayLayout.Bands[0].Columns[i].Key);
					if (obj != null)
					{
						r = Int32.Parse(obj.ToString(),
										System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				catch
				{
				}
				if (r > 9)
				{
					LogGrid.DisplayLayout.Bands[0].Columns[i].Width = r;
				}
				r = 0;
			}
		}

		/// <summary>
		/// Replaces the header captions with texts from LogResources whenever the grid raises
		/// InitializeLayout.
		/// </summary>
		private void LogGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.Bands[0].Columns[COLUMN_TIMESTAMPUTC].Header.Caption = LogResources.AuditLogTimeStampUTCHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_TIMESTAMP].Header.Caption = LogResources.AuditLogTimeStampHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_LOGID].Header.Caption = LogResources.AuditLogLogIDHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_LOGLEVEL].Header.Caption = LogResources.AuditLogLogLevelHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_USER].Header.Caption = LogResources.AuditLogUserHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_USERLOCATION].Header.Caption = LogResources.AuditLogUserLocationHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_ACCESSGRANTED].Header.Caption = LogResources.AuditLogPermissionHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_AUDITTYPE].Header.Caption = LogResources.AuditLogAuditTypeHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_RESOURCEID].Header.Caption = LogResources.AuditLogResourceIDHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_RESOURCETYPE].Header.Caption = LogResources.AuditLogResourceTypeHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_RESOURCENAME].Header.Caption = LogResources.AuditLogResourceNameHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_RESOURCELOCATION].Header.Caption = LogResources.AuditLogResourceLocationHeaderCaption;
			e.Layout.Bands[0].Columns[COLUMN_DESCRIPTION].Header.Caption = LogResources.AuditLogDescriptionHeaderCaption;
		}

		/// <summary>
		/// Opens a details dialog for the double-clicked row, passing the description and log-level
		/// column keys, the grid layout and the grid's image list.
		/// </summary>
		private void LogGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
		{
			ShowLogDetails dialog = new ShowLogDetails(e.Row, COLUMN_DESCRIPTION, COLUMN_LOGLEVEL, LogGrid.DisplayLayout, LogGrid.ImageList);
			dialog.ShowDialog();
		}

	    #region Dispose

	    /// <summary>
	    /// Disposes the designer container, which holds the data source and the dock and toolbar
	    /// managers, only when called with disposing set to true.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
            if (disposing && null != components)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
	    }

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlAuditLog));
			Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_TIMESTAMPUTC);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_TIMESTAMP, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_LOGID);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_LOGLEVEL);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_USER);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_USERLOCATION);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_ACCESSGRANTED);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_AUDITTYPE);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_RESOURCEID);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_RESOURCETYPE);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_RESOURCENAME);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_RESOURCELOCATION);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn(COLUMN_DESCRIPTION);
			Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn27 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_TIMESTAMPUTC);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn28 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_TIMESTAMP);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn29 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_LOGID);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn30 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_LOGLEVEL);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn31 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_USER);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn32 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_USERLOCATION);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn33 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_ACCESSGRANTED);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn34 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_AUDITTYPE);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn35 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_RESOURCEID);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn36 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_RESOURCETYPE);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn37 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_RESOURCENAME);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn38 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_RESOURCELOCATION);
			Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn39 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(COLUMN_DESCRIPTION);
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("39181fee-8bfc-4990-a716-b41e7e120ff5"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("c42f8331-29df-4ad9-a80e-0720fdd037bb"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("39181fee-8bfc-4990-a716-b41e7e120ff5"), -1);
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoto");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGotoTime");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExport");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGoto");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExport");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionGotoTime");
			this.mainPanel = new System.Windows.Forms.Panel();
			this.LogGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.DataSourceLogAudit = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
			this.panelTop = new System.Windows.Forms.Panel();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbAuditCategory = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbPermission = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbSourceHost = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.cmbSourceType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lblAuditID = new Infragistics.Win.Misc.UltraLabel();
			this.cmbAuditID = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lblLocation = new Infragistics.Win.Misc.UltraLabel();
			this.btnClear = new Infragistics.Win.Misc.UltraButton();
			this.cmbLocation = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lblUsername = new Infragistics.Win.Misc.UltraLabel();
			this.cmbUserName = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.lblSource = new Infragistics.Win.Misc.UltraLabel();
			this.cmbSource = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.btnRefresh = new Infragistics.Win.Misc.UltraButton();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.cmbLanguage = new System.Windows.Forms.ComboBox();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.btnTimeSearch = new System.Windows.Forms.Button();
			this.LogDateTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnPrevious = new Infragistics.Win.Misc.UltraButton();
			this.btnNext = new Infragistics.Win.Misc.UltraButton();
			this.btnGoto = new Infragistics.Win.Misc.UltraButton();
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
			((System.ComponentModel.ISupportInitialize)(this.DataSourceLogAudit)).BeginInit();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbAuditCategory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPermission)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSourceHost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSourceType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAuditID)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLocation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbUserName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSource)).BeginInit();
			this.panelBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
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
			this.mainPanel.Controls.Add(this.panelTop);
			this.mainPanel.Controls.Add(this.panelBottom);
			this.mainPanel.Name = "mainPanel";
			// 
			// LogGrid
			// 
			this.LogGrid.Cursor = System.Windows.Forms.Cursors.Hand;
			this.LogGrid.DataSource = this.DataSourceLogAudit;
			appearance39.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(appearance39.FontData, "appearance39.FontData");
			resources.ApplyResources(appearance39, "appearance39");
			appearance39.ForceApplyResources = "FontData|";
			this.LogGrid.DisplayLayout.Appearance = appearance39;
			ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn14, "ultraGridColumn14");
			resources.ApplyResources(ultraGridColumn14.Header, "ultraGridColumn14.Header");
			ultraGridColumn14.Header.VisiblePosition = 1;
			ultraGridColumn14.RowLayoutColumnInfo.OriginX = 2;
			ultraGridColumn14.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn14.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn14.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn14.Width = 123;
			ultraGridColumn14.ForceApplyResources = "|Header";
			ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			ultraGridColumn15.AutoSizeEdit = Infragistics.Win.DefaultableBoolean.False;
			ultraGridColumn15.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			resources.ApplyResources(ultraGridColumn15, "ultraGridColumn15");
			resources.ApplyResources(ultraGridColumn15.Header, "ultraGridColumn15.Header");
			ultraGridColumn15.Header.VisiblePosition = 2;
			ultraGridColumn15.RowLayoutColumnInfo.OriginX = 4;
			ultraGridColumn15.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn15.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn15.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn15.Width = 123;
			ultraGridColumn15.ForceApplyResources = "|Header";
			ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn16.Header, "ultraGridColumn16.Header");
			ultraGridColumn16.Header.VisiblePosition = 6;
			ultraGridColumn16.RowLayoutColumnInfo.OriginX = 14;
			ultraGridColumn16.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn16.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn16.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn16.Width = 45;
			ultraGridColumn16.ForceApplyResources = "Header";
			ultraGridColumn17.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn17.Header, "ultraGridColumn17.Header");
			ultraGridColumn17.Header.VisiblePosition = 0;
			ultraGridColumn17.RowLayoutColumnInfo.OriginX = 0;
			ultraGridColumn17.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn17.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn17.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn17.Width = 62;
			ultraGridColumn17.ForceApplyResources = "Header";
			ultraGridColumn18.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn18.Header, "ultraGridColumn18.Header");
			ultraGridColumn18.Header.VisiblePosition = 7;
			ultraGridColumn18.RowLayoutColumnInfo.OriginX = 16;
			ultraGridColumn18.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn18.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn18.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn18.ForceApplyResources = "Header";
			ultraGridColumn19.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn19.Header, "ultraGridColumn19.Header");
			ultraGridColumn19.Header.VisiblePosition = 8;
			ultraGridColumn19.RowLayoutColumnInfo.OriginX = 18;
			ultraGridColumn19.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn19.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn19.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn19.ForceApplyResources = "Header";
			ultraGridColumn20.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn20.Header, "ultraGridColumn20.Header");
			ultraGridColumn20.Header.VisiblePosition = 5;
			ultraGridColumn20.RowLayoutColumnInfo.OriginX = 12;
			ultraGridColumn20.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn20.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn20.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn20.ForceApplyResources = "Header";
			ultraGridColumn21.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn21.Header, "ultraGridColumn21.Header");
			ultraGridColumn21.Header.VisiblePosition = 4;
			ultraGridColumn21.RowLayoutColumnInfo.OriginX = 8;
			ultraGridColumn21.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn21.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn21.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn21.ForceApplyResources = "Header";
			ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn22.Header, "ultraGridColumn22.Header");
			ultraGridColumn22.Header.VisiblePosition = 9;
			ultraGridColumn22.Hidden = true;
			ultraGridColumn22.ForceApplyResources = "Header";
			ultraGridColumn23.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn23.Header, "ultraGridColumn23.Header");
			ultraGridColumn23.Header.VisiblePosition = 10;
			ultraGridColumn23.RowLayoutColumnInfo.OriginX = 20;
			ultraGridColumn23.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn23.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn23.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn23.Width = 174;
			ultraGridColumn23.ForceApplyResources = "Header";
			ultraGridColumn24.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn24.Header, "ultraGridColumn24.Header");
			ultraGridColumn24.Header.VisiblePosition = 11;
			ultraGridColumn24.RowLayoutColumnInfo.OriginX = 22;
			ultraGridColumn24.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn24.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn24.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn24.Width = 181;
			ultraGridColumn24.ForceApplyResources = "Header";
			ultraGridColumn25.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn25.Header, "ultraGridColumn25.Header");
			ultraGridColumn25.Header.VisiblePosition = 12;
			ultraGridColumn25.RowLayoutColumnInfo.OriginX = 6;
			ultraGridColumn25.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn25.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn25.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn25.ForceApplyResources = "Header";
			ultraGridColumn26.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
			resources.ApplyResources(ultraGridColumn26.Header, "ultraGridColumn26.Header");
			ultraGridColumn26.Header.VisiblePosition = 3;
			ultraGridColumn26.ProportionalResize = true;
			ultraGridColumn26.RowLayoutColumnInfo.OriginX = 24;
			ultraGridColumn26.RowLayoutColumnInfo.OriginY = 0;
			ultraGridColumn26.RowLayoutColumnInfo.SpanX = 2;
			ultraGridColumn26.RowLayoutColumnInfo.SpanY = 2;
			ultraGridColumn26.Width = 265;
			ultraGridColumn26.ForceApplyResources = "Header";
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn14,
            ultraGridColumn15,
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
            ultraGridColumn26});
			this.LogGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.LogGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.LogGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.LogGrid.DisplayLayout.MaxRowScrollRegions = 1;
			this.LogGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.LogGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.LogGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this.LogGrid.DisplayLayout.Override.MaxSelectedRows = 1;
			this.LogGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance52.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance52.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(appearance52.FontData, "appearance52.FontData");
			resources.ApplyResources(appearance52, "appearance52");
			appearance52.ForceApplyResources = "FontData|";
			this.LogGrid.DisplayLayout.Override.SelectedRowAppearance = appearance52;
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
			// DataSourceLogAudit
			// 
			ultraDataColumn27.DataType = typeof(System.DateTime);
			ultraDataColumn28.DataType = typeof(System.DateTime);
			ultraDataColumn29.DataType = typeof(int);
			ultraDataColumn35.DataType = typeof(System.Guid);
			this.DataSourceLogAudit.Band.Columns.AddRange(new object[] {
            ultraDataColumn27,
            ultraDataColumn28,
            ultraDataColumn29,
            ultraDataColumn30,
            ultraDataColumn31,
            ultraDataColumn32,
            ultraDataColumn33,
            ultraDataColumn34,
            ultraDataColumn35,
            ultraDataColumn36,
            ultraDataColumn37,
            ultraDataColumn38,
            ultraDataColumn39});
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
			this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
			this.ultraGroupBox1.Controls.Add(this.cmbAuditCategory);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
			this.ultraGroupBox1.Controls.Add(this.cmbPermission);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
			this.ultraGroupBox1.Controls.Add(this.cmbSourceHost);
			this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
			this.ultraGroupBox1.Controls.Add(this.cmbSourceType);
			this.ultraGroupBox1.Controls.Add(this.lblAuditID);
			this.ultraGroupBox1.Controls.Add(this.cmbAuditID);
			this.ultraGroupBox1.Controls.Add(this.lblLocation);
			this.ultraGroupBox1.Controls.Add(this.btnClear);
			this.ultraGroupBox1.Controls.Add(this.cmbLocation);
			this.ultraGroupBox1.Controls.Add(this.lblUsername);
			this.ultraGroupBox1.Controls.Add(this.cmbUserName);
			this.ultraGroupBox1.Controls.Add(this.lblSource);
			this.ultraGroupBox1.Controls.Add(this.cmbSource);
			this.ultraGroupBox1.Controls.Add(this.btnRefresh);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			// 
			// ultraLabel4
			// 
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// cmbAuditCategory
			// 
			this.cmbAuditCategory.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbAuditCategory, "cmbAuditCategory");
			this.cmbAuditCategory.Name = "cmbAuditCategory";
			this.cmbAuditCategory.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbAuditCategory.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbAuditCategory_BeforeDropDown);
			// 
			// ultraLabel3
			// 
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// cmbPermission
			// 
			this.cmbPermission.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbPermission, "cmbPermission");
			this.cmbPermission.Name = "cmbPermission";
			this.cmbPermission.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbPermission.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbPermission_BeforeDropDown);
			// 
			// ultraLabel2
			// 
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// cmbSourceHost
			// 
			this.cmbSourceHost.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbSourceHost, "cmbSourceHost");
			this.cmbSourceHost.Name = "cmbSourceHost";
			this.cmbSourceHost.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbSourceHost.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbSourceHost_BeforeDropDown);
			// 
			// ultraLabel1
			// 
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// cmbSourceType
			// 
			this.cmbSourceType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbSourceType, "cmbSourceType");
			this.cmbSourceType.Name = "cmbSourceType";
			this.cmbSourceType.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbSourceType.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbSourceType_BeforeDropDown);
			// 
			// lblAuditID
			// 
			resources.ApplyResources(this.lblAuditID, "lblAuditID");
			this.lblAuditID.Name = "lblAuditID";
			// 
			// cmbAuditID
			// 
			this.cmbAuditID.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbAuditID, "cmbAuditID");
			this.cmbAuditID.Name = "cmbAuditID";
			this.cmbAuditID.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbAuditID_BeforeDropDown);
			// 
			// lblLocation
			// 
			resources.ApplyResources(this.lblLocation, "lblLocation");
			this.lblLocation.Name = "lblLocation";
			// 
			// btnClear
			// 
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// cmbLocation
			// 
			this.cmbLocation.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbLocation, "cmbLocation");
			this.cmbLocation.Name = "cmbLocation";
			this.cmbLocation.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbLocation.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbLocation_BeforeDropDown);
			// 
			// lblUsername
			// 
			resources.ApplyResources(this.lblUsername, "lblUsername");
			this.lblUsername.Name = "lblUsername";
			// 
			// cmbUserName
			// 
			this.cmbUserName.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			resources.ApplyResources(this.cmbUserName, "cmbUserName");
			this.cmbUserName.Name = "cmbUserName";
			this.cmbUserName.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
			this.cmbUserName.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbUserName_BeforeDropDown);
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
			this.btnRefresh.BackColorInternal = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
			this.panelBottom.Controls.Add(this.cmbLanguage);
			this.panelBottom.Controls.Add(this.ultraLabel5);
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
			// ultraLabel5
			// 
			resources.ApplyResources(appearance13, "appearance13");
			resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
			appearance13.ForceApplyResources = "FontData|";
			this.ultraLabel5.Appearance = appearance13;
			resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
			this.ultraLabel5.Name = "ultraLabel5";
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
			this.btnGoto.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.btnGoto.Name = "btnGoto";
			this.btnGoto.Click += new System.EventHandler(this.btnGoto_Click);
			// 
			// dockableControlPane1
			// 
			dockableControlPane1.Control = this.mainPanel;
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(128, 16, 608, 480);
			dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPane1.Size = new System.Drawing.Size(1127, 487);
			dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 100);
			this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
			this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.WindowsFormStyle;
			this.DockManager.HostControl = this;
			this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.MdiClient;
			this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.ExpandFill;
			this.DockManager.ShowDisabledButtons = false;
			// 
			// _FrameworkUserControlUnpinnedTabAreaLeft
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
			this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
			this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaRight
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
			this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
			this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaTop
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
			this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
			this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
			// 
			// _FrameworkUserControlUnpinnedTabAreaBottom
			// 
			resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
			this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
			this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
			// 
			// _FrameworkUserControlAutoHideControl
			// 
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
			appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
			resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
			resources.ApplyResources(appearance14, "appearance14");
			appearance14.ForceApplyResources = "FontData|";
			buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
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
			// UserControlAuditLog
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
			this.Name = "UserControlAuditLog";
			this.mainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.LogGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DataSourceLogAudit)).EndInit();
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cmbAuditCategory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPermission)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSourceHost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSourceType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbAuditID)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLocation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbUserName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSource)).EndInit();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.LogDateTime)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Container created in InitializeComponent; DataSourceLogAudit, DockManager and
		/// ToolbarsManager are built with it and disposed through it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel panelBottom;
		private Infragistics.Win.Misc.UltraButton btnClear;
		private System.Windows.Forms.Panel panelTop;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraButton btnRefresh;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSource;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbUserName;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbLocation;
		private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
		private System.Windows.Forms.Panel mainPanel;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		/// <summary>
		/// Bound to DataSourceLogAudit. Editing and deleting are turned off, and at most one row
		/// can be selected.
		/// </summary>
		private Infragistics.Win.UltraWinGrid.UltraGrid LogGrid;
		private Infragistics.Win.Misc.UltraLabel lblLocation;
		private Infragistics.Win.Misc.UltraLabel lblUsername;
		private Infragistics.Win.Misc.UltraLabel lblSource;
		private Infragistics.Win.Misc.UltraLabel lblAuditID;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbAuditID;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// In-memory rows that LogGrid shows, rewritten by UpdateLogList for each page.
		/// InitializeComponent gives both timestamp columns the type DateTime, the log id the type
		/// int and the resource id the type Guid.
		/// </summary>
		private Infragistics.Win.UltraWinDataSource.UltraDataSource DataSourceLogAudit;
		/// <summary>
		/// Its text shows the current page number, which LoadFromServer sets after every successful
		/// load.
		/// </summary>
		private Infragistics.Win.Misc.UltraButton btnGoto;
		private Infragistics.Win.Misc.UltraButton btnNext;
		private Infragistics.Win.Misc.UltraButton btnPrevious;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button btnTimeSearch;
		/// <summary>
		/// Starts empty. After each load it shows the first row's time, unless a search by time is
		/// running, and btnTimeSearch_Click reads it as the end time.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor LogDateTime;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSourceHost;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSourceType;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbPermission;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbAuditCategory;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private System.Windows.Forms.ComboBox cmbLanguage;
	}
}
