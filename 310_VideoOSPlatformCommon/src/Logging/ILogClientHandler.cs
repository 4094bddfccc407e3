/*
 * Declares the operations of a log client wrapper: writing structured log entries, paging through
 * stored messages, groups and column values, and counting entries in a time range. It also covers
 * uploading culture files, setting the user name, forwarding server log records and reading the
 * server's log level and culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Log;

namespace VideoOS.Platform.Common.Logging
{
    internal interface ILogClientHandler
    {
        void Dispose();
        /// <summary>
        /// Returns an int and also gives back a page of the column's values through the out list.
        /// </summary>
        int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result);
        long GetCount(string group, DateTime beginTime, DateTime endTime);
        void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names);
        void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, string status, string severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<LogMessageUserField> fields);
        ArrayList ReadGroups();
        void ReadLogs(int page, out ArrayList result, out ArrayList names, string group);
        /// <summary>
        /// Same as the overload above, narrowed to the range from beginTime to endTime.
        /// </summary>
        void ReadLogs(int page, out ArrayList result, out ArrayList names, string group, DateTime beginTime, DateTime endTime);
        void SetUserId(string userName);
        bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous);

        void ServerLogger(string logType, string filterLogType, string logEntryId, string resourceType, string resourceName, string resourceLocation, string auditType, string description, Dictionary<string, string> parameters, string accessGranted);
        (LogLevel LogLevel, string Culture) GetServerLogSettings();
    }
}
