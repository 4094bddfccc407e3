using System;
using System.Data;
using System.Data.SqlClient;

namespace VideoOS.Common.Integration.Extensions
{
    /// <summary>
    /// Extensions methods for the <see cref="SqlCommand"/> class.
    /// </summary>
    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Add a parameter to a <see cref="SqlCommand"/>
        /// </summary>
        /// <param name="command">Database command.</param>
        /// <param name="parameterName">Parameter name.</param>
        /// <param name="sqlDbType">Type of the parameter.</param>
        /// <param name="size">Parameter size.</param>
        /// <param name="value">Parameter value.</param>
        public static void AddParameter(this SqlCommand command,
            string parameterName,
            SqlDbType sqlDbType,
            int size,
            Object value)
        {
            // Only the command is checked. A null value is stored as given and is not converted to
            // DBNull.
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // The parameter is added and its value set in one step. A duplicate name is added
            // again, not replaced.
            command.Parameters.Add(parameterName, sqlDbType, size).Value = value;
        }
    }
}
