using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Portable.VideoChannel {
    /// <summary>
    /// A GBD frame that carries its parsed header and the buffer holding the data.
    /// </summary>
    public interface IGbdVideoData : IVideoDataRaw {
		/// <summary>
		/// Sync timestamp [UTC] type of <see cref="System.DateTime"/>. Only in JPEG data is set.
		/// </summary>
		DateTime SyncTimeUtc { get; }
		/// <summary>
		/// Picture timestamp [UTC] type of <see cref="System.DateTime"/>.
		/// </summary>
		DateTime PicTimeUtc { get; }
		/// <summary>
		/// Next frame timestamp [UTC] type of <see cref="System.DateTime"/>. Only in JPEG data is set.
		/// </summary>
		DateTime NextFrameTimeUtc { get; }
		/// <summary>
		/// Duration in milliseconds.
		/// </summary>
		uint Duration { get; }
		/// <summary>
		/// Indicates whether frame is Sync type of frame.
		/// </summary>
		bool IsSyncFrame { get; }
		/// <summary>
		/// The decoded fixed-size header of this frame.
		/// </summary>
		GbdHeader GbdHeader { get; }
		ByteBuffer ByteBuffer { get; }
    }
}
