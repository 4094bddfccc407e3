using System;

namespace VideoOS.Common.SharedTimeProfile
{
	/// <summary>
	/// Interface for evaluating time profile conditions and calculating appointment durations.
	/// </summary>
	public interface ITimeProfileEvaluation
	{
		/// <summary>
		/// Determines if a time profile is active at the specified UTC time.
		/// </summary>
		/// <param name="id">The unique identifier of the time profile.</param>
		/// <param name="utcTime">The UTC time to evaluate.</param>
		/// <returns><c>true</c> if the time profile is active; otherwise, <c>false</c>.</returns>
		bool EvaluateTimeProfile(Guid id, DateTime utcTime);

		/// <summary>
		/// Calculates the duration of an appointment within a time profile starting at the specified UTC time.
		/// </summary>
		/// <param name="id">The unique identifier of the time profile.</param>
		/// <param name="utcTime">The UTC time when the appointment starts.</param>
		/// <param name="searchInterval">The interval to search for the appointment duration.</param>
		/// <returns>The duration of the appointment as a <see cref="TimeSpan"/>.</returns>
		TimeSpan GetAppointmentDuration(Guid id, DateTime utcTime, TimeSpan searchInterval);
	}
}
