/*
 * Loads singular and plural words for six time units once from a resource manager, so that
 * Utilities can format and parse durations with them.
 */
using System.Resources;

namespace VideoOS.Central.ClientControl.Util
{
	public class TimeSpanTxt
	{
		#region Public Constructor
		
		/// <summary>
		/// GetString uses the current UI culture, and ParseTimeSpan lowercases every field, so each
		/// key needs a value.
		/// </summary>
		public TimeSpanTxt(System.Resources.ResourceManager resMan)
		{
			Minutes = resMan.GetString("MinutePlural");
			Minute = resMan.GetString("MinuteSingle");
			Hours = resMan.GetString("HourPlural");
			Hour = resMan.GetString("HourSingle");
			Days = resMan.GetString("DayPlural");
			Day = resMan.GetString("DaySingle");
			Weeks = resMan.GetString("WeekPlural");
			Week = resMan.GetString("WeekSingle");
			Months = resMan.GetString("MonthPlural");
			Month = resMan.GetString("MonthSingle");
			Years = resMan.GetString("YearPlural");
			Year = resMan.GetString("YearSingle");
		}
		#endregion

		#region Public Variable fields
		/// <summary>
		/// FormatTimeSpan takes the plural above 1, so 1.5 months reads Months; ParseTimeSpan tests
		/// plural before singular.
		/// </summary>
		public string Minutes;
		public string Minute;
		public string Hours;
		public string Hour;
		public string Days;
		public string Day;
		public string Weeks;
		public string Week;
		public string Months;
		public string Month;
		public string Years;
		public string Year;
		#endregion
	}
}
