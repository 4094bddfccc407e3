/*
 * Moves events in repeated batches through EventOptimizationMigrationHandler.MoveEvents until a
 * batch reports zero, the token is cancelled, or an unexpected exception stops it with an error
 * log. A RetryException is not fatal: it triggers a three-second wait and then another attempt.
 */
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Event.Server.DB.MigrationDbHandlers;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions;

namespace VideoOS.Event.Server.DB
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class EventOptimizationMigration: IDbMigration
    {
        public async Task Migrate(CancellationToken token)
        {
            Log.Info("EventOptimizationMigration", "Starting event migration");

            // Starting at 1 guarantees the first call; after a RetryException, count keeps its
            // last value, so the loop goes on.
            int count = 1;
            bool retry = false;
            while (count > 0 && !token.IsCancellationRequested)
            {
                try
                {
                    count = await EventOptimizationMigrationHandler.MoveEvents(token);
                }
                catch (RetryException)
                {
                    retry = true;
                }
                catch (System.Exception e)
                {
                    Log.Error("EventOptimizationMigrationHandler", "Event migration failed and is stopped - this could cause missing old events", e);
                    break;
                }

                if (retry)
                {
                    try
                    {
                        // Cancellation during the wait throws TaskCanceledException, which ends
                        // the loop at once instead of after the full 3000 ms.
                        await Task.Delay(3000, token);
                    }
                    catch (TaskCanceledException)
                    {
                        break;
                    }
                    retry = false;
                }
            }


            // The final message depends only on the token state.
            if (token.IsCancellationRequested)
            {
                Log.Info("EventOptimizationMigration", "Event migration has been cancelled");
            }
            else
            {
                Log.Info("EventOptimizationMigration", "Event migration finished with success");
            }
        }

    }
}
