namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling hardware drivers.
    /// </summary>
    public interface IHardwareDriverComponent : System.IDisposable
    {
        /// <summary>
        /// Query active hardware drivers.
        /// </summary>
        /// <param name="recordingServerId">Recording server id to get data for.</param>
        /// <returns>Array of hardware drivers.</returns>
        HardwareDriver[] QueryActiveHardwareDrivers(string recordingServerId);

        /// <summary>
        /// Query active hardware driver.
        /// </summary>
        /// <param name="recordingServerId">Recording server id to query for.</param>
        /// <param name="driverId">Driver id to query for.</param>
        /// <returns>Hardware driver.</returns>
        HardwareDriver QueryActiveHardwareDriver(string recordingServerId, string driverId);

        /// <summary>
        /// Query failover server hardware drivers.
        /// </summary>
        /// <param name="failoverServerId">Failover server id to get data for.</param>
        /// <returns>The array of hardware drivers.</returns>
        HardwareDriver[] QueryFailoverServerHardwareDrivers(string failoverServerId);

        /// <summary>
        /// Query recording server hardware driver(s).
        /// </summary>
        /// <param name="recordingServerId">Recording server id to get data for.</param>
        /// <param name="usedOnly">Use true to get hardware driver(s) in use with one or more devices false to get all hardware drivers.</param>
        /// <returns>Array of hardware driver(s).</returns>
        HardwareDriver[] QueryRecorderHardwareDrivers(string recordingServerId, bool usedOnly);
    }
}
