using System;
using VideoOS.Common.Media;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface for consuming frames (images, audio).
    /// </summary>	
    public interface IFrameConsumer
    {
        /// <summary>
        /// Start the frame consumer.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the frame consumer.
        /// </summary>
        void Stop();

        /// <summary>
        /// Consume a frame (image or audio sample data).
        /// </summary>
        /// <param name="deviceId">The device Id of the device the frame data originates from.</param>
        /// <param name="frame">The frame (image or audio sample data).</param>
        void PutFrame(Guid deviceId, IFrame frame);
    }
}
