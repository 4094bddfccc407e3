namespace Microsoft.Win32
{
    /// <summary>
    /// A registry key, or a hive whose sub keys are made in the 64-bit or the 32-bit view.
    /// </summary>
    public sealed class RegistryKeyEx
    {
        private readonly RegistryHive _hive;
        private readonly RegistryKey _key;

        internal RegistryKeyEx(RegistryHive hive)
        {
            _hive = hive;
        }

        private RegistryKeyEx(RegistryKey key)
        {
            _key = key;
        }

        /// <summary>
        /// Opens the sub key of the hive, made where it is missing, in the 64-bit view or else the 32-bit view.
        /// </summary>
        public RegistryKeyEx CreateSubKey(string subKeyName, bool use64BitView)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(_hive, use64BitView ? RegistryView.Registry64 : RegistryView.Registry32))
            {
                return new RegistryKeyEx(baseKey.CreateSubKey(subKeyName));
            }
        }

        /// <summary>
        /// Opens an existing sub key of the hive in the 64-bit view or else the 32-bit view; null where it is missing.
        /// </summary>
        public RegistryKeyEx OpenSubKey(string subKeyName, bool writable, bool use64BitView)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(_hive, use64BitView ? RegistryView.Registry64 : RegistryView.Registry32))
            {
                RegistryKey key = baseKey.OpenSubKey(subKeyName, writable);
                return key == null ? null : new RegistryKeyEx(key);
            }
        }

        public object GetValue(string name)
        {
            return _key.GetValue(name);
        }

        public void SetValue(string name, object value)
        {
            _key.SetValue(name, value);
        }

        public void Close()
        {
            _key.Close();
        }
    }
}
