using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Allows a class to consumes multiplex and image data frames (File Transfer/Video/Audio) before they are physically transfered 
    /// </summary>
    public interface IFrameConsumer : IConsumer
    {
        /// <summary>
        /// Putting a frame into the recorder.
        /// </summary>
        /// <param name="frame">Arriving type</param>
        void PutFrame(IFrame frame);
    }
}
