/*
 * Supplies the alarm-specific hooks for the CleanUp base class. General settings give the days to
 * keep closed alarms and all other alarms. SetToBeDeleted marks alarms older than two cutoff times
 * in the alarm database and then tells plugins about the bulk deletion. Clean runs CleanUpAlarms
 * on the same database manager and returns its count.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Thread that handle the Alarm delete algorithm
    /// </summary>
    public class AlarmCleanUp : CleanUp
    {
        public AlarmCleanUp(Server server) : base(server)
        {
        }

        protected override int DeleteCount
        {
            get { return 100; }
        }

        protected override string ItemName
        {
            get { return "Alarm"; }
        }

        protected override int GetCountToBeDeleted()
        {
            return Server.GetAlarmDbManager()
                .GetAlarmsToBeDeleted();
        }

        protected override long DaysToKeepOther
        {
            get { return Server.getConfig().GetGeneralSettings().DaysToKeepAllOtherAlarms; }
        }

        protected override long DaysToKeepClosed
        {
            get { return Server.getConfig().GetGeneralSettings().DaysToKeepClosedAlarms; }
        }

        protected override int SetToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed)
        {
            // The database call runs before the notification, so plugins hear of the change only
            // after marking returns. The notification carries both cutoff times rather than a list
            // of alarms, and the count returned comes straight from the database manager.
            int count = Server.GetAlarmDbManager().SetAlarmsToBeDeleted(deleteTimeOther, deleteTimeClosed);
            PluginManager.Instance.GeneralAlarmUpdateNotification(
                    new ChangedAlarmData
                    {
                        ChangeHint = "MultipleAlarmsDeleted",
                        AlarmsDeletedBefore = deleteTimeOther,
                        AlarmsDeletedBeforeClosed = deleteTimeClosed
                    }, null);
            return count;
        }

        protected override int Clean()
        {
            return Server.GetAlarmDbManager().CleanUpAlarms();
        }

        /// <summary>
        /// This fixed constant, like DeleteCount and SetDeleteCount, is not used inside this file
        /// and is only handed to the base class.
        /// </summary>
        protected override int SetDeleteInterval
        {
            get { return 180; }
        }

        protected override int SetDeleteCount
        {
            get
            {
                return 30000;
            }
        }
    }
}
