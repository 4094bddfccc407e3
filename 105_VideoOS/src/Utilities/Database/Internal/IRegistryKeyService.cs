using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace VideoOS.Utilities.Database.Internal
{
    /// <summary>
    /// IRegistryKeyService interface
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IRegistryKeyService
    {
        /// <summary>
        /// FromHandle
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        IRegistryKey FromHandle(SafeRegistryHandle handle, RegistryView view);

        /// <summary>
        /// FromHandle
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        IRegistryKey FromHandle(SafeRegistryHandle handle);

        /// <summary>
        /// OpenBaseKey
        /// </summary>
        /// <param name="hKey"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view);

        /// <summary>
        /// OpenRemoteBaseKey
        /// </summary>
        /// <param name="hKey"></param>
        /// <param name="machineName"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName, RegistryView view);

        /// <summary>
        /// OpenRemoteBaseKey
        /// </summary>
        /// <param name="hKey"></param>
        /// <param name="machineName"></param>
        /// <returns></returns>
        IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName);
    }
}
