using System;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// LiveStatusEvents Event args
	/// </summary>
	public class LiveStatusEventArgs : EventArgs
	{
		/// <summary>
		/// Informs the current status Flags
		/// </summary>
		public StatusFlags CurrentStatusFlags;
		/// <summary>
		/// Informs the status Flags that have changed
		/// </summary>
		public StatusFlags ChangedStatusFlags;
	}
}
