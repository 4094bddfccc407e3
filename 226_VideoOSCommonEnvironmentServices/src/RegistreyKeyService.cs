/*
 * Opens root registry keys from a handle, a local hive or a remote machine's hive, and returns
 * each wrapped by RegistryKeyWrapper.WrapppedKey as IRegistryKey. The caller owns the returned key
 * and should dispose it, which closes the handle.
 */
using System.Runtime.Versioning;
using Microsoft.Win32;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    public class RegistreyKeyService : IRegistryKeyService
    {
        public IRegistryKey FromHandle(Microsoft.Win32.SafeHandles.SafeRegistryHandle handle, RegistryView view)
        {
            return RegistryKeyWrapper.WrapppedKey(Microsoft.Win32.RegistryKey.FromHandle(handle, view));
        }

        public IRegistryKey FromHandle(Microsoft.Win32.SafeHandles.SafeRegistryHandle handle)
        {
            // Without a view argument, the view is taken as RegistryView.Default.
            return RegistryKeyWrapper.WrapppedKey(Microsoft.Win32.RegistryKey.FromHandle(handle));
        }

        public IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
        {
            return RegistryKeyWrapper.WrapppedKey(Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, view));
        }

        public IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName, RegistryView view)
        {
            // machineName names the computer whose hive is opened; its registry must be reachable
            // over the network.
            return RegistryKeyWrapper.WrapppedKey(Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(hKey, machineName, view));
        }

        public IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName)
        {
            return RegistryKeyWrapper.WrapppedKey(Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(hKey, machineName));
        }
    }
}
