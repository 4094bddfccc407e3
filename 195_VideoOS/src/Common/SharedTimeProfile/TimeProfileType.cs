namespace VideoOS.Common.SharedTimeProfile
{
	/// <summary>
	/// Specifies the types of time profiles that can be used for scheduling.
	/// </summary>
	public enum TimeProfileType
	{
		/// <summary>
		/// A calendar-based time profile.
		/// </summary>
		CalendarProfile = 1,

		/// <summary>
		/// A sunclock-based time profile.
		/// </summary>
		SunclockProfile = 2
	}
}
