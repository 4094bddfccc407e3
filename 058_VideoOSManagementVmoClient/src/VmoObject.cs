using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Abstract base class of all Management Client managed objects.
    /// </summary>
    /// <remarks>This class inherits from <see cref="VmoObjectSecurity"/> and provides access to the object hierarchy of the Management Client.</remarks>
    public abstract class VmoObject : VmoObjectSecurity
    {

        /// <summary>
        /// True when a separate custom property id was given; then changing InternalId keeps that
        /// id.
        /// </summary>
        private bool _hasCustomPropertyId;

        /// <summary>
        /// Snapshot of the properties at load time, used by Undo and IsDirty.
        /// </summary>
        internal Dictionary<string, object> _objectPropertiesBase;
        internal VmoPropertyCollection _objectProperties;

        private Dictionary<Type, VmoCollectionBase>
            _childCollections = new Dictionary<Type, VmoCollectionBase>();

        private CustomPropertyCollection _customProperties;

        internal VmoObject(string internalId, VmoPropertyCollection objectProperties,
            VmoRelationCollection relationProperties, IVmoRepositories repositories, string customPropertyId)
            : base(repositories, internalId)
        {
            // This constructor requires relations, while the other one accepts null relations.
            _hasCustomPropertyId = true;

            this._objectProperties = objectProperties ?? throw new ArgumentNullException(nameof(objectProperties));
            _objectPropertiesBase = objectProperties.ToDictionary();

            _customPropertyId = customPropertyId;

            this.Relations = relationProperties ?? throw new ArgumentNullException(nameof(relationProperties));

            CreateCustomPropertyCollection();
        }

        internal VmoObject(string internalId, VmoPropertyCollection objectProperties,
            VmoRelationCollection relationProperties, IVmoRepositories repositories)
            : base(repositories, internalId)
        {
            _hasCustomPropertyId = false;

            this._objectProperties = objectProperties ?? throw new ArgumentNullException(nameof(objectProperties));
            _objectPropertiesBase = objectProperties.ToDictionary();

            // Without an explicit id, custom properties are keyed by the internal id, which may
            // still be empty before creation.
            _customPropertyId = internalId;

            this.Relations = relationProperties;

            CreateCustomPropertyCollection();
        }

        /// <summary>
        /// Gets or sets the internal id.
        /// </summary>
        internal override string InternalId
        {
            get
            {
                return base.InternalId;
            }
            set
            {
                base.InternalId = value;

                if (!_hasCustomPropertyId)
                {
                    _customPropertyId = value;
                }

                // Rebuilt on every id change, so unsaved custom property edits are discarded.
                CreateCustomPropertyCollection();
            }
        }

        /// <summary>
        /// Gets or sets the object properties.
        /// </summary>
        internal VmoPropertyCollection ObjectProperties
        {
            get
            {
                return _objectProperties;
            }
            set
            {
                _objectProperties = value;
                // Replacing the properties also resets the undo baseline, so the object is no
                // longer dirty afterwards.
                _objectPropertiesBase = value.ToDictionary();
                CreateCustomPropertyCollection();
                PropertiesLoaded();
            }
        }

        /// <summary>
        /// Undos the unsaved changes.
        /// </summary>
        /// <remarks>Changes that have been made to the object properties but were not saved will be reset. Client objects must be re-acquired after the save is successful, so the 'saved' properties are what actually exist on the Server.</remarks>
        public void Undo()
        {
            // Restores the load-time snapshot; relations are not restored.
            _objectProperties.Clear();
            _objectProperties.ImportFromDictionary(_objectPropertiesBase);

            // Custom property edits are discarded by building a new collection.
            CreateCustomPropertyCollection();

            PropertiesLoaded();
        }

        /// <summary>
        /// Called when the properties of an item are loaded or set.  Override in derived classes to parse properties from XML or other sources.
        /// </summary>
        protected virtual void PropertiesLoaded()
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            get
            {
                // Relations are not checked for dirtyness since they are independent from the object properties.

                // comparing obj properties
                if (_objectProperties.Count != _objectPropertiesBase.Count)
                {
                    return true;
                }

                var comparer = EqualityComparer<object>.Default;

                foreach (var pair in _objectProperties)
                {
                    if (!_objectPropertiesBase.TryGetValue(key: pair.Key, out var otherValue))
                    {
                        return true;
                    }

                    // Uses object Equals, so reference-typed values such as nested collections
                    // compare by their own Equals.
                    if (!comparer.Equals(x: pair.Value, y: otherValue))
                    {
                        return true;
                    }
                }

                // comparing custom properties
                CustomProperty[] dirtyCustomProperty = GetCustomProperties().DirtyCustomPropertyArray();
                if (dirtyCustomProperty.Length != 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this VMO instance has already been created. True if the object has already been created on the server. False if this client object was created, but the changes to the server have not been saved.
        /// </summary>
        /// <value><c>true</c> if this instance is created; otherwise, <c>false</c>.</value>
        public bool IsCreated
        {
            get
            {
                // An empty or null id means the object is not yet saved on the server.
                return !string.IsNullOrEmpty(InternalId);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value><c>true</c> if this instance is deleted; otherwise, <c>false</c>.</value>
        public bool IsDeleted
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this VMO instance exists (on the server). True if the object was created and was not deleted. False otherwise.
        /// </summary>
        /// <value><c>true</c> if this instance exists; otherwise, <c>false</c>.</value>
        public bool Exists
        {
            get
            {
                return this.IsCreated && !this.IsDeleted;
            }
        }

        /// <summary>
        /// Throws an InvalidOperationException if the VMO has not been created.
        /// </summary>
        internal void ThrowIfNotCreated()
        {
            if (!this.IsCreated)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Throws an InvalidOperationException if the VMO has been deleted.
        /// </summary>
        internal void ThrowIfDeleted()
        {
            if (this.IsDeleted)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Throws an InvalidOperationException if the VMO has not been created or has been deleted.
        /// </summary>
        internal void ThrowIfNotCreatedOrDeleted()
        {
            if (!this.Exists)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets or sets the relations.
        /// </summary>
        /// <value>The relations.</value>
        internal VmoRelationCollection Relations
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when VMO is deleted.
        /// </summary>
        public event EventHandler Deleted;

        /// <summary>
        /// Raises the <see cref="E:Deleted"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        internal virtual void OnDelete(EventArgs e)
        {
            // Set before raising the event so handlers already see IsDeleted as true.
            this.IsDeleted = true;

            // Copied to a local so an unsubscribe between the check and the call does not cause a
            // null call.
            EventHandler handler = this.Deleted;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Adds the notification from a child object to a parent object.
        /// </summary>
        /// <param name="obj"></param>
        internal virtual void AddNotification(VmoObject obj)
        {
            // got a notification from a child, have a look if we maintain a cache for this child
            Type childType = obj.GetType();
            foreach (VmoCollectionBase col in this._childCollections.Values)
            {
                // Subtypes also match, so one child may go into several collections when their
                // content types are related.
                if (childType == col.ContentType || childType.IsSubclassOf(col.ContentType))
                {
                    col.AddVmoObject(obj);
                }
            }
        }

        /// <summary>
        /// Removes the notification from a child object for a parent object.
        /// </summary>
        /// <param name="obj"></param>
        internal virtual void RemoveNotification(VmoObject obj)
        {
            // got a notification from a child, have a look if we maintain a cache for this child
            Type childType = obj.GetType();
            foreach (VmoCollectionBase col in this._childCollections.Values)
            {
                if (childType == col.ContentType || childType.IsSubclassOf(col.ContentType))
                {
                    col.RemoveVmoObject(obj);
                }
            }
        }

        /// <summary>
        /// Registers children collections.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="col">The col.</param>
        internal void RegisterCollection(Type type, VmoCollectionBase col)
        {
            // Throws ArgumentException if a collection of the same type is already registered.
            this._childCollections.Add(type, col);
        }

        /// <summary>
        /// Attempts to get an object property value from a key.
        /// </summary>
        internal bool TryGetPropertyValue<T>(string key, out T value)
        {
            return this.ObjectProperties.TryGetPropertyValue(key, out value);
        }

        /// <summary>
        /// Gets a property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        internal T GetPropertyValue<T>(string key)
        {
            return this.ObjectProperties.GetPropertyValue<T>(key);
        }

        /// <summary>
        /// Sets a property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        internal void SetPropertyValue<T>(string key, T value)
        {
            this.ObjectProperties.SetPropertyValue(key, value);
        }

        //
        // these functions implement the methods to serialize and deserialize nested properties.
        //

        /// <summary>
        /// Gets the nested property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="nestedPropertiesCollectionName">Name of the nested properties collection.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        internal T GetNestedPropertyValue<T>(string nestedPropertiesCollectionName, string key)
        {
            string propName = Common.NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            VmoPropertyCollection col = this.ObjectProperties.GetPropertyValue<VmoPropertyCollection>(propName);

            // A missing nested collection reads as default(T) instead of throwing.
            if (col == null)
                return default(T);
            else
                return col.GetPropertyValue<T>(key);
        }

        /// <summary>
        /// Sets the nested property value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="nestedPropertiesCollectionName">Name of the nested properties collection.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        internal void SetNestedPropertyValue<T>(string nestedPropertiesCollectionName, string key, T value)
        {
            string propName = Common.NestedPropertyHelper.FormatNestedPropertyName(nestedPropertiesCollectionName);
            VmoPropertyCollection col = this.ObjectProperties.GetPropertyValue<VmoPropertyCollection>(propName);

            // A new nested collection is created on the first write and stored under the formatted
            // name.
            if (col == null)
                col = new VmoPropertyCollection();
            col.SetPropertyValue(key, value);

            // Written back even when it already existed, so the outer collection records the
            // change.
            this.ObjectProperties.SetPropertyValue(propName, col);
        }

        /// <summary>
        /// Gets the repository base of this object.
        /// </summary>
        /// <returns>Repository base</returns>
        internal GenericRepositoryBase Repository
        {
            get
            {
                return this.Repositories.GetGenericRepositoryBase(this.GetType());
            }
        }

        /// <summary>
        /// Gets an object by id using the generic repository.
        /// </summary>
        protected T GetObjectById<T>(String id) where T : VmoObject
        {
            return this.Repositories.GetGenericRepositoryBase(typeof(T)).GetObjectById<T>(id, false);
        }

        /// <summary>
        /// Gets or sets the custom property id.
        /// </summary>
        /// <value>The custom property id.</value>
        private string _customPropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// Creates the custom property collection. Should be called once after object management properties are loaded.
        /// </summary>
        protected void CreateCustomPropertyCollection()
        {
            this._customProperties = new CustomPropertyCollection(Repositories, _customPropertyId);
        }

        /// <summary>
        /// Gets the custom properties collection associated with this object.
        /// </summary>
        /// <value>The custom properties collection associated with this object.</value>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // Always throws on servers that fail the version check and on any type whose
                // override returns false.
                if (IsCustomPropertiesSupported == false)
                {
                    throw new NotSupportedException();
                }
                return this._customProperties;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this vmo object is custom properties supported.
        /// </summary>
        /// <value>True if custom properties are supported by the connected Recording Server. Otherwise, false.</value>
        public virtual bool IsCustomPropertiesSupported
        {
            get
            {
                // Requires a server of at least the v5_0 version.
                return this.Repositories.CheckVersion(ServerVersions.v5_0);
            }
        }

        /// <summary>
        /// Gets the custom properties.
        /// </summary>
        /// <returns>Returns the objects of custom properties.</returns>
        internal CustomPropertyCollection GetCustomProperties()
        {
            return this._customProperties;
        }
        /// <summary>
        /// Sets the custom properties.
        /// </summary>
        /// <param name="customProperties">Contains the objects of custom properties.</param>
        internal void SetCustomProperties(CustomPropertyCollection customProperties)
        {
            this._customProperties = customProperties;
        }

        /// <summary>
        /// Throws exceptions, when the check version action fails.
        /// </summary>
        /// <param name="requiredVersion">The required version.</param>
        internal void ThrowIfCheckVersionFail(ServerVersion requiredVersion)
        {
            if (this.Repositories.CheckVersion(requiredVersion) == false)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the version of the server.
        /// </summary>
        /// <value>Version of the server.</value>
        public ServerVersion ServerVersion
        {
            get
            {
                return this.Repositories.ServerVersion;
            }
        }
    }
}
