/*
 * Wraps a settings dictionary and dispatches on whether a key is present. Check passes the stored
 * string to onValue when the name exists and otherwise calls onMissing. The bool overload converts
 * the string first, and the dictionary must be non-null.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// A class to simplify reading settings from a dictionary.
    /// </summary>
    public class PropertyChecker
    {
        public delegate void OnValue(string value);

        public delegate bool OnBool(bool value);

        public delegate void OnMissing();

        private readonly Dictionary<string, string> _properties;

        public PropertyChecker(Dictionary<string, string> properties)
        {
            _properties = properties;
        }

        public void Check(string name, OnValue onValue, OnMissing onMissing = null)
        {
            if (_properties.ContainsKey(name))
            {
                onValue?.Invoke(_properties[name]);
            }
            else
            {
                onMissing?.Invoke();
            }
        }

        public void Check(string name, OnBool onBool, OnMissing onMissing = null)
        {
            // Only exactly "True" gives true; "true" or "1" give false. The result of onBool is
            // discarded.
            Check(name, (string value) => onBool?.Invoke(value == "True"), onMissing);
        }
    }
}
