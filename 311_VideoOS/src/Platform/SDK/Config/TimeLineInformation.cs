using System;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Time line information of a device: Count intervals of Interval microseconds from BeginTime, one
	/// character of Data for each interval.
	/// </summary>
	public class TimeLineInformation
	{
		internal TimeLineInformation(Guid deviceId, Guid type, DateTime beginTime, long interval, int count, string data)
		{
			DeviceId = deviceId;
			Type = type;
			BeginTime = beginTime;
			Interval = interval;
			Count = count;
			Data = data;
		}

		/// <summary>
		/// The device the information is about.
		/// </summary>
		public Guid DeviceId { get; private set; }

		/// <summary>
		/// The kind of time line (for example motion or recording).
		/// </summary>
		public Guid Type { get; private set; }

		/// <summary>
		/// The time of the first interval.
		/// </summary>
		public DateTime BeginTime { get; private set; }

		/// <summary>
		/// The length of one interval in microseconds.
		/// </summary>
		public long Interval { get; private set; }

		/// <summary>
		/// The number of intervals.
		/// </summary>
		public int Count { get; private set; }

		/// <summary>
		/// One character for each interval.
		/// </summary>
		public string Data { get; private set; }
	}
}
