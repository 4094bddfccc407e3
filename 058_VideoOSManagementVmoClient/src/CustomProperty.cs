using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a  custom property for a VMS entity.
    /// </summary>
    public class CustomProperty
    {
        private string _value;

        /// <summary>
        /// A property built with this constructor starts clean. It only becomes dirty when Value is
        /// set later.
        /// </summary>
        internal CustomProperty(string key, string value)
            : this(key, value, false)
        {
            Key = key;
            _value = value;
        }

        /// <summary>
        /// If dirty is true, the property is sent as changed even though Value has never been set
        /// through the setter.
        /// </summary>
        internal CustomProperty(string key, string value, bool dirty)
        {
            Key = key;
            _value = value;
            Dirty = dirty;
        }

        /// <summary>
        /// Gets the Key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public string Value
        {
            get => _value;

            // Any assignment marks the property as dirty, even when the new value equals the old
            // one.
            set
            {
                _value = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets a value indicating if the object has been updated.
        /// </summary>
        internal bool Dirty { get; private set; }
    }

    /// <summary>
    /// Represents collection of <see cref="CustomProperty"/> for a VMS entity.
    /// </summary>
    public class CustomPropertyCollection : IEnumerable<CustomProperty>
    {
        /// <summary>
        /// Keys are compared case-sensitively, since the dictionary uses the default string
        /// comparer.
        /// </summary>
        private readonly Dictionary<string, CustomProperty> _internalStorage = new Dictionary<string, CustomProperty>();
        private readonly IVmoRepositories _repositories;
        private bool _isInitialized;

        internal CustomPropertyCollection(IVmoRepositories repositories, string id)
        {
            _repositories = repositories;
            CustomPropertyEntityId = id;
        }

        internal string CustomPropertyEntityId { get; private set; }

        /// <summary>
        /// Returns only the entries that have changed locally. These are what must be written back
        /// to the server.
        /// </summary>
        internal CustomProperty[] DirtyCustomPropertyArray()
        {
            return new List<CustomProperty>(_internalStorage.Values).Where(o => o.Dirty).ToArray();
        }

        /// <summary>
        /// Refreshes the collection.
        /// </summary>
        public void Refresh()
        {
            // A forced reload clears the storage, which drops local values that have not been
            // saved, including dirty ones.
            CheckForDataLoaded(true);
        }

        /// <summary>
        /// Gets the custom property count.
        /// </summary>
        public int Count
        {
            get
            {
                CheckForDataLoaded(false);
                return _internalStorage.Count;
            }
        }

        /// <summary>
        /// Removes a specific custom property.
        /// </summary>
        /// <param name="key">Key to remove.</param>
        public void Remove(string key)
        {
            // The server delete happens before the local removal. If the server call throws, the
            // local entry stays.
            _repositories.ServerCommunication.DeleteCustomProperty(CustomPropertyEntityId, key);
            if (_internalStorage.ContainsKey(key))
            {
                _internalStorage.Remove(key);
            }
        }

        /// <summary>
        /// Gets or sets a custom property value.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // Reads come from local storage first, so a value set locally is returned even if
                // it has not been saved.
                if (_internalStorage.ContainsKey(key))
                {
                    return _internalStorage[key].Value;
                }

                // Before the full list has been loaded, an unknown key is looked up on its own on
                // the server and cached.
                if (!_isInitialized)
                {
                    var prop = _repositories.ServerCommunication.GetCustomProperty(CustomPropertyEntityId, key);
                    if (prop != null)
                    {
                        _internalStorage[key] = prop;
                        return _internalStorage[key].Value;
                    }
                }

                // A missing key returns an empty string, never null. A real empty value cannot be
                // told apart from a missing one.
                return string.Empty;
            }

            set
            {
                if (_internalStorage.ContainsKey(key))
                {
                    _internalStorage[key].Value = value;
                }
                else
                {
                    // A new key is added as dirty. If the list is reloaded through Refresh, the
                    // storage is cleared and this value is lost.
                    _internalStorage[key] = new CustomProperty(key, value, true);
                }
            }
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>A <see cref="System.Collections.IEnumerator"/> for the collection.</returns>
        public IEnumerator GetEnumerator()
        {
            CheckForDataLoaded(false);
            return _internalStorage.Values.GetEnumerator();
        }

        IEnumerator<CustomProperty> IEnumerable<CustomProperty>.GetEnumerator()
        {
            CheckForDataLoaded(false);
            return _internalStorage.Values.GetEnumerator();
        }

        /// <summary>
        /// Loads all properties on first use, or on every call when forceReload is true. A null
        /// result leaves the collection empty.
        /// </summary>
        private void CheckForDataLoaded(bool forceReload)
        {
            if (!_isInitialized || forceReload)
            {
                var properties = _repositories.ServerCommunication.GetCustomProperties(CustomPropertyEntityId);
                var pending = forceReload ? new CustomProperty[0] : DirtyCustomPropertyArray();
                _internalStorage.Clear();
                _isInitialized = true;
                if (properties != null)
                {
                    foreach (CustomProperty p in properties)
                    {
                        // Add throws if the server returns the same key twice.
                        _internalStorage.Add(p.Key, p);
                    }
                }

                foreach (CustomProperty d in pending)
                {
                    _internalStorage[d.Key] = d;
                }
            }
        }
    }
}
