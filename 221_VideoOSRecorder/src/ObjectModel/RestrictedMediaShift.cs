using System;
using System.Security.Cryptography;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
	/// <summary>
	/// Representation of a change in the restriction state of media (live or playback).
	/// </summary>
	internal sealed class RestrictedMediaShift
	{
		/// <param name="time">The instant of time the media restriction status has changed.</param>
		/// <param name="isRestricted">The media restriction status, after the change.</param>
		public RestrictedMediaShift(DateTime time, bool isRestricted)
		{
			// Represents one point on a timeline: from Time onward the state is IsRestricted,
			// until the next shift.
			Time = time;
			IsRestricted = isRestricted;
		}

		public bool IsRestricted { get; }

		public DateTime Time { get; }
	}
}
