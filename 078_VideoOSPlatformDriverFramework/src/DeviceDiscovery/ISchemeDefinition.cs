namespace VideoOS.Platform.DriverFramework.DeviceDiscovery
{
    /// <summary>
    /// A device-discovery rule that a driver lists in <see cref="Definitions.DriverInfo.SupportedSchemes"/>.
    /// </summary>
    public interface ISchemeDefinition
    {
    }
}
