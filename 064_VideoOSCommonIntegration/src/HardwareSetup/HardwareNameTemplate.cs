namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// Name templates that can be used to format hardware names created during hardware setup.
    /// </summary>
    public enum HardwareNameTemplate
    {
        /// <summary>
        /// Hardware name just uses device name
        /// </summary>
        Default,
        /// <summary>
        /// Hardware name template uses the device address, device model, and uses the normal description template. Example "Model0 (10.10.10.10) - Description"
        /// </summary>
        ModelAddress,
        /// <summary>
        /// Hardware name template uses the device address, device model
        /// </summary>
        Model,
        /// <summary>
        /// Hardware name template uses the parent hardware name as prefix to hardwares name and uses the normal description template
        /// </summary>
        HostedHardwareName,
        /// <summary>
        /// Hardware name template uses the interconnected name as prefix to hardwares name
        /// </summary>
        InterconnectedName,
        // Values the management server (059) uses; appended so that the numbers above stay.
        DirectionalityModelName,
        HardwareNameLowerCase,
        IPAddress,
        // Value the admin add-in's hardware replacement (080) names the new hardware with; appended.
        MacAddress
    }
}
