using System;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Raw payload. Callers should invoke Disposer once they no longer use Content.
    /// </summary>
    public interface IRawData
    {
        /// <summary>
        /// Video data contents.
        /// </summary>
        byte[] Content { get; }

		/// <summary>
		/// Releases <see cref="Content"/>
		/// </summary>
		Action Disposer { get; }
    }
}
