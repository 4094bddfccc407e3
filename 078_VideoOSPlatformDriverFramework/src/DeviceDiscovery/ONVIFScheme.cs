/*
 * Discovery scheme carrying regular-expression strings for name and hardware, set through public
 * properties.
 */
namespace VideoOS.Platform.DriverFramework.DeviceDiscovery
{
    public sealed class ONVIFScheme : ISchemeDefinition
    {
        public ONVIFScheme() { }

        public string NameRegex { get; set; }

        public string HardwareRegex { get; set; }

    }
}
