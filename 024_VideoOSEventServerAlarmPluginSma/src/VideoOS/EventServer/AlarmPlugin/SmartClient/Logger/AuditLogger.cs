using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.Platform;
using VideoOS.Platform.Log;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Logger
{
    using LogMessage = VideoOS.Platform.Log.LogMessage;

    /// <summary>
    /// Class implements the special audit log for alarm traffic, i.e. when user reads alarm or prints alarm.
    /// The class implements the inherited interface from the event server communication dll, which specifies a very simple
    /// API for logging the audit events. When the logging attempt fails, the exception message is stored in a property, so the
    /// caller can access this, if he/she wants this information.
    /// </summary>
    internal class AuditLogger : IAuditLogger
    {
        /// <summary>
        /// Stays null until Initialize runs; audit entries written before then carry no related
        /// item.
        /// </summary>
        private Item _relatedItem=null;
        
        private const string ViewAlarmClientLogEntryId = "ViewAlarmClient";
        private const string ViewAlarmListStartClientLogEntryId = "ViewAlarmListStartClient";
        private const string ViewAlarmListStopClientEntryId = "ViewAlarmListStopClient";
        private const string PrintAlarmClientEntryId = "PrintAlarmClient";

        /// <summary>
        /// Holds the last filter text written, so repeated list views with an unchanged filter
        /// produce only one audit entry.
        /// </summary>
        private string _lastFilter = String.Empty;
        private readonly static IReadOnlyList<string> _supportedCultures = new List<string>() { "da-DK", "de-DE", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP", "ko-KR", "pt-BR", "ru-RU", "sv-SE", "tr-TR", "zh-CN", "zh-TW" };

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AuditLogger()
        {
        }

        /// <summary>
        /// Returns a string with the log status. Empty if everything is okay, otherwise it provides an exception text.
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// Write a log audit entry for the view of a specific alarm.
        /// </summary>
        /// <param name="id">Alarm id</param>
        /// <param name="alarmId">Alarm EventId</param>
        public void LogViewAlarm(Guid id, int alarmId)
        {
            // Each call resets LastError, so it only reflects the most recent call; failures are
            // recorded rather than thrown.
            LastError = string.Empty;
            try
            {
                // The id and alarmId arguments are not included in the entry.
                VideoOS.Platform.Log.LogClient.Instance.AuditEntry("Alarms", "All", ViewAlarmClientLogEntryId, _relatedItem, new Dictionary<string, string>(), "Granted");
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
        }

        /// <summary>
        /// Write a log audit entry for printing a specific alarm.
        /// </summary>
        /// <param name="id">Alarm id</param>
        /// <param name="alarmId">Alarm EventId</param>
        public void LogPrintAlarm(Guid id, int alarmId)
        {
            LastError = string.Empty;
            try
            {
                VideoOS.Platform.Log.LogClient.Instance.AuditEntry("Alarms", "All", PrintAlarmClientEntryId, _relatedItem, new Dictionary<string, string>(), "Granted");
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
        }

        /// <summary>
        /// Write a log audit entry for viewing a list of alarms.
        /// </summary>
        /// <param name="conditions">Conditions to the list</param>
        /// <param name="orders">Sort order to the list</param>
        private void LogViewListStart(Condition[] conditions, OrderBy[] orders)
        {
            LastError = string.Empty;
            try
            {
                StringBuilder filterString = new StringBuilder();
                foreach (Condition activeCondition in conditions)
                {
                    string op = string.Empty;
                    switch (activeCondition.Operator)
                    {
                        case Operator.Equals: op = "="; break;
                        case Operator.NotEquals: op = "!="; break;
                        case Operator.GreaterThan: op = ">"; break;
                        case Operator.LessThan: op = "<"; break;
                        // Operators without a symbol are written as a lower-case word with spaces,
                        // e.g. "Priority in 1,2".
                        default: op = FormattableString.Invariant($" {activeCondition.Operator.ToString().ToLower()} "); break;
                    }
                    // Each condition ends with ";", e.g. "Priority=1;State!=4;", followed by
                    // "Order by: Time descending;" for each sort order.
                    filterString.AppendFormat("{0}{1}{2};", activeCondition.Target, op, activeCondition.Value);
                }
                foreach (OrderBy orderBy in orders)
                {
                    filterString.AppendFormat("Order by: {0} {1};", orderBy.Target, orderBy.Order.ToString().ToLower());
                }
                // The entry is skipped when the text equals the previous one; _lastFilter is
                // updated only after a successful write, so a failed write is retried next time.
                if (filterString.ToString() != _lastFilter)
                {
                    Dictionary<string, string> par = new Dictionary<string, string>()
                    {
                        {"0", filterString.ToString() }
                    };
                    VideoOS.Platform.Log.LogClient.Instance.AuditEntry("Alarms", "All", ViewAlarmListStartClientLogEntryId, _relatedItem, par, "Granted");
                    _lastFilter = filterString.ToString();
                }
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
        }

        /// <summary>
        /// Write a log audit entry for viewing an alarm list, specifically with the conditions for alarms.
        /// </summary>
        /// <param name="alarmFilter">Alarm Filter to specify the conditions</param>
        public void LogViewAlarmListStart(AlarmFilter alarmFilter)
        {
            LogViewListStart(alarmFilter.Conditions, alarmFilter.Orders);
        }

        /// <summary>
        /// Write a log audit entry for viewing an event list, specifically with the conditions for events.
        /// </summary>
        /// <param name="eventFilter">Event Filter to specify the conditions</param>
        public void LogViewEventListStart(EventFilter eventFilter)
        {
            LogViewListStart(eventFilter.Conditions, eventFilter.Orders);
        }

        /// <summary>
        /// Build the alarm log messages for the given culture.
        /// </summary>
        /// <param name="cultureName">Culture query string.</param>
        /// <returns>List of messages.</returns>
        private static Dictionary<string, LogMessage> GetLogMessages(string cultureName)
        {
            // An unknown culture name throws CultureNotFoundException; only names from
            // _supportedCultures are passed in.
            var culture = new CultureInfo(cultureName);

            var entrySources = new List<(string entryId, string categoryName)>()
            {
                (ViewAlarmClientLogEntryId, Logger.AlarmPluginLog.ResourceManager.GetString("Enum_category_View_alarm", culture)),
                (ViewAlarmListStartClientLogEntryId, Logger.AlarmPluginLog.ResourceManager.GetString("Enum_category_View_alarm_list", culture)),
                (ViewAlarmListStopClientEntryId, Logger.AlarmPluginLog.ResourceManager.GetString("Enum_category_View_alarm_list", culture)),
                (PrintAlarmClientEntryId, Logger.AlarmPluginLog.ResourceManager.GetString("Enum_category_Print_alarm", culture))
            };

            var entries = new Dictionary<string, LogMessage>();

            foreach (var (entryId, categoryName) in entrySources)
            {
                var entry = new LogMessage()
                {
                    Id = entryId,
                    Message = Logger.AlarmPluginLog.ResourceManager.GetString(entryId, culture),
                    Group = "Audit",
                    Severity = "Info",
                    Status = "Success",
                    Category = "Alarms",
                    CategoryName = categoryName,
                    RelatedObjectKind = Platform.Kind.Server,
                };
                // Entry ids must be unique; a duplicate would make Add throw.
                entries.Add(entryId, entry);
            }

            return entries;
        }

        /// <summary>
        /// Write a log audit entry for viewing stopping alarm list view.
        /// </summary>
        public void LogViewAlarmListStop()
        {
            LastError = string.Empty;
            // Clearing the remembered filter makes the next list start log again even if its
            // filter is unchanged.
            _lastFilter = string.Empty;
            try
            {
                VideoOS.Platform.Log.LogClient.Instance.AuditEntry("Alarms", "All", ViewAlarmListStopClientEntryId, _relatedItem, new Dictionary<string, string>(), "Granted");
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
        }

        /// <summary>
        /// Initialize this logger.
        /// </summary>
        public void Initialize()
        {
            // Get related item
            _relatedItem = (from Item i in VideoOS.Platform.Configuration.Instance.GetItemsByKind(Platform.Kind.Server) select i).FirstOrDefault();

            // Register supported cultures
            foreach (var culture in _supportedCultures)
            {
                // A dictionary is registered for every supported culture, one call per culture; a
                // failure in any call propagates out of Initialize.
                var entries = GetLogMessages(culture);

                var dict = new LogMessageDictionary(culture, "v1.0", "Alarms", "Alarms", "All", entries, "Server");

                VideoOS.Platform.Log.LogClient.Instance.RegisterDictionary(dict);
            }
        }
    }
}
