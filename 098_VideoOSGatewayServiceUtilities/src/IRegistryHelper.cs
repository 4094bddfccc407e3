/*
 * Reads, writes and removes the gateway's registry values, each named after a RegistryKeys member.
 */
namespace VideoOS.GatewayService.Utilities
{
    public interface IRegistryHelper
    {
        void CleanUpRegistry();
        string ReadKey(RegistryKeys key);
        void WriteKey(RegistryKeys key, string value);
    }
}
