/*
 * Wraps an alarm client for the master site behind one shared instance and builds the alarm
 * filters used to query it. Callers get the instance through Instance, which also reopens the
 * client connection when it is not open. They then page through alarm lines with GetLastAlarms and
 * GetNextAlarms, choosing new or closed alarms and a sort direction. Alarm state is read and
 * written as plain integers: the filters match state 1 or 11, and CloseAlarmWithId and
 * ReopenAlarmWithId write those same two values, so updating an alarm moves it between the
 * new-alarm and closed-alarm lists. The constructor takes a first snapshot of lines into
 * previousAlarms, which hasNewerAlarm compares later polls against.
 */
using SELRANO.SmartDesk.Alarm.Logging;
using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Proxy.AlarmClient;

namespace SELRANO.SmartDesk.Alarm
{
    public class AlarmListUpdateWatcher
    {


        /// <summary>
        /// Created on the first Instance call and then reused for every later call.
        /// </summary>
        private static AlarmListUpdateWatcher AlarmListUpdateWatcherInstance = null;

        /// <summary>
        /// Creates the instance on first use, then on every call checks the client's communication
        /// state and calls OpenClient unless it is Opened, so a closed or faulted connection is
        /// reopened before the caller uses it.
        /// </summary>
        public static AlarmListUpdateWatcher Instance()
        {
            if (AlarmListUpdateWatcherInstance == null)
            {
                AlarmListUpdateWatcherInstance = new AlarmListUpdateWatcher();
            }
            if (AlarmListUpdateWatcherInstance.acPlatform.State != System.ServiceModel.CommunicationState.Opened)
            {
                AlarmListUpdateWatcherInstance.acPlatform.OpenClient();
            }
            return AlarmListUpdateWatcherInstance;
        }

        private AlarmClientManager acmPlatform = new AlarmClientManager();

        /// <summary>
        /// Last snapshot of up to defaultAlarmAmount state-1 lines, compared position by position
        /// in hasNewerAlarm; stays null if the constructor's query throws.
        /// </summary>
        AlarmLine[] previousAlarms = null;

        private IAlarmClient acPlatform;

        /// <summary>
        /// Page size for the constructor snapshot and for the poll in hasNewerAlarm.
        /// </summary>
        int defaultAlarmAmount = 10;
        
        /// <summary>
        /// Private, so instances come only through Instance. Any exception from getting the client
        /// or the first lines is logged and swallowed, which leaves acPlatform or previousAlarms
        /// null.
        /// </summary>
        private AlarmListUpdateWatcher()
        {
            try
            {
                acPlatform = acmPlatform.GetAlarmClient(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId);
                previousAlarms = acPlatform.GetAlarmLines(0, defaultAlarmAmount, getFilterAlarmListLastNewAlarms());
            }
            catch (Exception ex)
            {
                Logging.Logging.getLoggingInstance(true).printOut(ex.Message, true);
            }
        }

        /// <summary>
        /// Returns the first page, at offset 0, of up to alarmAmount lines. The closedAlarm mode
        /// selects the state-11 filters and every other mode the state-1 filters. When newestOnTop
        /// is true it picks the filter without explicit ordering, otherwise the one sorted
        /// ascending by timestamp. Client exceptions are not caught here.
        /// </summary>
        internal AlarmLine[] GetLastAlarms(int alarmAmount, AlarmListForm.AlarmListMode currentMode, bool newestOnTop)
        {
            AlarmFilter alarmFilter = null;
            if (currentMode == AlarmListForm.AlarmListMode.closedAlarm)
            {
                if (newestOnTop)
                {
                    alarmFilter = getFilterAlarmListLastClosedAlarms();
                }
                else
                {
                    alarmFilter = getFilterAlarmListFirstClosedAlarms();
                }
                return acPlatform.GetAlarmLines(0, alarmAmount, alarmFilter);
            }
            else
            {
                if (newestOnTop)
                {
                    alarmFilter = getFilterAlarmListLastNewAlarms();
                }
                else
                {
                    alarmFilter = getFilterAlarmListFirstNewAlarms();
                }
                return acPlatform.GetAlarmLines(0, alarmAmount, alarmFilter);
            }
        }

        /// <summary>
        /// Makes the same filter choice as GetLastAlarms but passes startPosition where
        /// GetLastAlarms passes 0, so paging by 10 means calls with 0, 10, 20 and so on.
        /// </summary>
        internal AlarmLine[] GetNextAlarms(int startPosition, int alarmAmount, AlarmListForm.AlarmListMode currentMode, bool newestOnTop)
        {
            AlarmFilter alarmFilter = null;
            if (currentMode == AlarmListForm.AlarmListMode.closedAlarm)
            {
                if (newestOnTop)
                {
                    alarmFilter = getFilterAlarmListLastClosedAlarms();
                }
                else
                {
                    alarmFilter = getFilterAlarmListFirstClosedAlarms();
                }
                return acPlatform.GetAlarmLines(startPosition, alarmAmount, alarmFilter);
            }
            else
            {
                if (newestOnTop)
                {
                    alarmFilter = getFilterAlarmListLastNewAlarms();
                }
                else
                {
                    alarmFilter = getFilterAlarmListFirstNewAlarms();
                }
                return acPlatform.GetAlarmLines(startPosition, alarmAmount, alarmFilter);
            }
        }

        /// <summary>
        /// Polls the newest state-1 lines and returns them when they differ from previousAlarms in
        /// count or in the Id at any position. For example, previous ids [A, B] and new ids [C, A]
        /// differ at index 0, so the new array is returned. previousAlarms is replaced only when no
        /// difference is found or on the first poll.
        /// </summary>
        private AlarmLine[] hasNewerAlarm(Guid latestAlarmId)
        {
            try
            {
                AlarmLine[] newAlarms = acPlatform.GetAlarmLines(0, defaultAlarmAmount, getFilterAlarmListLastNewAlarms());
                if (previousAlarms != null)
                {
                    // The count check returns early, which also keeps the index loop below within
                    // both arrays.
                    if (previousAlarms.Length != newAlarms.Length) return newAlarms;
                    for (int i = 0; i < newAlarms.Length; i++)
                    {
                        // Ids are compared as strings by position, so a plain reordering also
                        // counts as a change.
                        if (newAlarms[i].Id.ToString() != previousAlarms[i].Id.ToString())
                            return newAlarms;
                    }
                }
                previousAlarms = newAlarms;
            }
            catch (Exception)
            {
                //Timeout or Error at getting alarmlines, maybe its not important
            }
            // Reached after a match, after the first poll, or after any exception, and all of
            // these yield null.
            return null;

        }

        /// <summary>
        /// Builds a filter from the alarm with this id and returns the first matching line, or null
        /// when the query yields none.
        /// </summary>
        public AlarmLine getAlarmLineOf(Guid id)
        {
            // Requests only one line. The filter matches on modification time equal to the alarm's
            // event timestamp, not on the id itself.
            AlarmLine[] alarm = acPlatform.GetAlarmLines(0, 1, getFilterAlarm(id));
            if (alarm.Length > 0)
            {
                return alarm[0];
            }
            return null;
        }

        internal void CloseAlarmWithId(AlarmLine alarm)
        {
            // Writes state 11, the value the closed-alarm filters match. It keeps the alarm's
            // priority and assignee and stamps the current local time.
            acPlatform.UpdateAlarm(alarm.Id, "Closed from SmartDesk", 11, (int)alarm.Priority, DateTime.Now, alarm.AssignedTo);
        }

        internal void ReopenAlarmWithId(AlarmLine alarm)
        {
            // Writes state 1, the value the new-alarm filters match, so the alarm reappears in the
            // new-alarm lists.
            acPlatform.UpdateAlarm(alarm.Id, "Reopened from SmartDesk", 1, (int)alarm.Priority, DateTime.Now, alarm.AssignedTo);
        }

        /// <summary>
        /// Returns null instead of throwing when the client call fails.
        /// </summary>
        internal VideoOS.Platform.Data.Alarm getAlarm(Guid id)
        {
            VideoOS.Platform.Data.Alarm alarm = null;
            try
            {
                alarm = acPlatform.Get(id);
            }
            catch (Exception)
            {
            }

            return alarm;
        }

        /// <summary>
        /// Matches state 1 and sets no Orders, so line order is whatever the server applies by
        /// default. GetLastAlarms and GetNextAlarms use this filter when newestOnTop is true.
        /// </summary>
        public static AlarmFilter getFilterAlarmListLastNewAlarms()
        {
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 1;
            AllConditions.Add(conditionA);

            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// Uses the same state-1 condition plus an ascending timestamp order, so the oldest
        /// matching alarms come first.
        /// </summary>
        public static AlarmFilter getFilterAlarmListFirstNewAlarms()
        {
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 1;
            AllConditions.Add(conditionA);

            OrderBy oby = new OrderBy();
            oby.Order = Order.Ascending;
            oby.Target = Target.Timestamp;
            List<OrderBy> obys = new List<OrderBy>();
            obys.Add(oby);
            filter.Orders = obys.ToArray();

            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// State-11 counterpart of getFilterAlarmListLastNewAlarms, again with no explicit order.
        /// </summary>
        public static AlarmFilter getFilterAlarmListLastClosedAlarms()
        {
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 11;
            AllConditions.Add(conditionA);

            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// State-11 counterpart of getFilterAlarmListFirstNewAlarms, sorted ascending by timestamp.
        /// </summary>
        public static AlarmFilter getFilterAlarmListFirstClosedAlarms()
        {
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 11;
            AllConditions.Add(conditionA);

            OrderBy oby = new OrderBy();
            oby.Order = Order.Ascending;
            oby.Target = Target.Timestamp;
            List<OrderBy> obys = new List<OrderBy>();
            obys.Add(oby);
            filter.Orders = obys.ToArray();

            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// Fetches the alarm first, so an unknown id or a client failure throws here before any
        /// filter exists. The filter matches state-1 alarms whose Modified time is strictly before
        /// this alarm's event timestamp.
        /// </summary>
        public AlarmFilter getFilterPreviousAlarm(Guid id)
        {
            VideoOS.Platform.Data.Alarm alarm = acPlatform.Get(id);
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 1;
            AllConditions.Add(conditionA);
            Condition timeCondition = new Condition();
            timeCondition.Operator = VideoOS.Platform.Proxy.Alarm.Operator.LessThan;
            timeCondition.Target = Target.Modified;
            timeCondition.Value = alarm.EventHeader.Timestamp;
            AllConditions.Add(timeCondition);
            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// Mirror of getFilterPreviousAlarm using GreaterThan, so an alarm modified exactly at the
        /// timestamp falls in neither filter.
        /// </summary>
        public AlarmFilter getFilterNextAlarm(Guid id)
        {
            VideoOS.Platform.Data.Alarm alarm = acPlatform.Get(id);
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition conditionA = new Condition();
            conditionA.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            conditionA.Target = Target.State;
            conditionA.Value = 1;
            AllConditions.Add(conditionA);
            Condition timeCondition = new Condition();
            timeCondition.Operator = VideoOS.Platform.Proxy.Alarm.Operator.GreaterThan;
            timeCondition.Target = Target.Modified;
            timeCondition.Value = alarm.EventHeader.Timestamp;
            AllConditions.Add(timeCondition);
            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

        /// <summary>
        /// A single Equals condition on Modified against the alarm's event timestamp. Any other
        /// alarm modified at that same instant also matches, and getAlarmLineOf keeps only the
        /// first line returned.
        /// </summary>
        public AlarmFilter getFilterAlarm(Guid guid)
        {
            VideoOS.Platform.Data.Alarm alarm = acPlatform.Get(guid);
            AlarmFilter filter = new AlarmFilter();
            List<Condition> AllConditions = new List<Condition>();
            Condition timeCondition = new Condition();
            timeCondition.Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals;
            timeCondition.Target = Target.Modified;
            timeCondition.Value = alarm.EventHeader.Timestamp;
            AllConditions.Add(timeCondition);
            filter.Conditions = AllConditions.ToArray();
            return filter;
        }

    }

}
