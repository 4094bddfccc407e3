/*
 * Turns security on or off for one object by calling the [Central].[UpdateObjectSecurity] stored
 * procedure inside the shared connection manager's ExecuteRetryable.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;
using System;
using System.Data;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
	internal class ObjectSecurityHandler
    {
        public static void UpdateObjectSecurity(Guid objectId, bool enableSecurity)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[UpdateObjectSecurity]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // The Guid is sent as text: ToString() gives the 36-character hyphenated
                        // form, which fits the 40-character NVarChar, and the flag becomes TinyInt
                        // 1 for true and 0 for false.
                        command.AddParameters(new DatabaseParameter("@objectId", SqlDbType.NVarChar, 40) { Value = objectId.ToString() },
                                              new DatabaseParameter("@security", SqlDbType.TinyInt) { Value = (enableSecurity ? 1 : 0) }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(ObjectSecurityHandler), "Failed to update object security in database with id = " + objectId.ToString() + ". Exception: " + e.Message);
                // Any failure is logged with the object id and replaced by a generic
                // AlarmServiceFaultException of type Unknown. The original exception is not
                // attached, so its message survives only in the log.
                throw new AlarmServiceFaultException("Updating object security failed", AlarmFaultType.Unknown);
            }
        }
    }
}
