using System;
using System.Globalization;

namespace VideoOS.Shared.Log
{
    /// <summary>
    /// Represents an audit-trail log entry. Objects from this class typically holds information regarding
    /// who did what, and are used to comply with "Syskontrolloven". This entry will thereby, in addition to logging information,
    /// be put in the audit-trail.
    /// </summary>
    [Serializable()]
    public class LogEntryAudit : LogEntry
    {
        private AccessGranted _accessGranted;
        private AuditType _auditType;
        private string _userCredentials;
        private string _location;

        /// <summary>
        /// Gets or sets the flag for whether the action (accompanied with this log message) was allowed or not.
        /// </summary>
        /// <value>The flag for whether the action (accompanied with this log message) was allowed or not.</value>
        public AccessGranted AccessGranted
        {
            get { return _accessGranted; }
            set { _accessGranted = value; }
        }

        /// <summary>
        /// Gets or sets the type(s) of audit information for this LogEntry.
        /// </summary>
        /// <value>The audit information type(s) for this LogEntry.</value>
        public AuditType AuditType
        {
            get { return _auditType; }
            set { _auditType = value; }
        }

        /// <summary>
        /// Gets or sets the user credentials for the user initiating the action for this audit log entry.
        /// </summary>
        /// <value>The user credentials for this audit log entry.</value>
        public string UserCredentials
        {
            get { return _userCredentials; }
            set { _userCredentials = value; }
        }

        /// <summary>
        /// Gets or sets the location from where the action initiated originated.
        /// </summary>
        /// <value>The location from where the action originated.</value>
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// 	<para>
        /// Create a new audit-trail log entry with specified information.</para>
        /// </summary>
        public LogEntryAudit(LogEntryId logEntryId, params string[] arguments)
            : base((int)logEntryId, arguments)
        {
        }

        /// <summary>
        /// 	<para>
        /// Create a new audit-trail log entry with specified information.</para>
        /// </summary>
        /// <param name="location">Name/IP of location this log entry originates from. Null allowed.</param>
        public LogEntryAudit(LogEntryId logEntryId, string location, Guid sourceId, SourceType sourceType, string sourceName, string userCredentials, AuditType auditType, AccessGranted accessGranted, params string[] arguments)
            : base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
        {
            _location = location;
            // Null credentials become an empty string; others are upper-cased invariantly, so
            // "domain\\Bob" is stored as "DOMAIN\\BOB".
            _userCredentials = (userCredentials == null) ? String.Empty : userCredentials.ToUpper(CultureInfo.InvariantCulture);
            _auditType = auditType;
            _accessGranted = accessGranted;
        }
    }
}
