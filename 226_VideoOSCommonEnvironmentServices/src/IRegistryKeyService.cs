/*
 * Entry points into the registry: opens a local or remote hive root in a chosen registry view, or
 * wraps an existing native handle as an IRegistryKey.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IRegistryKeyService
    {
        IRegistryKey FromHandle(SafeRegistryHandle handle, RegistryView view);
        IRegistryKey FromHandle(SafeRegistryHandle handle);
        IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view);
        IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName, RegistryView view);
        IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName);
    }
}
