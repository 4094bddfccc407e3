/*
 * Fires each time a recurring schedule's next occurrence is reached. Unlike the singleton function
 * tokens, each instance keeps its own next-occurrence time, which Evaluate advances.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("RecurringTime")]
    class ScheduledTimeReachedFunction : FunctionToken, IEvaluate
    {
        readonly IRecurringSchedule _schedule;
        DateTime _nextScheduledDateTime;

        public ScheduledTimeReachedFunction(string scheduleXml, DateTime initialDateTime)
        {
            _schedule = new RecurringSchedule();
            _schedule.ReadXmlString(scheduleXml);

            // DateTime.MinValue means no starting point was given, so the first occurrence is
            // computed from the current local time.
            _nextScheduledDateTime = (initialDateTime == DateTime.MinValue) ? GetNextScheduledDateTime(DateTime.Now) :
                                                                              GetNextScheduledDateTime(initialDateTime);
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            BooleanValueToken result = new BooleanValueToken { Value = false };

            // The stored time is converted to UTC before it is compared with the event time. On a
            // match, the next occurrence is computed from the scheduled time rather than the event
            // time.
            if (triggerEvent.Time >= _nextScheduledDateTime.ToUniversalTime())
            {
                result.Value = true;
                _nextScheduledDateTime = GetNextScheduledDateTime(_nextScheduledDateTime);
            }

            resultStack.Push(result);
        }

        private DateTime GetNextScheduledDateTime(DateTime inputTime)
        {
            return _schedule.GetNextScheduleTime(inputTime);
        }
    }
}
