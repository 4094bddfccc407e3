using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.Event.Server.DB.MigrationDbHandlers
{
    /// <summary>
    /// Moves event data in batches. Callers call MoveEvents repeatedly, each call handling one
    /// batch.
    /// </summary>
    public static class EventOptimizationMigrationHandler
    {
        /// <summary>
        /// Moves one batch of event data as part of the event migration.
        /// </summary>
        /// <param name="token">A token to signal task cancellation.</param>
        /// <returns>The event count reported by the database for this batch.</returns>
        public static async Task<int> MoveEvents(CancellationToken token)
        {
            return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
            {
                using (var cmd = await connection.CreateCommandAsync("[Central].[Event_MigrationMove]"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // A batch can run for a long time, so it must not hit the command timeout.
                    // Cancellation goes through the token.
                    cmd.CommandTimeout = 0; // infinite
                    // Asks the procedure to handle up to 500 events per call. deletedCount is the
                    // output that reports how many were handled.
                    var sqlParams = new[]
                    {
                        new DatabaseParameter("deleteCount", SqlDbType.Int){Value = 500 },
                        new DatabaseParameter("deletedCount", SqlDbType.Int){Direction = ParameterDirection.Output},
                    };
                    cmd.AddParameters(sqlParams);

                    using (await cmd.ExecuteReaderAsync(token))
                    {
                    }

                    if (sqlParams[1].Value != null && sqlParams[1].Value != DBNull.Value)
                        return (int)sqlParams[1].Value;

                    // Returns 0 when no count is obtained.
                    return 0;
                }
            });
        }
    }
}
