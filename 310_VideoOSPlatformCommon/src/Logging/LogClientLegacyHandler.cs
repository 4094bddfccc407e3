/*
 * Adapts the legacy log client to the handler interface: most members pass straight through, while
 * group listing, counting and log reading build query text from a group name, a time range and a
 * per-group column list. The culture given to the constructor both creates the client and is
 * reused as the query culture. Group names that become table names are checked first by
 * IsSafeIdentifier. Column names returned by log reads lose their "user." prefix before reaching
 * the caller.
 */
extern alias VideoOSLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using VideoOS.Platform.Log;

namespace VideoOS.Platform.Common.Logging
{
    internal class LogClientLegacyHandler : ILogClientHandler
    {
        /// <summary>
        /// Created once in the constructor and owned by this handler; Dispose disposes it.
        /// </summary>
        private VideoOSLog::VideoOS.Log.LogClient _legacyLogClient;
        private readonly string _culture;
        
        public LogClientLegacyHandler(string culture)
        {
            _culture = culture;
            _legacyLogClient = new VideoOSLog::VideoOS.Log.LogClient(_culture);
        }

        public void SetServer(string server)
        {
            _legacyLogClient.SetServer(server);
        }

        public void SetAuthentication(VideoOSLog::VideoOS.Log.Authentication basicAuthentication)
        {
            _legacyLogClient.SetAuthentication(basicAuthentication);
        }

        public void SetCredentials(string userName, System.Security.SecureString password)
        {
            // Wrapping the SecureString in a NetworkCredential with an empty user name exposes it
            // as a plain string, which is the form the legacy SetCredentials takes.
            _legacyLogClient.SetCredentials(userName, new NetworkCredential(String.Empty, password).Password);
        }

        public void SetUserId(string userName)
        {
            _legacyLogClient.SetUserId(userName);
        }

        public bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous)
        {
            return _legacyLogClient.UploadCultureFile(fileName, forceupload, asynchronous);
        }

        public bool UploadCultureFileAsByteData(byte[] fileByteData)
        {
            // Only file-name uploads through UploadCultureFile are available; byte-array uploads
            // always throw.
            throw new NotSupportedException();
        }

        public int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            return _legacyLogClient.GetColumnValues(column, culture, table, filter, page, pagesize, out result);
        }

        public void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            _legacyLogClient.GetLogMessages(query, culture, page, pagesize, out result, out names);
        }

        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, string status, string severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<VideoOSLog::VideoOS.Log.LogMessageUserField> fields)
        {
            // Status and severity arrive as strings and are mapped by the ToClientStatus and
            // ToClientSeverity extensions before forwarding; the other arguments pass through
            // unchanged.
            _legacyLogClient.LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status.ToClientStatus(), severity.ToClientSeverity(), messageId, messageText, messageCulture, variables, fields);
        }

        public void Dispose()
        {
            _legacyLogClient.Dispose();
        }

        public ArrayList ReadGroups()
        {
            ArrayList groups;
            // Asks for the values of the GroupName column with no table or filter, taking only the
            // first page of up to 100 entries.
            _legacyLogClient.GetColumnValues("GroupName", _culture, "", "", 1, 100, out groups);
            return groups;
        }

        public long GetCount(string @group, DateTime beginTime, DateTime endTime)
        {
            // The group name is spliced into the query as a table name, so a null or empty name,
            // or one containing anything besides letters, digits and underscores, returns 0
            // without querying.
            if (!IsSafeIdentifier(@group))
            {
                return 0;
            }
            string whereexpr = GetTimeWhereSQLExpr(beginTime, endTime);
            string sql = string.Format("select count(*) from {0} where {1}", @group, whereexpr);
            ArrayList logMessages;
            ArrayList dummy;
            _legacyLogClient.GetLogMessages(sql, _culture, 1, 2, out logMessages, out dummy);
            // A count is accepted only as exactly one row with exactly one column; any other
            // result shape gives 0.
            if (logMessages.Count == 1 && ((ArrayList)logMessages[0]).Count == 1) //noformat
            {
                // The cell comes back as a string, parsed with the invariant culture as a 32-bit
                // integer and widened to long.
                return Convert.ToInt32((string)((ArrayList)logMessages[0])[0], CultureInfo.InvariantCulture); //noformat
            }
            return 0;
        }
        
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group)
        {
            _legacyLogClient.GetColumnValues("columns", "en-US", "", "", 1, 200, out names);
            var PropertyList = BuildFieldList(group);
            // Here the group is a quoted literal rather than a table name: single quotes are
            // doubled, so a'b becomes 'a''b', and a null group formats as an empty literal ''.
            string sql = string.Format("select {1} from log where GroupName = '{0}' ", @group?.Replace("'", "''"), PropertyList);
            ArrayList names2 = null;
            // Rows are read in pages of 1000, and page selects which one.
            _legacyLogClient.GetLogMessages(sql, _culture, page, 1000, out result, out names2);
            names = new ArrayList();
            if (names2 != null)
            {
                foreach (string name in names2)
                {
                    // Substring(5) drops exactly the five characters of "user.", so
                    // "user.eventtype" is returned as "eventtype"; other names pass unchanged.
                    if (name.StartsWith("user."))
                    {
                        names.Add(name.Substring(5));
                    }
                    else
                    {
                        names.Add(name);
                    }
                }
            }
        }

        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string @group, DateTime beginTime, DateTime endTime)
        {
            // An invalid group gives two empty lists instead of nulls, so callers can still
            // enumerate both outputs.
            if (!IsSafeIdentifier(@group))
            {
                result = new ArrayList();
                names = new ArrayList();
                return;
            }
            string whereexpr = GetTimeWhereSQLExpr(beginTime, endTime);
            var PropertyList = BuildFieldList(group);
            // Unlike the other overload, which filters the log table by GroupName, this one uses
            // the checked group itself as the table.
            string sql = string.Format("select {2} from {0} where {1} ", @group, whereexpr, PropertyList);
            ArrayList names2 = null;
            _legacyLogClient.GetLogMessages(sql, _culture, page, 1000, out result, out names2);
            names = new ArrayList();
            if (names2 != null)
            {
                foreach (string name in names2)
                {
                    if (name.StartsWith("user."))
                    {
                        names.Add(name.Substring(5));
                    }
                    else
                    {
                        names.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII ones.
        /// </summary>
        private static bool IsSafeIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return false;
                }
            }
            return true;
        }

        private static string GetTimeWhereSQLExpr(DateTime endDate)
        {
            // The "s" pattern writes a sortable yyyy-MM-ddTHH:mm:ss text with no time zone
            // conversion, dropping fractional seconds.
            return " time < convert(datetime, '" + endDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "')";
        }

        private static string GetTimeWhereSQLExpr(DateTime startDate, DateTime endDate)
        {
            // SQL BETWEEN includes both bounds, so rows stamped exactly at the start or end time
            // are matched.
            return " time BETWEEN convert(datetime, '" + startDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "') AND convert(datetime, '" + endDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "')";
        }
        
        /// <summary>
        /// Exact, case-sensitive matches on Rule, System and Audit add group-specific columns; any
        /// other group, including null, gets the seven shared columns only.
        /// </summary>
        private static string BuildFieldList(string group)
        {
            if (group == "Rule")
            {
                return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, ObjectType, user.SourceType, user.eventtype, user.rulename, user.generatorname, user.generatorid, user.servicename, name";
            }

            if (group == "System")
            {
                return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, ObjectType, user.SourceType, user.eventtype";
            }

            if (group == "Audit")
            {
                return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation, user.resourcetype, ObjectLocationName, user.AccessGranted, user.AuditType, user.resourcename, status";
            }
            return "Time, Severity, Message, ObjectId, ObjectName, UserId, UserLocation";
        }

    }
}
