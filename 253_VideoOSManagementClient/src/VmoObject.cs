#define TRACE
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.ComponentModel;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all Management Client Object Model elements.
    /// </summary>
    public abstract partial class VmoObject : VmoObjectBase
    {
        // Fields
		#region private fields
        /// <summary>
        /// Reference to the <see cref="ManagementServer"/> object to which the current object belongs.
        /// </summary>
        private ManagementServer _managementServer;

        /// <summary>
        /// Reference to the singleton parent object.
        /// </summary>
        private VmoObject _singletonParent;

        /// <summary>
        /// Reference to the "Key" of the object.
        /// </summary>
        internal ObjectKeyBase Key;

        /// <summary>
        /// Reference to the "Properties" collection.
        /// </summary>
        private VmoPropertyCollection _properties;
		#endregion
		#region Contructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VmoObject"/> class.
        /// Used only by the derived classes.
        /// </summary>
        protected internal VmoObject()
        {
            // A new object starts with an empty key and an empty bag, and stays Pending until
            // SetParent or SingletonParent gives it a parent.
            PropertyBageState = VmoPropertyBagState.Empty;
            Key = GetEmptyKey();
            SetState(VmoObjectState.Pending);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VmoObject"/> class.
        /// </summary>
        /// <param name="key">The Key of the object.</param>
        /// <param name="state">State of the object.</param>
        internal VmoObject(ObjectKeyBase key, VmoObjectState state)
        {
            Key = key;
            SetState(state);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VmoObject"/> class.
        /// </summary>
        /// <param name="parentCollection">ParentCollection into which the new object will be added.</param>
        /// <param name="key">Key of the object.</param>
        /// <param name="state">State of the object.</param>
        internal VmoObject(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
        {
            ParentCollection = parentCollection;
            Key = key;
            SetState(state);
        }

		#endregion
        // Methods
        #region Internal use
        /// <summary>
        /// Loads the object properties from the management server.
        /// </summary>
        /// <returns><c>true</c> if the object was loaded, otherwise <c>false</c></returns>
        protected abstract bool LoadVmoObject();

        /// <summary>
        /// Creates the object on the management server.
        /// </summary>
        protected abstract void CreateVmoObject();

        /// <summary>
        /// Updates the object on the management server.
        /// </summary>
        protected abstract void UpdateVmoObject();

        /// <summary>
        /// Deletes the object on the management server.
        /// </summary>
        protected abstract void DeleteVmoObject();

        /// <summary>
        /// Initializes the key of the object from its properties.
        /// </summary>
        internal abstract void InitializeObjectKey();

        /// <summary>
        /// Initializes the object with the object properties from the image on the
        /// management server.
        /// </summary>
        /// <returns><c>true</c> if the object was initialized, otherwise <c>false</c></returns>
        internal bool Initialize()
        {
            // Creating objects may load here, so Refresh can detect an object that already exists
            // on the server.
            CheckObjectState();
            if (LoadVmoObject())
            {
                InitializeObjectKey();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the object with the object properties from the object.
        /// </summary>
        protected void CreateInternal()
        {
            // Create is allowed only in Creating. Pending, Existing and Modified all report that
            // the object already exists.
            CheckObjectState();
            if (State != VmoObjectState.Creating)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.ObjectAlreadyExists, GetType().Name, Key.ToString()));
            }

            try
            {
                // Custom properties are set before the server call so they are included. The key
                // is rebuilt afterwards from the values the create produced.
                SetCustomProperties();
                CreateVmoObject();
                InitializeObjectKey();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Create, this, ex);
            }

            // State and collection membership change only after the server call succeeds. On
            // failure the object stays Creating and can be retried.
            SetState(VmoObjectState.Existing);

            if (ParentCollection != null)
            {
                ParentCollection.AddVmoObject(this);
            }
        }

        /// <summary>
        /// Creates the object with the object properties from the object.
        /// </summary>
        protected void CreateInternal2()
        {
            CheckObjectState();
            if (State != VmoObjectState.Creating)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.ObjectAlreadyExists, GetType().Name, Key.ToString()));
            }

            try
            {
                string elementName = GetElementName();
                if (elementName == null)
                {
                    throw new InternalVmoException("ElementName not supported");
                }
                // The server answer is merged back with skipIfDirty true, so server-assigned
                // values such as the id are picked up and local edits are kept.
                GenericObjectInfo response = GetProxy<ManagementServerClient>().CreateObject(elementName, GetPropertyInfoArray());
                // set "original values"
                AddObjectPropertiesFromArray(response.Properties, true);
                InitializeObjectKey();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Create, this, ex);
            }

            SetState(VmoObjectState.Existing);

            if (ParentCollection != null)
            {
                ParentCollection.AddVmoObject(this);
            }
        }

        /// <summary>
        /// Updates the object with the changes that have been preformed.
        /// </summary>
        protected void UpdateInternal()
        {
            // Update needs an object that already exists on the server. Creating, Deleted and
            // parentless Pending objects are rejected.
            CheckObjectState(true);
            try
            {
                SetCustomProperties();
                UpdateVmoObject();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Update, this, ex);
            }

            // A successful update clears the Modified state.
            SetState(VmoObjectState.Existing);
        }

        /// <summary>
        /// Updates the object with the changes that have been performed.
        /// </summary>
        protected void UpdateInternal2()
        {
            CheckObjectState(true);
            try
            {
                string elementName = GetElementName();
                if (elementName == null)
                {
                    throw new InternalVmoException("ElementName not supported");
                }
                // The key sent carries the object's id and, when a parent exists, the parent's id.
                GenericObjectInfo response = GetProxy<ManagementServerClient>().UpdateObject(elementName,
                                                                                              GetGenericObjectKey(),
                                                                                              GetPropertyInfoArray());
                // Same merge as after create: the server values refresh everything not changed
                // locally.
                AddObjectPropertiesFromArray(response.Properties, true);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Update, this, ex);
            }

            SetState(VmoObjectState.Existing);
        }

        private GenericObjectKey GetGenericObjectKey()
        {
            // The converted key's Id is overwritten with the object's string id.
            GenericObjectKey genericObjectKey = Key.ToGenericObjectKey();
            genericObjectKey.Id = GetObjectId();

            if (ParentCollection != null || SingletonParent != null)
                genericObjectKey.ParentId = GetParentObject().GetObjectId();

            return genericObjectKey;
        }

        /// <summary>
        /// Deletes the object.
        /// </summary>
        protected void DeleteInternal()
        {
            // Collection removal and the Deleted flag happen only after the server delete
            // succeeds. On failure the object is left as it was.
            CheckObjectState(true);

            try
            {
                DeleteVmoObject();

                if (ParentCollection != null)
                {
                    ParentCollection.RemoveVmoObject(Key);
                }

                // Flag the object as deleted
                SetState(VmoObjectState.Deleted);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Delete, this, ex);
            }
        }


        /// <summary>
        /// Deletes the object.
        /// </summary>
        protected void DeleteInternal2()
        {
            CheckObjectState(true);

            try
            {
                string elementName = GetElementName();
                if (elementName == null)
                {
                    throw new InternalVmoException("ElementName not supported");
                }

                // The delete key carries only the id, with no parent id.
                GenericObjectKey genericObjectKey = new GenericObjectKey();
                genericObjectKey.Id = GetObjectId();

                GetProxy<ManagementServerClient>().DeleteObject(elementName,
                                                                                              genericObjectKey);

                if (ParentCollection != null)
                {
                    ParentCollection.RemoveVmoObject(Key);
                }

                // Flag the object as deleted
                SetState(VmoObjectState.Deleted);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Delete, this, ex);
            }
        }

        /// <summary>
        /// Implement this to set custom properties before doing a create or update.
        /// </summary>
        protected virtual void SetCustomProperties()
        {

        }


        /// <summary>
        /// Refreshes the object.
        /// In the <c>Existing</c> or <c>Modified</c> state, read all properties again from the server.
        /// In the <c>Creating</c> state, read all properties and change to <c>Existing</c> state if they were found.
        /// Does nothing in <c>Pending</c> and <c>Deleted</c> states.
        /// </summary>
        public virtual void Refresh()
        {
            try
            {
                CheckObjectState(false);
                // A failed load in Creating is not treated as deletion: the object may simply not
                // exist on the server yet, so it stays Creating.
                if (State == VmoObjectState.Creating)
                {
                    // Use this to force a "LoadVmoObject" without doing a "CheckObjectState(true)"
                    if (LoadVmoObject())
                    {
                        InitializeObjectKey();
                        SetState(VmoObjectState.Existing);
                    }
                }
                else if (State == VmoObjectState.Existing || State == VmoObjectState.Modified)
                {
                    // A failed load of an Existing or Modified object means the server no longer
                    // has it, so it is flagged Deleted.
                    if (LoadVmoObject())
                    {
                        InitializeObjectKey();
                        SetState(VmoObjectState.Existing);
                    }
                    else
                    {
                        SetState(VmoObjectState.Deleted);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);

                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Refresh, this, ex);
            }
        }


        /// <summary>
        /// Refreshes this object. In the <c>Existing</c> or <c>Modified</c> state, re-read all properties again from the server.
        /// In the <c>Creating</c> state, read the properties and change to <c>Existing</c> state if they were found.
        /// Does nothing in <c>Pending</c> and <c>Deleted</c> states.
        /// </summary>
        protected virtual void Refresh2()
        {
            try
            {
                CheckObjectState(false);
                if (State == VmoObjectState.Creating)
                {
                    // Use this to force a load without doing a "CheckObjectState(true)"
                    if (Initialize2())
                    {
                        InitializeObjectKey();
                        SetState(VmoObjectState.Existing);
                    }
                }
                else if (State == VmoObjectState.Existing || State == VmoObjectState.Modified)
                {
                    GenericObjectKey genericObjectKey = new GenericObjectKey();
                    genericObjectKey.Id = GetObjectId();

                    // The query uses the class name, not ElementType. Values are merged with
                    // skipIfDirty false, so local edits are overwritten.
                    GenericObjectInfo genericObjectInfo = GetProxy<ManagementServerClient>().QueryObject(GetType().Name, genericObjectKey, null);

                    // Unlike Refresh, an empty answer leaves the state unchanged instead of
                    // flagging the object as deleted.
                    if (genericObjectInfo != null && genericObjectInfo.Properties != null && genericObjectInfo.Properties.Length > 0)
                    {
                        AddObjectPropertiesFromArray(genericObjectInfo.Properties, false);
                        InitializeObjectKey();
                        SetState(VmoObjectState.Existing);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);

                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.Refresh, this, ex);
            }
        }

        /// <summary>
        /// Initializes the object with the object properties that are marked as default lazy loaded from the server.
        ///
        /// The object will first check if it has already read those properties, if not it will retrieve them from the server.
        /// 
        /// If both <c>allProperties == false</c> and <c>allProperties == true</c> had been called on a particular object,
        /// it will never again read the properties marked as default lazy loaded (because it has just read them all).
        /// </summary>
        /// <returns><c>true</c> if the object was initialized, otherwise <c>false</c></returns>
        private bool Initialize2()
        {
            return Initialize2(false);
        }

        /// <summary>
        /// Initializes the object with the object properties from the server.
        /// </summary>
        /// <param name="allProperties"><c>true</c> to initalize all properties, otherwise only those that have not yet been initialized.</param>
        /// <returns><c>true</c> if the object was initialized, otherwise <c>false</c></returns>
        public bool Initialize2(bool allProperties)
        {
            CheckObjectState();
            // If already initalized a full set of properties
            if (allProperties && IsObjectInitialized())
            {
                return false;
            }

            string[] properties = null;

            if (allProperties == false)
            {
                properties = GetManagementServerObject().GetDefaultInitPropertiesInternal(this.GetType());
            }

            bool result = InitializeInternal(properties);

            if (allProperties)
            {
                if (result)
                {
                    PropertyBageState = VmoPropertyBagState.Full;
                }
                // If all properties, we do not want to store what we have read just now.
                return result;
            }

            // A bag that is already Full is never downgraded to Lazy by a partial load.
            if (result && (PropertyBageState != VmoPropertyBagState.Full))
            {
                PropertyBageState = VmoPropertyBagState.Lazy;
            }

            return result;
        }

        private bool IsObjectInitialized()
        {
            // Counts as initialized in every state except Existing with a bag that is not Full.
            if ((State == VmoObjectState.Existing) && (PropertyBageState != VmoPropertyBagState.Full))
            {
                return false;
            }
            return true;
        }

        private bool InitializeInternal(string[] properties)
        {
            // With an empty bag and no parent collection this returns true without calling the
            // server.
            if ((Properties.Count > 0) || (ParentCollection != null))
            {
                if ((properties == null) || (properties.Length == 0))
                {
                    var genericObjectKey = new GenericObjectKey();
                    genericObjectKey.Id = GetObjectId();

                    GenericObjectInfo genericObjectInfo = GetProxy<ManagementServerClient>().QueryObject(GetType().Name, genericObjectKey, properties);

                    // A missing or empty answer counts as not found, and the caller treats it as a
                    // failed load.
                    if (genericObjectInfo == null || genericObjectInfo.Properties == null || genericObjectInfo.Properties.Length == 0)
                    {
                        return false;
                    }

                    AddObjectPropertiesFromArray(genericObjectInfo.Properties, true);
                }
            }
            return true;
        }

        internal void InitCollection(string elementType)
        {
            var genericObjectKey = new GenericObjectKey();
            genericObjectKey.ParentId = GetObjectId();

            // Children are queried by this object's id as their parent id. Each becomes an
            // Existing object with a Lazy bag and is added to the matching child collection.
            GenericObjectInfo[] genericObjectArr = GetProxy<ManagementServerClient>().QueryObjectCollection(elementType, genericObjectKey, null);

            string fullTypeName = "VideoOS.Management.Client." + elementType;

            var clientAssembly = typeof (ManagementServer).Assembly;
            // The element type is resolved by name within this assembly. A key type may later
            // narrow it to a subtype.
            var childType = clientAssembly.GetType(fullTypeName, false);

            GenericCollectionBase childCollection = null;
            childCollection = GetChildCollection(elementType, this);


            foreach (var genericObject in genericObjectArr)
            {
                VmoObject newVmoObject = CreateNewObjectFromGenericObject(childCollection, childType, genericObject);
                newVmoObject.AddObjectPropertiesFromArray(genericObject.Properties, true);
            }
        }

        private VmoObject CreateNewObjectFromGenericObject(GenericCollectionBase childCollection, Type childType, GenericObjectInfo objectInfo)
        {
            var key = CreateKey(objectInfo);

            var type = GetInheritedChildType(key, childType);

            // This uses the internal (collection, key, state) constructor. That constructor only
            // records the collection, so the object is added explicitly below.
            var newVmoObject =
                (VmoObject)
                Activator.CreateInstance(type,
                                         BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance |
                                         BindingFlags.CreateInstance, null,
                                         new object[] { childCollection, key, VmoObjectState.Existing }, null);

            newVmoObject.SetState(VmoPropertyBagState.Lazy);

            childCollection.AddVmoObject(newVmoObject);

            return newVmoObject;
        }

        private ObjectKeyBase CreateKey(GenericObjectInfo objectInfo)
        {
            // The key class follows the server's KeyType string, matched case-sensitively.
            // Property names are matched ignoring case. First throws if a required Type, Name or
            // Id property is absent.
            switch (objectInfo.KeyType)
            {
                case "TimeProfileObjectKey":
                    return new TimeProfileObjectKey(
                        objectInfo.Properties.First(
                            typeProperty => typeProperty.Name.Equals("Type", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString(),
                        objectInfo.Properties.First(
                            nameProperty => nameProperty.Name.Equals("Name", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString());
                case "HostingServerObjectKey":
                    return new HostingServerObjectKey(
                        objectInfo.Properties.First(
                            typeProperty => typeProperty.Name.Equals("Type", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString(),
                        objectInfo.Properties.First(
                            nameProperty => nameProperty.Name.Equals("Name", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString());

                case "HostedHardwareObjectKey":
                    return new HostedHardwareObjectKey(
                        objectInfo.Properties.First(
                            typeProperty => typeProperty.Name.Equals("Type", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString(),
                        objectInfo.Properties.First(
                            nameProperty => nameProperty.Name.Equals("Name", StringComparison.OrdinalIgnoreCase)).
                            Value.ToString());

                case "NamedObjectKey":
                    return new NamedObjectKey(
                        objectInfo.Properties.First(
                            f => f.Name.Equals("Name", StringComparison.OrdinalIgnoreCase)).Value.ToString());
                // Unknown key types fall back to a key built from the Id property.
                default:
                    return new SimpleObjectKey(
                        objectInfo.Properties.First(
                            key => key.Name.Equals("Id", StringComparison.OrdinalIgnoreCase)).Value.ToString());
            }
        }

        /// <summary>
        /// Picks the concrete class from the key's Type. For example, a TimeProfileObjectKey of
        /// type "CalendarProfile" gives CalendarProfile. Unlisted types keep the collection's
        /// element type.
        /// </summary>
        private Type GetInheritedChildType(ObjectKeyBase key, Type childType)
        {
            if (key is TimeProfileObjectKey)
            {
                var timeProfileObjectKey = key as TimeProfileObjectKey;
                switch (timeProfileObjectKey.Type)
                {
                    case "CalendarProfile":
                        return typeof(CalendarProfile);
                    case "SunclockProfile":
                        return typeof(SunclockProfile);
                }
            }

            if (key is HostingServerObjectKey)
            {
                var hostingServerObjectKey = key as HostingServerObjectKey;
                switch (hostingServerObjectKey.Type)
                {
                    case "AVHS":
                        return typeof(AxisTunnelServer);
                }
            }

            if (key is HostedHardwareObjectKey)
            {
                var hostedHardwareObjectKey = key as HostedHardwareObjectKey;
                switch (hostedHardwareObjectKey.Type)
                {
                    case "AVHS":
                        return typeof(AxisOneClickCamera);
                }
            }

            return childType;
        }


        /// <summary>
        /// Copy the values from the <see cref="ObjectPropertyInfo"/> array to the object's <see cref="Properties"/> bag.
        /// The key properties are also updated.
        /// </summary>
        /// <param name="objectPropertyArray">Array of <see cref="ObjectPropertyInfo"/> values to copy into the properties bag.</param>
        internal void AddObjectPropertiesFromArray(ObjectPropertyInfo[] objectPropertyArray, bool skipIfDirty)
        {
            // Copies server values into the bag. Names with no local property definition are
            // skipped. With skipIfDirty true, properties changed locally keep their local value
            // and all others take the server value.
            for (var i = 0; i < objectPropertyArray.Length; i++)
            {
                var value = objectPropertyArray[i].Value;
                var index = Properties.PropertyDefinitions.GetPropertyIndexFromName(objectPropertyArray[i].Name);
                if (index < 0)
                {
                    continue;
                }
                var property = Properties.Get(index);
                property.SetRetrieved(true);
                // The source is marked retrieved even when a dirty value is kept, so it counts as
                // loaded and the local edit survives the merge.
                if (skipIfDirty == false || property.IsDirty == false)
                {
                    if (property.IsEnum)
                    {
                        // Enums arrive as numbers and are converted with the invariant culture, so
                        // "3" becomes the member whose value is 3. A null value converts to 0.
                        property.SetValue(Enum.ToObject(property.Type, Convert.ToInt32(value, CultureInfo.InvariantCulture)));
                    }
                    else if (value == null)
                    {
                        // Can we get around this?
                        if (property.Type.Equals(typeof(DateTime)))
                        {
                            property.SetValue(DateTime.MinValue);
                        }
                        else if (property.Type.Equals(typeof(DateTimeOffset)))
                        {
                            property.SetValue(DateTimeOffset.MinValue);
                        }
                        else if (property.Type.Equals(typeof(TimeSpan)))
                        {
                            property.SetValue(TimeSpan.MinValue);
                        }
                        else
                        {
                            property.SetValue(null);
                        }
                    }
                    else
                    {
                        property.SetValue(value);
                    }
                }
            }
        }

        internal ObjectPropertyInfo[] GetPropertyInfoArray()
        {
            // ParentId stays an empty string when there is no parent collection.
            string parentId = string.Empty;

            if (ParentCollection != null)
                parentId = ParentCollection.ParentInstance.GetObjectId();

            // One slot beyond the properties carries the parent id. For example, 3 properties give
            // an array of 4, with ParentId at index 3.
            var propertyInfoArray = new ObjectPropertyInfo[Properties.Count + 1];

            for (int i = 0; i < Properties.Count; i++)
            {
                propertyInfoArray[i] = new ObjectPropertyInfo();
                propertyInfoArray[i].Name = Properties.GetName(i);
                propertyInfoArray[i].Type = Properties.GetType().Name;
                propertyInfoArray[i].Value = Properties.GetValue(i);
            }
            // Add parent id
            propertyInfoArray[Properties.Count] = new ObjectPropertyInfo();
            propertyInfoArray[Properties.Count].Name = "ParentId";
            propertyInfoArray[Properties.Count].Type = "string";
            propertyInfoArray[Properties.Count].Value = parentId;

            return propertyInfoArray;
        }


        #endregion
        #region Checks

		/// <summary>
        /// Checks that the object has a valid state, if not an exception is thrown.
        /// </summary>
        protected void CheckObjectState()
        {
            CheckObjectState(false);
        }

        /// <summary>
        /// Checks that the object has a valid state, if not an exception is thrown.
        /// </summary>
        /// <param name="throwIfNotCreated">if set to <c>true</c> then an exception is thrown if it is in state <c>Creating</c>, otherwise not.</param>
        protected void CheckObjectState(bool throwIfNotCreated)
        {
            // The pending check runs first, so a parentless Pending object fails with NoParent
            // before the state checks.
            CheckPendingState();

            if (State == VmoObjectState.Deleted)
            {
                throw new InvalidVmoOperationException(VideoOS.Management.Client.Properties.Resources.ObjectDeletedError);
            }

            // Passing true rejects Creating objects. Update, delete and other operations on
            // server-side data require the object to be created first.
            if (throwIfNotCreated && State == VmoObjectState.Creating)
            {
                throw new InvalidVmoOperationException(VideoOS.Management.Client.Properties.Resources.ObjectCreatingStateError);
            }
        }

        /// <summary>
        /// Update the object state.
        /// </summary>
        internal virtual void UpdateObjectState()
        {
            // Pending becomes Creating only when the key is non-null and either a parent
            // collection or a singleton parent is set. Otherwise the state is left alone.
            if (State == VmoObjectState.Pending && Key.IsNull == false)
            {
                if (ParentCollection != null || SingletonParent != null)
                {
                    SetState(VmoObjectState.Creating);
                }
            }
        }

        /// <summary>
        /// Check that the parent has been set for pending objects, otherwise and exception is thrown.
        /// </summary>
        internal void CheckPendingState()
        {
            if (State == VmoObjectState.Pending && ParentCollection == null)
            {
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.NoParent);
            }
        }
		#endregion
        #region Protected Sets/Gets

        protected VmoObject SingletonParent
        {
            get { return _singletonParent; }
            set
            {
                _singletonParent = value;
                // Assigning a singleton parent can therefore move the object from Pending to
                // Creating.
                UpdateObjectState();
            }
        }

        internal GenericCollectionBase ParentCollection { get; private set; }

        /// <summary>
        /// Gets a proxy to the mdoex server.
        /// </summary>
        /// <typeparam name="T">Type of proxy.</typeparam>
        /// <returns>A mdex server proxy.</returns>
        internal T GetProxy<T>() where T : ProxyClientBase
        {
            return GetManagementServerObject().ConnectionContext.GetClientProxy<T>();
        }

        /// <summary>
        /// Gets a <see cref="VmoPropertyCollection"/> containing all properties of the object.
        /// </summary>
        /// <exception cref="InvalidVmoOperationException">If the object is not in the correct state.</exception>
        internal VmoPropertyCollection Properties
        {
            get
            {
                // Reading the bag throws for Deleted objects and for Pending objects without a
                // parent collection.
                CheckObjectState(false); // Some property collections do not need this
                if (_properties == null)
                {
                    // Built once, on first access, from the definitions of the derived type. The
                    // base provider returns null.
                    _properties = new VmoPropertyCollection(this, GetPropertyDefinitionProvider());
                }

                return _properties;
            }
        }

        /// <summary>
        /// Derived types override this to supply their property definitions.
        /// </summary>
        internal virtual VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return null;
        }

        #endregion
        #region PropertyChanged

        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Lets the base skip building change notifications when nobody has subscribed.
        /// </summary>
        internal override bool ShouldNotifyPropertyChange
        {
            get { return _propertyChanged != null; }
        }

        internal override void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal override object OnPropertyMissing(string propertyName, bool useDefaultValue)
        {
            // With defaults allowed, Pending and Creating objects get the definition's default.
            // Existing objects, and any state not listed, load from the server.
            if(useDefaultValue)
            {
                switch (State)
            {
                case VmoObjectState.Pending:
                case VmoObjectState.Creating:
                        return GetPropertyDefaultValue(propertyName);

                case VmoObjectState.Existing:
                {
                        return InitializeObject(propertyName);
                }

            }
            }
            else
            {
                // Without defaults, a Creating object has nothing on the server yet, so a missing
                // value is an error. Pending objects and all other states load from the server.
                switch (State)
                {
                    case VmoObjectState.Pending:
                        return InitializeObject(propertyName);

                    case VmoObjectState.Creating:
                        throw new Exception("PropertyNotSetException");
                }
            }

                return InitializeObject(propertyName);
        }

        private object InitializeObject(string propertyName)
        {
            var vmoProperty = Properties.Get(propertyName);

            // The property is fetched before the load and its value is read afterwards. Empty and
            // Lazy bags both go straight to a full load.
            switch (PropertyBageState)
            {
                case VmoPropertyBagState.Empty:
                {
                    //Empty to Full
                    Initialize2(true);
                    return vmoProperty.Value;
                }

                case VmoPropertyBagState.Lazy:
                {
                    //Lazy to Full
                    Initialize2(true);
                    return vmoProperty.Value;
                }

                // A Full bag should already hold every property, so reaching here is an internal
                // error, not a reason to load again.
                case VmoPropertyBagState.Full:
                {
                    throw new InternalVmoException("Property bag already full");
                }
            }

            return null;
        }

        #endregion
        #region Object property handling
        /// <summary>
        /// Sets the object properties from a data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to read the values from.</param>
        /// <returns><c>true</c> if any property was set, otherwise <c>false</c></returns>
        internal abstract bool SetDataContract(IDataContract dataContract);
        #endregion

        #region Hierarchy Methods

        /// <summary>
        /// Sets the parent of a pending object.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        protected internal void SetParent(VmoObject newParent)
        {
            if (newParent == null)
            {
                throw new ArgumentNullException("newParent");
            }

            // Only a Pending child can be attached, and only to a parent that is no longer
            // Pending. Both cases report the same error.
            if (State != VmoObjectState.Pending)
            {
                throw new InvalidVmoOperationException(VideoOS.Management.Client.Properties.Resources.OnlyInPendingState);
            }

            if (newParent.State == VmoObjectState.Pending)
            {
                throw new InvalidVmoOperationException(VideoOS.Management.Client.Properties.Resources.OnlyInPendingState);
            }

            ValidateParent(newParent);
            // Once a parent is set, a Pending object with a non-null key moves to Creating.
            UpdateObjectState();
        }

		/// <summary>
        /// Validates the parent.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        internal virtual void ValidateParent(VmoObject newParent)
        {
            string objectTypeName = GetType().Name;

            // Child collection?
            try
            {
                ParentCollection = GetChildCollection(objectTypeName, newParent);
            }
            catch (ArgumentException)
            {
                // No child collection, try singleton?
                PropertyInfo pi;

                try
                {
                    pi = newParent.GetType().GetProperty(objectTypeName);
                }
                catch (MissingMethodException)
                {
                    throw new ArgumentException("INVALID");
                }

                if (pi != null)
                {
                    SingletonParent = newParent;
                    return;
                }
            }

            // Also reached when the collection property exists but returns null.
            if (ParentCollection == null && SingletonParent == null)
            {
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.SetParent);
            }
        }

        #endregion Hierarchy Methods

        #region Metadata
        /// <summary>
        /// Gets the empty key.
        /// </summary>
        internal virtual ObjectKeyBase GetEmptyKey()
        {
            return new ObjectKeyBase();
        }

        #endregion Metadata
        #region Helper Methods

        internal string GetObjectId()
        {
            string id;

            string idPropName = "Id";

            // The management server itself is identified by its ApplicationId property, every
            // other object by Id.
            if (this is ManagementServer)
            {
                idPropName = "ApplicationId";
            }

            PropertyInfo piID = this.GetType().GetProperty(idPropName, BindingFlags.Public | BindingFlags.NonPublic
                                                                          | BindingFlags.Instance | BindingFlags.GetProperty);
            if (piID == null)
            {
                throw new InternalVmoException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.IdPropertyNotFound, this.GetType().Name));
            }
            var idValue = piID.GetValue(this, null);
            // Ids are normalized to text: a Guid becomes upper-case, 42 becomes "42", and "abc"
            // becomes "ABC". Any other id type is rejected.
            if (idValue is Guid)
            {
                id = ((Guid)idValue).ToString().ToUpperInvariant();
            }
            else if (idValue is int)
            {
                id = ((int)idValue).ToString(CultureInfo.InvariantCulture);
            }
            else if (idValue is string)
            {
                id = ((string)idValue).ToUpperInvariant();
            }
            else
            {
                throw new InternalVmoException("Unsupported object id type.");
            }
            return id;
        }

        /// <summary>
        /// Gets the element name from the object type.
        /// </summary>
        /// <returns>Element name.</returns>
        internal string GetElementName()
        {
            string elementName = null;

            // ElementType must be a non-public static property. If it is missing or not a string,
            // the result is null, and the generic create, update and delete paths refuse the
            // object.
            var elementNameProperty = this.GetType().GetProperty("ElementType", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty);
            if (elementNameProperty == null)
            {
                return null;
            }

            var elementTypeNameValue = elementNameProperty.GetValue(this, null);
            if (elementTypeNameValue is string)
            {
                elementName = elementTypeNameValue as string;
            }

            return elementName;
        }

        /// <summary>
        /// Sets Id by reflection. Only Guid and int ids are accepted, parsed from the given text.
        /// Bad text makes the Guid constructor or Int32.Parse throw.
        /// </summary>
        internal void SetObjectId(string id)
        {
            PropertyInfo piID = GetType().GetProperty("Id", BindingFlags.Public | BindingFlags.NonPublic
                                                                                | BindingFlags.Instance | BindingFlags.GetProperty);
            if (piID == null)
            {
                throw new InternalVmoException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.IdPropertyNotFound, GetType().Name));
            }
            var idValue = piID.GetValue(this, null);
            if (idValue is Guid)
            {
                piID.SetValue(this, new Guid(id), null);
            }
            else if (idValue is int)
            {
                piID.SetValue(this, Int32.Parse(id), null);
            }
            else
            {
                throw new InternalVmoException("Unsupported object id type.");
            }
        }

        /// <summary>
        /// Gets the "Child Collection" from the object determined by the name of the child object.
        /// </summary>
        /// <param name="name">Name of the child collection element.</param>
        /// <returns>The child collection.</returns>
        internal static GenericCollectionBase GetChildCollection(string name, VmoObject parent)
        {
            // Collections are found by plural property name: "Camera" gives "Cameras", and
            // "CalendarProfile" gives "TimeProfiles".
            var pluralName = GetPluralName(name);

            object childCollection = null;

            try
            {
                childCollection = parent.GetType().InvokeMember(pluralName,
                                                                BindingFlags.Public | BindingFlags.Instance
                                                                | BindingFlags.GetProperty,
                                                                null, parent, new object[] { }, CultureInfo.InvariantCulture);

                return (GenericCollectionBase)childCollection;
            }
            catch (MissingMethodException)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.ChildCollectionNotFound, name, parent.GetType().Name));
            }
        }

        /// <summary>
        /// Gets the statesic value for specific tpye name.
        /// </summary>
        internal static object GetTypeName(string typeName)
        {
            // Listed types get a localized display name. Any other name is returned unchanged.
            switch (typeName)
            {
                case "Role":
                    return VideoOS.Management.Client.Properties.Resources.Role;
                case "UserDefinedEvent":
                    return VideoOS.Management.Client.Properties.Resources.UserDefinedEvent;
                case "Recorder":
                    return VideoOS.Management.Client.Properties.Resources.Recorder;
                case "MediaDatabase":
                    return VideoOS.Management.Client.Properties.Resources.MediaDatabase;
                case "FailoverServer":
                    return VideoOS.Management.Client.Properties.Resources.FailoverServer;
                case "FailoverGroup":
                    return VideoOS.Management.Client.Properties.Resources.FailoverGroup;
                default:
                    return typeName;
            }
        }

        /// <summary>
        /// Gets the plural name of the specific entity.
        /// </summary>
        /// <param name="name">Name of element.</param>
        /// <returns>Plural name of element.</returns>
        internal static string GetPluralName(string name)
        {
            string pluralName = name;

            // Derived types map to their base type's collection so subtypes share it. This must
            // stay in line with the types GetInheritedChildType returns.
            switch (pluralName)
            {
                case "CustomProperty":
                    pluralName = "CustomProperties";
                    break;
                case "FailoverHistoryEntry":
                    pluralName = "FailoverHistory";
                    break;
                case "TruncateDeviceStorageTask":
                case "MoveStorageTask":
                case "MoveArchiveTask":
                case "DeleteArchiveTask":
                case "DeleteStorageTask":
                case "MoveDeviceTask":
                case "SetEncryptionMethodTask":
                case "SetEncryptionPasswordTask":
                case "RequestEdgeStorageTask":
                    pluralName = "ServerTasks";
                    break;
                case "TimeProfileBase":
                case "CalendarProfile":
                case "SunclockProfile":
                    pluralName = "TimeProfiles";
                    break;
                case "HostedHardware":
                case "AxisOneClickCamera":
                    pluralName = "HostedHardware";
                    break;
                case "HostingServer":
                case "AxisTunnelServer":
                    pluralName = "HostingServers";
                    break;
                default:
                    pluralName = pluralName + "s";
                    break;
            }

            return pluralName;
        }

        /// <summary>
        /// Filters a certain exception. If a certain exception must not travese the API barrier
        /// it should be placed here.
        /// </summary>
        /// <param name="ex">The exception to evauate.</param>
        internal static void FilterException(Exception ex)
        {
            // VmoExceptions leave unchanged. For anything else this returns, and the caller wraps
            // the exception in a FailedVmoOperationException.
            if (ex is VmoException)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the most nested ManagementServer object to which it belongs.
        /// </summary>
        protected internal ManagementServer GetManagementServerObject()
        {
            // Throws when the hierarchy does not lead to a management server.
            var managementServer = TryGetManagementServerObject();
            if (managementServer == null)
            {
                throw new InternalVmoException(String.Format(CultureInfo.CurrentCulture, VideoOS.Management.Client.Properties.Resources.ObjectNotRelatedToManagementServer, this.GetType().Name));
            }
            return managementServer;
        }

        VmoObject GetParentObject()
        {
            var parentCollectionInstance = ParentCollection;

            VmoObject parentObject = null;

            // A parent collection's owner takes precedence over a singleton parent.
            if (parentCollectionInstance != null)
            {
                parentObject = parentCollectionInstance.ParentInstance;
            }
            else if (SingletonParent != null)
            {
                parentObject = SingletonParent;
            }

            if (parentObject == null)
            {
                throw new Exception();
            }

            // A parent that is still Creating cannot serve as a parent, so this throws just as
            // when there is no parent at all.
            if (parentObject.State == VmoObjectState.Creating)
            {
                throw new Exception();
            }

            return parentObject;
        }


        private ManagementServer TryGetManagementServerObject()
        {
            // The lookup result is cached, so the walk up the hierarchy happens at most once per
            // object once a server is found. A null result is not cached.
            if (_managementServer == null)
            {
                VmoObject curObj = this;
                _managementServer = curObj as ManagementServer;
                if (_managementServer == null)
                {
                    // ParentCollection may be null in the case of a HardwareDevice

                    if (curObj.ParentCollection != null && curObj.ParentCollection.ParentInstance != null)
                    {
                        // recursion
                        _managementServer = curObj.ParentCollection.ParentInstance.TryGetManagementServerObject();
                    }
                    else if (curObj.ParentCollection == null)
                    {
                        VmoObject par = curObj.GetParentObject();

                        _managementServer = par.TryGetManagementServerObject();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return _managementServer;
        }

        /// <summary>
        /// Sets the cached server directly for objects whose hierarchy cannot lead to one.
        /// </summary>
        protected void SetManagementServerObject(ManagementServer managementServer)
        {
            _managementServer = managementServer;
        }

        #endregion Helper methods

        #region ActionPermissions

        /// <summary>
        /// Add allow permissions for list of identities
        /// </summary>
        /// <param name="permissions">Permissions to allow</param>
        /// <param name="identities">Identities to allow permissions for</param>
        protected void Allow(PermissionSetBase permissions, string[] identities)
        {
            List<AccessControlEntry> allACE = new List<AccessControlEntry>();
            foreach (string name in identities)
            {
                // Names are looked up on the server first, then in the identity source. An unknown
                // name throws before anything is sent, so no entries are added.
                Identity identity = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, name, QueryMembership.None);
                if (identity == null)
                {
                    identity = GetProxy<SecurityClient>().ReadIdentityFromSource(SearchFactor.AccountName, name);
                }

                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                AccessControlEntry[] ace = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, false);

                allACE.AddRange(ace);
            }
            // All entries go to the server in a single call once every identity is resolved. An
            // empty list of names sends an empty array.
            GetProxy<SecurityClient>().AddAccessControlEntries(GetObjectId(), allACE.ToArray());
        }


        /// <summary>
        /// Add deny permissions for list of identities
        /// </summary>
        protected void Deny(PermissionSetBase permissions, string[] identities)
        {
            List<AccessControlEntry> allACE = new List<AccessControlEntry>();
            foreach (string name in identities)
            {
                Identity identity = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, name, QueryMembership.None);
                if (identity == null)
                {
                    identity = GetProxy<SecurityClient>().ReadIdentityFromSource(SearchFactor.AccountName, name);
                }

                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                // The true flag marks these entries as deny.
                AccessControlEntry[] ace = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, true);

                allACE.AddRange(ace);
            }
            GetProxy<SecurityClient>().AddAccessControlEntries(GetObjectId(), allACE.ToArray());
        }

        /// <summary>
        /// Revoke permissions for list of identities
        /// </summary>
        protected void Revoke(PermissionSetBase permissions, string[] identities)
        {
            List<AccessControlEntry> allACE = new List<AccessControlEntry>();
            foreach (string name in identities)
            {
                // Revoke looks only at identities already on the server, with no fallback to the
                // identity source.
                Identity identity = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, name, QueryMembership.None);
                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                AccessControlEntry[] ace = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, false);

                allACE.AddRange(ace);
            }

            GetProxy<SecurityClient>().RemoveAccessControlEntries(GetObjectId(), allACE.ToArray());
        }

        /// <summary>
        /// Enumerate permissions on this object
        /// </summary>
        protected T[] EnumPermissions<T>() where T : PermissionInfo, new()
        {
            AccessControlEntry[] acl = GetProxy<SecurityClient>().QueryAccessControlList(GetObjectId());

            List<T> permission = new List<T>();
            // One result per access control entry, each with the permission set resolved from its
            // action id.
            foreach (AccessControlEntry ace in acl)
            {
                PermissionSetBase permissions = PermissionSetFromActionId(ace.ActionId);

                var aceInfo = new T();
                aceInfo.SetPermissionInfo(ace, permissions);

                permission.Add(aceInfo);
            }

            return permission.ToArray();
        }

        /// <summary>
        /// Enumerate permissions of specified permission type on this object.
        /// To enumerate only VideoOS Devices or VideoOS Clients permissions
        /// </summary>
        protected T[] EnumPermissions<T>(PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            AccessControlEntry[] acl = GetProxy<SecurityClient>().QueryAccessControlList(GetObjectId());

            return CreatePermissionInfoArray<T>(acl, permissions);
        }

        /// <summary>
        /// Enumerate permissions for identity
        /// </summary>
        protected T[] EnumPermissions<T>(string identity, PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            Identity ident = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, identity, QueryMembership.None);
            if (ident == null)
            {
                throw new IdentityNotFoundException();
            }

            // The list is restricted to this identity's entries on this object.
            AccessControlEntry[] acl = GetProxy<SecurityClient>().QueryAccessControlList(ident.Sid, GetObjectId());

            return CreatePermissionInfoArray<T>(acl, permissions);
        }

        /// <summary>
        /// Determine permissions for identity or combination of identities
        /// </summary>
        protected T EffectivePermissions<T>(string identity, T permissions) where T : PermissionSetBase, new()
        {
            string[] actionIds = permissions.ToArray();

            Identity ident = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, identity, QueryMembership.None);
            if (ident == null)
            {
                ident = GetProxy<SecurityClient>().ReadIdentityFromSource(SearchFactor.AccountName, identity);
            }

            if (ident == null)
            {
                throw new IdentityNotFoundException();
            }

            // The answers are positional: for actionIds [a, b, c] and isAllowed [true, false,
            // true], the result is built from [a, c].
            bool[] isAllowed = GetProxy<SecurityClient>().IsPermittedByActionList(ident.Sid, actionIds, GetObjectId());

            List<string> allowedActionIds = new List<string>();
            for (int idx = 0; idx < isAllowed.Length; idx++)
            {
                if (isAllowed[idx])
                {
                    allowedActionIds.Add(actionIds[idx]);
                }
            }

            T ret = (T)permissions.CreateFromActionId(allowedActionIds.ToArray());
            return ret;
        }


        /// <summary>
        /// Set permission inheritance enabled or disabled
        ///
        /// Access Control inheritance ___to___ this object is turned on or off
        /// </summary>
        protected void SetPermissionInheritanceInternal(bool enableInheritance)
        {
            // Enabling takes inheritance from the parent collection's owner, so it needs a parent
            // collection. Passing null turns inheritance off.
            if (enableInheritance)
            {
                // turn on
                GetProxy<SecurityClient>().SetInheritance(GetObjectId(), ParentCollection.ParentInstance.GetObjectId());
            }
            else
            {
                // turn off
                GetProxy<SecurityClient>().SetInheritance(GetObjectId(), null);
            }
        }
        #endregion
    }
}
