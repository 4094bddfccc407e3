/*
 * Each call loads and verifies resources.xml again and builds a RegistryHelper, which reopens the
 * shared registry keys.
 */
using VideoOS.GatewayService.Utilities.Oem;

namespace VideoOS.GatewayService.Utilities
{
    public class RegistryHelperFactory : IRegistryHelperFactory
    {
        public IRegistryHelper CreateRegistryHelper()
        {
            return new RegistryHelper(new GatewayServiceOemResource());
        }
    }
}
