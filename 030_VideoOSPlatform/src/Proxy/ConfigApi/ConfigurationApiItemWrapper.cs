using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    /// <summary>
    /// One item of the Configuration API of a management server, with the client that reads and writes it.
    /// Property changes stay in the item until the owner saves it; <see cref="IsDirty"/> tells if there are any.
    /// </summary>
    public class ConfigurationApiItemWrapper
    {
        private const char ArraySeparator = ',';
        private ConfigurationItem[] _children;

        /// <summary>Reads the item at the path from the server.</summary>
        public ConfigurationApiItemWrapper(ServerId serverId, string path)
        {
            ServerId = serverId ?? throw new ArgumentNullException(nameof(serverId));
            Path = path;
            ConfigurationItem = GetItem(path);
        }

        /// <summary>Wraps an item already read.</summary>
        public ConfigurationApiItemWrapper(ServerId serverId, ConfigurationItem configurationItem)
            : this(serverId, configurationItem, null)
        {
        }

        /// <summary>Wraps an item already read, that belongs to a parent item.</summary>
        public ConfigurationApiItemWrapper(ServerId serverId, ConfigurationItem configurationItem, ConfigurationApiItemWrapper parentWrapper)
        {
            ServerId = serverId ?? throw new ArgumentNullException(nameof(serverId));
            ConfigurationItem = configurationItem ?? throw new ArgumentNullException(nameof(configurationItem));
            Path = configurationItem.Path;
            ParentWrapper = parentWrapper;
        }

        /// <summary>The server the item lives on.</summary>
        public ServerId ServerId { get; }

        /// <summary>The path the item was read from.</summary>
        public string Path { get; }

        /// <summary>The item that owns this one, for child items; otherwise null.</summary>
        public ConfigurationApiItemWrapper ParentWrapper { get; }

        /// <summary>The item as last read.</summary>
        public ConfigurationItem ConfigurationItem { get; set; }

        /// <summary>True when properties were changed and not saved.</summary>
        public bool IsDirty { get; set; }

        /// <summary>True when the item was found.</summary>
        public bool IsValid
        {
            get { return ConfigurationItem != null; }
        }

        private IConfigurationClientDecorator Client
        {
            get { return ConfigurationApiUtil.GetConfiguration(ServerId).ConfigurationApiManager.GetConfigurationClient(ServerId, "ConfigAPI"); }
        }

        /// <summary>Reads an item from the server.</summary>
        public ConfigurationItem GetItem(string path)
        {
            return Client.GetItem(path);
        }

        /// <summary>The child items of the item, read once from the server unless the item came with them.</summary>
        public ConfigurationItem[] Children()
        {
            if (_children == null)
            {
                _children = !_childrenCleared && ConfigurationItem.ChildrenFilled && ConfigurationItem.Children != null
                    ? ConfigurationItem.Children
                    : Client.GetChildItems(ConfigurationItem.Path) ?? new ConfigurationItem[0];
            }
            return _children;
        }

        private bool _childrenCleared;

        /// <summary>
        /// Forgets the child items, so the next <see cref="Children"/> reads them from the server,
        /// also when the item came with its children filled in.
        /// </summary>
        internal void ClearChildrenCache()
        {
            _children = null;
            _childrenCleared = true;
        }

        /// <summary>The keys of the item's properties.</summary>
        public ICollection<string> GetPropertyKeys()
        {
            return (ConfigurationItem.Properties ?? new Property[0]).Select(p => p.Key).ToList();
        }

        /// <summary>The property with the key, or null.</summary>
        public Property GetPropertyObject(string key)
        {
            return ConfigurationItem.Properties?.FirstOrDefault(p => p.Key == key);
        }

        /// <summary>The value of a property, or null when the item has no such property.</summary>
        public string GetPropertyValue(string key)
        {
            return GetPropertyObject(key)?.Value;
        }

        /// <summary>The value of a property, or null when the item has no such property.</summary>
        public string GetProperty(string key)
        {
            return GetPropertyValue(key);
        }

        /// <summary>The value of a true/false property; false when missing or not a boolean.</summary>
        public bool GetPropertyValueBool(string key)
        {
            return bool.TryParse(GetPropertyValue(key), out bool value) && value;
        }

        /// <summary>The value of a secret property.</summary>
        public SecureString GetPropertySecureValue(string key)
        {
            return GetPropertyObject(key)?.SecureValue;
        }

        /// <summary>Sets the value of a property; throws when the item has no such property.</summary>
        public void SetPropertyValue(string key, string value)
        {
            Property property = GetPropertyObject(key);
            if (property == null)
                throw new ArgumentException("Property not found: " + key, nameof(key));
            property.Value = value;
        }

        /// <summary>Sets the value of a secret property.</summary>
        public void SetPropertyValue(string key, SecureString value)
        {
            Property property = GetPropertyObject(key);
            if (property == null)
                throw new ArgumentException("Property not found: " + key, nameof(key));
            property.SecureValue = value;
        }

        /// <summary>Sets the value of a property and marks the item changed.</summary>
        public void SetProperty(string key, string value)
        {
            SetPropertyValue(key, value);
            IsDirty = true;
        }

        /// <summary>Sets the value of a secret property and marks the item changed.</summary>
        public void SetProperty(string key, SecureString value)
        {
            SetPropertyValue(key, value);
            IsDirty = true;
        }

        /// <summary>Sets the values of a list property and marks the item changed.</summary>
        public void SetProperty(string key, ICollection<string> values)
        {
            SetPropertyArrayString(key, values);
            IsDirty = true;
        }

        /// <summary>The ids of the methods the item offers.</summary>
        public string[] MethodIds
        {
            get { return ConfigurationItem?.MethodIds; }
        }

        /// <summary>The values of a list property (ValueArray, or else the comma separated value).</summary>
        public ObservableCollection<string> GetPropertyArrayString(string key)
        {
            Property property = GetPropertyObject(key);
            if (property == null)
                return new ObservableCollection<string>();
            if (property.ValueArray != null)
                return new ObservableCollection<string>(property.ValueArray);
            return new ObservableCollection<string>(ConfigurationApiUtil.SeparatorStringToList(property.Value, ArraySeparator));
        }

        /// <summary>Sets the values of a list property.</summary>
        public void SetPropertyArrayString(string key, ICollection<string> values)
        {
            Property property = GetPropertyObject(key);
            if (property == null)
                throw new ArgumentException("Property not found: " + key, nameof(key));
            property.ValueArray = values?.ToArray();
        }

        /// <summary>The "key=value" pairs of a list property as a dictionary.</summary>
        public Dictionary<string, string> GetPropertyDictionaryString(string key)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string entry in GetPropertyArrayString(key))
            {
                int separator = entry.IndexOf('=');
                if (separator < 0)
                    result[entry] = "";
                else
                    result[entry.Substring(0, separator)] = entry.Substring(separator + 1);
            }
            return result;
        }

        /// <summary>The allowed values of an enumeration property: display name to value.</summary>
        public Dictionary<string, string> GetEnumValues(string key)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            ValueTypeInfo[] infos = GetPropertyObject(key)?.ValueTypeInfos;
            if (infos != null)
            {
                foreach (ValueTypeInfo info in infos)
                {
                    if (info.Name != null && !result.ContainsKey(info.Name))
                        result.Add(info.Name, info.Value);
                }
            }
            return result;
        }

        /// <summary>The value type information of a property.</summary>
        public List<ValueTypeInfo> GetValueTypeInfoList(string key)
        {
            return GetPropertyObject(key)?.ValueTypeInfos?.ToList() ?? new List<ValueTypeInfo>();
        }

        /// <summary>Asks the server to check the item as changed.</summary>
        public ValidateResult ValidateItem()
        {
            return Client.ValidateItem(ConfigurationItem);
        }

        /// <summary>Saves the item and returns the server's answer; the item is clean again when the server accepted it.</summary>
        public ValidateResult Save()
        {
            ValidateResult result = Client.SetItem(ConfigurationItem);
            if (result != null && result.ValidatedOk)
            {
                IsDirty = false;
                if (result.ResultItem != null)
                    ConfigurationItem = result.ResultItem;
            }
            return result;
        }

        /// <summary>
        /// Invokes a method of the item, after setting the given properties; the server answers with a
        /// parameter item (InvokeInfo) or a result item (InvokeResult).
        /// </summary>
        public ConfigurationApiItemWrapper ExecuteMethod(string methodId, params Property[] properties)
        {
            if (properties != null)
            {
                foreach (Property property in properties.Where(p => p != null))
                {
                    SetPropertyValue(property.Key, property.Value);
                }
            }
            ConfigurationItem result = Client.InvokeMethod(ConfigurationItem, methodId);
            return result == null ? null : new ConfigurationApiItemWrapper(ServerId, result, this);
        }
    }
}
