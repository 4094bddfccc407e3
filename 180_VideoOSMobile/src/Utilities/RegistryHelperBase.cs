using System.Windows.Forms;
using Microsoft.Win32;
using VideoOS.Mobile.Helpers;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Reads the values that the server keeps under its own key, SubKeyName, of the local machine's
    /// registry (RegistryHelper.Instance), or of the hive that GetExplicitRegistryEntry names.
    /// </summary>
    public class RegistryHelperBase : IRegistryHelper
    {
        /// <summary>Whether a value read from the registry may be used.</summary>
        public delegate bool CheckValue<in T>(T value);

        public string SubKeyName { get; set; }

        public RegistryHive Hive { get; set; } = RegistryHive.LocalMachine;

        protected RegistryKey BaseKey => RegistryKey.OpenBaseKey(Hive, RegistryView.Default);

        /// <summary>The key subKeyName of the given hive (the current user's, for example).</summary>
        public ModifyRegistry GetExplicitRegistryEntry(RegistryHive hive, string subKeyName)
        {
            return new ModifyRegistry(subKeyName) { Hive = hive };
        }

        /// <summary>
        /// The value's text, or null where the key or the value is not there.
        /// </summary>
        public string Read(string name)
        {
            using (var key = BaseKey.OpenSubKey(SubKeyName ?? ""))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        public bool HasValue(string name, CheckValue<string> check)
        {
            return HasValue<string>(name, check);
        }

        /// <summary>True where the value is there, of type T, and passes the check.</summary>
        public bool HasValue<T>(string name, CheckValue<T> check)
        {
            using (var key = BaseKey.OpenSubKey(SubKeyName ?? ""))
            {
                return key?.GetValue(name) is T value && check(value);
            }
        }

        /// <summary>Shows the value in the text box where it is there; else the box keeps its text.</summary>
        public void InitTextBox(TextBox textBox, string name)
        {
            var value = Read(name);
            if (value != null)
            {
                textBox.Text = value;
            }
        }

        /// <summary>The value where it is there and of type T, else the default.</summary>
        public T InitValue<T>(T defaultValue, string name)
        {
            using (var key = BaseKey.OpenSubKey(SubKeyName ?? ""))
            {
                return key?.GetValue(name) is T value ? value : defaultValue;
            }
        }
    }
}
