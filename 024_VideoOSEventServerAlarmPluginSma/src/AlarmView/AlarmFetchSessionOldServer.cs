/*
 * Fetches alarms from servers that have no alarm-line session by reading the whole filtered alarm
 * list again on every poll. The constructor copies the session filter and rewrites its State and
 * Priority conditions into integer Equals conditions, so the shared session filter stays
 * unchanged. Each GetUpdates call reports every line it reads as inserted and every line from the
 * previous call as deleted. _oldLines carries the previous lines between calls. No server session
 * is opened, so Init always returns true and Close does nothing.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.AlarmClient;
using VVPA = VideoOS.Platform.Proxy.Alarm;
using VP = VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Interface class for fetching updates from a server
    /// The only use of this class in the AlarmServerController
    /// For use only on servers with version &lt; 2.0.5a, which is not AlarmLine based
    /// </summary>
    public class AlarmFetchSessionOldServer : FetchSession<ObservableAlarm, VVPA.AlarmFilter>
    {
        #region Private memebers
        private Guid _serverSessionId = Guid.Empty;
        private EventTypeManager _eventTypeManager;
        /// <summary>
        /// Holds the lines returned by the previous GetUpdates call. It is null until the first
        /// call, so the first result has no deletions.
        /// </summary>
        private VVPA.AlarmLine[] _oldLines;
        /// <summary>
        /// The filter is rewritten once at construction and reused for every GetUpdates query.
        /// </summary>
        private VVPA.AlarmFilter _useFilter;
        #endregion

        public AlarmFetchSessionOldServer(AlarmFetchSessionData data,
                                            AlarmCommandClientManager alarmCommandClientManager,
                                            VP.Item serverItem,
                                            EventTypeManager eventTypeManager,
                                            Version serverVersion) : base(data, alarmCommandClientManager, serverItem, serverVersion)
        {
            _eventTypeManager = eventTypeManager;
            // The copy is taken first because ModifyFilter replaces the Conditions array of the
            // filter it receives, and rewriting data.Filter itself would change the shared session
            // data.
            _useFilter = ModifyFilter(data.Copy(data.Filter));
        }

        /// <summary>
        /// Interface routine for the fetchsession object to be initialized against the backend
        /// </summary>
        /// <returns></returns>
        public override bool Init()
        {
            // Nothing is registered with the server, so the session can go straight to polling.
            return true;
        }

        /// <summary>
        /// Interface for getting updates, called when the backend has notified ready
        /// On return the fetchsession shall have discarded all alarm lines that have been downloaded to the cache
        /// The caller must not modify the returned collecction
        /// </summary>
        /// <param name="maxCount"></param>
        /// <returns>The alarm lines fetched from the backend</returns>
        public override FetchUpdateData<ObservableAlarm> GetUpdates(int maxCount)
        {
            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

            // Each read starts at offset 0, so a poll returns at most maxCount lines from the
            // start of the filtered list rather than only the changes.
            VVPA.AlarmLine[] alarms = alarmCommandClient.GetAlarmLines(0, maxCount, _useFilter);

            List<ObservableAlarm> insertedAlarmData = new List<ObservableAlarm>();
            List<Guid> deletedAlarms = new List<Guid>();
            foreach (VVPA.AlarmLine alarmLine in alarms)
            {
                insertedAlarmData.Add(new ObservableAlarm(alarmLine, _eventTypeManager, _serverItem, _serverVersion));
            }

            // Every previously read line is reported as deleted and every new line as inserted, so
            // the cache is replaced wholesale. For example, reads of 3 lines and then 2 lines give
            // a second result of 2 inserted and 3 deleted ids, including ids present in both
            // reads.
            if(_oldLines !=null)
            {
                foreach (VVPA.AlarmLine alarmLine in _oldLines)
                {
                    deletedAlarms.Add(alarmLine.Id);
                }
            }
            _oldLines = alarms;
            // Updated is null because a changed alarm shows up as a delete plus an insert.
            return new AlarmFetchUpdateData(deletedAlarms.ToArray(), insertedAlarmData, null, _serverItem.FQID.ServerId);
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Rewrites the Conditions array of the given filter and returns that same filter object.
        /// </summary>
        private static VVPA.AlarmFilter ModifyFilter(VVPA.AlarmFilter filter)
        {
            #region Modify for old server

            List<VVPA.Condition> list = new List<VVPA.Condition>();

            // A null Conditions array is treated as empty.
            foreach (VVPA.Condition c in filter.Conditions ?? new VVPA.Condition[0])
            {

                // A State condition whose value text matches one of four labels becomes an Equals
                // condition on a fixed integer. The original operator is dropped, and a State
                // condition with any other value is removed entirely.
                if (c.Target == VVPA.Target.State)
                {
                    if (c.Value.ToString() == "New")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.State;
                        con.Value = 1;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                    else if (c.Value.ToString() == "In progress")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.State;
                        con.Value = 4;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                    else if (c.Value.ToString() == "On hold")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.State;
                        con.Value = 9;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                    else if (c.Value.ToString() == "Closed")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.State;
                        con.Value = 11;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                }
                else if (c.Target == VVPA.Target.Priority)
                {
                    // Priority conditions work the same way with three labels. For example, a
                    // Priority value of "Medium" becomes Priority Equals 2, and an unmatched label
                    // is dropped.
                    if (c.Value.ToString() == "High")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.Priority;
                        con.Value = 1;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                    else if (c.Value.ToString() == "Medium")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.Priority;
                        con.Value = 2;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                    else if (c.Value.ToString() == "Low")
                    {
                        VVPA.Condition con = new VVPA.Condition();
                        con.Target = VVPA.Target.Priority;
                        con.Value = 3;
                        con.Operator = VVPA.Operator.Equals;
                        list.Add(con);
                    }
                }
                else
                {
                    // Conditions on any other target pass through unchanged, operator included.
                    list.Add(c);
                }
            }

            // The array is replaced even when nothing changed, so a null Conditions array ends up
            // empty.
            filter.Conditions = list.ToArray();
            #endregion

            return filter;
        }
    }
}
