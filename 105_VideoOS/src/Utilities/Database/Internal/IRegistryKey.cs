using System;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Security.AccessControl;

namespace VideoOS.Utilities.Database.Internal
{
    /// <summary>
    /// IRegistryKey interface
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IRegistryKey: IDisposable
    {
        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Handle
        /// </summary>
        SafeRegistryHandle Handle { get; }

        /// <summary>
        /// View
        /// </summary>
        RegistryView View { get; }

        /// <summary>
        /// ValueCount
        /// </summary>
        int ValueCount { get; }

        /// <summary>
        /// Close
        /// </summary>
        void Close();

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="permissionCheck"></param>
        /// <param name="registryOptions"></param>
        /// <param name="registrySecurity"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistryOptions registryOptions, RegistrySecurity registrySecurity);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="permissionCheck"></param>
        /// <param name="registrySecurity"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistrySecurity registrySecurity);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="writable"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, bool writable, RegistryOptions options);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, bool writable);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="permissionCheck"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck);

        /// <summary>
        /// CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="permissionCheck"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistryOptions options);

        /// <summary>
        /// DeleteSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="throwOnMissingSubKey"></param>
        void DeleteSubKey(string subkey,bool throwOnMissingSubKey);

        /// <summary>
        /// DeleteSubKey
        /// </summary>
        /// <param name="subkey"></param>
        void DeleteSubKey(string subkey);

        /// <summary>
        /// DeleteSubKeyTree
        /// </summary>
        /// <param name="subkey"></param>
        void DeleteSubKeyTree(string subkey);

        /// <summary>
        /// DeleteSubKeyTree
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="throwOnMissingSubKey"></param>
        void DeleteSubKeyTree(string subkey,bool throwOnMissingSubKey);

        /// <summary>
        /// DeleteValue
        /// </summary>
        /// <param name="name"></param>
        void DeleteValue(string name);

        /// <summary>
        /// DeleteValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="throwOnMissingValue"></param>
        void DeleteValue(string name,bool throwOnMissingValue);

        /// <summary>
        /// Flush
        /// </summary>
        void Flush();

        /// <summary>
        /// GetAccessControl
        /// </summary>
        /// <param name="includeSections"></param>
        /// <returns></returns>
        RegistrySecurity GetAccessControl(AccessControlSections includeSections);

        /// <summary>
        /// GetAccessControl
        /// </summary>
        /// <returns></returns>
        RegistrySecurity GetAccessControl();

        /// <summary>
        /// GetSubKeyNames
        /// </summary>
        /// <returns></returns>
        string[] GetSubKeyNames();

        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        object GetValue(string name, object defaultValue);

        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        object GetValue(string name, object defaultValue, RegistryValueOptions options);

        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        object GetValue(string name);

        /// <summary>
        /// GetValueKind
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        RegistryValueKind GetValueKind(string name);

        /// <summary>
        /// GetValueNames
        /// </summary>
        /// <returns></returns>
        string[] GetValueNames();

        /// <summary>
        /// OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IRegistryKey OpenSubKey(string name);

        /// <summary>
        /// OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="permissionCheck"></param>
        /// <param name="rights"></param>
        /// <returns></returns>
        IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck, RegistryRights rights);

        /// <summary>
        /// OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="permissionCheck"></param>
        /// <returns></returns>
        IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck);

        /// <summary>
        /// OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        IRegistryKey OpenSubKey(string name, bool writable);

        /// <summary>
        /// OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="rights"></param>
        /// <returns></returns>
        IRegistryKey OpenSubKey(string name, RegistryRights rights);

        /// <summary>
        /// SetAccessControl
        /// </summary>
        /// <param name="registrySecurity"></param>
        void SetAccessControl(RegistrySecurity registrySecurity);

        /// <summary>
        /// SetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SetValue(string name, object value);

        /// <summary>
        /// SetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="valueKind"></param>
        void SetValue(string name, object value, RegistryValueKind valueKind);
    }
}
