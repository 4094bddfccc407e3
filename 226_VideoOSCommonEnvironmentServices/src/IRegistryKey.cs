/*
 * Wraps registry key operations in an interface: reading and writing values, creating, opening and
 * deleting sub keys, access control and flushing. Sub key methods return IRegistryKey, so callers
 * can walk the whole tree through this interface. Each key they get back is disposable and belongs
 * to the caller.
 */
using System;
using System.Security.AccessControl;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IRegistryKey : IDisposable
    {
        string Name { get; }
        /// <summary>
        /// Handle and View describe the native key, and IRegistryKeyService.FromHandle can turn
        /// them back into an IRegistryKey.
        /// </summary>
        SafeRegistryHandle Handle { get; }
        RegistryView View { get; }
        int ValueCount { get; }

        void Close();
        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck,
            RegistryOptions registryOptions, RegistrySecurity registrySecurity);

        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck,
            RegistrySecurity registrySecurity);

        IRegistryKey CreateSubKey(string subkey, bool writable, RegistryOptions options);
        IRegistryKey CreateSubKey(string subkey, bool writable);
        IRegistryKey CreateSubKey(string subkey);

        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck);

        IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck,
            RegistryOptions options);

        /// <summary>
        /// The throwOnMissingSubKey and throwOnMissingValue flags let the caller decide whether a
        /// missing target counts as an error.
        /// </summary>
        void DeleteSubKey(string subkey, bool throwOnMissingSubKey);
        void DeleteSubKey(string subkey);
        void DeleteSubKeyTree(string subkey);
        void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey);
        void DeleteValue(string name);
        void DeleteValue(string name, bool throwOnMissingValue);
        void Flush();
        RegistrySecurity GetAccessControl(AccessControlSections includeSections);
        RegistrySecurity GetAccessControl();
        string[] GetSubKeyNames();
        /// <summary>
        /// The defaultValue overloads name the value to fall back on when the named value is
        /// absent. RegistryValueOptions decides whether environment names in expandable strings are
        /// expanded.
        /// </summary>
        object GetValue(string name, object defaultValue);
        object GetValue(string name, object defaultValue, RegistryValueOptions options);
        object GetValue(string name);
        RegistryValueKind GetValueKind(string name);
        string[] GetValueNames();
        /// <summary>
        /// The overloads differ only in how write access is requested: none, a writable flag, a
        /// permission check mode, or explicit RegistryRights.
        /// </summary>
        IRegistryKey OpenSubKey(string name);

        IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck,
            RegistryRights rights);

        IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck);
        IRegistryKey OpenSubKey(string name, bool writable);
        IRegistryKey OpenSubKey(string name, RegistryRights rights);
        void SetAccessControl(RegistrySecurity registrySecurity);
        void SetValue(string name, object value);
        void SetValue(string name, object value, RegistryValueKind valueKind);
    }
}
