using System;

namespace VideoOS.RemoteClient.Application.Managers
{
	/// <summary>
	/// Event data for an offline-mode event; the span is fixed at construction and cannot be
	/// changed by handlers.
	/// </summary>
	public class OfflineSpanEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the time span for which SmartClient was in offline mode.
		/// </summary>
	    public TimeSpan OfflineSpan { get; private set; }
		
		/// <summary>
		/// Creates a new instance of the <see cref="OfflineSpanEventArgs"/> class.
		/// </summary>
		public OfflineSpanEventArgs(TimeSpan offlineSpan)
		{
			OfflineSpan = offlineSpan;
		}
	}
}
