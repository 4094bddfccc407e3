namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Object containing information about a calculation result.
    /// </summary>
    public interface ILicenseCalculationResult
    {
        /// <summary>
        /// The most important info of the result - the license count for a specific hardware.
        /// </summary>
        string MacAddress { get; }
        string ModelName { get; }
        string DriverName { get; }
        string HardwareName { get; }
        /// <summary>
        /// The only numeric member; the strings above say which hardware, model and driver it
        /// belongs to.
        /// </summary>
        int ChannelLicenses { get; }
    }
}
