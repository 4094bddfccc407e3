using System;
using System.Data;
using System.Data.SqlClient;

namespace VideoOS.Server.Admin.Tasks.Extensions
{
    /// <summary>
    /// The SqlCommandExtension class extends the functionality of the SqlCommand class from the System.Data.SqlClient namespace with custom methods.
    /// </summary>
    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Add a parameter to a command.
        /// </summary>
        /// <param name="command">SqlCommand to have the parameter added to.</param>
        /// <param name="parameterName">Parameter's name in the command.</param>
        /// <param name="sqlDbType">Database type.</param>
        /// <param name="size">Size of data of the value.</param>
        /// <param name="value">Value of the parameter.</param>
        public static void AddParameter(this SqlCommand command, string parameterName, SqlDbType sqlDbType, int size, object value)
        {
            // The explicit check is needed because an extension method can be called on a null
            // receiver, so without it the failure would come later as a NullReferenceException
            // instead of naming the argument.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // A null value is passed through unchanged rather than converted to DBNull.Value.
            command.Parameters.Add(parameterName, sqlDbType, size).Value = value;
        }
    }
}
