using System;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineState
{
	/// <summary>
	/// This is event argument for passing playback speed
	/// </summary>
	public class TimelinePlaybackSpeedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="playbackSpeed">Positive value means forward playback.</param>
		public TimelinePlaybackSpeedChangedEventArgs(Double playbackSpeed)
		{
			// Stored as given, with no check on range or sign.
			PlaybackSpeed = playbackSpeed;
		}

		/// <summary>
		/// Positive value means forward playback.
		/// </summary>
		public Double PlaybackSpeed { get; }
	}
}
