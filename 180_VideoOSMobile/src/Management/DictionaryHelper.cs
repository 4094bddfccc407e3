/*
 * Provides extension and static helpers that read and write string settings in a
 * Dictionary<string, string>. Keys are formed by appending an index, or "index.subIndex", to a
 * property name. Getters return null when the dictionary or key is absent, and the typed getters
 * pass that result to int or bool TryParse. Setters store ToString or the result of a supplied
 * converter. InitFromSettings overwrites a ref field only when its key exists and conversion
 * succeeds; a throwing converter is logged and the field keeps its value.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Management
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Simplify reading and writing values from and to Dictionaries.
    /// </summary>
    public static class DictionaryHelper
    {
        /// <summary>
        /// InitFromSettings uses this converter and catches anything it throws.
        /// </summary>
        public delegate T Convertion<T>(string input);

        /// <summary>
        /// Gets a value from the specified dictionary.
        /// </summary>
        /// <param name="properties">The Dictionary to be searched.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="index">index of the property (optional).</param>
        /// <returns>The value (can be null).</returns>
        public static string GetProperty(this Dictionary<string, string> properties, string propertyName, int? index = null)
        {
            string result = null;
            // For example, "Level" with index 2 gives the key "Level2", and a null index gives
            // just "Level".
            string indexStr = (index != null) ? index.ToString() : "";
            string key = propertyName + indexStr;

            if (properties != null && properties.ContainsKey(key))
            {
                result = properties[key];
            }

            return result;
        }

        public static string GetProperty(this Dictionary<string, string> properties, string propertyName, int index, int subIndex)
        {
            string result = null;
            // For example, "Cam" with index 1 and subIndex 3 looks up "Cam1.3".
            string indexStr = $"{index}.{subIndex}";
            string key = propertyName + indexStr;

            if (properties != null && properties.ContainsKey(key))
            {
                result = properties[key];
            }

            return result;
        }

        /// <summary>
        /// A missing key yields null, and TryParse of null returns false with propertyValue set to
        /// 0.
        /// </summary>
        public static bool GetProperty(this Dictionary<string, string> item, string propertyName, int index, out int propertyValue) => int.TryParse(item.GetProperty(propertyName, index), out propertyValue);

        public static bool GetProperty(this Dictionary<string, string> item, string propertyName, out int propertyValue) => int.TryParse(item.GetProperty(propertyName), out propertyValue);

        /// <summary>
        /// bool.TryParse accepts "True" or "False" in any letter case. A missing key returns false
        /// and sets propertyValue to false.
        /// </summary>
        public static bool GetProperty(this Dictionary<string, string> item, string propertyName, int index, out bool propertyValue) => bool.TryParse(item.GetProperty(propertyName, index), out propertyValue);

        public static bool GetProperty(this Dictionary<string, string> item, string propertyName, out bool propertyValue) => bool.TryParse(item.GetProperty(propertyName), out propertyValue);

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="item">The item.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="convFunc">a function to convert a generic type to a string.</param>
        public static void SetProperty<T>(this Dictionary<string, string> item, string propertyName, T propertyValue, Func<T, string> convFunc = null)
        {
            // A null dictionary or a null value writes nothing, so an existing entry keeps its old
            // text.
            if (item != null && propertyValue != null)
            {
                // By default a bool becomes "True" or "False", which bool.Parse and bool.TryParse
                // read back.
                string value = propertyValue.ToString();

                if (convFunc != null)
                {
                    value = convFunc(propertyValue);
                }

                // The key is the bare name, the same one GetProperty uses when no index is given.
                item[propertyName + ""] = value;
            }
        }

        public static void SetProperty<T>(this Dictionary<string, string> item, string propertyName, int index, int subIndex, T propertyValue, Func<T, string> convFunc = null)
        {
            if (item != null)
            {
                string value = propertyValue.ToString();

                if (convFunc != null)
                {
                    value = convFunc(propertyValue);
                }

                // This key matches the one the subIndex GetProperty overload builds.
                item[$"{propertyName}{index}.{subIndex}"] = value;
            }
        }

        public static void SetProperty<T>(this Dictionary<string, string> item, string propertyName, int index, T propertyValue, Func<T, string> convFunc = null)
        {
            if (item != null)
            {
                string value = propertyValue.ToString();

                if (convFunc != null)
                {
                    value = convFunc(propertyValue);
                }

                // For example, "LimitationsLevelCPU" with index 0 is stored as
                // "LimitationsLevelCPU0", the same key GetParamPerIndexedValue produces.
                item[propertyName + index] = value;
            }
        }

        /// <summary>
        /// This returns the same text as bool.ToString, so it can be passed as convFunc.
        /// </summary>
        public static string ConvBoolFunc(bool value)
        {
            return (value ? "True" : "False");
        }

        public static void InitFromSettings<T>(ref T value, Dictionary<string, string> settings, int? index, string name, Convertion<T> converter)
        {
            try
            {
                // A null dictionary leaves value as it was.
                if (settings != null)
                {
                    string nameInSettings = GetParamPerIndexedValue(name, index);

                    if (settings.ContainsKey(nameInSettings))
                    {
                        value = converter(settings[nameInSettings]);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Exception(exp);
            }
        }

        /// <summary>
        /// This follows the same key scheme as GetProperty, with no separator between name and
        /// index.
        /// </summary>
        public static string GetParamPerIndexedValue(string name, int? index)
        {
            return index != null ? name + index : name;
        }
    }
}
