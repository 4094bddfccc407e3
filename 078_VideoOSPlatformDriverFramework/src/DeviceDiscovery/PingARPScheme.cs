/*
 * Discovery scheme identified by a single integer OUI value.
 */
namespace VideoOS.Platform.DriverFramework.DeviceDiscovery
{
    public sealed class PingARPScheme : ISchemeDefinition
    {
        public PingARPScheme() { }

        public int OUI { get; set; }
    }
}
