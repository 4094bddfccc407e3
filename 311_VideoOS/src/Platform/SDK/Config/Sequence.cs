using System;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// A recorded sequence of a device: when it began, when it was triggered and when it ended.
	/// </summary>
	public class Sequence
	{
		internal Sequence(DateTime beginTime, DateTime triggerTime, DateTime endTime)
		{
			BeginTime = beginTime;
			TriggerTime = triggerTime;
			EndTime = endTime;
		}

		/// <summary>
		/// The time the sequence began.
		/// </summary>
		public DateTime BeginTime { get; internal set; }

		/// <summary>
		/// The time the sequence was triggered.
		/// </summary>
		public DateTime TriggerTime { get; internal set; }

		/// <summary>
		/// The time the sequence ended.
		/// </summary>
		public DateTime EndTime { get; internal set; }
	}
}
