using Microsoft.Win32;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Reads the values that the server keeps under its own key, SubKeyName, of the local machine's
    /// registry (RegistryHelper.Instance).
    /// </summary>
    public class RegistryHelperBase
    {
        public string SubKeyName { get; set; }

        /// <summary>
        /// The value's text, or null where the key or the value is not there.
        /// </summary>
        public string Read(string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(SubKeyName ?? ""))
            {
                return key?.GetValue(name)?.ToString();
            }
        }
    }
}
