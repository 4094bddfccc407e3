/*
 * Decides whether a trigger event's local weekday falls inside a weekday range taken from a rule
 * expression. Evaluate pops two operands off the shared result stack, turns each into a DayOfWeek
 * through one of the two ParseDayOfWeek overloads, and pushes a single BooleanValueToken back. The
 * class keeps no per-call state, so every caller uses the one shared instance.
 */
using System;
using System.Globalization;
using System.Collections;

namespace VideoOS.Shared.Rule.ConditionToken
{
    internal class DayOfWeekBetweenFunctionToken : FunctionToken, IEvaluate
    {
        // Allow this code to be called without explicitly creating an instance.
        static DayOfWeekBetweenFunctionToken _instance = new DayOfWeekBetweenFunctionToken();

        /// <summary>
        /// Private, so Instance is the only way to obtain the token.
        /// </summary>
        private DayOfWeekBetweenFunctionToken()
        {
        }

        public static DayOfWeekBetweenFunctionToken Instance
        {
            get { return _instance; }
        }

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            DayOfWeek dayOfWeekEnd;
            DayOfWeek dayOfWeekStart;
            // The operand popped first was pushed last, and it becomes the range's upper bound. An
            // item that is not a ValueToken throws InvalidCastException here.
            ValueToken param1 = (ValueToken)resultStack.Pop();
            ValueToken param2 = (ValueToken)resultStack.Pop();

            // Any operand that is not an IntegerValueToken is cast to StringValueToken, so a token
            // of another type throws at the cast.
            if (param2 is IntegerValueToken)
            {
                dayOfWeekEnd = ParseDayOfWeek(((IntegerValueToken)param2).Value);
            }
            else
            {
                dayOfWeekEnd = ParseDayOfWeek(((StringValueToken)param2).Value);
            }

            if (param1 is IntegerValueToken)
            {
                dayOfWeekStart = ParseDayOfWeek(((IntegerValueToken)param1).Value);
            }
            else
            {
                dayOfWeekStart = ParseDayOfWeek(((StringValueToken)param1).Value);
            }

            BooleanValueToken result = new BooleanValueToken();
            // The weekday is taken from local time, so an event just after midnight UTC can count
            // as the previous or next day, depending on the machine's time zone.
            DateTime dateTime = triggerEvent.Time.ToLocalTime();
            // When dayOfWeekEnd is lower or equal, the match is the inclusive span from it up to
            // dayOfWeekStart. For example, end Monday(1) and start Friday(5) match Monday to
            // Friday, and equal days match only that day.
            if (dayOfWeekEnd <= dayOfWeekStart)
            {
                result.Value = dateTime.DayOfWeek >= dayOfWeekEnd && ((dateTime.DayOfWeek > dayOfWeekStart)) == false;
            }
            else
            {
                // Otherwise the span wraps past Saturday. For example, end Friday(5) and start
                // Monday(1) match Friday to Monday.
                result.Value = dateTime.DayOfWeek >= dayOfWeekEnd || ((dateTime.DayOfWeek > dayOfWeekStart)) == false;
            }
            // The caller reads the range test from the top of the stack.
            resultStack.Push(result);
        }

        private DayOfWeek ParseDayOfWeek(string day)
        {
            // Lowercasing with the invariant culture lets "Monday" and "MONDAY" both match. A null
            // name throws before the switch is reached.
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
            // The accepted numbers 0 to 6 follow the DayOfWeek numbering, which starts at Sunday.
            // Any other number throws ArgumentException.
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
    }

}
