/*
 * Adds a SqlCommand extension that creates a typed, sized parameter and sets its value in one
 * call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VideoOS.Vms.BackupRestore.Extensions
{
    public static class SqlCommandExtensions
    {
        public static void AddParameter(
            this SqlCommand command, string parameterName, SqlDbType sqlDbType, int size, object value)
        {
            // Extension methods can be called on a null receiver, so this check gives
            // ArgumentNullException instead of failing when Parameters is read.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            command.Parameters.Add(parameterName, sqlDbType, size).Value = value;
        }
    }
}
