/*
 * Wraps one RegistryKey behind IRegistryKey, forwarding each member to it so callers can open,
 * create, read, write and delete keys and values through the interface. Every member that yields
 * another key passes it through WrapppedKey, which returns null for a null key, so a missing
 * subkey shows up as null just as with RegistryKey itself. Instances come only from WrapppedKey
 * because the constructor is private. Each wrapper owns its key: Close or Dispose releases the
 * underlying handle, after which calls behave as on a closed RegistryKey.
 */
using System.Security.AccessControl;
using System.Runtime.Versioning;
using Microsoft.Win32;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    internal class RegistryKeyWrapper : IRegistryKey
    {
        /// <summary>
        /// The wrapped key; never null, because WrapppedKey returns null instead of wrapping a null
        /// key.
        /// </summary>
        private readonly Microsoft.Win32.RegistryKey _registryKey;

        private RegistryKeyWrapper(Microsoft.Win32.RegistryKey registryKey)
        {
            _registryKey = registryKey;
        }

        public string Name => _registryKey.Name;

        public Microsoft.Win32.SafeHandles.SafeRegistryHandle Handle => _registryKey.Handle;

        /// <summary>
        /// Tells whether the 32-bit or 64-bit registry view was used to open the key.
        /// </summary>
        public RegistryView View => _registryKey.View;

        public int ValueCount => _registryKey.ValueCount;

        /// <summary>
        /// Close and Dispose both release the same underlying handle.
        /// </summary>
        public void Close()
        {
            _registryKey.Close();
        }

        /// <summary>
        /// Opens the subkey when it exists or creates it; a null result from RegistryKey stays null
        /// after wrapping.
        /// </summary>
        public IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistryOptions registryOptions, RegistrySecurity registrySecurity)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, permissionCheck, registryOptions, registrySecurity));
        }

        public IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistrySecurity registrySecurity)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, permissionCheck, registrySecurity));
        }

        /// <summary>
        /// With writable false the created or opened key comes back read-only;
        /// RegistryOptions.Volatile makes a newly created key disappear at restart.
        /// </summary>
        public IRegistryKey CreateSubKey(string subkey, bool writable, RegistryOptions options)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, writable, options));
        }

        public IRegistryKey CreateSubKey(string subkey, bool writable)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, writable));
        }

        public IRegistryKey CreateSubKey(string subkey)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey));
        }

        public IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, permissionCheck));
        }

        public IRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck, RegistryOptions options)
        {
            return WrapppedKey(_registryKey.CreateSubKey(subkey, permissionCheck, options));
        }

        /// <summary>
        /// With throwOnMissingSubKey false a missing subkey is ignored; a subkey that has children
        /// of its own still throws InvalidOperationException.
        /// </summary>
        public void DeleteSubKey(string subkey, bool throwOnMissingSubKey)
        {
            _registryKey.DeleteSubKey(subkey, throwOnMissingSubKey);
        }

        public void DeleteSubKey(string subkey)
        {
            _registryKey.DeleteSubKey(subkey);
        }

        /// <summary>
        /// Deletes the subkey together with all its descendants, unlike DeleteSubKey.
        /// </summary>
        public void DeleteSubKeyTree(string subkey)
        {
            _registryKey.DeleteSubKeyTree(subkey);
        }

        public void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey)
        {
            _registryKey.DeleteSubKeyTree(subkey, throwOnMissingSubKey);
        }

        /// <summary>
        /// Throws ArgumentException when the value does not exist; the overload below can ignore
        /// that case.
        /// </summary>
        public void DeleteValue(string name)
        {
            _registryKey.DeleteValue(name);
        }

        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            _registryKey.DeleteValue(name, throwOnMissingValue);
        }

        public void Dispose()
        {
            _registryKey.Dispose();
        }

        /// <summary>
        /// Forces pending changes to disk; ordinary writes do not need it.
        /// </summary>
        public void Flush()
        {
            _registryKey.Flush();
        }

        public RegistrySecurity GetAccessControl(AccessControlSections includeSections)
        {
            return _registryKey.GetAccessControl(includeSections);
        }


        public RegistrySecurity GetAccessControl()
        {
            return _registryKey.GetAccessControl();
        }

        public string[] GetSubKeyNames()
        {
            return _registryKey.GetSubKeyNames();
        }

        /// <summary>
        /// Returns defaultValue when the name is missing, e.g. GetValue("Port", 80) yields 80 for
        /// an absent value.
        /// </summary>
        public object GetValue(string name, object defaultValue)
        {
            return _registryKey.GetValue(name, defaultValue);
        }

        /// <summary>
        /// RegistryValueOptions.DoNotExpandEnvironmentNames returns expandable strings with their
        /// %VAR% references left as stored.
        /// </summary>
        public object GetValue(string name, object defaultValue, RegistryValueOptions options)
        {
            return _registryKey.GetValue(name, defaultValue, options);
        }

        /// <summary>
        /// Returns null when the value is missing.
        /// </summary>
        public object GetValue(string name)
        {
            return _registryKey.GetValue(name);
        }

        /// <summary>
        /// Throws IOException when the value does not exist.
        /// </summary>
        public RegistryValueKind GetValueKind(string name)
        {
            return _registryKey.GetValueKind(name);
        }

        public string[] GetValueNames()
        {
            return _registryKey.GetValueNames();
        }

        /// <summary>
        /// Opens read-only; a missing subkey gives null, not an exception.
        /// </summary>
        public IRegistryKey OpenSubKey(string name)
        {
            return WrapppedKey(_registryKey.OpenSubKey(name));
        }

        public IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck, RegistryRights rights)
        {
            return WrapppedKey(_registryKey.OpenSubKey(name, permissionCheck, rights));
        }

        public IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck)
        {
            return WrapppedKey(_registryKey.OpenSubKey(name, permissionCheck));
        }

        /// <summary>
        /// writable true requests write access; without it, SetValue on the result throws
        /// UnauthorizedAccessException.
        /// </summary>
        public IRegistryKey OpenSubKey(string name, bool writable)
        {
            return WrapppedKey(_registryKey.OpenSubKey(name, writable));
        }

        public IRegistryKey OpenSubKey(string name, RegistryRights rights)
        {
            return WrapppedKey(_registryKey.OpenSubKey(name, rights));
        }

        public void SetAccessControl(RegistrySecurity registrySecurity)
        {
            _registryKey.SetAccessControl(registrySecurity);
        }

        public void SetValue(string name, object value)
        {
            _registryKey.SetValue(name, value);
        }

        /// <summary>
        /// valueKind fixes the stored type instead of inferring it from the runtime type of value;
        /// a value that does not fit the kind throws ArgumentException.
        /// </summary>
        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            _registryKey.SetValue(name, value, valueKind);
        }

        /// <summary>
        /// Example: OpenSubKey for an absent key gets null from RegistryKey, and this returns null
        /// too, so callers test for absence with a null check.
        /// </summary>
        internal static IRegistryKey WrapppedKey(Microsoft.Win32.RegistryKey key)
        {
            if (key == null)
            {
                return null;
            }
            return new RegistryKeyWrapper(key);
        }
    }
}
