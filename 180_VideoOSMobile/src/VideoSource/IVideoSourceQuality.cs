using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.VideoSource
{
    /// <summary>
    /// This interface is implemented by a live video source to provide quality metrics of the video input stream which is being received from the Mobile Server
    /// </summary>
    public interface IVideoSourceQuality
    {
		/// <summary>
		/// A snap-shot of the measured input connection quality.
		/// </summary>
		/// <returns>null if not supported, or the default count values.</returns>
		ConnectionQuality GetInputConnectionQuality();
	}
}
