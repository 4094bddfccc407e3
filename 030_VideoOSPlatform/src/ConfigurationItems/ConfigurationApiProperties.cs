using System;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Containing properties as defined in ConfigApi (and/or via reference types)
    /// </summary>
    public class ConfigurationApiProperties
    {
        /// <summary>
        /// All reads and writes go through this wrapper's item, so values reflect its current
        /// state.
        /// </summary>
        private ConfigurationApiItemWrapper _wrapper;

        /// <summary>
        /// Initialization
        /// </summary>
        internal ConfigurationApiProperties(ConfigurationApiItemWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        /// <summary>
        /// Get a list of properties in ConfigApi
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> Keys
        {
            get
            {
                System.Collections.ObjectModel.Collection<string> collection = new System.Collections.ObjectModel.Collection<string>();
                // With no properties the result is an empty collection, never null.
                if (_wrapper.ConfigurationItem.Properties != null)
                {
                    // For DeviceDriverSettings and StreamProperties, do NOT get each of the xml based contained keys
                    bool isDeviceDriverSettings = (_wrapper.ConfigurationItem.ItemType == "DeviceDriverSettings" || _wrapper.ConfigurationItem.ItemType == "Stream");
                    foreach (Property property in _wrapper.ConfigurationItem.Properties)
                    {
                        // For these two item types, keys holding a separator are cut down to their
                        // second "/" segment.
                        if (isDeviceDriverSettings)
                        {
                            // for DeviceDriverSettings and Stream, replace the full Key with the 2nd level key.
                            if (property.Key.Contains(".") || property.Key.Contains(":") || property.Key.Contains("/"))
                            {
                                // we are really only interested in 1 level due to iteration in PropertiesForm
                                char[] delim = { '/' }; // example <TimeServerSynchronization><KeepTimeIn/");
                                // For example "a/IPAddress/b" splits into three parts and
                                // "IPAddress" is added.
                                string[] result = property.Key.Split(delim);
                                // Keys with one "/" or none, though holding "." or ":", give at
                                // most two parts and are added whole and logged.
                                if (result.Length > 2)
                                    collection.Add(result[1]); // e.g. "IPAddress"
                                else
                                {
                                    collection.Add(property.Key);
                                    EnvironmentManager.Instance.Log(true, "ConfigurationApi.Properties", "Key contains a '.' but no '/' - expected from DeviceDriverSettings xml keys" + property.Key);
                                }
                            }
                            else
                                collection.Add(property.Key);
                        }
                        else
                            collection.Add(property.Key);
                    }
                }
                // Keys can repeat here when several full keys share the same second segment.
                return collection;
            }
        }

        /// <summary>
        /// Get a list of properties in ConfigApi
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> KeysFullName
        {
            get
            {
                System.Collections.ObjectModel.Collection<string> collection = new System.Collections.ObjectModel.Collection<string>();
                if (_wrapper.ConfigurationItem.Properties != null)
                    foreach (Property property in _wrapper.ConfigurationItem.Properties)
                    {
                        // Full keys are returned unchanged, unlike Keys.
                        collection.Add(property.Key);
                    }
                return collection;
            }
        }

        /// <summary>
        /// Get the current value
        /// </summary>
        /// <param name="keyOrKeyFullName">Pass the name as retrieved from Keys property</param>
        /// <returns></returns>
        public string GetValue(string keyOrKeyFullName)
        {
            // Accepts either the short name from Keys or the full key.
            return _wrapper.GetProperty(keyOrKeyFullName);
        }

        /// <summary>
        /// Set the current value
        /// </summary>
        /// <param name="keyOrKeyFullName">Pass the name as retrieved from Keys property</param>
        /// <param name="newValue"></param>
        public void SetValue(string keyOrKeyFullName, string newValue)
        {
            _wrapper.SetProperty(keyOrKeyFullName, newValue);
        }

        /// <summary>
        /// Returns deserialized ValueTypeInfo (RecordingFrameRate has such values)
        /// </summary>
        /// <param name="keyOrKeyFullName">Pass the name as retrieved from Keys property</param>
        /// <returns></returns>
        public System.Collections.ObjectModel.Collection<ValueTypeInformation> GetValueTypeInfoCollection(string keyOrKeyFullName)
        {
            System.Collections.ObjectModel.Collection<ValueTypeInformation> collection = new System.Collections.ObjectModel.Collection<ValueTypeInformation>();
            if (_wrapper.ConfigurationItem.Properties != null)
            {
                foreach (Property property in _wrapper.ConfigurationItem.Properties)
                {
                    // A short name matches a full key that holds it between slashes; the first
                    // match wins.
                    if (property.Key == keyOrKeyFullName || property.Key.Contains ("/" + keyOrKeyFullName + "/"))
                    {
                        // A matching property without value type info gives an empty collection.
                        if (property.ValueTypeInfos == null)
                            break;
                        foreach (ValueTypeInfo info in property.ValueTypeInfos)
                        {
                            collection.Add(new ValueTypeInformation(info));
                        }
                        // Stops after the first match, so later properties with the same name are
                        // ignored.
                        break;
                    }
                }
            }
            return collection;
        }
    }

    /// <summary>
    /// public
    /// </summary>
    public class ValueTypeInformation
    {
        internal ValueTypeInformation(ValueTypeInfo valueTypeInfo)
        {
            // Copies the three fields so callers do not hold the service type.
            TranslationId = valueTypeInfo.TranslationId;
            Name = valueTypeInfo.Name;
            Value = valueTypeInfo.Value;
        }

        /// <summary>
        /// Properties
        /// </summary>
        public string TranslationId { get; set; }
        /// <summary>
        /// Properties
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Properties
        /// </summary>
        public string Value { get; set; }
    }
}
