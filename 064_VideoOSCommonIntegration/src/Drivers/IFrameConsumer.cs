using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Frame Consumer
    /// </summary>
    public interface IFrameConsumer
    {
        /// <summary>
        /// Start
        /// </summary>
        void Start();
        
        /// <summary>
        /// Stop
        /// </summary>
        void Stop();
        
        /// <summary>
        /// Put frame
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="frame">Frame</param>
        void PutFrame(System.Guid deviceId, IFrame frame);
    }
}
