/*
 * Converts between millisecond counts and DateTime values measured from a 1970 epoch that the
 * current time zone shifts to local clock time, with a whole-hour daylight saving correction. Each
 * From method adds the zone's daylight delta when its result falls in daylight time. Each To
 * method subtracts that delta when its input does, so the pairs undo each other.
 */
using System;

namespace VideoOS.Central.ClientControl.Controls.Playback
{
	internal class TimeConverter
	{
		private static readonly DateTime _dt1970;

		static TimeConverter() {
			_dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); 
		}

		public static DateTime FromDouble(double milesec) {
			// The long cast drops fractional milliseconds, so 1500.9 becomes 1500 ms, or
			// 15,000,000 ticks.
			DateTime r = _dt1970 + new TimeSpan(((long)milesec)*10000);
			if(TimeZone.CurrentTimeZone.IsDaylightSavingTime(r))
			{
				// This day light savings time
				System.Globalization.DaylightTime day = 
					TimeZone.CurrentTimeZone.GetDaylightChanges(r.Year);
				// Delta.Hours keeps only the whole-hour part. A one-hour delta turns 10:00 into
				// 11:00, while a 30-minute delta adds nothing.
				r = r.AddHours(day.Delta.Hours);
			}
			return r;
		}

		public static DateTime FromInt(int milesec) {
			DateTime r = _dt1970 + new TimeSpan(((long)milesec)*10000);
			if(TimeZone.CurrentTimeZone.IsDaylightSavingTime(r))
			{
				// This day light savings time
				System.Globalization.DaylightTime day = 
					TimeZone.CurrentTimeZone.GetDaylightChanges(r.Year);
				r = r.AddHours(day.Delta.Hours);
			}
			return r;
		}

		public static DateTime FromString(string milesecString) {
			DateTime r = _dt1970 + new TimeSpan(long.Parse(milesecString)*10000);
			if(TimeZone.CurrentTimeZone.IsDaylightSavingTime(r))
			{
				// This day light savings time
				System.Globalization.DaylightTime day = 
					TimeZone.CurrentTimeZone.GetDaylightChanges(r.Year);
				r = r.AddHours(day.Delta.Hours);
			}
			return r;
		}

		public static double ToDouble(DateTime time) {
			if(TimeZone.CurrentTimeZone.IsDaylightSavingTime(time))
			{
				// This day light savings time
				System.Globalization.DaylightTime day = 
					TimeZone.CurrentTimeZone.GetDaylightChanges(time.Year);
				TimeSpan delta = day.Delta;
				time = time.AddHours(-delta.Hours);
			}
			// Dividing the ticks by 10000 truncates to whole milliseconds, so 15,009,999 ticks
			// give 1500.
			return (double)((time - _dt1970).Ticks / 10000);
		}

		public static int ToInt(DateTime time) {
			if(TimeZone.CurrentTimeZone.IsDaylightSavingTime(time))
			{
				// This day light savings time
				System.Globalization.DaylightTime day = 
					TimeZone.CurrentTimeZone.GetDaylightChanges(time.Year);
				TimeSpan delta = day.Delta;
				time = time.AddHours(-delta.Hours);
			}
			return (int)((time - _dt1970).Ticks / 10000);
		}
	}
}
