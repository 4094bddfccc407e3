/*
 * Evaluates a weekday-range condition. It pops two day arguments from the result stack, converts
 * each to a DayOfWeek, and compares them with the local weekday of the triggering event. It then
 * pushes one BooleanValueToken, so each call shrinks the stack by one. One shared instance keeps
 * no state between calls.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("DayOfWeekBetweenFunctionToken")]
    class DayOfWeekBetweenFunctionToken : FunctionToken, IEvaluate
    {
        /// <summary>
        /// Private, so the only instance is the static one exposed by Instance.
        /// </summary>
        DayOfWeekBetweenFunctionToken()
        {
        }

        public static DayOfWeekBetweenFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            DayOfWeek param0, param1;

            // The second argument sits on top of the stack, so it is popped first. parameter0 is
            // the range start, which was pushed earlier.
            ValueToken parameter1 = (ValueToken)resultStack.Pop();
            ValueToken parameter0 = (ValueToken)resultStack.Pop();
            // Any token that is not an IntegerValueToken is cast to StringValueToken, so a token
            // of another type throws InvalidCastException.
            if (parameter0 is IntegerValueToken)
            {
                param0 = ParseDayOfWeek(((IntegerValueToken)parameter0).Value);
            }
            else
            {
                param0 = ParseDayOfWeek(((StringValueToken)parameter0).Value);
            }
            if (parameter1 is IntegerValueToken)
            {
                param1 = ParseDayOfWeek(((IntegerValueToken)parameter1).Value);
            }
            else
            {
                param1 = ParseDayOfWeek(((StringValueToken)parameter1).Value);
            }

            BooleanValueToken result = new BooleanValueToken();

            // The trigger time is converted to local time before its weekday is taken, so the day
            // boundary follows the machine's time zone.
            DateTime time = triggerEvent.Time.ToLocalTime();

            // Sunday is 0, so Friday to Monday (5 to 1) takes the wrapping branch; equal days match
            // only that day.
            if (param0 <= param1) //e.g. monday - friday
            {
                result.Value = time.DayOfWeek >= param0 && time.DayOfWeek <= param1; 
            }
            else //e.g. friday - monday
            {
                // Example for Friday to Monday: Saturday (6) passes 6 >= 5, while Wednesday (3)
                // fails both 3 >= 5 and 3 <= 1.
                result.Value = time.DayOfWeek >= param0 || time.DayOfWeek <= param1;
            }

            resultStack.Push(result);
        }

        private DayOfWeek ParseDayOfWeek(string day)
        {
            // Names are lowercased with the invariant culture, so they match in any case, e.g.
            // "MONDAY". Any other text, including abbreviations such as "mon", throws
            // ArgumentException.
            switch (day.ToLower(CultureInfo.InvariantCulture))
            {
                case "sunday":
                    return DayOfWeek.Sunday;
                case "monday":
                    return DayOfWeek.Monday;
                case "tuesday":
                    return DayOfWeek.Tuesday;
                case "wednesday":
                    return DayOfWeek.Wednesday;
                case "thursday":
                    return DayOfWeek.Thursday;
                case "friday":
                    return DayOfWeek.Friday;
                case "saturday":
                    return DayOfWeek.Saturday;
                default:
                    throw new ArgumentException("Unable to convert string parameter to a weekday");
            }
        }

        private DayOfWeek ParseDayOfWeek(int day)
        {
            // Integers 0 to 6 map to Sunday through Saturday, the same numbering DayOfWeek uses.
            // Values outside that range throw ArgumentException.
            switch (day)
            {
                case 0:
                    return DayOfWeek.Sunday;
                case 1:
                    return DayOfWeek.Monday;
                case 2:
                    return DayOfWeek.Tuesday;
                case 3:
                    return DayOfWeek.Wednesday;
                case 4:
                    return DayOfWeek.Thursday;
                case 5:
                    return DayOfWeek.Friday;
                case 6:
                    return DayOfWeek.Saturday;
                default:
                    throw new ArgumentException("Unable to convert string parameter to a weekday");
            }
        }

        private static DayOfWeekBetweenFunctionToken _instance = new DayOfWeekBetweenFunctionToken();

    }
}
