/*
 * Asks the database which of the given event ids match, and returns the Id values of the rows that
 * the stored procedure [Central].[CheckGenericEvents] gives back, as Guids. The ids are joined
 * into one XML parameter. Each attempt runs the local function CheckOnce through ExecuteRetryable.
 * When an attempt hits the database timeout, CheckOnce raises the shared timeout and returns null,
 * which makes the outer loop try again. Any other failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;

using DBConnectionManager = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;
using VideoOS.EventServer.Common.Infrastructure.Logging;

using VideoOS.Utilities.Database;
using System.Data;
using System.Globalization;

namespace VideoOS.EventServer.Events.Infrastructure
{
    public class GenericEventsValidator
    {
        private const int DEFAULT_DATABASE_TIMEOUT = 120;   //DB timeout in seconds
        private const int TIMEOUT_INCREMENT = 60;   //DB timeout in seconds
        private const int MAXIMUM_TIMEOUT = 1200;   //DB timeout in seconds
        /// <summary>
        /// Error number that the catch below treats as a command timeout.
        /// </summary>
        private const int SQL_EXECUTION_TIMEOUT = -2;
        
        public static Guid[] CheckGenericEvents(string[] eventIds)
        {
            int timeout = DEFAULT_DATABASE_TIMEOUT;
            // For ids "a" and "b" this builds <Ids><Id>a</Id><Id>b</Id></Ids>; an empty array
            // gives <Ids></Ids>.
            string xmlIds = "<Ids>";
            foreach(var id in eventIds)
            {
                xmlIds = xmlIds + "<Id>" + id + "</Id>";
            }
            xmlIds = xmlIds + "</Ids>";
            // The timeout lives outside the attempt so that a raised value carries over into the
            // next one; an attempt that timed out returns null and the check runs again.
            Guid[] result;
            do
            {
                // CheckOnce returns null only after a timeout, so any non-null array ends the
                // loop, including an empty one.
                result = DBConnectionManager.SqlConnectionManager.ExecuteRetryable<Guid[]>(CheckOnce);
            }
            while (result == null);
            return result;

            // Captures timeout and xmlIds from the enclosing method, so a timeout raised here is
            // used by the next pass of the loop.
            Guid[] CheckOnce(DatabaseConnection connection)
            {
                var ids = new List<Guid>();
                try
                {
                    using (var command = connection.CreateCommand("[Central].[CheckGenericEvents]"))
                    {
                        command.CommandTimeout = timeout;
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameter("@eventIds", SqlDbType.Xml, xmlIds);
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows whose Id is NULL are skipped; the others are read as
                                // strings and parsed, so a value that is not a GUID makes the Guid
                                // constructor throw.
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                    ids.Add(new Guid(reader.GetString(reader.GetOrdinal("Id"))));
                            }
                        }
                    }
                    return ids.ToArray();
                }
                catch (DatabaseException ex)
                {
                    if (ex.Number == SQL_EXECUTION_TIMEOUT)
                    {
                        timeout = timeout + TIMEOUT_INCREMENT;
                        // Starting at 120 seconds and adding 60 each time, attempts run at 120,
                        // 180, …, 1200 seconds, 19 in all; the next raise, to 1260, exceeds the
                        // limit and throws.
                        if (timeout > MAXIMUM_TIMEOUT)
                        {
                            throw new Exception("Failed to check generic events in within reasnoable time, giving up");
                        }
                        Log.Error("GenericEventsValidator", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database, because of timeout, raising timeout to {0} seconds", timeout));
                        // Null tells the outer loop to run the check again with the raised
                        // timeout.
                        return null;
                    }
                    else
                    {
                        Log.Error("GenericEventsValidator", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database with message: {0}", ex.Message));
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("GenericEventsValidator", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database with message: {0}", ex.Message));
                    throw;
                }
            }
        }
    }
}
