/*
 * A single shared rule function that pops one argument of day values off the result stack and
 * pushes back a BooleanValueToken. The result tells whether the trigger event's time, converted to
 * local time, falls on any listed weekday. Integer days and day-name strings are both accepted and
 * mapped to System.DayOfWeek by two overloads.
 */
using System;
using System.Collections;
using System.Globalization;

namespace VideoOS.Shared.Rule.ConditionToken
{
    /// <summary>
    /// Summary description for WeekdayIsOneOf.
    /// </summary>
    internal class WeekdayIsOneOfFunctionToken : FunctionToken, IEvaluate
    {
        #region Private Fields

        /// <summary>
        /// Created once, and the constructor is private, so Instance is the only way to get this
        /// token.
        /// </summary>
        private static WeekdayIsOneOfFunctionToken _instance = new WeekdayIsOneOfFunctionToken();

        #endregion

        #region Private Methods

        private WeekdayIsOneOfFunctionToken() : base() { }

        public static WeekdayIsOneOfFunctionToken Instance
        {
            get { return _instance; }
        }

        #endregion

        #region IEvaluate Members

        public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // Expects the day list to have been pushed onto the stack already; the stack is left
            // holding the result in its place.
            ValueToken days = (ValueToken)resultStack.Pop();
            BooleanValueToken result = new BooleanValueToken(false);
            System.DayOfWeek dayToCheck;
            // Any value token that is not an integer array is cast to StringArrayToken, so other
            // token types make the cast throw.
            if (days is IntegerArrayToken)
            {
                IntegerArrayToken dayParameters = (IntegerArrayToken)days;
                for (var i = 0; i < dayParameters.Value.Length; i++)
                {
                    dayToCheck = ParseDayOfWeek(dayParameters.Value[i]);
                    // The checks are ORed together. For an event on a local Wednesday with days
                    // {1, 3}, Monday gives false and Wednesday gives true, so the result is true.
                    // Every entry is still parsed after a match, so an invalid entry throws even
                    // then, and an empty list gives false.
                    result.Value = result.Value || (triggerEvent.Time.ToLocalTime().DayOfWeek == dayToCheck);
                }
            }
            else
            {
                StringArrayToken dayParameters = (StringArrayToken)days;
                for (var i = 0; i < dayParameters.Value.Length; i++)
                {
                    dayToCheck = ParseDayOfWeek(dayParameters.Value[i]);
                    result.Value = result.Value || (triggerEvent.Time.ToLocalTime().DayOfWeek == dayToCheck);
                }
            }
            resultStack.Push(result);
        }

        private System.DayOfWeek ParseDayOfWeek(string day)
        {
            // Lower-casing with the invariant culture makes matching case-insensitive, so "MONDAY"
            // works, but abbreviations such as "Mon" throw.
            switch (day.ToLower(CultureInfo.InvariantCulture))
            {
                case "sunday":
                    return System.DayOfWeek.Sunday;
                case "monday":
                    return System.DayOfWeek.Monday;
                case "tuesday":
                    return System.DayOfWeek.Tuesday;
                case "wednesday":
                    return System.DayOfWeek.Wednesday;
                case "thursday":
                    return System.DayOfWeek.Thursday;
                case "friday":
                    return System.DayOfWeek.Friday;
                case "saturday":
                    return System.DayOfWeek.Saturday;
                default:
                    throw new ArgumentException("Unable to convert string parameter to a weekday");
            }
        }

        private System.DayOfWeek ParseDayOfWeek(int day)
        {
            // Uses 0 for Sunday up to 6 for Saturday, the same numbering as System.DayOfWeek; any
            // value outside 0–6 throws.
            switch (day)
            {
                case 0:
                    return System.DayOfWeek.Sunday;
                case 1:
                    return System.DayOfWeek.Monday;
                case 2:
                    return System.DayOfWeek.Tuesday;
                case 3:
                    return System.DayOfWeek.Wednesday;
                case 4:
                    return System.DayOfWeek.Thursday;
                case 5:
                    return System.DayOfWeek.Friday;
                case 6:
                    return System.DayOfWeek.Saturday;
                default:
                    throw new ArgumentException("Unable to convert string parameter to a weekday");
            }
        }
        #endregion
    }
}
