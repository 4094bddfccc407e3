using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents the base class that all classes in the Management Object Model that should not be Cached derives from
    /// </summary>
    public class NonCachedVmoObject
    {
        internal Dictionary<string, object> _objectPropertiesBase;
        internal VmoPropertyCollection _objectProperties;
        private readonly IVmoRepositories _repositories;
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// The base dictionary is a snapshot of the loaded properties; Undo and IsDirty compare
        /// against it until the next refresh or save.
        /// </summary>
        internal NonCachedVmoObject(VmoPropertyCollection objectProperties, IVmoRepositories repositories, string internalId)
        {
            _objectProperties = objectProperties;
            _repositories = repositories;
            _objectPropertiesBase = objectProperties.ToDictionary();

            // Create custom property collection for loaded (non new object)
            CreateCustomPropertyCollection();
            InternalId = internalId;
        }

        internal IVmoRepositories Repositories
        {
            get { return _repositories; }
        }

        internal string InternalId { get; set; }

        internal VmoPropertyCollection ObjectProperties
        {
            get { return _objectProperties; }
            // Assigning new properties also resets the undo snapshot and raises PropertiesLoaded,
            // so the object counts as clean afterwards.
            set
            {
                _objectProperties = value;
                _objectPropertiesBase = value.ToDictionary();
                PropertiesLoaded();
            }
        }

        /// <summary>
        /// Overridable method that is called every time the the current instance of the object is refreshed.
        /// </summary>
        protected virtual void PropertiesLoaded()
        {
        }

        /// <summary>
        /// This will undo all changes made to any properties since the last save operation
        /// </summary>
        public void Undo()
        {
            // Undo restores the snapshot in place, so references to the same property collection
            // held elsewhere see the reverted values.
            _objectProperties.Clear();
            _objectProperties.ImportFromDictionary(_objectPropertiesBase);
            PropertiesLoaded();
        }

        /// <summary>
        /// This will return whether the object is dirty
        /// </summary>
        /// <returns>Returns true is any properties has been changed since last Save</returns>
        public bool IsDirty()
        {
            // Properties added to ManagedProperties but not saved
            if (_objectProperties.Count != _objectPropertiesBase.Count)
                return true;

            // Values are compared with object equality, so a reference-typed value counts as
            // changed unless its Equals reports equality.
            var comparer = EqualityComparer<object>.Default;
            foreach (var kvp in _objectProperties)
            {
                object oldValue;
                // A key present now but not in the snapshot means a property was added, even when
                // the counts match.
                if (!_objectPropertiesBase.TryGetValue(kvp.Key, out oldValue))
                    return true;
                if (!comparer.Equals(kvp.Value, oldValue))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets if the object is created on the server.
        /// </summary>
        public bool IsCreated
        {
            // An object counts as created only once the server has given it an id; a null or empty
            // id means not yet saved.
            get { return !string.IsNullOrEmpty(InternalId); }
        }

        /// <summary>
        /// Gets if the object is deleted on the server.
        /// </summary>
        public bool IsDeleted { get; protected set; }

        /// <summary>
        /// The server's returned properties replace the local ones, so server-side defaults and
        /// normalised values are kept and the undo snapshot is reset.
        /// </summary>
        internal void CreateObject(NonCachedVmoObject nonCachedVmoObject)
        {
            var server = _repositories.ServerCommunication;
            var vmoPropertyCollection = nonCachedVmoObject.ObjectProperties;
            var customProperties = nonCachedVmoObject.GetCustomProperties();
            var webObj = server.CreateObject(nonCachedVmoObject.GetType(), vmoPropertyCollection, customProperties);

            // A null reply is an error here, whereas GetObjectById returns null for a missing
            // object.
            if (webObj == null) throw new System.InvalidOperationException("The object was not created");

            nonCachedVmoObject.ObjectProperties = webObj.Properties;
            nonCachedVmoObject.InternalId = webObj.Id;
        }

        internal void ThrowIfCheckVersionFail(ServerVersion requiredVersion)
        {
            if (!Repositories.CheckVersion(requiredVersion))
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// The server version that the management server has.
        /// </summary>
        public ServerVersion ServerVersion
        {
            get
            {
                return Repositories.ServerVersion;
            }
        }


        internal T GetVMOObjectById<T>(string Id)
            where T : VmoObject
        {
            return Repositories.GetGenericRepository<T>().GetObjectById<T>(Id, true);
        }

        internal T GetObjectById<T>(string Id)
            where T : NonCachedVmoObject
        {
            return GetObjectById<T>(Id, Repositories);
        }

        internal static T GetObjectById<T>(string Id, IVmoRepositories iVmoRepositories)
            where T : NonCachedVmoObject
        {
            // Returns null when the server has no object with this id; this path never caches the
            // result.
            T result = default(T);

            VMOWebserviceObject webObj = iVmoRepositories.ServerCommunication.GetObjectById(typeof (T), Id);
            if (webObj != null)
            {
                result = MapObject<T>(webObj, iVmoRepositories);
            }

            return result;
        }


        internal static V MapObject<V>(VMOWebserviceObject webObj, IVmoRepositories iServer)
            where V : NonCachedVmoObject
        {
            // The argument order must match a constructor taking (id, properties, repositories) on
            // the runtime type the server reports, or CreateInstance fails.
            object[] pars = { webObj.Id, webObj.Properties, iServer };
            var newV = (V)System.Activator.CreateInstance(webObj.Type, System.Reflection.BindingFlags.Instance |
                                                                        System.Reflection.BindingFlags.Public |
                                                                        System.Reflection.BindingFlags.NonPublic |
                                                                        System.Reflection.BindingFlags.CreateInstance,
                null, pars, null);
            return newV;
        }

        /// <summary>
        /// Get the property value for the specific key
        /// An exception is thrown if the key does not exist or if it is not the same type as the return value
        /// </summary>
        /// <typeparam name="T">type of the property we want to retrieve</typeparam>
        /// <param name="key">Property name</param>
        /// <returns>the value stored in the key</returns>
        internal T GetPropertyValue<T>(string key)
        {
            return ObjectProperties.GetPropertyValue<T>(key);
        }

        /// <summary>
        /// Set the property the specific value the specific key
        /// An exception is thrown if the value is not the same type as the already stored value
        /// The value is not set until the Save method is called
        /// </summary>
        /// <param name="key">The id for the</param>
        /// <param name="value">the value that will be stored in the key</param>
        /// <typeparam name="T">The type of the property we want to store</typeparam>
        internal void SetPropertyValue<T>(string key, T value)
        {
            ObjectProperties.SetPropertyValue(key, value);
        }

        /// <summary>
        /// Creates the custom property collection.
        /// </summary>
        protected void CreateCustomPropertyCollection()
        {
            // Starts every object with an empty custom property collection, so GetCustomProperties
            // never returns null after construction.
            _customProperties = new CustomPropertyCollection(Repositories, string.Empty);
        }

        /// <summary>
        /// Gets the custom properties.
        /// </summary>
        /// <value>
        /// The custom properties.
        /// </value>
        /// <exception cref="System.NotSupportedException">Thrown if CustomProperties is not supported in the Management Server.</exception>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // Custom properties need server version 5.0 or later; older servers make this
                // getter throw instead of returning an unused collection.
                if (!IsCustomPropertiesSupported)
                    throw new System.NotSupportedException();

                return _customProperties;
            }
        }


        /// <summary>
        /// Gets a value indicating whether CustomProperties is supported
        /// </summary>
        public virtual bool IsCustomPropertiesSupported
        {
            get
            {
                return Repositories.CheckVersion(ServerVersions.v5_0);
            }
        }

        internal CustomPropertyCollection GetCustomProperties()
        {
            return _customProperties;
        }

        internal void SetCustomProperties(CustomPropertyCollection customProperties)
        {
            _customProperties = customProperties;
        }

        internal T GetNestedPropertyValue<T>(string nestedPropertiesCollectionName, string key)
        {
            var propertyName = NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            var propertyCollection = ObjectProperties.GetPropertyValue<VmoPropertyCollection>(propertyName);

            // A missing nested collection reads as the default of T rather than throwing.
            if (propertyCollection == null)
            {
                return default(T);
            }

            return propertyCollection.GetPropertyValue<T>(key);
        }

        internal void SetNestedPropertyValue<T>(string nestedPropertiesCollectionName, string key, T value)
        {
            var propertyName = NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            var propertyCollection = ObjectProperties.GetPropertyValue<VmoPropertyCollection>(propertyName);

            // The nested collection is created on first write and stored back under the formatted
            // name, so a new collection becomes part of the object.
            if (propertyCollection == null)
            {
                propertyCollection = new VmoPropertyCollection();
            }

            propertyCollection.SetPropertyValue(key, value);

            ObjectProperties.SetPropertyValue(propertyName, propertyCollection);
        }

        internal void CreateObject()
        {
            // PropertiesLoaded runs after the id is set, so overrides can already see the object
            // as created.
            CreateObject(this);
            PropertiesLoaded();
        }

        internal void ThrowIfNotCreated()
        {
            if (!IsCreated) throw new System.InvalidOperationException();
        }

        internal void ThrowIfDeleted()
        {
            if (IsDeleted) throw new System.InvalidOperationException();
        }

        internal void ThrowIfNotCreatedOrDeleted()
        {
            // Checks creation before deletion, so an unsaved object reports not-created first.
            ThrowIfNotCreated();
            ThrowIfDeleted();
        }
    }
}
