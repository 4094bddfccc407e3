/*
 * Discovery scheme holding manufacturer, model and model number as plain strings, plus regex
 * strings for model and model number.
 */
namespace VideoOS.Platform.DriverFramework.DeviceDiscovery
{
    public sealed class UPnPScheme : ISchemeDefinition
    {
        public UPnPScheme() { }

        public string Manufacturer { get; set; }

        public string ModelNumber { get; set; }

        public string Model { get; set; }

        public string ModelNumberRegex { get; set; }

        public string ModelRegex { get; set; }
    }
}
