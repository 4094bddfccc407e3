using JetBrains.Annotations;

namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A <see cref="SearchError"/> for when a user lacks permissions to access a device.
    /// </summary>
    public class UnauthorizedDeviceAccessSearchError : SearchError
    {
        /// <summary>
        /// Gets the name of the device the error is about.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnauthorizedDeviceAccessSearchError"/>.
        /// </summary>
        /// <param name="deviceName">The name of the device the error is about.</param>
        public UnauthorizedDeviceAccessSearchError([NotNull] string deviceName)
        {
            // Stored as given, with no null check. ErrorType keeps its default value and Message
            // is not set.
            DeviceName = deviceName;
        }
    }
}
