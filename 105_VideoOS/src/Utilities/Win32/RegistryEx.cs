namespace Microsoft.Win32
{
    /// <summary>
    /// Registry access in a chosen view: the 64-bit view, or the 32-bit view where asked for.
    /// </summary>
    public static class RegistryEx
    {
        /// <summary>
        /// HKEY_LOCAL_MACHINE, whose sub keys are opened in the view chosen per call.
        /// </summary>
        public static RegistryKeyEx LocalMachine { get; } = new RegistryKeyEx(RegistryHive.LocalMachine);

        /// <summary>
        /// The value of a key given with its hive (as Registry.GetValue takes it), or defaultValue
        /// when the key or the value does not exist.
        /// </summary>
        public static object GetValue(string keyName, string valueName, object defaultValue, bool use32BitView)
        {
            int separator = keyName.IndexOf('\\');
            string hiveName = separator < 0 ? keyName : keyName.Substring(0, separator);
            string subKeyName = separator < 0 ? string.Empty : keyName.Substring(separator + 1);
            RegistryHive hive;
            switch (hiveName.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": hive = RegistryHive.LocalMachine; break;
                case "HKEY_CURRENT_USER": hive = RegistryHive.CurrentUser; break;
                case "HKEY_CLASSES_ROOT": hive = RegistryHive.ClassesRoot; break;
                case "HKEY_USERS": hive = RegistryHive.Users; break;
                case "HKEY_CURRENT_CONFIG": hive = RegistryHive.CurrentConfig; break;
                default: throw new System.ArgumentException("Invalid registry root key: " + hiveName, nameof(keyName));
            }
            using (var baseKey = RegistryKey.OpenBaseKey(hive, use32BitView ? RegistryView.Registry32 : RegistryView.Registry64))
            using (var key = baseKey.OpenSubKey(subKeyName))
            {
                return key == null ? defaultValue : key.GetValue(valueName, defaultValue);
            }
        }
    }
}
