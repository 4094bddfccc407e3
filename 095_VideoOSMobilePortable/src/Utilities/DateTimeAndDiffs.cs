/*
 * Pairs a DateTime with a TimeSpan offset; the parameterless constructor starts from
 * DateTime.MinValue and a zero span.
 */
using System;
namespace VideoOS.Mobile.Portable.Utilities
{
    internal class DateTimeAndDiffs
    {
        public DateTime DateTime { get; set; }
        public TimeSpan TimeSpan { get; set; }

		public DateTimeAndDiffs(DateTime dateTime, TimeSpan timeSpan)
		{
			this.DateTime = dateTime;
            this.TimeSpan = timeSpan;
		}

		public DateTimeAndDiffs()
		{
			this.DateTime = System.DateTime.MinValue;
            this.TimeSpan = System.TimeSpan.Zero;
		}
	}
}
