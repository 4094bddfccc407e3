/*
 * Runs a background thread that deletes old items in two alternating phases, paced by a one-second
 * tick. Every SetDeleteInterval ticks, items older than the two retention cutoffs are marked for
 * deletion, and the pending count grows by the number marked. Every cleanUpInterval ticks, Clean
 * deletes a batch and the pending count shrinks. The interval between deletions is recomputed
 * after each marking pass from the backlog, so a larger backlog is cleaned more often. The pending
 * count starts from the database count read when the thread starts.
 */
using System.Globalization;
using System.Threading;
using VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.Alarm
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public abstract class CleanUp
    {
        private Thread cleanUpThread;
        private bool exit = false;
        protected abstract int DeleteCount
        {
            get;
        }
        protected abstract int SetDeleteCount
        {
            get;
        }
        protected abstract int SetDeleteInterval
        {
            get;
        }
        protected abstract string ItemName
        {
            get;
        }
        protected Server Server
        {
            get;
            set;
        }
        protected abstract int GetCountToBeDeleted();
        protected abstract long DaysToKeepOther
        {
            get;
        }
        protected abstract long DaysToKeepClosed
        {
            get;
        }
        protected abstract int SetToBeDeleted(System.DateTime deleteTimeOther, System.DateTime deleteTimeClosed);
        protected abstract int Clean();
        public CleanUp(Server server)
        {
            this.Server = server;
        }

        public void Start()
        {
            cleanUpThread = new Thread(CleanUpThreadFunction, Central.Util.ThreadConstants.DefaultThreadStackSize);
            cleanUpThread.Name = string.Format(CultureInfo.InvariantCulture, "{0}CleanUp", ItemName);
            cleanUpThread.Start();
        }

        /// <summary>
        /// Sets the exit flag and waits without a timeout. The wait lasts up to one tick plus any
        /// Clean or marking call already running.
        /// </summary>
        public void Close()
        {
            if (cleanUpThread != null && cleanUpThread.IsAlive)
            {
                exit = true;
                cleanUpThread.Join();
            }
        }

        private void CleanUpThreadFunction()
        {
            int itemsToDeletePerSecond = DeleteCount;
            // Ticks until the first delete pass, before any marking pass has set a rate.
            int cleanUpInterval = 60;
            int setCleanValueInterval = SetDeleteInterval;
            int itemsToDeleteCount = 0;

            try
            {
                int timeOutCheck = cleanUpInterval;
                int timeOutSetTo = setCleanValueInterval;

                try
                {
                    itemsToDeleteCount = GetCountToBeDeleted();
                }
                catch (System.Exception ex)
                {
                    Loggers.Log.Error("ItemCleanUp", string.Format(CultureInfo.InvariantCulture, "Failed to read {0}s to delete:", ItemName) + ex.Message, ex);
                }

                while (!exit)
                {
                    if (--timeOutSetTo <= 0) // difficult to avoid an undefined value. So count it down to 0 and correct it..
                    {
                        timeOutSetTo = setCleanValueInterval;
                        // Both cutoffs are in UTC, one for closed items and one for all other
                        // items.
                        System.DateTime deleteTimeOther = System.DateTime.UtcNow.AddDays(-DaysToKeepOther);
                        System.DateTime deleteTimeClosed = System.DateTime.UtcNow.AddDays(-DaysToKeepClosed);

                        try
                        {
                            itemsToDeleteCount += SetToBeDeleted(deleteTimeOther, deleteTimeClosed);
                        }
                        catch (System.Exception ex)
                        {
                            Loggers.Log.Error("ItemCleanUp", string.Format(CultureInfo.InvariantCulture, "Failed to mark {0}s for deletion:", ItemName) + ex.Message, ex);
                        }
                        if (itemsToDeleteCount > 0)
                        {
                            // Spreads the backlog across one marking interval. For example,
                            // interval 3600, DeleteCount 100 and 720,000 pending give
                            // ceil(360000/720000) = 1, so Clean runs every second. With 600
                            // pending it gives 600, so Clean runs every ten minutes.
                            cleanUpInterval = (int)System.Math.Ceiling((double)((double)(setCleanValueInterval * itemsToDeletePerSecond) / (double)itemsToDeleteCount));
                            // Zero makes the delete check below fire on this same tick.
                            timeOutCheck = 0;
                        }
                    }
                    if (--timeOutCheck <= 0)
                    {
                        timeOutCheck = cleanUpInterval;
                        int itemsDeleted = 0;
                        try
                        {
                            itemsDeleted = Clean();
                        }
                        catch (System.Exception ex)
                        {
                            Loggers.Log.Error("ItemCleanUp", "Failed to cleanUp:" + ex.Message, ex);
                        }
                        itemsToDeleteCount -= itemsDeleted;
                        if (itemsDeleted > 0)
                            Loggers.Log.Debug("ItemCleanUp", itemsDeleted.ToString(CultureInfo.InvariantCulture) + string.Format(CultureInfo.InvariantCulture, " {0}s removed in database", ItemName));
                        else
                            cleanUpInterval = int.MaxValue;
                    }

                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (System.Exception ex)
            {
                Loggers.Log.Error("ItemCleanUp", "Exception in cleanUp:" + ex.Message, ex);
            }
            finally
            {
                // Clearing the reference makes a later Close skip the join.
                cleanUpThread = null;
            }
        }
    }
}
