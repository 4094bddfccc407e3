using System;
using Microsoft.Win32;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Reads and writes the values under one key (SubKeyName) of the local machine's registry (or of Hive); the key is
    /// created on the first write.
    /// </summary>
    public class ModifyRegistry : RegistryHelperBase, IDisposable
    {
        public ModifyRegistry()
        {
        }

        public ModifyRegistry(string subKeyName)
        {
            SubKeyName = subKeyName;
        }

        public void Write(string name, object value)
        {
            using (var key = BaseKey.CreateSubKey(SubKeyName))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// The value as it is stored (e.g. byte[] for binary values), or default where it is not there.
        /// </summary>
        public T ReadT<T>(string name)
        {
            using (var key = BaseKey.OpenSubKey(SubKeyName ?? ""))
            {
                var value = key?.GetValue(name);
                return value is T typed ? typed : default(T);
            }
        }

        public void Dispose()
        {
        }
    }
}
