/*
 * Keeps the stored sizes of evidence locks up to date by sending size-update commands to the local
 * command processor, either for one lock or for all locks at once. Two timers drive it: a slow one
 * requests a size update for all locks, and a fast one asks the database for locks with no size
 * and requests an update for each. The activeUpdates set, always used under its own lock, holds
 * the ids with a command in flight, so no id gets a second command before HandleResponse removes
 * it. The timers only fire between Start and Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.Command;

using VideoOS.Server.CommandHandler;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;

using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// A scheduler to update the current sizes of evidence locks.
    /// 
    /// Currently the updater takes the full size again everytime so its more or less an calculator.
    /// There is not difference between the "old" size and the "new" size.
    /// </summary>
    internal sealed class EvidenceLockUpdateScheduler : IDisposable
    {
        /// <summary>
        /// Marker id that the full check puts into activeUpdates, so a running full check counts as
        /// one in-flight update alongside real lock ids.
        /// </summary>
        private static Guid FullCheckEvidenceLockId => Guid.Empty;

        /// <summary>
        /// Read by every entry point; while false, callbacks and CheckSpecificEvidenceLock return
        /// without sending anything.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// Ids whose update command has been sent and whose response has not yet arrived; also the
        /// lock object that serialises all access to this set.
        /// </summary>
        private readonly HashSet<Guid> activeUpdates = new HashSet<Guid>();
        private readonly Timer fullCheckTimer;
        private readonly Timer unknownSizeCheckTimer;
        private readonly IServerEnvironment serverEnvironment;

        /// <summary>
        /// These resolve through serverEnvironment on each access instead of being cached at
        /// construction.
        /// </summary>
        private ILogger Logger => serverEnvironment.Server.Logger;
        private IServer Server => serverEnvironment.Server;
        private IDataComponentFactory DataComponentFactory => serverEnvironment.DataComponentFactory;
        private ILocalCommandProcessor LocalCommandProcessor => serverEnvironment.LocalCommandProcessor;

        /// <summary>
        /// The idle time between two full size checks.
        /// </summary>
        public TimeSpan TimeBetweenAllSizesUpdates { get; set; } = TimeSpan.FromHours(2);

        /// <summary>
        /// The idle time between two unknown size checks.
        /// </summary>
        public TimeSpan TimeBetweenUknownSizeUpdates { get; set; } = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverEnvironment">The server environment to use</param>
        public EvidenceLockUpdateScheduler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException(nameof(serverEnvironment));
            }

            this.serverEnvironment = serverEnvironment;

            // Both timers are created disabled; only Start gives them a due time and period.
            fullCheckTimer = new Timer(FullCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            unknownSizeCheckTimer = new Timer(UnknownSizeCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Start the scheduler.
        /// If already started, an exception will be raised.
        /// </summary>
        public void Start()
        {
            if (started)
            {
                throw new InvalidOperationException("The scheduler is already started.");
            }

            // The first callback runs one full period after Start, not immediately. With the
            // defaults, the first full check runs after 2 hours and the first unknown-size check
            // after 3 minutes. Changing the interval properties later has no effect until the
            // scheduler is stopped and started again.
            fullCheckTimer.Change(TimeBetweenAllSizesUpdates, TimeBetweenAllSizesUpdates);
            unknownSizeCheckTimer.Change(TimeBetweenUknownSizeUpdates, TimeBetweenUknownSizeUpdates);

            started = true;
        }

        /// <summary>
        /// Check if the scheduler is started.
        /// </summary>
        public bool IsStarted => started;

        /// <summary>
        /// Stop the scheduler.
        /// If not started, an exception will be raised.
        /// </summary>
        public void Stop()
        {
            if (!started)
            {
                throw new InvalidOperationException("The scheduler is not started.");
            }

            // Only stops future firings; a callback already running continues and relies on the
            // started check to stop early.
            fullCheckTimer.Change(Timeout.Infinite, Timeout.Infinite);
            unknownSizeCheckTimer.Change(Timeout.Infinite, Timeout.Infinite);

            started = false;
        }

        /// <summary>
        /// Start task to update size of an evidence lock.
        /// </summary>
        public void CheckSpecificEvidenceLock(Guid evidenceLockId)
        {
            // Sharing this lock with HandleResponse makes the check-then-add below atomic, so two
            // callers cannot both send a command for the same id.
            lock (activeUpdates)
            {
                // Requests made while the server is closing or the scheduler is stopped are
                // dropped silently rather than queued.
                if (Server.IsClosing || !started)
                {
                    return;
                }

                // A duplicate request is ignored; the running command will already produce a fresh
                // size.
                if (activeUpdates.Contains(evidenceLockId))
                {
                    return;
                }

                // add the current running update id
                activeUpdates.Add(evidenceLockId);

                // Run in task to check them in parallel

#pragma warning disable CS4014
                LocalCommandProcessor.ProcessCommandAsync(
                    UpdateEvidenceLockSizesCommand.CreateSingleEvidenceLockSizesCommand(evidenceLockId),
                    Server.CreateServerServiceCallContextUserInfo(),
                    HandleResponse);
#pragma warning restore CS4014
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each full-check period and sends one command covering all
        /// evidence locks.
        /// </summary>
        private void FullCheckTimerCallback(object state)
        {
            lock (activeUpdates)
            {
                if (Server.IsClosing || !started)
                {
                    return;
                }

                // If the previous full check has not responded yet, this firing is skipped. A new
                // full check can start only after HandleResponse removes the marker id.
                if (activeUpdates.Contains(FullCheckEvidenceLockId))
                {
                    return; // already doing a full check
                }

                Logger.LogDebug("Start updating size for all evidence locks.");
                activeUpdates.Add(FullCheckEvidenceLockId);

#pragma warning disable CS4014
                LocalCommandProcessor.ProcessCommandAsync(
                    UpdateEvidenceLockSizesCommand.CreateAllEvidenceLockSizesCommand(),
                    Server.CreateServerServiceCallContextUserInfo(),
                    HandleResponse);
#pragma warning restore CS4014
            }
        }

        /// <summary>
        /// Finds locks whose size is missing and starts a separate update for each one that is not
        /// already being updated.
        /// </summary>
        private void UnknownSizeCheckTimerCallback(object state)
        {
            if (Server.IsClosing || !started)
            {
                return;
            }

            Logger.LogDebug("Check for evidence locks having unknown size.");

            IEnumerable<Guid> queryResult;
            // The database query runs before the activeUpdates lock is taken, so a slow query does
            // not block HandleResponse or CheckSpecificEvidenceLock.
            using (IEvidenceLockComponent dataAccess = DataComponentFactory.CreateEvidenceLockComponent())
            {
                try
                {
                    queryResult = dataAccess.QueryEvidenceLockIdsWithoutSize();
                }
                catch (DatabaseException ex)
                {
                    // Only DatabaseException is handled; the error is logged and this firing ends,
                    // and the next period tries again.
                    Logger.LogError(
                        "Error when reading evidence locks without size from the database.\r\nException: {Exception}",
                        ex);
                    return;
                }
            }

            lock (activeUpdates)
            {
                // Except builds its exclusion set when enumeration begins, so ids that
                // CheckSpecificEvidenceLock adds during the loop do not disturb the iteration. The
                // ids removed here can still be added by that method's own check.
                var idWithoutSizeList = queryResult.Except(activeUpdates);

                foreach (var idWithoutSize in idWithoutSizeList)
                {
                    // Checked for each id so that a Stop or shutdown midway through a long list
                    // ends the loop.
                    if (Server.IsClosing || !started)
                    {
                        return;
                    }

                    Logger.LogDebug("Start updating size for evidence lock. Id: {EvidenceLockId}", idWithoutSize);

                    // The lock is already held by this thread, and C# locks are re-entrant, so
                    // this nested lock does not deadlock.
                    CheckSpecificEvidenceLock(idWithoutSize);
                }
            }
        }

        /// <summary>
        /// Completion callback for every command sent here; removing the id lets a later timer
        /// firing or request schedule that lock again.
        /// </summary>
        private void HandleResponse(UpdateEvidenceLockSizesCommand command, ResponseBase response)
        {
            lock (activeUpdates)
            {
                activeUpdates.Remove(command.EvidenceLockId);
            }
        }

        /// <summary>
        /// Disposes the timers without calling Stop and without waiting for callbacks or commands
        /// already in flight.
        /// </summary>
        public void Dispose()
        {
            fullCheckTimer.Dispose();
            unknownSizeCheckTimer.Dispose();
        }

        /// <summary>
        /// Lets tests run either timer callback directly without waiting for a timer; the started
        /// and IsClosing checks still apply.
        /// </summary>
        internal static class TestAccessor
        {
            public static void FullCheckTimerCallback(EvidenceLockUpdateScheduler instance)
            {
                instance.FullCheckTimerCallback(null);
            }

            public static void UnknownSizeCheckTimerCallback(EvidenceLockUpdateScheduler instance)
            {
                instance.UnknownSizeCheckTimerCallback(null);
            }
        }
    }
}
