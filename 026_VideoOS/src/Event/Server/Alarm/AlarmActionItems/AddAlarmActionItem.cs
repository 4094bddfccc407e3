/*
 * Queued work item that stores one new alarm together with its triggering event. When that write
 * yields an alarm line, it feeds the line to the statistics cache and to the fetch-update
 * controller. Every collaborator comes in through the constructor, and Execute is the only entry
 * point.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    public class AddAlarmActionItem : IAlarmActionItem
    {
        private readonly AlarmHandler _alarmHandler;
        private readonly XPathSqlConnection _xPathSqlConnection;
        private readonly Platform.Data.Alarm _alarm;
        private readonly AlarmStatisticsCache _statisticsCache;
        private readonly AlarmLineFetchUpdateController _alarmUpdateController;
        private readonly BaseEvent _baseEvent;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public AddAlarmActionItem(Platform.Data.Alarm alarm, BaseEvent baseEvent, AlarmHandler alarmHandler, XPathSqlConnection xPathSqlConnection, AlarmStatisticsCache statisticsCache, AlarmLineFetchUpdateController alarmUpdateController)
        {
            _alarm = alarm;
            _baseEvent = baseEvent;
            _alarmHandler = alarmHandler;
            _xPathSqlConnection = xPathSqlConnection;
            _statisticsCache = statisticsCache;
            _alarmUpdateController = alarmUpdateController;
        }

        public void Execute()
        {
            var s = _alarmHandler.Write(_alarm, _baseEvent, _xPathSqlConnection);
            // When the write returns no result or no alarm line, neither the statistics cache nor
            // the fetch sessions are told anything.
            if (s != null && s.AlarmLine != null)
            {
                _statisticsCache.AlarmUpdate(new List<AlarmStatisticUpdate>{new AlarmStatisticUpdate(s.AlarmLine.SourceId, -1, s.AlarmLine.State)});
                _alarmUpdateController.NewUpdateAlarms(new List<FetchSession.UpdatedAlarmLine>{s});
            }
        }

    }
}
