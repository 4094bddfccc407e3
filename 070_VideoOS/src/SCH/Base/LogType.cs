/*
 * Names the categories a log entry can be tagged with, from success to audit failure.
 */
namespace VideoOS.SCH.Base
{
    public enum LogType
    {
        Success = 0,
        Error = 1,
        Warning = 2,
        /// <summary>
        /// Nonzero values are distinct powers of two, and Success is zero.
        /// </summary>
        Information = 4,
        AuditSuccess = 8,
        AuditFailure = 16,
    }
}
