/*
 * Gathers the FQIDs of changed configuration items from two sources, event server items and
 * management server FQIDs, each de-duplicated by ObjectId, and announces them in two stages. A
 * change arms a one-shot delay timer that fires no sooner than a minute after the previous
 * first-stage send. Its handler sends the ManagementServer.ConfigurationChanged message, marks a
 * reload as begun and arms a 15-second collect timer. When that timer fires, or sooner through
 * FlushCollectedChangedFqids, both lists are merged, cleared and sent as one
 * SystemConfigurationChangedIndication. Start must run before any change arrives, because both
 * timers are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.DRARIVEL.Configuration
{
    internal class ESConfigurationChangedHandler : IConfigurationChangedHandler
    {
        internal const string MgtServerChanged = "ManagementServer.ConfigurationChanged";
        /// <summary>
        /// Guarded by its own lock. Entries are unique by ObjectId, and the list is emptied only by
        /// FlushFqidHandler.
        /// </summary>
        private readonly List<FQID> _changedFqidsFromEvs = new List<FQID>();
        private readonly List<FQID> _changedFqidsFromMgtServer = new List<FQID>();
        /// <summary>
        /// True while the delay timer is armed. Further changes then join the pending send instead
        /// of rescheduling it.
        /// </summary>
        private volatile bool _configChangedTimerRunning;
        /// <summary>
        /// Set when the first-stage message goes out and cleared when the lists are flushed. While
        /// it is set, EVS item changes are only collected, and FlushCollectedChangedFqids may bring
        /// the flush forward.
        /// </summary>
        private volatile bool _evsConfigBeginReloaded;
        private Timer _delayConfigChangedTimer;
        private Timer _collectFqidTimer;
        private DateTime _lastConfigurationChangedSent = DateTime.MinValue;

        public void Start()
        {
            // Created without a due time, so both timers stay idle until Change arms them.
            _delayConfigChangedTimer = new Timer(DelayConfigChangeHandler);
            _collectFqidTimer = new Timer(FlushFqidHandler);
        }

        public void ConfigurationChanged(BaseItem baseItem)
        {
            if (baseItem != null)
            {
                var fqid = TypeConverter.GetItemFQID(baseItem, baseItem.ParentGuid);

                // Items whose server type is "XP" are ignored.
                if (fqid.ServerId.ServerType != "XP")
                {
                    lock (_changedFqidsFromEvs)
                    {
                        // IsOnListEvs takes this same lock again, which is allowed because Monitor
                        // locks are reentrant on the same thread.
                        if (!IsOnListEvs(fqid))
                        {
                            _changedFqidsFromEvs.Add(fqid);
                        }

                        if (!_evsConfigBeginReloaded)
                        {
                            ConfigurationChangedTaskWithDelay();
                        }
                    }
                }
            }
        }

        public void ConfigurationChanged(FQID fqid)
        {
            if (fqid != null && fqid.ServerId.ServerType != "XP")
            {
                lock (_changedFqidsFromMgtServer)
                {
                    if (!IsOnListMgtServer(fqid))
                    {
                        _changedFqidsFromMgtServer.Add(fqid);
                    }

                    // Unlike the EVS overload, management server changes schedule the delay even
                    // while a reload is in progress.
                    ConfigurationChangedTaskWithDelay();
                }
            }
        }

        public void Close()
        {
            // Close requires Start to have run, since the timers are created there. Timers are
            // stopped before being disposed.
            _delayConfigChangedTimer.Change(-1, -1);
            _collectFqidTimer.Change(-1, -1);
            _delayConfigChangedTimer.Dispose();
            _collectFqidTimer.Dispose();
        }

        private void ConfigurationChangedTaskWithDelay()
        {
            // While the application is not logged on, nothing is scheduled, and changes wait in
            // the lists until a later change arrives.
            if (!_configChangedTimerRunning && EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                _configChangedTimerRunning = true;

                // send SystemConfigurationChangedIndication indication not faster than once in a minute (but always delayed ~16sec)
                // otherwise, there are too many WebSocket connections closed with changed RequestsPerMinute status

                var span = DateTime.UtcNow - _lastConfigurationChangedSent;
                // Example: with the last send 20 s ago, span is 20 s and delay is 40 s. With no
                // send yet (MinValue) or one over a minute ago, span is capped at 60 s and delay
                // becomes 0.
                var actualSpan = span > TimeSpan.FromMinutes(1) ? TimeSpan.FromMinutes(1) : span;
                var delay = TimeSpan.FromMinutes(1) - actualSpan;
                
                // Keeps the due time positive, so a zero delay still fires after 1 ms.
                if (delay < TimeSpan.FromMilliseconds(1))
                {
                    delay = TimeSpan.FromMilliseconds(1);
                }
                // A period of -1 makes the timer one-shot.
                _delayConfigChangedTimer.Change((long)delay.TotalMilliseconds, -1);
            }
        }

        private bool IsOnListEvs(FQID fqid)
        {
            lock (_changedFqidsFromEvs)
            {
                return _changedFqidsFromEvs.Any(f => f.ObjectId == fqid.ObjectId);
            }
        }

        private bool IsOnListMgtServer(FQID fqid)
        {
            lock (_changedFqidsFromMgtServer)
            {
                return _changedFqidsFromMgtServer.Any(f => f.ObjectId == fqid.ObjectId);
            }
        }

        private void DelayConfigChangeHandler(object state)
        {
            // Stamped before sending, so the next delay is measured from this send.
            _lastConfigurationChangedSent = DateTime.UtcNow;
            // The timer is stopped before the flag is cleared, so a delay that another thread
            // schedules once the flag is clear is not cancelled here.
            _delayConfigChangedTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _configChangedTimerRunning = false;
            _evsConfigBeginReloaded = true;
            EnvironmentManager.Instance.SendMessage(new Message(MgtServerChanged));

            // Second stage: the merged list is sent 15 s later unless FlushCollectedChangedFqids
            // brings it forward.
            _collectFqidTimer.Change(15000, Timeout.Infinite);
        }

        public void FlushCollectedChangedFqids()
        {
            // Does nothing outside a reload window opened by DelayConfigChangeHandler. Inside one,
            // a 1 ms due time triggers the flush almost at once.
            if (_collectFqidTimer != null && EnvironmentManager.Instance.ApplicationLoggedOn && _evsConfigBeginReloaded)
            {
                // Server ChangedFqids.Flush() before ChangedFqids.WaitCompleteExecution()
                // only the rest of ChangedFqids of todo messaging updates result in new SystemConfigurationChangedIndication message
                // so, that ensure the current updated state of Smart Client with all updated Event Server items on empty state of Messages
                _collectFqidTimer.Change(1, Timeout.Infinite);
            }
        }

        private void FlushFqidHandler(object state)
        {
            _collectFqidTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // Cleared before merging, so EVS changes that arrive from now on schedule a new delay
            // again.
            _evsConfigBeginReloaded = false;
            List<FQID> mergedChangedFqids;
            // This is the only place where both locks are held together, always management list
            // first, then EVS list.
            lock (_changedFqidsFromMgtServer)
            {
                lock (_changedFqidsFromEvs)
                {
                    // Management entries come first, and EVS entries are added only for new
                    // ObjectIds. Example: management {A,B} and EVS {B,C} give {A,B,C}, with B
                    // taken from the management list.
                    mergedChangedFqids = new List<FQID>(_changedFqidsFromMgtServer);
                    foreach (var fqid in _changedFqidsFromEvs)
                    {
                        if (!mergedChangedFqids.Any(f => f.ObjectId == fqid.ObjectId))
                        {
                            mergedChangedFqids.Add(fqid);
                        }
                    }
                    _changedFqidsFromMgtServer.Clear();
                    _changedFqidsFromEvs.Clear();
                }
            }

            EnvironmentManager.Instance.Log(false, "ESEnvironmentHandler.FlushFqidHandler",
                "Send SystemConfigurationChangedIndication with collection.Count=" + mergedChangedFqids.Count);

            // concurrency: now queuing, but safe on client receiving handler because of async callback
            var message = new Message(MessageId.System.SystemConfigurationChangedIndication, mergedChangedFqids);
            // The indication is sent even when the merged list is empty.
            EnvironmentManager.Instance.SendMessage(message);
        }
    }
}
