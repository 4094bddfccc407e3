namespace VideoOS.Common.Media
{
    /// <summary>
    /// Additional information about a frame or a frame group. <see cref="IVideoFrameInfo"/> adds the
    /// video-specific properties.
    /// </summary>
    public interface IFrameInfo
    {
    }

    /// <summary>
    /// Additional information about an audio frame, as returned by <see cref="IAudioFrame.GetAudioFrameInfo"/>.
    /// </summary>
    public interface IAudioFrameInfo : IFrameInfo
    {
    }
}
