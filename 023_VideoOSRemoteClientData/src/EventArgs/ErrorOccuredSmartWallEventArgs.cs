using System;

namespace VideoOS.RemoteClient.Data.EventArgs
{
	/// <summary>
	/// Event for notification of an error in the data layer
	/// </summary>
	public class ErrorOccuredSmartWallEventArgs : ErrorOccuredEventArgs
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="exception">Exception that occurred</param>
		/// <param name="serverId">The server id</param>
		public ErrorOccuredSmartWallEventArgs(Exception exception, Guid serverId)
			: base(exception, serverId)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="exception">Exception that occurred</param>
		/// <param name="serverId">The server Id</param>
		/// <param name="requestName">The request name</param>
		public ErrorOccuredSmartWallEventArgs(Exception exception, Guid serverId, string requestName)
			: base(exception, serverId, requestName)
		{
		}

		/// <summary>
		/// Change monitor id, if exception relate to a specific monitor
		/// </summary>
		public Guid MonitorId { get; set; }
	}
}
