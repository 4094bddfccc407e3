namespace VideoOS.Shared.Telemetry
{
    /// <summary>
    /// Host-supplied session start details, all as strings so they go straight into event
    /// properties.
    /// </summary>
    public interface ISCTelemetrySpecifics
    {
        string Resolution { get; }
        string OSFullName { get; }
        /// <summary>
        /// A string, not a number, because it is sent directly as a property value.
        /// </summary>
        string NumberOfMonitors { get; }
        string ProductDisplayVersion { get; }
        string SLC { get; }
        string SKU { get; }
        /// <summary>
        /// Hardware facts of the machine (processor, graphics), added to the session's properties.
        /// </summary>
        System.Collections.Generic.IDictionary<string, string> HWInfo();
    }
}
