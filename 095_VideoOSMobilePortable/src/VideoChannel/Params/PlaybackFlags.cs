using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	/// <summary>
	/// Bits 0 to 2 describe play direction, 4 to 6 the database state, and 8 to 9 the range. Bits 3
	/// and 7 are unused. PlayMask is 0x7 and DatabaseMask is 0x70.
	/// </summary>
	[Flags]
	public enum PlaybackFlags
	{
		/// <summary>
		/// Unknown status.
		/// </summary>
		Nothing = 0,
		/// <summary>
		/// Play Stopped.
		/// </summary>
		PlayStopped = 1 << 0,
		/// <summary>
		/// Play Forward.
		/// </summary>
		PlayForward = 1 << 1,
		/// <summary>
		/// Play Backward.
		/// </summary>
		PlayBackward = 1 << 2,
		/// <summary>
		/// Play Mask.
		/// </summary>
		PlayMask = 0b111,

		/// <summary>
		/// Database Start.
		/// </summary>
		DatabaseStart = 1 << 4,
		/// <summary>
		/// Database end.
		/// </summary>
		DatabaseEnd = 1 << 5,
		/// <summary>
		/// Database error.
		/// </summary>
		DatabaseError = 1 << 6,
		/// <summary>
		/// Database mask.
		/// </summary>
		DatabaseMask = (1 << 4) | (1 << 5) | (1 << 6),

		/// <summary>
		/// Range no data.
		/// </summary>
		RangeNoData = 1 << 8,
		/// <summary>
		/// Out of range!
		/// </summary>
		OutOfRange = 1 << 9,
		// The server's names of the same bits: the play mode, the database ends, no data, a failed seek,
		// the status bits that a new move clears, and every bit.
		Stop = PlayStopped,
		Forward = PlayForward,
		Backward = PlayBackward,
		ModeMask = PlayMask,
		Oldest = DatabaseStart,
		Newest = DatabaseEnd,
		SeekFailed = DatabaseError,
		NoData = RangeNoData,
		ResetMask = DatabaseMask | RangeNoData | OutOfRange,
		All = PlayMask | ResetMask
	}
}
