namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Media Stream Device. Listen to the interface to get video and later audio.
    /// Only fires for driver implementations (server side)
    /// </summary>
    [DeviceInterface("1C5C7222-1DEE-4321-8F83-1B9CF6DD85DB")]
    public interface IMediaStreamDevice : IDevice
    {
        /// <summary>
        /// Returns the next frame by waiting for it to be available.
        /// The timeout can be set using the IDevice method SetMediaTimeout. Default is 1000 milliseconds.
        /// </summary>
        VideoOS.Common.Media.IUnmanagedData GetNextFrame();

        /// <summary>
        /// Returns the next frame by waiting for it to be available. Specifies the time-out value to use for this call.
        /// </summary>
        /// <param name="millisecondsTimeout">Number of milliseconds to wait. Zero value will wait infinitely.</param>
        VideoOS.Common.Media.IUnmanagedData GetNextFrame(int millisecondsTimeout);
    }
}
