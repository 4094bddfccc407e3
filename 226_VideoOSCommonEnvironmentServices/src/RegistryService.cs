using System.Runtime.Versioning;
using Microsoft.Win32;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// Hands out the machine's registry root keys, each wrapped as an IRegistryKey.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    public class RegistryService : IRegistryService
    {
        public IRegistryKey LocalMachine => RegistryKeyWrapper.WrapppedKey(Registry.LocalMachine);
    }
}
