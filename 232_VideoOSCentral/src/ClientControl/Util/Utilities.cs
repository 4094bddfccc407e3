using System;
using Infragistics.Win.UltraWinSchedule;

namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// Static helpers. Every format and parse here follows the culture of the calling thread at the
	/// moment of the call.
	/// </summary>
	public class Utilities
	{
		#region Public properties

		/// <summary>
		/// Returns the current time format (based on the current culture)
		/// </summary>
		public static string TimeFormatString
		{
			get
			{
				string time = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
				// Removes the seconds field. For "HH:mm:ss", the first Replace gives "HH:mms" and
				// the second gives "HH:mm". "h:mm:ss tt" becomes "h:mm tt".
				time = time.Replace(":s", string.Empty);
				time = time.Replace("s", string.Empty);
				return time;
			}
		}

		/// <summary>
		/// Returns the current date format (based on the current culture)
		/// </summary>
		public static string DateFormatString
		{
			get
			{
				string date =System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
				// The "ddd " prefix adds the abbreviated day name in front of the short date, so
				// the en-US result is "ddd M/d/yyyy".
				return "ddd "+date;
			}
		}

		#endregion

		#region Date methods

		/// <summary>
		/// Returns the number of days in the specifed month (according to the GregorianCalendar object)
		/// </summary>
		/// <param name="date">Just the month and year part are used to calcuate the total number of days</param>
		/// <returns>Number of days according to the specified month and year - calculated with a GregorianCalendar object</returns>
		public static int GetTotalNumberOfDaysInMonth(DateTime date)
		{
			// This always uses the Gregorian calendar, even when the current culture uses another
			// one, so February gives 28 or 29 depending on the year.
			System.Globalization.GregorianCalendar gregCalendar = new System.Globalization.GregorianCalendar();	
			return gregCalendar.GetDaysInMonth(date.Year,date.Month);		
		}

		/// <summary>
        /// Returns an array of strings (7) describing the days of week (according to the current culture).
        /// </summary>
		internal static System.String[] DaysOfWeek
		{
			get
			{
				// Index 0 is Sunday, which matches the numeric values of DayOfWeek.
				return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
			}
		}

		/// <summary>
		/// Returns an array of strings (12) describing the months of the year (according to the current culture).
		/// </summary>
		internal static System.String[] MonthsOfYear
		{
			get
			{
				string mtext = null;
				string[] monthName = new string[12];
				// MonthNames has 13 entries, the last one empty for 12-month calendars, so only
				// the first 12 are copied.
				string[] monthNamesOriginal =System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;

				for(int i=0;i<12;i++)
				{
					mtext = monthNamesOriginal[i];
					monthName[i] = mtext;
				}
				return monthName;
			}
		}

		#endregion 

		#region TimeSpan methods ---------------------
		/// <summary>
		/// Picks the largest unit, trying months of 30 days, then weeks, days and hours. The unit
		/// must give at least 1 and a whole, half or quarter amount. Otherwise the text falls back
		/// to whole minutes.
		/// </summary>
		internal static string FormatTimeSpan(TimeSpan timeSpan, TimeSpanTxt timeSpanTxt, bool encloseInParentheses)
		{
			//Get the different values from the timespan (the timespan will not always have all these values)
			double minutes = timeSpan.TotalMinutes;
			double hours = Math.Abs(timeSpan.TotalHours);
			double days = Math.Abs(timeSpan.TotalDays);
			double weeks = Math.Abs((double)(days/7));
			double months = Math.Abs((double)(days/30));
			
			string durationText = string.Empty;
			if (minutes == 0) { durationText = "0 minutes"; } // 0 (in all formats) should always be "0 minutes"
			
			//Find the first non-zero item in the TimeSpan item and start the duration there
			string format = "f0";
			// 14 days gives "2 weeks", 10 days gives "10 days", and 90 minutes gives "1.5 hours".
			// Only amounts of exactly 1 or less take the singular word.
			if (IsFormattable(months, out format)) { durationText = months.ToString(format)+" "+(months > 1 ? timeSpanTxt.Months : timeSpanTxt.Month); }
			else if (IsFormattable(weeks, out format)) { durationText = weeks.ToString(format)+" "+(weeks > 1 ? timeSpanTxt.Weeks : timeSpanTxt.Week); }
			else if (IsFormattable(days, out format)) { durationText = days.ToString(format)+" "+(days > 1 ? timeSpanTxt.Days : timeSpanTxt.Day); }
			else if (IsFormattable(hours, out format)) { durationText = hours.ToString(format)+" "+(hours > 1 ? timeSpanTxt.Hours : timeSpanTxt.Hour); }
			else { durationText = minutes.ToString("f0")+" "+(minutes > 1 ? timeSpanTxt.Minutes : timeSpanTxt.Minute); }

			if (encloseInParentheses) { durationText = "("+durationText+")"; }

			return durationText;
		}

		/// <summary>
		/// Determines whether a double is formattable to the rounding accuracy of 0.25
		/// </summary>
		/// <param name="value"></param>
		/// <returns>Whether the double can be formatted as a string without losing any accuracy</returns>
		private static bool IsFormattable(double value, out string formatSpecifier)
		{
			formatSpecifier = "f0";
			bool isFormattable = false;
			// Values below 1 are rejected so that the caller drops to the next smaller unit. For
			// example, 0.5 days is shown as 12 hours.
			if (value < 1) { return false; }

			// A third fails and falls through: 20 minutes is 0.333 hours. "f1" and "f2" print 1.5
			// and 2.25 with the current culture's decimal separator.
			if (value % 1 == 0) 
			{ 
				isFormattable = true;
				formatSpecifier = "f0";
			}
			else if (value % 0.5 == 0) 
			{ 
				isFormattable = true;
				formatSpecifier = "f1";
			}
			else if ((value % 0.25 == 0) || (value % 0.75 == 0))
			{ 
				isFormattable = true;
				formatSpecifier = "f2";
			}
				
			return isFormattable;
		}

		internal static bool ParseTimeSpan(string value, TimeSpanTxt timeSpanTxt)
		{
			TimeSpan nulltimeSpan;
			// This overload only validates; the parsed value is discarded.
			return ParseTimeSpan(value, timeSpanTxt, out nulltimeSpan);
		}

		internal static bool ParseTimeSpan(string value, TimeSpanTxt timeSpanTxt, out TimeSpan timeSpan)
		{
			timeSpan = TimeSpan.Zero;
			if (value == null) { return false; }

			// Matching is case-insensitive because both sides are lowercased with the current
			// culture.
			value = value.ToLower();
			// Text must contain at least one unit word. Otherwise false is returned without trying
			// to read a number.
			if (value.IndexOf(timeSpanTxt.Minute.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Minutes.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Hour.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Hours.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Day.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Days.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Week.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Weeks.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Month.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Months.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Year.ToLower()) > -1 ||
				value.IndexOf(timeSpanTxt.Years.ToLower()) > -1)
			{
				string scrubber = value;
				bool minutes = false;
				bool hours = false;
				bool days = false;
				bool weeks = false;
				bool months = false;
				bool years = false;
				// Plural is checked before singular. When the singular word is contained in the
				// plural, removing the singular first would leave the plural's tail and the number
				// would not parse. Only the first unit found is used, in the order minutes, hours,
				// days, weeks, months, years.
				if (value.IndexOf(timeSpanTxt.Minutes.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Minutes.ToLower(), string.Empty);
					minutes=true;
				}
				else if (value.IndexOf(timeSpanTxt.Minute.ToLower()) > -1)
				{
					scrubber = scrubber.Replace(timeSpanTxt.Minute.ToLower(), string.Empty);
					minutes=true;
				}
				else if (value.IndexOf(timeSpanTxt.Hours.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Hours.ToLower(), string.Empty);
					hours=true;
				}
				else if (value.IndexOf(timeSpanTxt.Hour.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Hour.ToLower(), string.Empty);
					hours=true;
				}
				else if (value.IndexOf(timeSpanTxt.Days.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Days.ToLower(), string.Empty);
					days=true;
				}
				else if (value.IndexOf(timeSpanTxt.Day.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Day.ToLower(), string.Empty);
					days=true;
				}
				else if (value.IndexOf(timeSpanTxt.Weeks.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Weeks.ToLower(), string.Empty);
					weeks=true;
				}
				else if (value.IndexOf(timeSpanTxt.Week.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Week.ToLower(), string.Empty);
					weeks=true;
				}
				else if (value.IndexOf(timeSpanTxt.Months.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Months.ToLower(), string.Empty);
					months=true;
				}
				else if (value.IndexOf(timeSpanTxt.Month.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Month.ToLower(), string.Empty);
					months=true;
				}
				else if (value.IndexOf(timeSpanTxt.Years.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Years.ToLower(), string.Empty);
					years=true;
				}
				else if (value.IndexOf(timeSpanTxt.Year.ToLower()) > -1) 
				{
					scrubber = scrubber.Replace(timeSpanTxt.Year.ToLower(), string.Empty);
					years=true;
				}
				scrubber = scrubber.Trim();
				try
				{
					// The leftover text is read with the current culture. A second unit or an
					// extra word makes it throw, and the catch returns false. So "1 hour 30
					// minutes" is rejected, because only "minutes" is removed.
					double tmpValue = System.Convert.ToDouble(scrubber);
					// Weeks, months and years become 7, 30 and 365 days, so "2 weeks" is 14 days.
					// An amount too large for TimeSpan throws and returns false.
					if (minutes) { timeSpan = TimeSpan.FromMinutes(tmpValue); }
					else if (hours) { timeSpan = TimeSpan.FromHours(tmpValue); }
					else if (days) { timeSpan = TimeSpan.FromDays(tmpValue); }
					else if (weeks) { timeSpan = TimeSpan.FromDays(tmpValue * 7); }
					else if (months) { timeSpan = TimeSpan.FromDays(tmpValue * 30); }
					else if (years) { timeSpan = TimeSpan.FromDays(tmpValue * 365); }
					// timeSpan is already set at this point, so a zero or negative amount still
					// fills it while the result is false.
					return (tmpValue > 0);
				}
				catch
				{
					return false;
				}
			}
			return false;
		}
		#endregion 

		#region Recurrence methods
		internal static RecurrencePatternDaysOfWeek GetRecurrencePatternDaysOfWeekFromDayOfWeek(DayOfWeek dayOfWeek)
		{
			// This relies on the flags enum running from Sunday as 1 up to Saturday as 64,
			// matching DayOfWeek's 0 to 6. Wednesday (3) becomes 8.
			int daysOfWeek = (int)dayOfWeek;
			int daysOfWeek2 = (int)(Math.Pow(2,daysOfWeek));
			RecurrencePatternDaysOfWeek rpDow = (RecurrencePatternDaysOfWeek)daysOfWeek2;
			return rpDow;
		}

		/// <summary>
		/// The first four occurrences map to First through Fourth by position, and only a fifth
		/// returns Last. In a month whose 1st is a Monday, the 22nd is Fourth and the 29th is Last.
		/// </summary>
		internal static RecurrencePatternOccurrenceOfDayInMonth GetOccurrenceOfDayInMonth(DateTime date)
		{
			// Starts at midnight on the 1st. The loop then walks at most six days forward to the
			// first date with the same weekday.
			DateTime time = new DateTime(date.Year,date.Month,1,0,0,0);
			for(int i=1; i<=7;i++)
			{
				if (time.DayOfWeek == date.DayOfWeek) { // This is the first day in the month (for this day of the week)
					break;
				}
				
				time = time.AddDays(1);
			}

			// if it's the first occurrence of this day in the month
			if (time.Date == date.Date) { return RecurrencePatternOccurrenceOfDayInMonth.First; }

			// for testing whether the date falls in another month, we add the interval od days to the start date of the month (saved in time)
			DateTime testDate = time.Date;

			// add 1 week (7 days), if that doesn't shift month, it may be the second occurrence in the month
			testDate = testDate.AddDays(7);
			if (testDate.Month != date.Month) { return RecurrencePatternOccurrenceOfDayInMonth.Last; }
			if (testDate == date.Date) { return RecurrencePatternOccurrenceOfDayInMonth.Second; }

			// add 1 week, if that doesn't shift month, it may be the third occurrence in the month
			testDate = time.Date.AddDays(14);
			if (testDate.Month != date.Month) { return RecurrencePatternOccurrenceOfDayInMonth.Last; }
			if (testDate == date.Date) { return RecurrencePatternOccurrenceOfDayInMonth.Third; }

			// add another week, and if still in the same month it may be the fourth occurrence in the month
			testDate = time.Date.AddDays(21);
			if (testDate.Month != date.Month) { return RecurrencePatternOccurrenceOfDayInMonth.Last; }
			if (testDate == date.Date) { return RecurrencePatternOccurrenceOfDayInMonth.Fourth; }

			// in case it's the last occurrence in the month 
			return RecurrencePatternOccurrenceOfDayInMonth.Last;

		}

		/// <summary>
		/// Returns the smallest gap in whole days between consecutive selected weekdays. Monday and
		/// Thursday give gaps of 3 and 4, so the result is 3 days.
		/// </summary>
		internal static TimeSpan GetShortestDurationFromDaysOfWeek(RecurrencePatternDaysOfWeek daysOfWeek)
		{
			// The week is held twice so that gaps wrapping past Saturday are measured. Saturday
			// plus Sunday gives 1, not 6.
			bool[] week = new bool[14];

			// Initializing arrays to false
			for(int i=0; i<14; i++) { week[i] = false; }

			// Creating first week - with values from daysOfWeek
			for(int i=0; i<7; i++)
			{
				// Bit i is day i counting from Sunday, the same mapping as
				// GetRecurrencePatternDaysOfWeekFromDayOfWeek.
				int day = (int)Math.Pow(2,i);
				week[i] = (((int)daysOfWeek & day) == day ?  true : false); 
			}

			// Transfer the first week to a second week
			for(int i=7; i<14; i++)
			{ week[i] = week[i-7]; }
			
			// Screening duration
			int startIndex = -1;
			// Starts at 7, so a single selected day, or none, returns one week.
			int shortestDuration = 7;		
			for(int i = 0; i< 14; i++)
			{
				if (week[i] == true)
				{ 
					//Set the startIndex or calculate the duration and set the startIndex (if a new start happens)
					if (week[i] == true && startIndex == -1) { startIndex = i; }
					else if (week[i] == true && startIndex >= 0)
					{
						int tmpDuration = i - startIndex;
						shortestDuration = Math.Min(shortestDuration, tmpDuration);
						startIndex = i;
					}
				}
			}

			// Returning timespan
			return new TimeSpan(shortestDuration,0,0,0);
		}

		internal static bool AreRecurrencesEqual(AppointmentRecurrence recurrence1, AppointmentRecurrence recurrence2)
		{
			// Two nulls count as equal; a single null counts as unequal.
			if (recurrence1 == null && recurrence2 == null) { return true; }
			else if (recurrence1 == null && recurrence2 != null) { return false; }
			else if (recurrence2 == null && recurrence1 != null) { return false; }
			// Equality rests only on these properties. The DateTime values are compared with ==,
			// so they must match to the tick.
			return	(recurrence1.OccurrenceStartTime == recurrence2.OccurrenceStartTime &&
				recurrence1.OccurrenceDuration == recurrence2.OccurrenceDuration &&
				recurrence1.PatternDayOfMonth == recurrence2.PatternDayOfMonth &&
				recurrence1.PatternDaysOfWeek == recurrence2.PatternDaysOfWeek &&
				recurrence1.PatternFrequency == recurrence2.PatternFrequency &&
				recurrence1.PatternInterval == recurrence2.PatternInterval &&
				recurrence1.PatternMonthOfYear == recurrence2.PatternMonthOfYear &&
				recurrence1.PatternOccurrenceOfDayInMonth == recurrence2.PatternOccurrenceOfDayInMonth &&
				recurrence1.PatternType == recurrence2.PatternType &&
				recurrence1.RangeEndDate == recurrence2.RangeEndDate &&
				recurrence1.RangeLimit == recurrence2.RangeLimit &&
				recurrence1.RangeMaxOccurrences == recurrence2.RangeMaxOccurrences &&
				recurrence1.RangeStartDate == recurrence2.RangeStartDate);
		}
		#endregion

		#region Validation methods

		/// <summary>
		/// Determines whether the string is a valid integer between min and max (inclusive)
		/// </summary>
		/// <param name="s">The string that is to be validated</param>
		/// <returns>true - if the string is a valid number</returns>
		public static bool ValidateInt(string s, int min, int max)
		{
			try 
			{
				// Parses with the current culture. Null, non-numeric text and values outside Int32
				// all throw and return false. Both bounds are inclusive.
				int i = int.Parse(s);
				if (i < min) { return false; }
				if (i > max) { return false; }
			}
			catch (Exception) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Determines whether the string is a valid time string.
		/// </summary>
		/// <param name="s">The string that is to be validated</param>
		/// <returns>true - if the string can be parsed as a DateTime</returns>
		public static bool ValidateTime(string s) 
		{
			try {
				// Any text DateTime.Parse accepts under the current culture passes, including a
				// date with no time. Null throws and returns false.
				DateTime.Parse(s);
				return true;
			}
			catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// This method validates whether the duration string can be parsed and is a valid duration (not a timespan equal to 0)
		/// </summary>
		/// <param name="s">The duration string to be validated</param>
		/// <param name="timeSpanTxt">The TimeSpanTxt object used to parse</param>
		public static bool ValidateDuration(string s, TimeSpanTxt timeSpanTxt)
		{
			try
			{
				// True only for a positive amount with a known unit word. An exception from the
				// parser, such as one caused by a null unit word in timeSpanTxt, also gives false.
				bool s2 = ParseTimeSpan(s, timeSpanTxt);
				return s2;
			}
			catch (Exception)
			{
				return false;
			}
		}

        ///<summary>
        ///Returns whether the value of the CalendarCombo can be converted to a date.
        ///</summary>
        ///<param name="calCtl">The CalendarCombo to be validated</param>
        public static bool ValidateDate(UltraCalendarCombo calCtl)
		{
			try
			{
				// Unboxing throws for a null Value or one that is not a DateTime, and that returns
				// false.
				DateTime oValue = (DateTime)calCtl.Value;
				return true;
			}
			catch (Exception)
			{
				return false;
			}

		}

		#endregion 
	}
}
