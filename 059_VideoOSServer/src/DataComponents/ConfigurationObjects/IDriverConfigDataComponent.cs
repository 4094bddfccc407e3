using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Driver configuration data access component.
    /// </summary>
    internal interface IDriverConfigDataComponent : IDisposable
    {
        /// <summary>
        /// Looks up one driver's configuration by the recording server service id together with the
        /// driver number.
        /// </summary>
        DriverConfigData QueryByRecordingServerServiceAndNumber(Guid recordingServerServiceId, int driverNumber);
    }
}
