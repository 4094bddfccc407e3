using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Enum representing the detection result.
    /// </summary>
    public enum DetectionResult
    {
        /// <summary>
        /// A match was found.
        /// </summary>
        MatchFound = 0,

        /// <summary>
        /// No match was found.
        /// </summary>
        NoMatchFound = 1,

        /// <summary>
        /// An error occurred.
        /// Also when error, user name and password are empty
        /// </summary>
        Error = 2,

        /// <summary>
        /// The older name of MatchFound (the ICP driver's detection).
        /// </summary>
        Ok = MatchFound,

        /// <summary>
        /// The older name of NoMatchFound.
        /// </summary>
        ItemNotFound = NoMatchFound,

        /// <summary>
        /// The older name of MatchFound (the ICP Syvenex driver's detection).
        /// </summary>
        Supported = MatchFound,

        /// <summary>
        /// The older name of NoMatchFound.
        /// </summary>
        NotSupported = NoMatchFound,
        // The NorsaTix driver's names.
        Found = MatchFound,
        NotFound = NoMatchFound,
    }

    /// <summary>
    /// Describes a driver reference.
    /// </summary>
    public interface IDriverReference
    {

        /// <summary>
        /// Gets the name of the driver.
        /// </summary>
        /// <value>Name of the driver.</value>
        string Name { get; }

        /// <summary>
        /// Gets the id of the driver.
        /// </summary>
        /// <value>The id of the driver.</value>
        Guid IDHardwareDriver { get; }

        /// <summary>
        /// Gets the number of the driver.
        /// </summary>
        /// <value>The number of the driver.</value>
        int Number { get; }

        /// <summary>
        /// Gets the DLL filename of the driver.
        /// </summary>
        /// <value>The DLL filename of the driver.</value>
        string DllName { get; }

        /// <summary>
        /// Gets the driver activation information for the driver.
        /// </summary>
        /// <returns>Returns the driver activation information if availible, otherwise null.</returns>
        DriverActivationInformation DriverActivationInformation { get; }

        /// <summary>
        /// Gets the driver autodetect information for the driver.
        /// </summary>
        /// <returns>Returns the driver activation information if availible, otherwise null.</returns>
        DriverAutoDetectSettings DriverAutoDetectionSettings { get; }

        /// <summary>
        /// Updates the driver number.
        /// </summary>
        /// <param name="driverNumber">Driver number.</param>
        void UpdateDriverNumber(int driverNumber);

        /// <summary>
        /// Makes a new instance of the IDriverAutoDetect object if autodetect is supported.
        /// </summary>
        /// <returns>Return a newly created autodetect instance if supported, else null.</returns>
        IDriverAutoDetect CreateAutoDetectInstance();
    }
}
