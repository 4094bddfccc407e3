/*
 * Queues alarm acknowledgements and field updates from callers, sends them to alarm servers on a
 * background thread, and reports each outcome through AlarmUpdatedEvent. AcknowlegdeAlarms and
 * UpdateAlarms build lists of AlarmUpdateData under a lock shared by all instances, enqueue them
 * and signal an AutoResetEvent. WorkerMethod then wakes, drains every queued list into one batch
 * and hands it to SendAlarmSelectionChanged, which looks up a client for each entry's server.
 * Start must be called for the worker to run. Stop clears the running flag and wakes the worker,
 * which keeps looping while items remain queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Central.Util;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class AlarmUpdaterOldServer : IAlarmUpdater
    {
        /// <summary>
        /// Selects which client call an entry makes: Acknowledge uses only the alarm id, while
        /// Update also sends comment, state, priority and assignee.
        /// </summary>
        public enum UpdateTypeOldServer
        {
            Acknowledge,
            Update
        }

        /// <summary>
        /// Fixed record of one pending call for one alarm; the acknowledge constructor leaves
        /// priority and state at 0 and assignee and comment null.
        /// </summary>
        class AlarmUpdateData
        {
            private UpdateTypeOldServer _type;
            private Guid _alarmId;
            private int _priority;
            private int _state;
            private string _assignedTo;
            private string _comment;
            private ServerId _serverId;
            private Guid _updateId = Guid.Empty;

            public AlarmUpdateData(UpdateTypeOldServer type, Guid alarmId, ServerId serverId, Guid updateId)
            {
                _type = type;
                _alarmId = alarmId;
                _serverId = serverId;
                _updateId = updateId;
            }

            public AlarmUpdateData(UpdateTypeOldServer type, Guid alarmId, int priority, int state, string assignedTo, string comment, ServerId serverId, Guid updateId)
            {
                _alarmId = alarmId;
                _priority = priority;
                _state = state;
                _assignedTo = assignedTo;
                _comment = comment;
                _type = type;
                _serverId = serverId;
                _updateId = updateId;
            }

            public int Priority
            {
                get { return _priority; }
            }

            public int State
            {
                get { return _state; }
            }

            public string AssignedTo
            {
                get { return _assignedTo; }
            }

            public string Comment
            {
                get { return _comment; }
            }

            public UpdateTypeOldServer Type
            {
                get { return _type; }
            }

            public Guid Id
            {
                get { return _alarmId; }
            }

            public ServerId ServerId
            {
                get { return _serverId; }
            }

            public Guid UpdateId
            {
                get { return _updateId; }
            }
        }

        /// <summary>
        /// Static, so enqueuing and draining are serialized across every instance, not just this
        /// one.
        /// </summary>
        private static readonly object _queueLock = new object();
        private Thread _senderThread;
        private volatile bool _running;
        /// <summary>
        /// Each element is one batch added by a single AcknowlegdeAlarms call or by one key of an
        /// UpdateAlarms call; batches may be empty.
        /// </summary>
        private Queue<List<AlarmUpdateData>> _dataQueue = new Queue<List<AlarmUpdateData>>();
        /// <summary>
        /// Auto-reset: several Set calls made before the worker waits collapse into one wake-up,
        /// which loses nothing because the worker drains the whole queue on each pass.
        /// </summary>
        private AutoResetEvent _changedEvent = new AutoResetEvent(false);
        private AlarmCommandClientManager _alarmCommandClientManager;

        public AlarmUpdaterOldServer(AlarmCommandClientManager alarmCommandClientManager)
        {
            _alarmCommandClientManager = alarmCommandClientManager;

            // The thread is created here but not started; Start launches it.
            _senderThread = new System.Threading.Thread(WorkerMethod);
            _senderThread.Name = "AlarmUpdaterOldServer";
        }
                
        public bool Start()
        {
            bool ok = true;

            _running = true;
            try
            {
                // Thread.Start throws if the thread was already started, so a second Start call
                // returns false.
                _senderThread.Start();
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        public void Stop()
        {
            _running = false;
            // Wakes a worker blocked in WaitOne so it re-evaluates the loop condition and can
            // exit.
            _changedEvent.Set();
        }

        private void WorkerMethod()
        {
            // The loop continues after Stop while items remain, so queued work is still sent.
            while (_running || _dataQueue.Count > 0)
            {
                List<AlarmUpdateData> data = null;
                lock (_queueLock)
                {
                    while (_dataQueue.Count > 0)
                    {
                        if (data == null)
                            data = new List<AlarmUpdateData>();
                        // Concatenates all pending batches in queue order, so one send pass covers
                        // everything enqueued since the last wake-up.
                        data.AddRange(_dataQueue.Dequeue());
                    }
                }
                // Sending happens outside the lock, so callers can keep enqueuing while the server
                // calls run.
                if (data != null && data.Count > 0)
                    SendAlarmSelectionChanged(data);
                // Blocks until the next enqueue or Stop.
                _changedEvent.WaitOne();
            }
        }

        /// <summary>
        /// Every id gets an Acknowledge entry with the same server and updateId, queued as one
        /// batch; an empty id list queues an empty batch that the worker ignores.
        /// </summary>
        public void AcknowlegdeAlarms(List<Guid> ids, ServerId serverId, Guid updateId)
        {
            lock (_queueLock)
            {
                List<AlarmUpdateData> data = new List<AlarmUpdateData>();
                foreach (Guid guid in ids)
                {
                    data.Add(new AlarmUpdateData(AlarmUpdaterOldServer.UpdateTypeOldServer.Acknowledge, guid, serverId, updateId));
                }
                _dataQueue.Enqueue(data);
            }
            _changedEvent.Set();
        }

        public void UpdateAlarms(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updateValues, ServerId serverId, Guid updateId)
        {
            lock (_queueLock)
            {
                // Each key/value pair becomes its own batch in which every entry carries only that
                // one field, with the other fields left at 0, null or empty.
                foreach (KeyValuePair<string, string> t in updateValues)
                {
                    int priority = 0;
                    int state = 0;
                    string assignedTo = null;
                    string comment = string.Empty;
                    if (t.Key == "State")
                    {
                        // A value equal to a state constant's string form maps to a fixed code;
                        // otherwise it is parsed as an integer, and a failed parse leaves 0.
                        // Example: Key "State" with Value "abc" gives state 0, so the check below
                        // adds no entries.
                        if (t.Value == Constants.StateNew.ToString())
                            state = 1;
                        else if (t.Value == Constants.StateInProgress.ToString())
                            state = 4;
                        else if (t.Value == Constants.StateOnHold.ToString())
                            state = 9;
                        else if (t.Value == Constants.StateClosed.ToString())
                            state = 11;
                        else
                            int.TryParse(t.Value, out state);
                    }
                    else if (t.Key == "Priority")
                    {
                        // Same scheme as state: a known priority constant maps to 1, 2 or 3, and
                        // anything else is parsed, giving 0 on failure.
                        if (t.Value == Constants.PriorityHigh.ToString())
                            priority = 1;
                        else if (t.Value == Constants.PriorityMedium.ToString())
                            priority = 2;
                        else if (t.Value == Constants.PriorityLow.ToString())
                            priority = 3;
                        else
                            int.TryParse(t.Value, out priority);
                    }
                    else if (t.Key == "AssignedTo")
                    {
                        assignedTo = t.Value;
                    }
                    else if (t.Key == "Comment")
                    {
                        comment = t.Value;
                    }

                    List<AlarmUpdateData> data = new List<AlarmUpdateData>();
                    foreach (ObservableAlarm alarm in alarms)
                    {
                        // Entries are added only when the pair set something; an unknown key sets
                        // nothing, so its batch stays empty but is still enqueued.
                        if (priority > 0 || state > 0 || assignedTo != null || comment != string.Empty)
                            data.Add(new AlarmUpdateData(AlarmUpdaterOldServer.UpdateTypeOldServer.Update, alarm.AlarmLine.Id, priority, state, assignedTo, comment, serverId, updateId));
                    }
                    _dataQueue.Enqueue(data);
                }
            }
            _changedEvent.Set();
        }

        public event AlarmUpdater.AlarmUpdatedHandler AlarmUpdatedEvent;

        /// <summary>
        /// Processes entries one at a time in batch order; an entry that throws does not stop the
        /// rest.
        /// </summary>
        private void SendAlarmSelectionChanged(List<AlarmUpdateData> data)
        {
            List<AlarmUpdateData> retryData = new List<AlarmUpdateData>();
            foreach (AlarmUpdateData updateData in data)
            {
                try
                {
                    if (updateData != null)
                    {
                        if (updateData.Type == UpdateTypeOldServer.Acknowledge)
                        {
                            IAlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(updateData.ServerId);
                            // With no client for the entry's server, the entry is dropped and no
                            // event is raised; the Update branch behaves the same way.
                            if (client != null)
                            {
                                client.Acknowledge(updateData.Id);
                                // A null message in the event args marks success.
                                if (AlarmUpdatedEvent != null)
                                    AlarmUpdatedEvent(this, new AlarmProcessedArgs(updateData.Id, updateData.UpdateId, null));
                            }
                        }
                        else if (updateData.Type == AlarmUpdaterOldServer.UpdateTypeOldServer.Update)
                        {
                            IAlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(updateData.ServerId);
                            if (client != null)
                            {
                                // The update is stamped with the local time at sending, not at
                                // enqueuing.
                                client.UpdateAlarm(updateData.Id, updateData.Comment, updateData.State, updateData.Priority,
                                                   DateTime.Now, updateData.AssignedTo);
                                if (AlarmUpdatedEvent != null)
                                    AlarmUpdatedEvent(this, new AlarmProcessedArgs(updateData.Id, updateData.UpdateId, null));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception message goes into the event args, so subscribers learn of the
                    // failure for that alarm.
                    retryData.Add(updateData);
                    if (AlarmUpdatedEvent != null)
                        AlarmUpdatedEvent(this, new AlarmProcessedArgs(updateData.Id, updateData.UpdateId, ex.Message));
                }
            }
        }
    }
}
