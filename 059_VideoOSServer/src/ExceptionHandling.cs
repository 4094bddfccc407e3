/*
 * Maps an exception to a user-facing resource message: database errors get a SQL message, and any
 * other exception gets an empty string.
 */
using System;

using VideoOS.Server.Properties;

using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    internal static class ExceptionHandling
    {
        public static string GetResourceString(Exception ex)
        {
            DatabaseException dex = ex as DatabaseException;

            if (dex != null)
            {
                // Only this one error number selects the connection-specific message; any other
                // database error number falls through to the general SQL message.
                if (dex.Number == 10054) // SQL_CONNECTION_KILLED
                {
                    return Resources.IServerSqlError;
                }
                else
                {
                    return Resources.GenerelSqlError;
                }
            }

            return String.Empty;
        }
    }
}
