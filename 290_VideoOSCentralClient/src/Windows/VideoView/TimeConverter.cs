using System;
using VideoOS.Central.Client.Windows.VideoView;

 
namespace VideoOS.Central.Client.Windows.VideoView
{
    class TimeConverter
    {
        /// <summary>
        /// Epoch converted to local time once per process; in a UTC+1 zone it is 1970-01-01 01:00.
        /// </summary>
        static private readonly DateTime _dt1970;
        
        static TimeConverter() 
        {
            _dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        }

        public static DateTime FromDouble(double milesec)
        {
            // The cast to long drops fractional milliseconds, and multiplying by 10000 turns
            // milliseconds into 100-nanosecond ticks: 1500 ms gives 15,000,000 ticks.
            DateTime loc = _dt1970 + new TimeSpan((long)milesec * 10000L);
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(loc))
            {
                System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(loc.Year);
                // Only the Hours part of the delta is applied.
                loc = loc.AddHours(daylightTime.Delta.Hours);
            }
            return loc;
        }

        public static DateTime FromInt(int milesec)
        {
            DateTime loc = _dt1970 + new TimeSpan((long)milesec * 10000L);
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(loc))
            {
                System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(loc.Year);
                loc = loc.AddHours(daylightTime.Delta.Hours);
            }
            return loc;
        }

        public static DateTime FromString(string milesecString)
		{
            // Int64.Parse throws on text that is not a whole number.
            DateTime loc = _dt1970 + new TimeSpan(Int64.Parse(milesecString) * 10000L);
			if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(loc))
			{
                System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(loc.Year);
				loc=loc.AddHours(daylightTime.Delta.Hours);
			}
			return loc;
		}

        public static double ToDouble(DateTime time)
        {
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(time))
            {
                System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(time.Year);
                TimeSpan span = daylightTime.Delta;
                time = time.AddHours(-span.Hours);
            }
            // The integer division drops sub-millisecond ticks before the result becomes a double.
            return (time - _dt1970).Ticks / 10000L;
        }

        public static int ToInt(DateTime time)
        {
            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(time))
            {
                System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(time.Year);
                TimeSpan span = daylightTime.Delta;
                time = time.AddHours(-span.Hours);
            }
            // An int holds at most int.MaxValue milliseconds, about 24.8 days after the reference,
            // and this unchecked cast wraps larger spans.
            return (int)((time - _dt1970).Ticks / 10000L);
        }
    }
}
