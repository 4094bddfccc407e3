using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls;

using System.Windows.Forms;
using static Microsoft.Extensions.Logging.LoggerExtensions;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Helper class for controls related to log entries.
	/// </summary>
	internal static class UserControlLogHelper
	{
		private const string COLUMN_TIMESTAMPUTC = "XTimeStampUTC";
		private const string COLUMN_LOGLEVEL = "XLogLevel";

		private static Dictionary<string, Guid> _standardEvtTypesInstance;

		#region Language Changed event

		/// <summary>
		/// Occurs after the language is changed, so that all listeners can refresh appropriately.
		/// </summary>
		public static event EventHandler LanguageChangedEvent;

		#endregion Language Changed event

		/// <summary>
		/// Gets a dictionary of the standard event types, whose keys are the default (English) names, and whose values are the event type IDs.
		/// </summary>
		private static Dictionary<string, Guid> StandardEventTypes
		{
			get
			{
				// The dictionary is built once, on first use, and is never rebuilt afterwards, so
				// event types added to the configuration later are not found.
				if (_standardEvtTypesInstance == null)
				{
					Dictionary<string, Guid> dic = new Dictionary<string, Guid>();
					foreach (VideoOS.Common.Integration.Configuration.EventType evtType in
						StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.Values)
					{
						// When two event types share a display name, only the first is kept and
						// the others are logged, so lookups by name always return the first ID.
						if (!dic.ContainsKey(evtType.Definition.DisplayName))
						{
							dic.Add(evtType.Definition.DisplayName, evtType.ID);
						}
						else
						{
							App.Logger.LogError("[Duplicated EventType]: ID: {0}, Name: {1}, Description: {2}, DisplayName: {3}",
								evtType.ID, evtType.Name, evtType.Description, evtType.Definition.DisplayName);
						}
					}
					_standardEvtTypesInstance = dic;
				}
				return _standardEvtTypesInstance;
			}
		}

		/// <summary>
		/// Gets the number of records to request for query results, which is configurable through the system settings for logs.
		/// </summary>
		/// <param name="configurationManager">The manager to retrieve the configuration from.</param>
		/// <returns>The number of records to request, according to the configuration.</returns>
		public static int NumberOfRecordsToRequest(ConfigurationManager configurationManager)
		{
			return configurationManager.SystemSettings[SettingList.AdministrationLogPageSize].ValueAsInt32;
		}

		/// <summary>
		/// Loads the log from the server.
		/// </summary>
		/// <param name="manager">The server to retrieve the log from.</param>
		/// <param name="logQuery">The LogQuery instance containing the filter.</param>
		/// <returns>The result of the query.</returns>
		internal static LogQueryResult LoadFromServer(IServerLogging manager, LogQuery logQuery)
		{
			try
			{
				// Only ServerCommunicationException is handled here. A warning is shown and null
				// is returned, so callers must check for null; other exceptions reach the caller.
				return manager.QueryLog(logQuery);
			}
			catch (ServerCommunicationException)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, LogResources.MsgBoxGetLogFailed, null);
			}
			return null;
		}

		/// <summary>
		/// Loads a LogFilter from the server.
		/// </summary>
		/// <param name="manager">The server to retrieve the filter from.</param>
		/// <param name="logFilter">The logFilter containing the desired filter entry.</param>
		/// <returns>The result of the query.</returns>
		internal static LogEntryField[] LoadFromServer(IServerLogging manager, LogFilter logFilter)
		{
			try
			{
				// Filter values are requested in the display language so that the names match what
				// the log shows.
				logFilter.CultureName = ShowLogInLanguage;
				return manager.QueryLogFilter(logFilter);
			}
			catch (ServerCommunicationException)
			{
				Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, LogResources.MsgBoxGetLogFailed, null);
			}
			return null;
		}

		/// <summary>
		/// Populates UltraComboEditor containing the log filter with values from the server.
		/// </summary>
		/// <param name="manager">The server to retrieve the log from.</param>
		/// <param name="logType">The type of log.</param>
		/// <param name="logFilterEntry">The entry to request the values for.</param>
		/// <param name="comboBox">The filter combo box.</param>
		internal static void PopulateFilter(IServerLogging manager, LogType logType, LogFilterEntry logFilterEntry, UltraComboEditor comboBox)
		{
			try
			{
				comboBox.BeginUpdate();
				LogEntryField[] logEntryFields = LoadFromServer(manager, new LogFilter(logType, logFilterEntry));
				// A failed load has already shown a warning, so the combo box keeps its old items.
				if (logEntryFields == null)
				{
					return;
				}
				Dictionary<string, string> dic = new Dictionary<string, string>();
				switch (logFilterEntry)
				{
					case LogFilterEntry.LogEntryId:
						SortedDictionary<int, KeyValuePair<string, string>> logEntryDictionary = new SortedDictionary<int, KeyValuePair<string, string>>();
						foreach (LogEntryField field in logEntryFields)
						{
							// A name that is not a LogEntryId becomes General, so several unknown
							// names share one number and only the first of them is kept.
							string valueStr = ((int)GetLogEntryId(field.Value)).ToString("d");
							int value = 0;
							// The SortedDictionary orders the entries by their numeric id, and the
							// numbers are copied into dic in that order. For example, ids 5, 2 and
							// 9 come out as 2, 5, 9.
							if (int.TryParse(valueStr, out value) && !logEntryDictionary.ContainsKey(value))
							{
								logEntryDictionary.Add(value, new KeyValuePair<string, string>(field.Value, valueStr));
							}
						}
						foreach (KeyValuePair<string, string> kv in logEntryDictionary.Values)
						{
							dic.Add(kv.Key, kv.Value);
						}
						break;
					case LogFilterEntry.EventTypeGroup:
						CultureInfo culture = new CultureInfo(UserControlLogHelper.ShowLogInLanguage);
						foreach (LogEntryField field in logEntryFields)
						{
							if (!string.IsNullOrEmpty(field.Value))
							{
								// Keys are the English event type names as sent by the server. A
								// repeated value makes Add throw, and the exception leaves through
								// the finally block without filling the combo box.
								dic.Add(field.Value, GetLocalizedEventTypeName(field.Value, field.Value, culture));
							}
						}
						break;
					case LogFilterEntry.DeviceType:
					case LogFilterEntry.License:
					case LogFilterEntry.Server:
					case LogFilterEntry.CollectionArea:
						foreach (LogEntryField field in logEntryFields)
						{
							// Entries are keyed by Name, so a later field with a name already seen
							// is dropped.
							if (!string.IsNullOrEmpty(field.Name) && !string.IsNullOrEmpty(field.Value) && !dic.ContainsKey(field.Name))
							{
								dic.Add(field.Name, field.Value);
							}
						}
						break;
					default:
						foreach (LogEntryField field in logEntryFields)
						{
							if (!string.IsNullOrEmpty(field.Value))
							{
								// A repeated value makes Add throw here as well, because unlike
								// the cases above this one does not check for an existing key.
								dic.Add(field.Value, field.Value);
							}
						}
						break;
				}
				comboBox.Items.Clear();
				// The empty first item stands for no filter value chosen.
				comboBox.Items.Add(string.Empty);
				foreach (KeyValuePair<string, string> kv in dic)
				{
					comboBox.Items.Add(kv.Key, kv.Value);
				}
			}
			finally
			{
				// EndUpdate runs on every path, including the early return and exceptions, so the
				// combo box never stays in update mode.
				comboBox.EndUpdate();
			}
		}

		private static LogEntryId GetLogEntryId(string entryName)
		{
			LogEntryId logEntryId;
			return Enum.TryParse<LogEntryId>(entryName, true, out logEntryId) ? logEntryId : LogEntryId.Undefined;
		}

		/// <summary>
		/// Updates the log level icons.
		/// </summary>
		/// <param name="grid">The grid that contains the icons.</param>
		/// <param name="logLevelColumnKey">The key of the column with the log level icons.</param>
		internal static void UpdateLogLevelIcons(UltraGrid grid, string logLevelColumnKey)
		{
			for (int iRow = 0; iRow < grid.Rows.Count; iRow++)
			{
				// Each row is handled on its own, so one bad row does not stop the icons of the
				// rest.
				try
				{
					UltraGridRow row = grid.Rows[iRow];
					if (row.Cells.IndexOf(logLevelColumnKey) != -1)
					{
						// The presence check uses logLevelColumnKey, but the cell is always read
						// from the XLogLevel column, so the two keys must name the same column.
						UltraGridCell cell = row.Cells[COLUMN_LOGLEVEL];
						// A value that is not a LogLevel name throws here, and the empty catch
						// below skips that row. After the first pass every cell holds an empty
						// string, so a repeated call skips each row and leaves its icon in place.
						switch ((LogLevel)Enum.Parse(typeof(LogLevel), cell.Value.ToString()))
						{
							case LogLevel.Error:
								cell.Value = string.Empty;
								cell.Appearance.ImageHAlign = HAlign.Center;
								cell.Appearance.Image = IconDefinition.LogError;
								break;
							case LogLevel.Warning:
								cell.Value = string.Empty;
								cell.Appearance.ImageHAlign = HAlign.Center;
								cell.Appearance.Image = IconDefinition.LogWarning;
								break;
							case LogLevel.Info:
								cell.Value = string.Empty;
								cell.Appearance.ImageHAlign = HAlign.Center;
								cell.Appearance.Image = IconDefinition.LogInfo;
								break;
							default:
								cell.Value = string.Empty;
								cell.Appearance.ImageHAlign = HAlign.Center;
								cell.Appearance.Image = null;
								break;
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Gets or sets the language that log entries should be shown in.
		/// </summary>
		internal static string ShowLogInLanguage
		{
			get
			{
				string langName = StaticApp.App.Settings.LanguageNameShowLogIn;
				// An empty setting falls back to the user's current culture and stores it, so
				// later calls return the same language.
				if (string.IsNullOrEmpty(langName))
				{
					// When the user logs in, the names appear in the language selected by the user.
					langName = StaticApp.App.Settings.CurrentCultureSpecName;
					StaticApp.App.Settings.LanguageNameShowLogIn = langName;
				}
				return StaticApp.App.Settings.LanguageNameShowLogIn;
			}
			set
			{
				StaticApp.App.Settings.LanguageNameShowLogIn = value;
			}
		}

		/// <summary>
		/// Gets the name of the event type in a specific language.
		/// </summary>
		/// <param name="eventTypeId">The id of the event type.</param>
		/// <param name="defaultName">The default name to show when no translation is available.</param>
		/// <param name="culture">The requested culture.</param>
		/// <returns>The name of the event type in the desired language.</returns>
		internal static string GetLocalizedEventTypeName(Guid eventTypeId, string defaultName, CultureInfo culture)
		{
			// GetLocalizedEventTypeName only localizes when the indexer returns null for an
			// unknown ID; if it throws instead, defaultName is never returned.
			var eventType = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[eventTypeId];
			if (eventType != null)
			{
				return EventTypesResourceHelper.GetEventTypeDisplayName(eventType, culture);
			}
			return defaultName;
		}

		/// <summary>
		/// Gets the name of the event type in a specific language.
		/// </summary>
		/// <param name="englishEventTypeName">The name of the event type in English.</param>
		/// <param name="defaultName">The default name to show when no translation is available.</param>
		/// <param name="culture">The requested culture.</param>
		/// <returns>The name of the event type in the desired language.</returns>
		internal static string GetLocalizedEventTypeName(string englishEventTypeName, string defaultName, CultureInfo culture)
		{
			Guid eventTypeId;
			// Names that are not standard event types are returned unchanged through defaultName.
			if (StandardEventTypes.TryGetValue(englishEventTypeName, out eventTypeId))
			{
				return GetLocalizedEventTypeName(eventTypeId, defaultName, culture);
			}
			return defaultName;
		}

		/// <summary>
		/// Delegate to the function LoadLogFromServer() used to retrieve log entries from the server.
		/// </summary>
		/// <param name="pageNum">The desired page for the query.</param>
		internal delegate void LoadLogFromServerDelegate(int pageNum);

		/// <summary>
		/// Applies the requested language, reloads the current page of the log and notifies listeners if the language changed.
		/// </summary>
		/// <param name="newLanguage">The current culture's spec name, as determined in the caller user control.</param>
		/// <param name="currentLogQuery">The LogQuery containing the query being made.</param>
		/// <param name="currentLogQueryResult">The results of the current query.</param>
		/// <param name="loadLogFromServerDel">The delegate of the LoadLogFromServer function in the caller user control.</param>
		internal static void RefreshLanguageChanges(string newLanguage, LogQuery currentLogQuery,
			LogQueryResult currentLogQueryResult, LoadLogFromServerDelegate loadLogFromServerDel)
		{
			// check for difference between languages
			string lastUsedLanguage = ShowLogInLanguage;
			ShowLogInLanguage = newLanguage;
			// Store the new language on the query before reloading so the page is fetched in that
			// language, since ShowLogInLanguage was just set from newLanguage.
			if (currentLogQuery != null)
			{
				currentLogQuery.LanguageName = ShowLogInLanguage;
			}
			// Reload the page the user was on; with no earlier result the first page is loaded.
			int pageNum = currentLogQueryResult != null ? currentLogQueryResult.CurrentPage : 1;
			loadLogFromServerDel(pageNum);
			// Listeners are notified only when the language actually differs, although the current
			// page is reloaded either way.
			if (LanguageChangedEvent != null && lastUsedLanguage != newLanguage)
			{
				LanguageChangedEvent(null, new EventArgs());
			}
		}
	}
}
