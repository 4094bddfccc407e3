using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job
{
	/// <summary>
	/// Cancel token for canceling export job.
	/// </summary>
	public class CancelFlag : ICancelFlag
	{
        /// <summary>
		/// Event subscribe to this if you need to be notified when cancel flag is changed.
        /// </summary>
		public event EventHandler CancelFlagChanged;

		/// <summary>
		/// Volatile so a cancel set on one thread is seen by the export thread polling it without
		/// locking.
		/// </summary>
		private volatile bool _isCancelled;
		/// <summary>
		/// Set this to true to indicate cancellation.
		/// </summary>
		public bool IsCancelled
		{
			get { return _isCancelled; }
			// Raises CancelFlagChanged on every assignment, even when the value does not change,
			// so handlers must tolerate repeated notifications.
			set 
			{ 
				_isCancelled = value; 
				// Notify on change.
				if (CancelFlagChanged != null)
					CancelFlagChanged(this, new EventArgs());
			}
		}
    }
}
