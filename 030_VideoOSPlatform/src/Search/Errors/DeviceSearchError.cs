using JetBrains.Annotations;

namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A <see cref="SearchError"/> used to represent errors related to devices.
    /// </summary>
    public class DeviceSearchError : SearchError
    {
        /// <summary>
        /// Gets the name of the device the error is about.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSearchError"/>.
        /// </summary>
        /// <param name="deviceName">The name of the device the error is about.</param>
        public DeviceSearchError([NotNull] string deviceName)
        {
            // Stored as given, with no null check. ErrorType keeps its default value.
            DeviceName = deviceName;
        }
    }
}
