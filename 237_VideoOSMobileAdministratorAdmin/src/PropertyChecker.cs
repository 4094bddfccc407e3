/*
 * Wraps a string property dictionary and dispatches on each key: a callback gets the value when
 * the key is present, and an optional callback runs when it is absent. The bool overload converts
 * the value before passing it on.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Administrator.Admin
{
    internal class PropertyChecker
    {
        public delegate void OnValue (string value);

        public delegate bool OnBool (bool value);

        public delegate void OnMissing ();

        private readonly Dictionary<string, string> _properties;

        public PropertyChecker (Dictionary<string, string> properties)
        {
            _properties = properties;
        }

        public void Check (string name, OnValue onValue, OnMissing onMissing = null)
        {
            if (_properties.ContainsKey (name))
            {
                if (onValue != null)
                    onValue (_properties[name]);
            }
            else
            {
                if (onMissing != null)
                    onMissing ();
            }
        }

        public void Check (string name, OnBool onBool, OnMissing onMissing = null)
        {
            // Only the exact string "True" maps to true, so "true" or "1" give false. The OnBool
            // result is ignored.
            Check (name, value => { if (onBool != null) onBool (value == "True"); }, onMissing);
        }
    }
}
