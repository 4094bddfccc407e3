using System;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// An alert type of a system, as its configuration lists it.
	/// </summary>
	public class Alert
	{
		private ISystemInfo _systemInfo;

		internal Alert(Guid alertTypeId, DateTime time, ISystemInfo systemInfo, string name)
		{
			AlertTypeId = alertTypeId;
			Time = time;
			_systemInfo = systemInfo;
			Name = name;
		}

		/// <summary>
		/// The id of the alert type.
		/// </summary>
		public Guid AlertTypeId { get; private set; }

		/// <summary>
		/// The time of the alert; DateTime.MinValue for an alert type that has not occurred.
		/// </summary>
		public DateTime Time { get; private set; }

		/// <summary>
		/// The name of the alert type.
		/// </summary>
		public string Name { get; private set; }
	}
}
