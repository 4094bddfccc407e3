/*
 * Queues alarm acknowledge and update requests and sends them to alarm servers on a dedicated
 * background thread. AcknowlegdeAlarms and UpdateAlarms turn their arguments into AlarmUpdateData
 * records and enqueue them under _queueLock, then signal _changedEvent. WorkerMethod wakes on that
 * signal, drains everything queued into one batch and passes it to SendAlarmSelectionChanged. That
 * method calls the client for each record's server and reports every outcome through
 * AlarmUpdatedEvent. Start must be called once before anything is sent, and Stop lets the worker
 * finish what is already queued before it exits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Callers never wait on server calls; they only enqueue work and return, and results arrive
    /// later through AlarmUpdatedEvent on the worker thread.
    /// </summary>
    public class AlarmUpdaterOldServer : IAlarmUpdater
    {
        /// <summary>
        /// Guards _dataQueue between the calling threads that enqueue and the worker thread that
        /// drains.
        /// </summary>
        private static object _queueLock = new object();

        private Thread _senderThread;
        /// <summary>
        /// Each entry is the record list built by one enqueue step, so the worker can drain several
        /// of them into one batch.
        /// </summary>
        private Queue<List<AlarmUpdateData>> _dataQueue = new Queue<List<AlarmUpdateData>>();
        /// <summary>
        /// Volatile so that the worker thread sees the value written by Stop on another thread.
        /// </summary>
        private volatile bool _running = false;
        /// <summary>
        /// An AutoResetEvent stays set until a wait consumes it, so a Set that happens between the
        /// worker draining the queue and calling WaitOne is not lost.
        /// </summary>
        private AutoResetEvent _changedEvent = new AutoResetEvent(false);


        private AlarmCommandClientManager _alarmCommandClientManager;

        #region class AlarmUpdateData
        /// <summary>
        /// One pending server call; acknowledge records use the shorter constructor and leave
        /// priority, state, assigned-to and comment at their defaults.
        /// </summary>
        private class AlarmUpdateData
        {
            private UpdateTypeOldServer _type;
            private Guid _alarmId;
            private int _priority;
            private int _state;
            private string _assignedTo;
            private string _comment;
            private Guid _updateId = Guid.Empty;
            private ServerId _serverId;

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

            public AlarmUpdateData(UpdateTypeOldServer type, Guid alarmId, ServerId serverId, Guid updateId)
            {
                _type = type;
                _alarmId = alarmId;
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
        #endregion

        public enum UpdateTypeOldServer
        {
            Acknowledge,
            Update
        }

        /// <summary>
        /// Raised on the worker thread once per record whose server client was found, with a null
        /// message on success or the exception message on failure.
        /// </summary>
        public event AlarmUpdater.AlarmUpdatedHandler AlarmUpdatedEvent;

        public AlarmUpdaterOldServer(AlarmCommandClientManager alarmCommandClientManager)
        {
            _alarmCommandClientManager = alarmCommandClientManager;

            _senderThread = new Thread(WorkerMethod);
            _senderThread.Name = "AlarmUpdaterOldServer";
        }

        /// <summary>
        /// Returns false if the thread cannot start, for example when Start is called a second time
        /// on the same Thread object.
        /// </summary>
        public bool Start()
        {
            bool bRet = true;
            _running = true;

            try
            {
                _senderThread.Start();
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Returns without waiting for the worker; the Set wakes it so it can see _running is false
        /// and finish draining the queue.
        /// </summary>
        public void Stop()
        {
            _running = false;
            _changedEvent.Set();
        }

        private void WorkerMethod()
        {
            // After Stop, the loop keeps going while records remain, so queued work is still sent
            // before the thread ends.
            while (_running || _dataQueue.Count > 0)
            {
                List<AlarmUpdateData> data = null;
                lock (_queueLock)
                {
                    while (_dataQueue.Count > 0)
                    {
                        if (data == null)
                            data = new List<AlarmUpdateData>();
                        // Merges every pending list into one batch, so several calls made close
                        // together are sent in a single pass.
                        data.AddRange(_dataQueue.Dequeue());
                    }
                }

                if (data != null && data.Count > 0)
                {
                    // Called outside the lock, so server round trips never block callers that are
                    // enqueuing.
                    SendAlarmSelectionChanged(data);
                }

                // Once stopped, the worker skips the wait and loops straight back to drain the
                // rest of the queue.
                if (_running)
                {
                    _changedEvent.WaitOne();
                }
            }
        }

        /// <summary>
        /// Builds one acknowledge record per id, all sharing the same server and updateId so that
        /// each result can be matched to this request.
        /// </summary>
        public void AcknowlegdeAlarms(List<Guid> ids, ServerId serverId, Guid updateId)
        {
            lock (_queueLock)
            {
                List<AlarmUpdateData> dataList = new List<AlarmUpdateData>();
                foreach (Guid alarmId in ids)
                {
                    dataList.Add(new AlarmUpdateData(UpdateTypeOldServer.Acknowledge, alarmId, serverId, updateId));
                }

                _dataQueue.Enqueue(dataList);
            }

            _changedEvent.Set();
        }

        /// <summary>
        /// Each key/value pair becomes its own list of records, one per alarm, carrying only that
        /// one field. For example, a State pair and a Comment pair with three alarms enqueue two
        /// lists of three records each.
        /// </summary>
        public void UpdateAlarms(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updateValues, ServerId serverId, Guid updateId)
        {
            lock (_queueLock)
            {
                foreach (KeyValuePair<string, string> kvp in updateValues)
                {
                    int updatePriority = 0;
                    int updateState = 0;
                    string updateAssignedTo = null;
                    string updateComment = string.Empty;

                    // Named state and priority values are mapped to numeric codes; any other value
                    // is parsed as an integer.
                    if (kvp.Key == "State")
                    {
                        if (kvp.Value == Constants.StateNew.ToString())
                        {
                            updateState = 1;
                        }
                        else if (kvp.Value == Constants.StateInProgress.ToString())
                        {
                            updateState = 4;
                        }
                        else if (kvp.Value == Constants.StateOnHold.ToString())
                        {
                            updateState = 9;
                        }
                        else if (kvp.Value == Constants.StateClosed.ToString())
                        {
                            updateState = 11;
                        }
                        else
                        {
                            // A value that does not parse leaves updateState at 0, which the
                            // filter below treats as nothing to send.
                            int.TryParse(kvp.Value, out updateState);
                        }
                    }
                    else if (kvp.Key == "Priority")
                    {
                        if (kvp.Value == Constants.PriorityHigh.ToString())
                        {
                            updatePriority = 1;
                        }
                        else if (kvp.Value == Constants.PriorityMedium.ToString())
                        {
                            updatePriority = 2;
                        }
                        else if (kvp.Value == Constants.PriorityLow.ToString())
                        {
                            updatePriority = 3;
                        }
                        else
                        {
                            int.TryParse(kvp.Value, out updatePriority);
                        }
                    }
                    else if (kvp.Key == "AssignedTo")
                    {
                        // Any non-null value counts as an update, so an empty string is still sent
                        // as the assigned-to value.
                        updateAssignedTo = kvp.Value;
                    }
                    else if (kvp.Key == "Comment")
                    {
                        updateComment = kvp.Value;
                    }

                    List<AlarmUpdateData> dataList = new List<AlarmUpdateData>();
                    foreach (ObservableAlarm alarm in alarms)
                    {
                        // With an unknown key or an unparsable value, no field is set, so no
                        // records are added and an empty list is enqueued, which the worker
                        // ignores.
                        if (updatePriority > 0 || updateState > 0 || updateAssignedTo != null || updateComment != string.Empty)
                        {
                            dataList.Add(new AlarmUpdateData(UpdateTypeOldServer.Update, alarm.AlarmLine.Id, updatePriority, updateState, updateAssignedTo, updateComment, serverId, updateId));
                        }
                    }

                    _dataQueue.Enqueue(dataList);
                }
            }

            _changedEvent.Set();
        }



        /// <summary>
        /// Each record has its own try block, so one failing server call does not stop the rest of
        /// the batch.
        /// </summary>
        private void SendAlarmSelectionChanged(List<AlarmUpdateData> data)
        {
            List<AlarmUpdateData> failedData = new List<AlarmUpdateData>();
            foreach (AlarmUpdateData ud in data)
            {
                try
                {
                    if (ud != null)
                    {
                        if (ud.Type == UpdateTypeOldServer.Acknowledge)
                        {
                            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(ud.ServerId);
                            // When no client is returned for the record's server, the record is
                            // skipped and no event is raised for it.
                            if (alarmCommandClient != null)
                            {
                                alarmCommandClient.Acknowledge(ud.Id);

                                if (AlarmUpdatedEvent != null)
                                    AlarmUpdatedEvent(this, new AlarmProcessedArgs(ud.Id, ud.UpdateId, null));
                            }

                        }
                        else if (ud.Type == UpdateTypeOldServer.Update)
                        {
                            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(ud.ServerId);
                            if (alarmCommandClient != null)
                            {
                                // Sends every field of the record; fields that this pair did not
                                // set go out as their defaults, which are 0 or an empty comment,
                                // with the current local time.
                                alarmCommandClient.UpdateAlarm(ud.Id, ud.Comment, ud.State, ud.Priority, System.DateTime.Now, ud.AssignedTo);

                                if (AlarmUpdatedEvent != null)
                                    AlarmUpdatedEvent(this, new AlarmProcessedArgs(ud.Id, ud.UpdateId, null));
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Failures are reported per alarm with the exception message, so listeners can
                    // tell which part of a batch did not go through.
                    failedData.Add(ud);
                    if (AlarmUpdatedEvent != null)
                        AlarmUpdatedEvent(this, new AlarmProcessedArgs(ud.Id, ud.UpdateId, ee.Message));
                }
            }
        }
    }
}
