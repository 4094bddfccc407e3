/*
 * Connects the server's log entry objects to the log server: it writes system, audit and rule
 * entries and reads them back by building query text. A write turns an entry into a severity, an
 * entry id name, an arg0..argN table of its arguments and a list of typed custom fields, then
 * hands them to the base class's write methods. A read builds a SELECT over one category from a
 * fixed field list, an optional caller filter and optional time bounds. It fetches rows through a
 * LogClient that lives only for that call and maps each row by column position, through a nested
 * result class, into a new entry. The field lists and the column positions in those nested classes
 * must stay in the same order, and the culture and server address come from the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.Log;

namespace VideoOS.Server
{
    // Disabled warning about use of obsolete methods that in this case is needed for backwards compatibilty with old MeltaLio Log API
#pragma warning disable 0618
    internal sealed class LogDataComponent : LogDataComponentBase
    {
        /// <summary>
        /// Column order here is positional: LogServiceResultSystem reads these nine fields from row
        /// indices 1 through 9 in this order, with severity.key at 3 and severity at 4, so adding,
        /// removing or reordering a field needs the same change in that class.
        /// </summary>
        private const string SystemFieldsToSelect = "name, time, severity.key, severity, objectname, message, user.sourcetype, user.eventtypeid, user.eventtype";
        /// <summary>
        /// Read by LogServiceResultAudit from row indices 1 through 13 in this order, with userid
        /// at 5, userlocation at 6 and message at 7, so this list and that constructor must change
        /// together.
        /// </summary>
        private const string AuditFieldsToSelect = "name, time, severity.key, severity, userid, userlocation, message, user.resourceid, user.resourcename, user.resourcetype, user.resourcelocation, user.accessgranted, user.audittype";
        /// <summary>
        /// The first nine fields match the system list, so shared columns keep the same row
        /// positions; the rule-only fields occupy indices 10 through 14 as read by
        /// LogServiceResultRule.
        /// </summary>
        private const string RuleFieldsToSelect = "name, time, severity.key, severity, objectname, message, user.sourcetype, user.eventtypeid, user.eventtype, user.servicename, user.generatorid, user.generatortype, user.generatorname, user.rulename";
        /// <summary>
        /// Appended as the last part of every SELECT built below, after the WHERE text.
        /// </summary>
        private const string OrderByClause = "";
        /// <summary>
        /// Default constructor used for MeltaLio Log communication with default US culture
        /// </summary>
        internal LogDataComponent()
            : base("en-US")
        {
        }

        /// <summary>
        /// Constructor used for MeltaLio Log communication for better performance speed by having an explicit Culture
        /// </summary>
        /// <param name="culture">The culture used of the log</param>
        internal LogDataComponent(string culture)
            : base(culture)
        {
        }

        /// <summary>
        /// Appends one typed user field to the list the write methods send. The type string is
        /// "enum" for values stored as enumerated keys and "string" otherwise. The field names
        /// match, apart from case and the user. prefix, the user.* columns in the select lists.
        /// </summary>
        private static void AddCustomField(string fieldName, string fieldType, string fieldValue, List<LogMessageUserField> customFields)
        {
            // Starts from the type's default value and sets all three members before the Add, so
            // each call adds one separate element to the caller's list.
            LogMessageUserField logMessageUserField = default(LogMessageUserField);
            logMessageUserField.FieldName = fieldName;
            logMessageUserField.Type = fieldType;
            logMessageUserField.Value = fieldValue;
            customFields.Add(logMessageUserField);
        }

        /// <summary>
        /// Writes a system log entry to MeltaLio Log Server
        /// </summary>
        /// <param name="logEntrySystem"><see cref="LogEntrySystem"/></param>
        public void CreateLogEntry(LogEntrySystem logEntrySystem)
        {
            // These custom fields carry the values that the read side later selects as
            // user.sourcetype, user.eventtypeid and user.eventtype.
            List<LogMessageUserField> customFields = new List<LogMessageUserField>();
            AddCustomField("SourceType", "enum", logEntrySystem.SourceTypeValue, customFields);
            // Guid.ToString() writes the 36-character hyphenated form, which TryGetGuid parses
            // back on read; text that fails to parse comes back as Guid.Empty.
            AddCustomField("EventTypeId", "string", logEntrySystem.EventTypeId.ToString(), customFields);
            AddCustomField("EventType", "string", logEntrySystem.EventType, customFields);
            // Looks up the LogEntryId member name for the numeric id; on read, GetLogEntryId
            // parses the stored name back case-insensitively.
            string logIdName = GetLogEntryIdName(logEntrySystem.LogId);
            // An empty result means the id is not a defined LogEntryId member.
            if (string.IsNullOrEmpty(logIdName))
            {
                // Falls back to the invariant decimal digits, e.g. an undefined id 42 is written
                // as "42"; Enum.TryParse on read accepts such digits, so the same numeric id comes
                // back.
                logIdName = logEntrySystem.LogId.ToString(CultureInfo.InvariantCulture);
            }

            // Levels other than Error, Warning and Info are written as Severity.Undefined, and the
            // entry's arguments travel as the arg0, arg1, ... table rather than as custom fields.
            WriteToLogServer(logEntrySystem.SourceName,
                logEntrySystem.TimeStampUtc,
                LogServiceCategory.System,
                GetSeverityByLogLevel(logEntrySystem.LogLevel),
                logIdName,
                _culture,
                GetVariablesTable(logEntrySystem),
                customFields);
        }

        /// <summary>
        /// Writes an audit log entry to MeltaLio Log Server
        /// </summary>
        /// <param name="logEntryAudit"><see cref="LogEntryAudit"/></param>
        public void CreateLogEntry(LogEntryAudit logEntryAudit)
        {
            // Three of these six fields are typed "enum" (ResourceType, AccessGranted, AuditType);
            // their values are the entry's ...Value strings, which come back unchanged through the
            // matching user.* columns.
            List<LogMessageUserField> customFields = new List<LogMessageUserField>();
            AddCustomField("ResourceId", "string", logEntryAudit.ResourceID, customFields);
            AddCustomField("ResourceName", "string", logEntryAudit.ResourceName, customFields);
            AddCustomField("ResourceType", "enum", logEntryAudit.ResourceTypeValue, customFields);
            AddCustomField("ResourceLocation", "string", logEntryAudit.ResourceLocation, customFields);
            AddCustomField("AccessGranted", "enum", logEntryAudit.AccessGrantedValue, customFields);
            AddCustomField("AuditType", "enum", logEntryAudit.AuditTypeValue, customFields);
            // Same id-name lookup as for system entries.
            string logIdName = GetLogEntryIdName(logEntryAudit.LogId);
            if (string.IsNullOrEmpty(logIdName))
            {
                // Falls back to the invariant decimal digits when the id is not a defined
                // LogEntryId member.
                logIdName = logEntryAudit.LogId.ToString(CultureInfo.InvariantCulture);
            }

            // Unlike the system and rule writes, this call passes the resource id, name, location,
            // audit type, user credentials and user location as separate arguments as well as
            // inside the custom fields. On read, UserCredentials comes back from the userid column
            // and Location from userlocation.
            WriteAuditToLogServer(logEntryAudit.ResourceID,
                logEntryAudit.ResourceName,
                logEntryAudit.ResourceLocation,
                logEntryAudit.AuditTypeValue,
                logEntryAudit.UserCredentials,
                logEntryAudit.Location,
                logEntryAudit.TimeStampUtc,
                LogServiceCategory.Audit,
                GetSeverityByLogLevel(logEntryAudit.LogLevel),
                logIdName,
                _culture,
                GetVariablesTable(logEntryAudit),
                customFields);
        }

        /// <summary>
        /// Writes a rule log entry to MeltaLio Log Server
        /// </summary>
        /// <param name="logEntryRule"><see cref="LogEntryRule"/></param>
        public void CreateLogEntry(LogEntryRule logEntryRule)
        {
            // Carries the three system fields plus service, generator and rule details;
            // GeneratorId is a Guid written in the same hyphenated form as EventTypeId and is
            // parsed back by TryGetGuid.
            List<LogMessageUserField> customFields = new List<LogMessageUserField>();
            AddCustomField("SourceType", "enum", logEntryRule.SourceTypeValue, customFields);
            AddCustomField("EventTypeId", "string", logEntryRule.EventTypeId.ToString(), customFields);
            AddCustomField("EventType", "string", logEntryRule.EventType, customFields);
            AddCustomField("ServiceName", "string", logEntryRule.ServiceName, customFields);
            AddCustomField("GeneratorId", "string", logEntryRule.GeneratorId.ToString(), customFields);
            AddCustomField("GeneratorType", "enum", logEntryRule.GeneratorTypeValue, customFields);
            AddCustomField("GeneratorName", "string", logEntryRule.GeneratorName, customFields);
            AddCustomField("RuleName", "string", logEntryRule.RuleName, customFields);
            // Same id-name lookup as for system entries.
            string logIdName = GetLogEntryIdName(logEntryRule.LogId);
            if (string.IsNullOrEmpty(logIdName))
            {
                // Falls back to the invariant decimal digits when the id is not a defined
                // LogEntryId member.
                logIdName = logEntryRule.LogId.ToString(CultureInfo.InvariantCulture);
            }

            // Uses the same WriteToLogServer call as system entries; only the Rule category and
            // the longer custom field list differ.
            WriteToLogServer(logEntryRule.SourceName,
                logEntryRule.TimeStampUtc,
                LogServiceCategory.Rule,
                GetSeverityByLogLevel(logEntryRule.LogLevel),
                logIdName,
                _culture,
                GetVariablesTable(logEntryRule),
                customFields);
        }

        /// <summary>
        /// Writes multiple log entries to MeltaLio Log Server
        /// </summary>
        /// <param name="logEntries"><see cref="LogEntry"/> array</param>
        public void CreateLogEntries(LogEntry[] logEntries)
        {
            // Each entry is written by its own call as soon as the loop reaches it, so an
            // exception from one entry stops the loop and leaves the earlier entries already sent.
            // Both catch blocks rethrow with throw;, which keeps the original exception and stack
            // trace.
            try
            {
                // A null array makes foreach throw. A null element, or an element of any other
                // LogEntry type, fails all three is tests and is skipped silently.
                foreach (LogEntry logEntry in logEntries)
                {
                    // The first matching type test wins, so the order of these tests decides which
                    // overload handles an entry.
                    if (logEntry is LogEntrySystem)
                    {
                        CreateLogEntry((LogEntrySystem)logEntry);
                    }
                    else if (logEntry is LogEntryAudit)
                    {
                        CreateLogEntry((LogEntryAudit)logEntry);
                    }
                    else if (logEntry is LogEntryRule)
                    {
                        CreateLogEntry((LogEntryRule)logEntry);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Queries for system log entries.
        /// </summary>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntrySystem"/> array</returns>
        public LogEntrySystem[] QueryLogSystem(int pageNum, int pageSize, string filter)
        {
            // A null or empty filter adds no WHERE clause. Otherwise the filter text is inserted
            // verbatim, so it must use the query's column names, such as those returned by
            // GetColumnNameForWhereClause.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            // Example: filter "severity.key = 'Error'" gives "SELECT name, time, ... FROM", then
            // the System category's string form, then "WHERE severity.key = 'Error'" and
            // OrderByClause; pageNum and pageSize go straight to the server call.
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", SystemFieldsToSelect, LogServiceCategory.System, whereStatement, OrderByClause);
            return QueryLogSystem(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Queries for system log entries.
        /// </summary>
        /// <param name="endDate">Query Log results older than this Date</param>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntrySystem"/> array</returns>
        public LogEntrySystem[] QueryLogSystem(DateTime endDate, int pageNum, int pageSize, string filter)
        {
            // Starts the same way as the overload without a date: no WHERE text when the filter is
            // null or empty.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            // Picks the joiner for the time condition. With no filter the text so far is empty and
            // gets " WHERE "; otherwise the filter is kept and " AND " follows it, e.g. " WHERE x
            // = 'y'  AND  time < convert(datetime, '...')".
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // The bound is strict, so rows stamped exactly at endDate, after its fractional
            // seconds are dropped, are excluded.
            whereStatement += GetTimeWhereSQLExpr(endDate);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", SystemFieldsToSelect, LogServiceCategory.System, whereStatement, OrderByClause);
            return QueryLogSystem(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Querying of system log entries
        /// </summary>
        /// <param name="startDate">start of date interval to query</param>
        /// <param name="endDate">end of date interval to query</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntrySystem"/> array</returns>
        public LogEntrySystem[] QueryLogSystem(DateTime startDate, DateTime endDate, string filter)
        {
            // Same WHERE construction as the endDate overload, with a closed range in place of a
            // single bound.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // BETWEEN includes both ends, so rows at exactly startDate or endDate are returned; if
            // startDate is later than endDate, the condition matches nothing.
            whereStatement += GetTimeWhereSQLExpr(startDate, endDate);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", SystemFieldsToSelect, LogServiceCategory.System, whereStatement, OrderByClause);
            // Requests only page 1, with a page size of 1000000, since this overload takes no page
            // arguments.
            return QueryLogSystem(selectStatement, 1, 1000000);
        }

        /// <summary>
        /// Shared by the three public system queries. It opens a LogClient for this call only and
        /// points it at the base class's server address and client cache name. It then fetches one
        /// page of rows for the statement in _culture and disposes the client before any row is
        /// mapped.
        /// </summary>
        private LogEntrySystem[] QueryLogSystem(string selectStatement, int pageNum, int pageSize)
        {
            List<LogEntrySystem> tmpLogEntries = new List<LogEntrySystem>();
            try
            {
                ArrayList queryResult, userFields;
                using (LogClient vwpLogClient = new LogClient())
                {
                    vwpLogClient.SetServer(GetLogServerURL(), StandardClientCacheName);
                    vwpLogClient.GetLogMessages(selectStatement, _culture, pageNum, pageSize, out queryResult, out userFields);
                }
                // Each row must be an ArrayList of column values in SystemFieldsToSelect order; a
                // row of another type throws InvalidCastException and fails the whole query, as
                // does any exception while mapping a row.
                for (int i = 0; i < queryResult.Count; i++)
                {
                    LogEntrySystem logEntrySystem = GetLogEntrySystem((ArrayList)queryResult[i]);
                    if (logEntrySystem != null)
                    {
                        tmpLogEntries.Add(logEntrySystem);
                    }
                }

                // Returns an empty array when the server returned no rows.
                return tmpLogEntries.ToArray();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Queries for audit log entries.
        /// </summary>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntryAudit"/> array</returns>
        public LogEntryAudit[] QueryLogAudit(int pageNum, int pageSize, string filter)
        {
            // Built like the paged system query, but over the Audit category with the audit field
            // list.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", AuditFieldsToSelect, LogServiceCategory.Audit, whereStatement, OrderByClause);
            return QueryLogAudit(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Queries for audit log entries.
        /// </summary>
        /// <param name="endDate">Query Log results older than this Date</param>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntryAudit"/> array</returns>
        public LogEntryAudit[] QueryLogAudit(DateTime endDate, int pageNum, int pageSize, string filter)
        {
            // Same filter-then-time construction as the system endDate overload, using the audit
            // field list and category.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // Strict upper time bound, as in the system variant.
            whereStatement += GetTimeWhereSQLExpr(endDate);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", AuditFieldsToSelect, LogServiceCategory.Audit, whereStatement, OrderByClause);
            return QueryLogAudit(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Querying of Audit log entries
        /// </summary>
        /// <param name="startDate">start of date interval to query</param>
        /// <param name="endDate">end of date interval to query</param>
        /// <param name="filter">filtering data</param>
        /// <returns><see cref="LogEntryAudit"/> array</returns>
        public LogEntryAudit[] QueryLogAudit(DateTime startDate, DateTime endDate, string filter)
        {
            // Same WHERE construction as the system range query.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // Inclusive range on both ends, as in the system variant.
            whereStatement += GetTimeWhereSQLExpr(startDate, endDate);

            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", AuditFieldsToSelect, LogServiceCategory.Audit, whereStatement, OrderByClause);
            // Only page 1 is requested here, with a page size of 1000.
            return QueryLogAudit(selectStatement, 1, 1000);
        }

        /// <summary>
        /// Same fetch-then-map flow as the private system query: a per-call LogClient, a single
        /// page for the statement, and rows mapped by GetLogEntryAudit in AuditFieldsToSelect
        /// order.
        /// </summary>
        private LogEntryAudit[] QueryLogAudit(string selectStatement, int pageNum, int pageSize)
        {
            List<LogEntryAudit> tmpLogEntries = new List<LogEntryAudit>();
            try
            {
                ArrayList queryResult, userFields;
                using (LogClient vwpLogClient = new LogClient())
                {
                    vwpLogClient.SetServer(GetLogServerURL(), StandardClientCacheName);
                    vwpLogClient.GetLogMessages(selectStatement, _culture, pageNum, pageSize, out queryResult, out userFields);
                }
                // A row that is not an ArrayList, or whose columns do not match the audit layout,
                // throws and fails the whole query.
                for (int i = 0; i < queryResult.Count; i++)
                {
                    LogEntryAudit logEntryAudit = GetLogEntryAudit((ArrayList)queryResult[i]);
                    if (logEntryAudit != null)
                    {
                        tmpLogEntries.Add(logEntryAudit);
                    }
                }

                // Returns an empty array when no rows came back.
                return tmpLogEntries.ToArray();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Queries for rule log entries.
        /// </summary>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntryRule"/> array</returns>
        public LogEntryRule[] QueryLogRule(int pageNum, int pageSize, string filter)
        {
            // Built like the paged system query, but over the Rule category with the rule field
            // list.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", RuleFieldsToSelect, LogServiceCategory.Rule, whereStatement, OrderByClause);
            return QueryLogRule(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Queries for rule log entries.
        /// </summary>
        /// <param name="endDate">Query Log results older than this Date</param>
        /// <param name="pageNum">page number</param>
        /// <param name="pageSize">page size</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntryRule"/> array</returns>
        public LogEntryRule[] QueryLogRule(DateTime endDate, int pageNum, int pageSize, string filter)
        {
            // Same filter-then-time construction as the system endDate overload, using the rule
            // field list and category.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // Strict upper time bound, as in the system variant.
            whereStatement += GetTimeWhereSQLExpr(endDate);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", RuleFieldsToSelect, LogServiceCategory.Rule, whereStatement, OrderByClause);
            return QueryLogRule(selectStatement, pageNum, pageSize);
        }

        /// <summary>
        /// Querying of rule log entries
        /// </summary>
        /// <param name="startDate">start of date interval to query</param>
        /// <param name="endDate">end of date interval to query</param>
        /// <param name="filter">filtering data in "where string" format like "logtime > '0000-00-00T00:00:00' AND level = 'Error' AND sourcename = 'SourceName' AND logtime &lt; '2011-12-15T00:00:00'"</param>
        /// <returns><see cref="LogEntryRule"/> array</returns>
        public LogEntryRule[] QueryLogRule(DateTime startDate, DateTime endDate, string filter)
        {
            // Same WHERE construction as the system range query.
            string whereStatement = string.IsNullOrEmpty(filter) ? string.Empty : string.Format(CultureInfo.InvariantCulture, " WHERE {0} ", filter);
            whereStatement += string.IsNullOrEmpty(whereStatement) ? " WHERE " : " AND ";
            // Inclusive range on both ends, as in the system variant.
            whereStatement += GetTimeWhereSQLExpr(startDate, endDate);
            string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} {2} {3}", RuleFieldsToSelect, LogServiceCategory.Rule, whereStatement, OrderByClause);
            // Only page 1 is requested here, with a page size of 1000.
            return QueryLogRule(selectStatement, 1, 1000);
        }

        /// <summary>
        /// Same fetch-then-map flow as the private system query, with rows mapped by
        /// GetLogEntryRule in RuleFieldsToSelect order.
        /// </summary>
        private LogEntryRule[] QueryLogRule(string selectStatement, int pageNum, int pageSize)
        {
            List<LogEntryRule> tmpLogEntries = new List<LogEntryRule>();
            try
            {
                ArrayList queryResult, userFields;
                using (LogClient vwpLogClient = new LogClient())
                {
                    vwpLogClient.SetServer(GetLogServerURL(), StandardClientCacheName);
                    vwpLogClient.GetLogMessages(selectStatement, _culture, pageNum, pageSize, out queryResult, out userFields);
                }
                // A row that is not an ArrayList, or whose columns do not match the rule layout,
                // throws and fails the whole query.
                for (int i = 0; i < queryResult.Count; i++)
                {
                    LogEntryRule logEntryRule = GetLogEntryRule((ArrayList)queryResult[i]);
                    if (logEntryRule != null)
                    {
                        tmpLogEntries.Add(logEntryRule);
                    }
                }

                // Returns an empty array when no rows came back.
                return tmpLogEntries.ToArray();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a list of distinct values for column "source name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogSystemSourceList()
        {
            // Asks the base class for the distinct values of one column in one category. The third
            // argument is true in this class only for severity and for the columns written as
            // "enum" custom fields (resource type, audit type, access granted), and false for text
            // columns like this one.
            return GetDistinctColumnValues("objectname", LogServiceCategory.System, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "event type"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogSystemEventTypeList()
        {
            // user.eventtype holds the EventType custom field written by CreateLogEntry for system
            // entries.
            return GetDistinctColumnValues("user.eventtype", LogServiceCategory.System, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "severity"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogSystemSeverityList()
        {
            // Passes true, as do the other severity and enum-typed column lists.
            return GetDistinctColumnValues("severity", LogServiceCategory.System, true);
        }

        /// <summary>
        /// Returns a list of distinct values for column "source name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditSourceList()
        {
            // Uses user.resourcename, the same column and category as
            // QueryLogAuditResourceNameList, so both return the same values.
            return GetDistinctColumnValues("user.resourcename", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "resourcename"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditResourceNameList()
        {
            return GetDistinctColumnValues("user.resourcename", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "resourcetype"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditResourceTypeList()
        {
            // Resource type is written as an "enum" custom field, so this call passes true.
            return GetDistinctColumnValues("user.resourcetype", LogServiceCategory.Audit, true);
        }

        /// <summary>
        /// Returns a list of distinct values for column "resourcelocation"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditResourceHostList()
        {
            // user.resourcelocation holds the ResourceLocation custom field of audit entries.
            return GetDistinctColumnValues("user.resourcelocation", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "audittype"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditTypeList()
        {
            // Audit type is written as an "enum" custom field, so this call passes true.
            return GetDistinctColumnValues("user.audittype", LogServiceCategory.Audit, true);
        }

        /// <summary>
        /// Returns a list of distinct values for column "accessgranted"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditPermissionList()
        {
            // Access granted is written as an "enum" custom field, so this call passes true.
            return GetDistinctColumnValues("user.accessgranted", LogServiceCategory.Audit, true);
        }

        /// <summary>
        /// Returns a list of distinct values for column "user name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryUserNameList()
        {
            // The userid column is the one read back into LogEntryAudit.UserCredentials.
            return GetDistinctColumnValues("userid", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "id"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryAuditIdList()
        {
            // The name column holds the id name written on create, so these are LogEntryId member
            // names or decimal fallbacks for undefined ids.
            return GetDistinctColumnValues("name", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "user location"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLocationList()
        {
            // The userlocation column is the one read back into LogEntryAudit.Location.
            return GetDistinctColumnValues("userlocation", LogServiceCategory.Audit, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "log level"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogAuditLevelList()
        {
            // Same severity column as the system list, but taken from the Audit category.
            return GetDistinctColumnValues("severity", LogServiceCategory.Audit, true);
        }

        /// <summary>
        /// Returns a list of distinct values for column "source name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogRuleSourceList()
        {
            // objectname is the column read back into SourceName for rule entries.
            return GetDistinctColumnValues("objectname", LogServiceCategory.Rule, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "event name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogRuleEventNameList()
        {
            // user.eventtype holds the EventType custom field written for rule entries.
            return GetDistinctColumnValues("user.eventtype", LogServiceCategory.Rule, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "service name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryLogRuleServiceNameList()
        {
            // user.servicename holds the ServiceName custom field written for rule entries.
            return GetDistinctColumnValues("user.servicename", LogServiceCategory.Rule, false);
        }

        /// <summary>
        /// Returns a list of distinct values for column "rule name"
        /// </summary>
        /// <returns><see cref="LogEntryField"/> list</returns>
        public LogEntryField[] QueryRuleNameList()
        {
            // user.rulename holds the RuleName custom field written for rule entries.
            return GetDistinctColumnValues("user.rulename", LogServiceCategory.Rule, false);
        }

        /// <summary>
        /// Gets the column name for "where statement" construction
        /// </summary>
        /// <param name="logFilterEntry"><see cref="LogFilterEntry"/></param>
        /// <returns>string</returns>
        public static string GetColumnNameForWhereClause(LogFilterEntry logFilterEntry)
        {
            // Maps a filter choice to the column name to use inside filter text. Level and the
            // enum-typed fields resourcetype, audittype and accessgranted map to their .key
            // subcolumn, matching the severity.key column that the queries parse into LogLevel;
            // the rest use the plain column. Any other value, including a cast of an undefined
            // number, throws ArgumentOutOfRangeException.
            switch (logFilterEntry)
            {
                case LogFilterEntry.level:
                    return "severity.key";
                case LogFilterEntry.sourcename:
                    return "objectname";
                case LogFilterEntry.resourcename:
                    return "user.resourcename";
                case LogFilterEntry.resourcetype:
                    return "user.resourcetype.key";
                case LogFilterEntry.resourcelocation:
                    return "user.resourcelocation";
                case LogFilterEntry.eventname:
                    return "user.eventtype";
                case LogFilterEntry.servicename:
                    return "user.servicename";
                case LogFilterEntry.username:
                    return "userid";
                case LogFilterEntry.id:
                    return "name";
                case LogFilterEntry.audittype:
                    return "user.audittype.key";
                case LogFilterEntry.accessgranted:
                    return "user.accessgranted.key";
                case LogFilterEntry.userlocation:
                    return "userlocation";
                case LogFilterEntry.rulename:
                    return "user.rulename";
                default:
                    throw new ArgumentOutOfRangeException(nameof(logFilterEntry));
            }
        }

        /// <summary>
        /// Returns the LogEntryId member name for a defined numeric value, and an empty string
        /// otherwise, which the create methods replace with the decimal digits. The value passes
        /// through its invariant string so Enum.Parse matches it numerically.
        /// </summary>
        private static string GetLogEntryIdName(int entryIdInt)
        {
            if (Enum.IsDefined(typeof(LogEntryId), entryIdInt))
            {
                return ((LogEntryId)Enum.Parse(typeof(LogEntryId), entryIdInt.ToString(CultureInfo.InvariantCulture), true)).ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Inverse of the name written on create: a case-insensitive parse that accepts either a
        /// member name or decimal digits. Any other text, including empty, gives LogEntryId 0
        /// instead of an error.
        /// </summary>
        private static LogEntryId GetLogEntryId(string entryName)
        {
            LogEntryId entryId;
            if (Enum.TryParse(entryName, true, out entryId))
            {
                return entryId;
            }

            return 0;
        }

        /// <summary>
        /// Parses the severity.key text case-insensitively against LogLevel member names or digits;
        /// text that matches neither gives LogLevel 0 instead of an error.
        /// </summary>
        private static LogLevel GetLogLevelBySeverity(string severity)
        {
            LogLevel logLevel;
            if (Enum.TryParse(severity, true, out logLevel))
            {
                return logLevel;
            }

            return 0;
        }

        /// <summary>
        /// Builds the arguments table keyed by position, e.g. Arguments {"cam1", "5"} gives arg0 =
        /// cam1 and arg1 = 5. A null entry or an empty Arguments array gives an empty table; for a
        /// non-null entry, Arguments itself must not be null.
        /// </summary>
        private static Hashtable GetVariablesTable(LogEntry logEntry)
        {
            Hashtable variablesTable = new Hashtable();
            if (logEntry != null && logEntry.Arguments.Length != 0)
            {
                for (int i = 0; i < logEntry.Arguments.Length; i++)
                {
                    variablesTable.Add("arg" + i.ToString(CultureInfo.InvariantCulture), logEntry.Arguments[i]);
                }
            }

            return variablesTable;
        }

        /// <summary>
        /// Only Error, Warning and Info have a matching Severity; every other LogLevel, including 0
        /// from a failed parse, is written as Severity.Undefined.
        /// </summary>
        private static Severity GetSeverityByLogLevel(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Error:
                    return Severity.Error;
                case LogLevel.Warning:
                    return Severity.Warning;
                case LogLevel.Info:
                    return Severity.Info;
                default:
                    return Severity.Undefined;
            }
        }

        /// <summary>
        /// Rebuilds a system entry from one row. The name column becomes the LogEntryId, and the
        /// entry is created with an empty arguments array, so the stored text is kept only in
        /// Description. Any failure, such as unparseable time text, reaches the caller unchanged
        /// through the rethrows.
        /// </summary>
        private static LogEntrySystem GetLogEntrySystem(ArrayList list)
        {
            LogEntrySystem logEntrySystem = null;
            try
            {
                LogServiceResultSystem result = new LogServiceResultSystem(list);
                LogEntryId logEntryId = GetLogEntryId(result.Name);
                logEntrySystem = new LogEntrySystem(logEntryId, new string[] { });
                // Parses the stored time text with invariant rules.
                DateTime logTimeLocal = DateTime.Parse(result.LogTime, CultureInfo.InvariantCulture);
                // Relabels the parsed value as UTC without shifting its clock value, so
                // TimeStampUtc keeps the stored digits and TimeStampLocal is derived from it with
                // ToLocalTime.
                logTimeLocal = DateTime.SpecifyKind(logTimeLocal, DateTimeKind.Utc);
                logEntrySystem.TimeStampLocal = logTimeLocal.ToLocalTime();
                logEntrySystem.TimeStampUtc = logTimeLocal;
                // LogLevel comes from the severity.key column, and LogLevelValue keeps the raw
                // text of the severity column.
                logEntrySystem.LogLevel = GetLogLevelBySeverity(result.Severity);
                logEntrySystem.LogLevelValue = result.SeverityValue;
                logEntrySystem.SourceName = result.ObjectName;
                logEntrySystem.SourceTypeValue = result.SourceTypeValue;
                // Malformed or empty id text becomes Guid.Empty instead of failing the row.
                logEntrySystem.EventTypeId = TryGetGuid(result.EventTypeId);
                logEntrySystem.EventType = result.EventType;
                logEntrySystem.Description = result.Message;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return logEntrySystem;
        }

        /// <summary>
        /// Rebuilds an audit entry from one row in the same way as GetLogEntrySystem, with the user
        /// and resource columns in place of source and event type.
        /// </summary>
        private static LogEntryAudit GetLogEntryAudit(ArrayList list)
        {
            LogEntryAudit logEntryAudit = null;
            try
            {
                LogServiceResultAudit result = new LogServiceResultAudit(list);
                LogEntryId logEntryId = GetLogEntryId(result.Name);
                logEntryAudit = new LogEntryAudit(logEntryId, new string[] { });
                // Same UTC handling of the stored time as for system entries.
                DateTime logTimeLocal = DateTime.Parse(result.LogTime, CultureInfo.InvariantCulture);
                logTimeLocal = DateTime.SpecifyKind(logTimeLocal, DateTimeKind.Utc);
                logEntryAudit.TimeStampLocal = logTimeLocal.ToLocalTime();
                logEntryAudit.TimeStampUtc = logTimeLocal;
                logEntryAudit.LogLevel = GetLogLevelBySeverity(result.Severity);
                logEntryAudit.LogLevelValue = result.SeverityValue;
                // The userid column goes back into UserCredentials and userlocation into Location,
                // the two values WriteAuditToLogServer received on create.
                logEntryAudit.UserCredentials = result.UserId;
                logEntryAudit.Location = result.UserLocation;
                logEntryAudit.ResourceID = result.ResourceID;
                logEntryAudit.ResourceName = result.ResourceName;
                logEntryAudit.ResourceTypeValue = result.ResourceTypeValue;
                logEntryAudit.ResourceLocation = result.ResourceLocation;
                logEntryAudit.AccessGrantedValue = result.AccessGrantedValue;
                logEntryAudit.AuditTypeValue = result.AuditTypeValue;
                logEntryAudit.Description = result.Message;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return logEntryAudit;
        }

        /// <summary>
        /// Rebuilds a rule entry from one row in the same way as GetLogEntrySystem, adding the
        /// service, generator and rule columns.
        /// </summary>
        private static LogEntryRule GetLogEntryRule(ArrayList list)
        {
            LogEntryRule logEntryRule = null;
            try
            {
                LogServiceResultRule result = new LogServiceResultRule(list);
                LogEntryId logEntryId = GetLogEntryId(result.Name);
                logEntryRule = new LogEntryRule(logEntryId, new string[] { });
                // Same UTC handling of the stored time as for system entries.
                DateTime logTimeLocal = DateTime.Parse(result.LogTime, CultureInfo.InvariantCulture);
                logTimeLocal = DateTime.SpecifyKind(logTimeLocal, DateTimeKind.Utc);
                logEntryRule.TimeStampLocal = logTimeLocal.ToLocalTime();
                logEntryRule.TimeStampUtc = logTimeLocal;
                logEntryRule.LogLevel = GetLogLevelBySeverity(result.Severity);
                logEntryRule.LogLevelValue = result.SeverityValue;
                logEntryRule.SourceName = result.ObjectName;
                logEntryRule.SourceTypeValue = result.SourceTypeValue;
                logEntryRule.RuleName = result.RuleName;
                logEntryRule.EventTypeId = TryGetGuid(result.EventTypeId);
                logEntryRule.EventType = result.EventType;
                logEntryRule.ServiceName = result.ServiceName;
                // As with EventTypeId, unparseable generator id text becomes Guid.Empty.
                logEntryRule.GeneratorId = TryGetGuid(result.GeneratorId);
                logEntryRule.GeneratorTypeValue = result.GeneratorTypeValue;
                logEntryRule.GeneratorName = result.GeneratorName;
                logEntryRule.Description = result.Message;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return logEntryRule;
        }

        /// <summary>
        /// Accepts any format Guid.TryParse accepts; null, empty or malformed text yields
        /// Guid.Empty.
        /// </summary>
        private static Guid TryGetGuid(string guidToConvert)
        {
            if (Guid.TryParse(guidToConvert, out Guid guid))
            {
                return guid;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Writes endDate with the "s" pattern (yyyy-MM-ddTHH:mm:ss) and invariant rules, with no
        /// time zone conversion whatever its Kind, while stored times are read back as UTC.
        /// Fractional seconds are dropped, e.g. 10:00:00.5 is written as ...T10:00:00, so the
        /// strict comparison also excludes a row at 10:00:00.2.
        /// </summary>
        private static string GetTimeWhereSQLExpr(DateTime endDate) => " time < convert(datetime, '" + endDate.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "')";

        /// <summary>
        /// Both bounds use the same "s" formatting, so both lose their fractional seconds before
        /// the inclusive BETWEEN test.
        /// </summary>
        private static string GetTimeWhereSQLExpr(DateTime startDate, DateTime endDate) => " time BETWEEN convert(datetime, '" + startDate.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "') AND convert(datetime, '" + endDate.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "')";

        /// <summary>
        /// A class that extracts fields from the object list provided by Log service for system log messages
        /// </summary>
        private class LogServiceResultSystem
        {
            /// <summary>
            /// Text of the name column: the LogEntryId name or decimal digits written on create.
            /// </summary>
            public string Name { get; private set; }

            public string LogTime { get; private set; }

            /// <summary>
            /// Holds the severity.key column, which GetLogLevelBySeverity parses; SeverityValue
            /// holds the severity column as raw text.
            /// </summary>
            public string Severity { get; private set; }

            public string SeverityValue { get; private set; }

            public string ObjectName { get; private set; }

            public string Message { get; private set; }

            /// <summary>
            /// Properties ending in Value hold the raw text of columns written as "enum" custom
            /// fields.
            /// </summary>
            public string SourceTypeValue { get; private set; }

            public string EventTypeId { get; private set; }

            public string EventType { get; private set; }

            /// <summary>
            /// Reads columns by position, indices 1 through 9 in SystemFieldsToSelect order; index
            /// 0 is not read. Every column read must be a string, because a null or non-string
            /// value makes "as string" give null and Trim throw NullReferenceException. All values
            /// are trimmed of surrounding whitespace.
            /// </summary>
            public LogServiceResultSystem(ArrayList list)
            {
                Name = (list[1] as string).Trim();
                LogTime = (list[2] as string).Trim();
                Severity = (list[3] as string).Trim();
                SeverityValue = (list[4] as string).Trim();
                ObjectName = (list[5] as string).Trim();
                Message = (list[6] as string).Trim();
                SourceTypeValue = (list[7] as string).Trim();
                EventTypeId = (list[8] as string).Trim();
                EventType = (list[9] as string).Trim();
            }
        }

        /// <summary>
        /// A class that extracts fields from the object list provided by Log service for audit log messages
        /// </summary>
        private class LogServiceResultAudit
        {
            public string Name { get; private set; }

            public string LogTime { get; private set; }

            public string Severity { get; private set; }

            /// <summary>
            /// Raw text of the severity column; Severity above holds severity.key.
            /// </summary>
            public string SeverityValue { get; private set; }

            public string Message { get; private set; }

            public string UserId { get; private set; }

            public string UserLocation { get; private set; }

            public string ResourceID { get; private set; }

            public string ResourceName { get; private set; }

            public string ResourceTypeValue { get; private set; }

            public string ResourceLocation { get; private set; }

            public string AccessGrantedValue { get; private set; }

            public string AuditTypeValue { get; private set; }

            /// <summary>
            /// Reads indices 1 through 13 in AuditFieldsToSelect order, with index 0 unread; the
            /// same rule that each column read must be a non-null string applies, and all values
            /// are trimmed.
            /// </summary>
            public LogServiceResultAudit(ArrayList list)
            {
                Name = (list[1] as string).Trim();
                LogTime = (list[2] as string).Trim();
                Severity = (list[3] as string).Trim();
                SeverityValue = (list[4] as string).Trim();
                // Indices 5 and 6 are userid and userlocation, and message moves to 7, unlike the
                // system and rule layouts where message is at 6.
                UserId = (list[5] as string).Trim();
                UserLocation = (list[6] as string).Trim();
                Message = (list[7] as string).Trim();
                ResourceID = (list[8] as string).Trim();
                ResourceName = (list[9] as string).Trim();
                ResourceTypeValue = (list[10] as string).Trim();
                ResourceLocation = (list[11] as string).Trim();
                AccessGrantedValue = (list[12] as string).Trim();
                AuditTypeValue = (list[13] as string).Trim();
            }
        }

        /// <summary>
        /// A class that extracts fields from the object list provided by Log service for rule log messages
        /// </summary>
        private class LogServiceResultRule
        {
            public string Name { get; private set; }

            public string LogTime { get; private set; }

            public string Severity { get; private set; }

            /// <summary>
            /// Raw text of the severity column; Severity above holds severity.key.
            /// </summary>
            public string SeverityValue { get; private set; }

            public string ObjectName { get; private set; }

            public string Message { get; private set; }

            public string SourceTypeValue { get; private set; }

            public string EventTypeId { get; private set; }

            public string EventType { get; private set; }

            public string ServiceName { get; private set; }

            public string GeneratorId { get; private set; }

            public string GeneratorTypeValue { get; private set; }

            public string GeneratorName { get; private set; }

            public string RuleName { get; private set; }

            /// <summary>
            /// Reads indices 1 through 14 in RuleFieldsToSelect order, with index 0 unread. The
            /// first nine positions match LogServiceResultSystem, every column read must be a
            /// non-null string, and all values are trimmed.
            /// </summary>
            public LogServiceResultRule(ArrayList list)
            {
                Name = (list[1] as string).Trim();
                LogTime = (list[2] as string).Trim();
                Severity = (list[3] as string).Trim();
                SeverityValue = (list[4] as string).Trim();
                ObjectName = (list[5] as string).Trim();
                Message = (list[6] as string).Trim();
                SourceTypeValue = (list[7] as string).Trim();
                EventTypeId = (list[8] as string).Trim();
                EventType = (list[9] as string).Trim();
                ServiceName = (list[10] as string).Trim();
                GeneratorId = (list[11] as string).Trim();
                GeneratorTypeValue = (list[12] as string).Trim();
                GeneratorName = (list[13] as string).Trim();
                RuleName = (list[14] as string).Trim();
            }
        }
    }
#pragma warning restore 0618
}
