using System;

namespace VideoOS.Recorder.ObjectModel
{
	/// <summary>
	/// Utility class that holds arguments for a live restriction change event.
	/// </summary>
	internal sealed class LiveRestrictionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Identifies the device whose live restriction state changed.
		/// </summary>
		public Guid DeviceId { get; }
		/// <summary>
		/// Holds the state after the change.
		/// </summary>
		public bool IsLiveRestricted { get; }

		public LiveRestrictionChangedEventArgs(Guid deviceId, bool isLiveRestricted)
		{
			DeviceId = deviceId;
			IsLiveRestricted = isLiveRestricted;
		}
	}
}
