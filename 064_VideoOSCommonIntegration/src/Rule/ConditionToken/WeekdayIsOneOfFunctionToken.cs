/*
 * Condition function that tests whether the event's local weekday is in a list. The list arrives
 * as either an integer array (0 to 6) or a string array of day names. Each entry is parsed by one
 * of two ParseDayOfWeek overloads, and a BooleanValueToken with the outcome is pushed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Globalization;

namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    [DebuggerDisplay("WeekdayIsOneOfFunctionToken")]
    class WeekdayIsOneOfFunctionToken : FunctionToken, IEvaluate 
    {
        static private WeekdayIsOneOfFunctionToken _instance = new WeekdayIsOneOfFunctionToken();

        private WeekdayIsOneOfFunctionToken() :
            base()
        {
        }

        public static WeekdayIsOneOfFunctionToken Instance
        {
            get
            {
                return _instance;
            }
        }
       
        virtual public void Evaluate(TriggerEvent triggerEvent, Stack resultStack)
        {
            // A single argument is popped: the day list.
            ValueToken operand = (ValueToken)resultStack.Pop();

            // The result starts false, so an empty list yields false.
            BooleanValueToken resultToken = new BooleanValueToken(false);

			// Check if weekday got two different token types.
            if (operand as IntegerArrayToken != null)
            {
                // Integer array token
                IntegerArrayToken integerArrayToken = operand as IntegerArrayToken;

                // There is no early exit: every entry is parsed even after a match, so an invalid
                // entry throws even when an earlier day already matched.
                for(int i=0; i<integerArrayToken.Value.Length; i++)
                {
                    DayOfWeek weeKday = ParseDayOfWeek(integerArrayToken.Value[i]);
                    // The event time is converted to local time before taking the weekday, so the
                    // day follows the machine's time zone.
                    resultToken.Value = resultToken.Value || (triggerEvent.Time.ToLocalTime().DayOfWeek == weeKday);
                }
            }
			else
            {
                // String array token

                StringArrayToken stringArrayToken = operand as StringArrayToken;

                // Same accumulation as the integer branch, but with names. For example, ["Monday",
                // "friday"] matches an event on Monday or Friday.
                for(int i=0; i<stringArrayToken.Value.Length; i++)
                {
                    DayOfWeek weeKday = ParseDayOfWeek(stringArrayToken.Value[i]);
                    resultToken.Value = resultToken.Value || (triggerEvent.Time.ToLocalTime().DayOfWeek == weeKday);
                }
            }

            resultStack.Push(resultToken);
        }


		private DayOfWeek ParseDayOfWeek(string day)
		{
	        // Names are lowercased with the invariant culture, so "MONDAY" and "Monday" both
	        // match. Abbreviations such as "mon" fall to the default and throw ArgumentException.
	        switch(day.ToLower(CultureInfo.InvariantCulture))
			{
				case "sunday": return DayOfWeek.Sunday;
				case "monday": return DayOfWeek.Monday;
				case "tuesday": return DayOfWeek.Tuesday;
				case "wednesday": return DayOfWeek.Wednesday;
				case "thursday": return DayOfWeek.Thursday;
				case "friday": return DayOfWeek.Friday;
				case "saturday": return DayOfWeek.Saturday;
				default: 
					throw new ArgumentException("Unable to convert string parameter to a weekday");
			}

		}

		private DayOfWeek ParseDayOfWeek(int day)
		{
	        // The numbering follows DayOfWeek, with 0 for Sunday and 6 for Saturday. For example,
	        // [1, 5] means Monday and Friday. Values outside 0 to 6 throw ArgumentException.
	        switch(day)
			{
				case 0: return DayOfWeek.Sunday;
				case 1: return DayOfWeek.Monday;
				case 2: return DayOfWeek.Tuesday;
				case 3: return DayOfWeek.Wednesday;
				case 4: return DayOfWeek.Thursday;
				case 5: return DayOfWeek.Friday;
				case 6: return DayOfWeek.Saturday;
				default: 
					throw new ArgumentException("Unable to convert string parameter to a weekday");
			}

		}

	}
}
