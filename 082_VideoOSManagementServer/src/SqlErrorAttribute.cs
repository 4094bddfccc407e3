using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Marks the exception constructor that SqlResourceComponent calls for the SQL error number
    /// given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false, AllowMultiple = true)]
    internal sealed class SqlErrorAttribute : Attribute
    {
        /// <summary>
        /// The SQL error number.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errorCode">The SQL error number</param>
        public SqlErrorAttribute(int errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
