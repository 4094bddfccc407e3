using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Information about the connection state.
	/// </summary>
	public class ConnectionStateEventArgs : EventArgs
	{
		/// <summary>
		/// Is the connection up.
		/// </summary>
		public bool IsConnected;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="up"></param>
		public ConnectionStateEventArgs(bool up)
		{
			// True when the connection is up, and false when it is down.
			IsConnected = up;
		}
	}
}
