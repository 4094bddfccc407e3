/*
 * Condition function that tests whether the event's local time of day lies in a window. It pops an
 * end-time string and a start-time string, parses both as TimeSpans, and pushes a
 * BooleanValueToken. Windows whose end is not after the start are treated as wrapping past
 * midnight.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Globalization;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("TimeOfDayBetweenFunctionToken")]
    class TimeOfDayBetweenFunctionToken : FunctionToken, IEvaluate
    {
        static private TimeOfDayBetweenFunctionToken _instance = new TimeOfDayBetweenFunctionToken();

        private TimeOfDayBetweenFunctionToken() :
            base()
        {
        }

        public static TimeOfDayBetweenFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }

        virtual public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // The end time is on top and the start time is below it, so the start argument must be
            // pushed first.
            StringValueToken endTimeToken = (StringValueToken) resultStack.Pop();
            // The invariant culture fixes the parse format regardless of machine settings. An
            // unparsable string makes TimeSpan.Parse throw.
            TimeSpan startTime = TimeSpan.Parse(((StringValueToken) resultStack.Pop()).Value, CultureInfo.InvariantCulture);
            TimeSpan endTime = TimeSpan.Parse(endTimeToken.Value, CultureInfo.InvariantCulture);

  			BooleanValueToken resultToken = new BooleanValueToken();
            DateTime eventTime = triggerEvent.Time.ToLocalTime();
            // A plain window includes the start and excludes the end. For example, with 08:00 to
            // 17:00, the time 08:00 matches and 17:00 does not.
            if (startTime < endTime)
            {
   				resultToken.Value = (eventTime.TimeOfDay >= startTime) && (eventTime.TimeOfDay < endTime);
            }
            else
            {
            	// This branch handles the wrap past midnight. With 22:00 to 06:00, 23:30 and 05:00
            	// match but 12:00 does not. When start equals end, every time matches.
            	resultToken.Value = (eventTime.TimeOfDay >= startTime) || (eventTime.TimeOfDay < endTime);
            }
			resultStack.Push(resultToken);
		}
	}
}
