using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using VideoOS.Management.VmoClient.Proxy;
using KeyValueInfo = VideoOS.Management.Client.Proxy.KeyValueInfo;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Clients uses VmoPropertyCollection to provide object properties when creating a new object
    /// and recieving information on existing objects.
    /// 
    /// You can provide properties with the typed "Add"-methods and read available properties with
    /// the typed "Get"-methods. The available properties can be read from the "Key"-property of
    /// the item in the EnumerablePropertyCollection. Do not try to set the Key property.
    /// 
    /// If a property has an enumeration type (starting with Value...) then the Value property of 
    /// the item in the EnumarablePropertyCollection will be the name of the enumeration.
    /// The "GetPropertyValue"-method will convert the enumeration name to the enumeration value.
    /// If a new value should be set for that key; "SetPropertyValue" must be used with the current enumeration type.
    /// </summary>
    internal class VmoPropertyCollection : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Keys are compared with the default ordinal, case-sensitive string comparer.
        /// </summary>
        private Dictionary<string, object> data = new Dictionary<string, object>();

        public VmoPropertyCollection()
        {
        }
        
        /// <summary>
        /// Gets if a value for the key exists and tries to cast value to the type.
        /// If key exists; value is set and true is returned.
        /// If key does not exist; false is returned.
        /// </summary>
        /// <typeparam name="T">type</typeparam>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        /// <returns>Success of key existing.</returns>
        internal bool TryGetPropertyValue<T>(string key, out T value)
        {
            if (data.TryGetValue(key, out var oValue))
            {
                var v = Nullable.GetUnderlyingType(typeof(T));

                // A stored null read as a Nullable type yields null and true; a stored null read
                // as a non-nullable type falls through to the conversions below, which may throw.
                if (v != null && oValue == null)
                {
                    value = default(T);
                    // The key was already found above, so this always returns true.
                    return data.ContainsKey(key);
                }

                // For a Nullable target the conversion works on the underlying type, e.g. int?
                // converts through int.
                Type type = v != null ? v : typeof(T);

                if (type.IsEnum)
                {
                    // Enums are stored as their names by SetPropertyValue, so they are parsed back
                    // from text; Enum.Parse throws on a name the enum does not define.
                    value = (T) Enum.Parse(type, oValue.ToString());
                    return true;
                }
                else if (type.Equals(typeof(Guid)))
                {
                    // Convert.ChangeType cannot produce a Guid, so a stored Guid is returned as is
                    // and other values go through the type converter, which requires a string.
                    value = oValue is Guid ? (T)oValue : (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)oValue);
                    return true;
                }

                // Invariant culture keeps number text such as "1.5" readable whatever the
                // machine's locale; an unconvertible value throws instead of returning false.
                value = (T) Convert.ChangeType(oValue, type, CultureInfo.InvariantCulture);
                return true; 
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Gets a value for the corresponding key or returns the default value "default(T)"
        /// if key does not exists.
        /// </summary>
        /// <typeparam name="T">type</typeparam>
        /// <param name="key">key</param>
        /// <returns></returns>
        internal T GetPropertyValue<T>(string key)
        {
            T value;
            // A conversion failure inside TryGetPropertyValue throws and is not turned into the
            // default value.
            if (TryGetPropertyValue(key, out value))
            {
                return value;
            }

            return default(T);
        }

        /// <summary>
        /// Sets a property value. If key already exists the value is updated or a new key/value
        /// is added to the collection.
        /// </summary>
        /// <typeparam name="T">type of value to set.</typeparam>
        /// <param name="key">key</param>
        /// <param name="value">value to set</param>
        internal void SetPropertyValue<T>(string key, T value)
        {
            // Enums are stored as their name text so they read back through Enum.Parse in
            // TryGetPropertyValue, e.g. a value named Running is stored as "Running".
            if (typeof(T).IsEnum)
            {
                object oValue = (object) value;
                data[key] = oValue.ToString();
            }
            else
            {
                data[key] = value;
            }
        }

        // Dont' expose public indexer so user has to use typed methods.
        internal object this[string key] => data[key];

        /// <summary>
        /// Checks if key exists in this collection
        /// </summary>
        /// <param name="key">key to check for</param>
        /// <returns>true if key exists</returns>
        internal bool ContainsKey(string key) => data.ContainsKey(key);

        /// <summary>
        /// Checks # of VmoPropertyCollection
        /// </summary>
        internal int Count => data.Count;

        /// <summary>
        /// clears data
        /// </summary>
        internal void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Add a new key and object value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">object</param>
        internal void Add(string key, object value)
        {
            // Dictionary.Add throws on a duplicate key, unlike SetPropertyValue, which overwrites.
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and bool value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">bool value</param>
        internal void Add(string key, bool value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and int value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">int value</param>
        internal void Add(string key, int value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and double value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">double value</param>
        internal void Add(string key, double value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and float value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">float value</param>
        internal void Add(string key, float value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and string value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">string value</param>
        internal void Add(string key, string value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and DateTime value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">DateTime value</param>
        internal void Add(string key, DateTime value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and StorageEncryptionMethod value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">StorageEncryptionMethod value</param>
        internal void Add(string key, StorageEncryptionMethod value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and ServiceStatus value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">ServiceStatus value</param>
        internal void Add(string key, VideoOS.Management.Common.ServiceStatus value)
        {
            this.data.Add(key, value);
        }
        
        /// <summary>
        /// Add a new key and RecordingServerDiskUsages value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">RecordingServerDiskUsages value</param>
        internal void Add(string key, VideoOS.Management.Common.RecordingServerDiskUsages value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Add a new key and DeviceType value. Note that this will only work if you have the proper konstants in the DataModelConstants.cs
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">DeviceType value</param>
        internal void Add(string key, VideoOS.Management.Common.DeviceType value)
        {
            this.data.Add(key, value);
        }

        /// <summary>
        /// Adds a nested set of properties with the given collection name to this collection.
        /// </summary>
        /// <param name="nestedPropertiesCollectionName">Any NestedPropertyCollectionName (or arbitrary string) to be added as a make-shift prefix to all keys contained withing the nested properties to make them properly unique.</param>
        /// <param name="nestedProperties">The actual nested properties in the form of a VmoPropertyCollection instance</param>
        internal void Add(string nestedPropertiesCollectionName, VmoPropertyCollection nestedProperties)
        {
            string fullyQualifiedKey;
            // The name is formatted only when it is not already in nested form, so passing a
            // pre-formatted name does not format it a second time.
            if (!VideoOS.Management.Common.NestedPropertyHelper.IsNestedPropertyName(nestedPropertiesCollectionName))
            {
                fullyQualifiedKey = VideoOS.Management.Common.NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            }
            else
            {
                fullyQualifiedKey = nestedPropertiesCollectionName;
            }

            // The nested collection is stored by reference, so later changes to it show through
            // this collection.
            this.data.Add(fullyQualifiedKey, nestedProperties);
        }

        internal T GetNestedPropertyOrDefault<T>(string collectionName, string key)
        {
            // Unlike Add, this formats the name without checking, so the caller passes the plain
            // collection name.
            string effectiveKey = VideoOS.Management.Common.NestedPropertyHelper.FormatNestedPropertyName(collectionName);
            VmoPropertyCollection nestedPropertyCollection = this.GetPropertyValue<VmoPropertyCollection>(effectiveKey);
            if (nestedPropertyCollection == null)
            {
                return default(T);
            }
            else
            {
                return nestedPropertyCollection.GetPropertyValue<T>(key);
            }
        }

        internal void SetNestedPropertyOrDefault<T>(string nestedPropertiesCollectionName, string key, T value)
        {
            string effectiveKey = VideoOS.Management.Common.NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            VmoPropertyCollection nestedPropertyCollection = this.GetPropertyValue<VmoPropertyCollection>(effectiveKey);
            if (nestedPropertyCollection == null)
            {
                // A missing nested collection is created and stored first, so the value set below
                // is kept inside this collection.
                nestedPropertyCollection = new VmoPropertyCollection();
                this.SetPropertyValue(effectiveKey, nestedPropertyCollection);
            }
            nestedPropertyCollection.SetPropertyValue(key, value);
        }

        internal VmoPropertyCollection GetNestedPropertyCollection(string collectionName)
        {
            string effectiveKey = VideoOS.Management.Common.NestedPropertyHelper.FormatNestedPropertyName(collectionName);
            return this.GetPropertyValue<VmoPropertyCollection>(effectiveKey);
        }

        internal void SetNestedPropertyCollection(string collectionName, VmoPropertyCollection properties)
        {
            string effectiveKey = VideoOS.Management.Common.NestedPropertyHelper.FormatNestedPropertyName(collectionName);
            this.SetPropertyValue(effectiveKey, properties);
        }

        /// <summary>
        /// Creates an instance of VmoPropertyCollection from an array of KeyAndValue objects.
        /// </summary>
        /// <param name="keyAndValues"></param>
        /// <returns></returns>
        internal static VmoPropertyCollection FromKeyAndValueArray(VideoOS.Management.Common.KeyAndValue[] keyAndValues)
        {
            VmoPropertyCollection properties = new VmoPropertyCollection();

            // Entries are added with Add, so duplicate keys in the array throw, and a null array
            // throws before anything is added.
            keyAndValues.ToList().ForEach(item => properties.data.Add(item.Key, item.Value));

            return properties;
        }

        /// <summary>
        /// Creates an array of KeyAndValue objects from an instance of VmoPropertyCollection.
        /// </summary>
        /// <returns></returns>
        internal VideoOS.Management.Common.KeyAndValue[] ToKeyAndValueArray()
        {
            // Values are passed as stored, so nested collections and enum names go out in that
            // form.
            return this.data.ToList().Select(pair => new VideoOS.Management.Common.KeyAndValue(pair.Key, pair.Value)).ToArray();
        }

        /// <summary>
        /// Creates an instance of VmoPropertyCollection from an array of KeyValueInfo objects.
        /// </summary>
        /// <param name="keyValues"></param>
        /// <returns></returns>
        internal static VmoPropertyCollection FromKeyValueInfoArray(KeyValueInfo[] keyValues)
        {
            VmoPropertyCollection properties = new VmoPropertyCollection();

            keyValues.ToList().ForEach(item => properties.data.Add(item.Key, item.Value));

            return properties;
        }

        /// <summary>
        /// Converts the collection to a simple Dictionary
        /// </summary>
        internal Dictionary<string, object> ToDictionary()
        {
            // The copy is shallow: the dictionary is new, but nested collections inside it are
            // shared with this one.
            return new Dictionary<string, object>(this.data);
        }

        /// <summary>
        /// Imports a dictionary into this VmoPropertyCollecction
        /// </summary>
        /// <param name="dictionary">the dictionary to import</param>
        internal void ImportFromDictionary(Dictionary<string, object> dictionary)
        {
            foreach (var item in dictionary)
            {
                // Existing keys are not overwritten; a key already present throws and leaves the
                // entries imported before it in place.
                this.data.Add(item.Key, item.Value);
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this.data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.data.GetEnumerator();
        }
    }
}
