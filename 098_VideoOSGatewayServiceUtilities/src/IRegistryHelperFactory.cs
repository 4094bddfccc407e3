/*
 * Creates registry helpers; the default factory loads the OEM resources for each one.
 */
namespace VideoOS.GatewayService.Utilities
{
    public interface IRegistryHelperFactory
    {
        IRegistryHelper CreateRegistryHelper();
    }
}
