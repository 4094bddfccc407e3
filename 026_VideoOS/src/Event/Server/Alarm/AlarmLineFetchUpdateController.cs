namespace VideoOS.Event.Server.Alarm
{
    using System;

    using VideoOS.Event.Server.Alarm.FetchSession;

    /// <summary>
    /// The alarm line fetch update controller.
    /// </summary>
    public class AlarmLineFetchUpdateController
    {
        #region Public methods and operators

        /// <summary>
        /// The new update alarms.
        /// </summary>
        /// <param name="alarmLines">
        /// The alarm lines.
        /// </param>
        public void NewUpdateAlarms(System.Collections.Generic.IEnumerable<UpdatedAlarmLine> alarmLines)
        {
            // The lines are copied into an array before the event is raised, so a lazy or changing
            // sequence is read once here and every handler sees the same snapshot.
            this.LineFetchUpdateEvent(this, new LineFetchUpdateArgs<UpdatedAlarmLine>(System.Linq.Enumerable.ToArray<UpdatedAlarmLine>(alarmLines)));
        }

        #endregion

        #region Events

        /// <summary>
        /// The line fetch update event.
        /// </summary>
        public event System.EventHandler<LineFetchUpdateArgs<UpdatedAlarmLine>> LineFetchUpdateEvent = (sender, args) => { };

        #endregion
    }
}
