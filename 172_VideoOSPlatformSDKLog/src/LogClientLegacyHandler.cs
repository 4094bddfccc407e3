namespace VideoOS.Platform.SDK.Log
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Security;

    using VideoOS.Log;

    /// <summary>
    /// This client is used to talk to the old HostLogService
    /// </summary>
    internal class LogClientLegacyHandler : ILogClientHandler
    {
        private LogClient _legacyLogClient;
        private readonly string _culture;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="culture">[in] Culture code (e.g. en-US)</param>
        public LogClientLegacyHandler(string culture)
        {
            _culture = culture;
            _legacyLogClient = new LogClient(_culture);
        }

        /// <inheritdoc />
        public void SetServer(string server)
        {
            _legacyLogClient.SetServer(server);
        }

        /// <inheritdoc />
        public void SetAuthentication(Authentication basicAuthentication)
        {
            _legacyLogClient.SetAuthentication(basicAuthentication);
        }

        /// <inheritdoc />
        public void SetCredentials(string userName, SecureString password)
        {
            // The SecureString is unwrapped to a plain string here because the legacy client takes
            // the password as text.
            _legacyLogClient.SetCredentials(userName, new NetworkCredential(string.Empty, password).Password);
        }

        /// <inheritdoc />
        public void SetUserId(string userName)
        {
            _legacyLogClient.SetUserId(userName);
        }

        /// <inheritdoc />
        public bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous)
        {
            return _legacyLogClient.UploadCultureFile(fileName, forceupload, asynchronous);
        }

        /// <inheritdoc />
        public int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            return _legacyLogClient.GetColumnValues(column, culture, table, filter, page, pagesize, out result);
        }

        /// <inheritdoc />
        public void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            _legacyLogClient.GetLogMessages(query, culture, page, pagesize, out result, out names);
        }

        /// <inheritdoc />
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, string status, string severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<LogMessageUserField> fields)
        {
            _legacyLogClient.LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status.ToClientStatus(), severity.ToClientSeverity(), messageId, messageText, messageCulture, variables, fields);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _legacyLogClient.Dispose();
        }

        /// <inheritdoc />
        public ArrayList ReadGroups()
        {
            // Only the first 100 group names are read.
            _legacyLogClient.GetColumnValues("GroupName", _culture, "", "", 1, 100, out ArrayList result);
            return result;
        }

        /// <inheritdoc />
        public long GetCount(string group, DateTime beginTime, DateTime endTime)
        {
            // Create the SQL expression for the time
            var timeExpr = GetTimeWhereSQLExpr(beginTime, endTime);

            // Create the query to count lines in the log
            var query = $"select count(*) from log where GroupName = '{group?.Replace("'", "''")}' and {timeExpr}";

            // Execute query
            _legacyLogClient.GetLogMessages(query, _culture, 1, 2, out var result, out _);

            // Only a single row with a single cell is treated as a count; any other shape,
            // including an empty result, returns 0.
            if (result.Count == 1 && ((ArrayList)result[0]).Count == 1)
                return Convert.ToInt32((string)((ArrayList)result[0])[0], CultureInfo.InvariantCulture);
            else
                return 0;
        }

        /// <inheritdoc />
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group)
        {
            // The names fetched here are always replaced further down by the names returned with
            // the query.
            _legacyLogClient.GetColumnValues("columns", "en-US", "", "", 1, 200, out names);

            // Construct comma seperated list of fields
            var fields = BuildFieldList(group);

            // Single quotes in the group are doubled so the name stays inside its string literal;
            // a null group becomes an empty literal.
            var query = $"select {fields} from log where GroupName = '{group?.Replace("'", "''")}' ";

            // Pages hold 1000 rows, matching the batch size used by the newer handler.
            _legacyLogClient.GetLogMessages(query, _culture, page, 1000, out result, out ArrayList userFields);
            
            // Build up the name list by merging the standard "names" with the ones from "columns" that start with user.
            // The names variable that is returned by "columns" select query will by design start with user. for user specified fields
            names = new ArrayList();
            if (userFields != null)
            {
                foreach (string f in userFields)
                {
                    // Strips the five-character "user." prefix so "user.eventtype" shows as
                    // "eventtype".
                    if (f.StartsWith("user."))
                        names.Add(f.Substring(5));
                    else
                        names.Add(f);
                }
            }
        }

        /// <inheritdoc />
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group, DateTime beginTime, DateTime endTime)
        {
            // Create the SQL expression for the time
            var timeExpr = GetTimeWhereSQLExpr(beginTime, endTime);
            
            // Construct comma seperated list of fields
            var fields = BuildFieldList(group);

            var query = $"select {fields} from log where GroupName = '{group?.Replace("'", "''")}' and {timeExpr} ";

            _legacyLogClient.GetLogMessages(query, _culture, page, 1000, out result, out ArrayList userFields);

            // Build up the name list by merging the standard "names" with the ones from "columns" that start with user.
            // The names variable that is returned by "columns" select query will by design start with user. for user specified fields
            names = new ArrayList();
            if (userFields != null)
            {
                foreach (string f in userFields)
                {
                    if (f.StartsWith("user."))
                        names.Add(f.Substring(5));
                    else
                        names.Add(f);
                }
            }
        }

        /// <summary>
        /// Creates the clause, ' time &lt; convert(datetime, '2015-09-30T12:47:35.000')' that should
        /// be used in where conditions.
        /// </summary>
        /// <param name="endDate">Point in time used in the condition.</param>
        /// <returns>
        /// The "time" condition.
        /// </returns>
        private static string GetTimeWhereSQLExpr(DateTime endDate)
        {
            // The "s" format with invariant info gives a sortable yyyy-MM-ddTHH:mm:ss text
            // regardless of the current culture; any Kind or offset of the DateTime is not
            // written.
            return " time < convert(datetime, '" + endDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "')";
        }

        /// <summary>
        /// Creates the clause, ' time BETWEEN convert(datetime, '2015-09-30T12:47:35.000') AND convert(datetime, '2015-09-30T12:47:35.000')' 
        /// that should be used in where conditions.
        /// </summary>
        /// <param name="startDate">Starting point in time used in the condition</param>
        /// <param name="endDate">End point in time used in the condition.</param>
        /// <returns>
        /// The "time" condition.
        /// </returns>
        private static string GetTimeWhereSQLExpr(DateTime startDate, DateTime endDate)
        {
            // BETWEEN includes both ends of the range.
            return " time BETWEEN convert(datetime, '" + startDate.ToString("s", DateTimeFormatInfo.InvariantInfo)
                + "') AND convert(datetime, '" + endDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "')";
	    }

            /// <summary>
            /// Build the fields depending on the group
            /// </summary>
            /// <param name="group">[in] Group name</param>
            /// <returns>Correct field list</returns>
            private static string BuildFieldList(string group)
        {
            // Matching is case-sensitive; "Rule" here is singular, so the "Rules" group shown by
            // the newer handler gets only the default field list.
            switch (group)
            {
                case "Rule":
                    return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, ObjectType, user.SourceType, user.eventtype, user.rulename, user.generatorname, user.generatorid, user.servicename, name";

                case "System":
                    return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, ObjectType, user.SourceType, user.eventtype";

                case "Audit":
                    return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, user.resourcetype, ObjectLocationName, user.AccessGranted, user.AuditType, user.resourcename, status";

                default:
                    return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation";
            }
        }
    }
}
