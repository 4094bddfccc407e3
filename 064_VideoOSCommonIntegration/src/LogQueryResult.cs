using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Contains a paginated result of a log query.
    /// </summary>
    [Serializable, DataContract]
    public class LogQueryResult
    {
        #region Private fields

        private LogType _logType;
        private int _totalPages;
        private int _currentPage;
        private int _pageSize;
        /// <summary>
        /// The field name differs from the property name. Only the ActualPageSize property name is
        /// part of the data contract.
        /// </summary>
        private int _autualPageSize;
        private LogEntry[] _logEntries;

        #endregion
        #region Public DataMembers

        /// <summary>
        /// The type of log the result was taken from.
        /// See Available types LogType
        /// </summary>
        [DataMember]
        public LogType LogType
        {
            get { return _logType; }
            set { _logType = value; }
        }

        /// <summary>
        /// The total number of pages with log lines matching the query.
        /// </summary>
        [DataMember]
        public int TotalPages
        {
            get { return _totalPages; }
            set { _totalPages = value; }
        }

        /// <summary>
        /// The current page number returned.
        /// </summary>
        [DataMember]
        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        /// <summary>
        /// The page size requested by the client.
        /// </summary>
        [DataMember]
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        /// <summary>
        /// Number of log entries in the actual page returned.
        /// </summary>
        [DataMember]
        public int ActualPageSize
        {
            get { return _autualPageSize; }
            set { _autualPageSize = value; }
        }

        /// <summary>
        /// Contains an array of LogEntry objects matching the result of the log query.
        /// Null values in the array should be checked when accessing it.
        /// </summary>
        [DataMember]
        public LogEntry[] LogEntries
        {
            get { return _logEntries; }
            set { _logEntries = value; }
        }

        #endregion
    }
}
