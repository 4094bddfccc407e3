namespace VideoOS.Common.Media
{
    /// <summary>
    /// Information about basic properties of an audio frame.
    /// This class inherits directly from <see cref="IAudioFrameInfo"/> interface.
    /// </summary>
    public class AudioFrameInfo : IAudioFrameInfo
    {
        /// <summary>
        /// Initializes a new instance of the AudioFrameInfo class.
        /// </summary>
        public AudioFrameInfo()
        {
        }
    }
}
