namespace VideoOS.Platform.SDK.Log
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Security;

    using VideoOS.Log;

    /// <summary>
    /// Abstraction for different flavors of log server clients
    /// </summary>
    internal interface ILogClientHandler
    {
        /// <summary>
        /// Cleanup
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets a list of possible values for a single column
        /// </summary>
        /// <param name="column">[in] Column name</param>
        /// <param name="culture">[in] Culture code</param>
        /// <param name="table">[in] Table or view</param>
        /// <param name="filter">[in] Filter string (SQL where clause)</param>
        /// <param name="page">[in] Page index (starting at 1)</param>
        /// <param name="pagesize">[in] Page size</param>
        /// <param name="result">[out] Result as array list</param>
        /// <returns>Total count of matches</returns>
        int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result);

        /// <summary>
        /// Count lines in a log
        /// </summary>
        /// <param name="group">[in] Log Type</param>
        /// <param name="beginTime">[in] From date/time</param>
        /// <param name="endTime">[in] To date/time</param>
        /// <returns>Count</returns>
        long GetCount(string group, DateTime beginTime, DateTime endTime);

        /// <summary>
        /// Gets a specific result page from the log
        /// </summary>
        /// <param name="query">[in] Query</param>
        /// <param name="culture">[in] Culture code</param>
        /// <param name="page">[in] Page index (starting at 1)</param>
        /// <param name="pagesize">[in] Page size</param>
        /// <param name="result">[out] Result as array list</param>
        /// <param name="names">[out] Names as array list</param>
        void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names);

        /// <summary>
        /// Writes a log line
        /// </summary>
        /// <param name="token">Authorization token</param>
        /// <param name="objectType">Type of Recording Server, Management Server, etc.</param>
        /// <param name="objectId">Unique identifier of the source object</param>
        /// <param name="objectName">Name of the source object</param>
        /// <param name="objectLocationId">unique identifier of the location of the source object, if the source is a Recording Server</param>
        /// <param name="objectLocationName">name of the location of the source object, if the source is a Recording Server</param>
        /// <param name="timestamp">timestamp of event at the client*</param>
        /// <param name="version">version of the program that generated the event</param>
        /// <param name="application">originating application</param>
        /// <param name="component">application module that generated the event</param>
        /// <param name="module">event module within the source object</param>
        /// <param name="group">group name</param>
        /// <param name="category">additional classification of the event</param>
        /// <param name="status">contextual information about the event, such as whether it was a failure, a success, or the status quo</param>
        /// <param name="severity">severity such as error, warning, info, or debug</param>
        /// <param name="messageId">unique identifier for the type of message (NOTE: This is likely going to be removed in the future since this value doesn't have a real use in VMS or between different VMS)</param>
        /// <param name="messageText">human readable description of the message meant to aid in troubleshooting</param>
        /// <param name="messageCulture">language the message is adherent to</param>
        /// <param name="variables">a container object for holding a list of named values generic to any message type</param>
        /// <param name="fields">Holds user callers defined fields. Note; the order is relevant, since this is the order the fields are presented in the report</param>
        void LogWrite(string token,
                    string objectType,
                    string objectId,
                    string objectName,
                    string objectLocationId,
                    string objectLocationName,
                    DateTime timestamp,
                    string version,
                    string application,
                    string component,
                    string module,
                    string group,
                    string category,
                    string status,
                    string severity,
                    string messageId,
                    string messageText,
                    string messageCulture,
                    Hashtable variables,
                    List<LogMessageUserField> fields);

        /// <summary>
        /// Get a list of possible names for log type
        /// </summary>
        /// <returns>List</returns>
        ArrayList ReadGroups();

        /// <summary>
        /// Read a log by page at a time
        /// </summary>
        /// <param name="page">[in] Page index (starting at 1)</param>
        /// <param name="result">[out] Result as array list</param>
        /// <param name="names">[out] Names as array list</param>
        /// <param name="group">[in] Log Type</param>
        void ReadLogs(int page, out ArrayList result, out ArrayList names, string group);

        /// <summary>
        /// Read a log by page at a time as well as filtering on date/time
        /// </summary>
        /// <param name="page">[in] Page index (starting at 1)</param>
        /// <param name="result">[out] Result as array list</param>
        /// <param name="names">[out] Names as array list</param>
        /// <param name="group">[in] Log Type</param>
        /// <param name="beginTime">[in] From date/time</param>
        /// <param name="endTime">[in] To date/time</param>
        void ReadLogs(int page, out ArrayList result, out ArrayList names, string group, DateTime beginTime, DateTime endTime);

        /// <summary>
        /// Set the basic authentication credentials (ie for IIS)
        /// </summary>
        /// <param name="basicAuthentication">[in] Credentials</param>
        void SetAuthentication(Authentication basicAuthentication);

        /// <summary>
        /// Sets optional specific credentials
        /// </summary>
        /// <param name="userName">[in] User name, empty string for anonymous (integrated security)</param>
        /// <param name="password">[in] Password (use SecureString)</param>
        void SetCredentials(string userName, SecureString password);

        /// <summary>
        /// Set the server URL
        /// </summary>
        /// <param name="server">[in] Server endpoint URL</param>
        void SetServer(string server);

        /// <summary>
        /// Sets the user Id used for reporting all external clients
        /// </summary>
        /// <param name="userName">[in] User name</param>
        void SetUserId(string userName);

        /// <summary>
        /// Upload a client language translation file (for HR)
        /// </summary>
        /// <param name="fileName">File location</param>
        /// <param name="forceupload">Force an overwrite</param>
        /// <param name="asynchronous">Queued or immediate save</param>
        /// <returns>Success</returns>
        bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous);
    }
}
