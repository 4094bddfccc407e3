using System;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Exception raised when schedule data is not valid.
	/// </summary>
	public class ValidateScheduleDataException : ApplicationException
	{
		/// <summary>
		/// Create ValidateScheduleDataException
		/// </summary>
		/// <param name="message"></param>
		public ValidateScheduleDataException(string message) : base(message)
		{
		}
	}
}
