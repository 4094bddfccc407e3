using System;

namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// A span of recorded time, from the begin to the end timestamp of a record (the media database's
	/// time slice). <see cref="Invalid"/> stands for no slice: its begin lies after its end.
	/// </summary>
	public struct DateTimeSlice
	{
		public DateTime m_BeginTimeStamp;
		public DateTime m_EndTimeStamp;

		public static readonly DateTimeSlice Invalid = new DateTimeSlice(DateTime.MaxValue, DateTime.MinValue);

		public DateTimeSlice(DateTime beginTimeStamp, DateTime endTimeStamp)
		{
			m_BeginTimeStamp = beginTimeStamp;
			m_EndTimeStamp = endTimeStamp;
		}

		public bool IsValid
		{
			get { return m_BeginTimeStamp <= m_EndTimeStamp; }
		}
	}
}
