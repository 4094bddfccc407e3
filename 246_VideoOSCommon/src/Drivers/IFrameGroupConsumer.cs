namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Use this interface to receive frames from device(s).
    /// </summary>
    public interface IFrameGroupConsumer
    {
        /// <summary>
        /// Must be called before you get video frames.
        /// </summary>
        void Start();

        /// <summary>
        /// Must be called when you no longer need the video frames.
        /// </summary>
        void Stop();

        /// <summary>
        /// Called with a group of frames from the specific device. To enable this listen on the device interface.
        /// Only fires if device driver (server) implements it.
        /// </summary>
        /// <param name="deviceId">Id of the sending device</param>
        /// <param name="frameGroup">Frames from the device</param>
        void PutFrameGroup(System.Guid deviceId, VideoOS.Common.Media.IFrameGroup frameGroup);
    }
}
