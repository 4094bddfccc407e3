/*
 * Discovery scheme matching devices by model and data regular-expression strings, both settable.
 */
namespace VideoOS.Platform.DriverFramework.DeviceDiscovery
{
    public sealed class MDNSScheme : ISchemeDefinition
    {
        public MDNSScheme() { }

        public string ModelRegex { get; set; }

        public string DataRegex { get; set; }
    }
}
