using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.ActionItem
{
    /// <summary>
    /// Action item to add alarms. Contains the strategy to execute action.
    /// </summary>
    public sealed class AddAlarmActionItem : IAlarmActionItem
    {
        private readonly IAlarmCreateHandler _alarmHandler;
        private readonly Alarm _alarm;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly BaseEvent _baseEvent;

        /// <summary>
        /// Create a AddAlarmActionItem.
        /// </summary>
        /// <param name="alarm">Alarm which should be added.</param>
        /// <param name="baseEvent">Event which triggered the alarm to be created.</param>
        /// <param name="alarmHandler">Handler that will create the alarm.</param>
        /// <param name="alarmStatisticsRepository">AlarmStatisticsRepository that handles updating alarm statistics.</param>
        /// <param name="alarmUpdateController">AlarmUpdateController used for sending the alarm to clients.</param>
        public AddAlarmActionItem(Alarm alarm, BaseEvent baseEvent, IAlarmCreateHandler alarmHandler, IAlarmStatisticsRepository alarmStatisticsRepository, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _alarm = alarm;
            _baseEvent = baseEvent;
            _alarmHandler = alarmHandler;
            _alarmStatisticsRepository = alarmStatisticsRepository;
            _alarmUpdateController = alarmUpdateController;
        }

        /// <summary>
        /// Executes the action item strategy. This is normally done by a ActionQueueManager.
        /// </summary>
        public void Execute()
        {
            // The handler may return null or a result with no line; then statistics and clients
            // are left alone.
            var updatedAlarm = _alarmHandler.Write(_alarm, _baseEvent);
            if (updatedAlarm != null && updatedAlarm.AlarmLine != null)
            {
                // The -1 old state marks a newly created alarm, so statistics add one to the new
                // state without taking one away from any previous state.
                _alarmStatisticsRepository.UpdateStatistics(new System.Collections.Generic.List<AlarmStatisticUpdate> { new AlarmStatisticUpdate(updatedAlarm.AlarmLine.SourceId, -1, updatedAlarm.AlarmLine.State, updatedAlarm.AlarmLine.RuleId) });
                // Clients are notified only after the statistics have been updated.
                _alarmUpdateController.NewUpdateAlarms(new System.Collections.Generic.List<UpdatedAlarmLine> { updatedAlarm });
            }
        }
    }
}
