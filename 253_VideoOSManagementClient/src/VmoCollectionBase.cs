using System;
using System.Collections;
using System.Globalization;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all collections of VmoObjects.
    /// <para>The collection can contain objects of T or any class derived from T.</para>
    /// </summary>
    public abstract class VmoCollectionBase<T> : GenericCollectionBase, ICollection where T : VmoObject
    {
        private VmoInternalStorageBase<ObjectKeyBase, VmoObject> _internalStorage;

        protected abstract void ResetInternalStorage();
        protected abstract VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state);
        protected abstract IDataContract[] GetDataContractObjects();
        internal VmoInternalStorageBase<ObjectKeyBase, VmoObject> InternalStorage
        {
            get
            {
                if (_internalStorage == null)
                {
                    // ResetInternalStorage is expected to assign InternalStorage; if it does not,
                    // this getter returns null.
                    ResetInternalStorage();
                }
                return _internalStorage;
            }
            set { _internalStorage = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentInstance">The parent object.</param>
        internal VmoCollectionBase(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Refreshs collection.
        /// </summary>
        public void Refresh()
        {
            Refresh(false);
        }

        /// <summary>
        /// Refreshs collection.
        /// </summary>
        /// <param name="refreshChildObjects">True if child objects should also be refreshed</param>
        public void Refresh(bool refreshChildObjects)
        {
            //During refresh all objects in collection are refreshed - 
            //InitializeChildCollection is forced to read fresh data from backend
            InitializeChildCollection(true); //this refreshes all items in collection  

            if (refreshChildObjects)
            {
                // Walking the enumerator after the reload refreshes the objects that are now
                // current.
                IEnumerator childObjects = GetEnumerator();

                if (childObjects != null)
                {
                    while (childObjects.MoveNext())
                    {
                        VmoObject childObject = (VmoObject)childObjects.Current;
                        childObject.Refresh();
                    }
                }
            }
        }

        internal bool Contains(ObjectKeyBase key)
        {
            // Before the collection is loaded, an Existing parent asks the server for this single
            // object instead of loading everything.
            if (!IsInitialized && ParentInstance.State == VmoObjectState.Existing)
            {
                VmoObject vmoObject = GetObjectByKey(key);
                return vmoObject != null;
            }
            return InternalStorage.Contains(key);
        }

        protected T GetObjectById(string id)
        {
            IEnumerator enumerator = InternalStorage.GetEnumerator();
            while (enumerator.MoveNext())
            {
                VmoObject vmoObject = (VmoObject)enumerator.Current;
                // Compared ignoring case, because the id passed in may differ in case from the
                // stored upper-case form.
                if (vmoObject.GetObjectId().Equals(id.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return (T)vmoObject;
                }
            }

            // Not found locally, so the object is fetched from the server; this returns null if
            // that fails.
            VmoObject obj = InitializeVmoObject(id);
            return (T)obj;
        }

        protected T GetObjectByKey(ObjectKeyBase key)
        {
            // A missing key returns null, which triggers a load from the server.
            VmoObject obj = InternalStorage[key];
            if (obj == null)
            {
                obj = InitializeVmoObject(key);
            }
            return (T)obj;
        }

        protected T GetObjectByIndex(int index)
        {
            if (!IsInitialized && ParentInstance.State == VmoObjectState.Existing)
            {
                InitializeChildCollection();
            }

            return (T)InternalStorage.GetByIndex(index);
        }

        /// <summary>
        /// Initializes VmoObject.
        /// </summary>
        /// <param name="key">The key object.</param>
        /// <returns>VmoObject.</returns>
        internal VmoObject InitializeVmoObject(ObjectKeyBase key)
        {
            // The object is made in Creating state and becomes Existing only after Initialize
            // succeeds, and only then is added.
            VmoObject vmoObject = GetVmoObjectInstance(key, VmoObjectState.Creating);
            if (vmoObject.Initialize())
            {
                vmoObject.SetState(VmoObjectState.Existing);
                AddVmoObject(vmoObject);
                return vmoObject;
            }

            return null; // Not succesfull initialized
        }

        /// <summary>
        /// Initializes VmoObject.
        /// </summary>
        /// <param name="id">The refer id.</param>
        /// <returns>VmoObject.</returns>
        internal VmoObject InitializeVmoObject(string id)
        {
            // A blank key is used because the id is applied through SetObjectId before loading.
            VmoObject vmoObject = GetVmoObjectInstance(new ObjectKeyBase(), VmoObjectState.Creating);
            vmoObject.SetObjectId(id);

            if (vmoObject.Initialize())
            {
                vmoObject.SetState(VmoObjectState.Existing);
                AddVmoObject(vmoObject);
                return vmoObject;
            }

            return null; // Not succesfull initialized
        }

        protected void ValidateParentObject(VmoObject obj)
        {
            // Reference check: the object must belong to this very collection, not an equal one.
            if (obj.ParentCollection != this)
            {
                throw new FailedVmoOperationException(string.Format(Resources.InvalidParent, obj.ToString()));
            }
        }

        protected internal override void AddVmoObject(VmoObject vmoObject)
        {
            // The object is stored under its current key, so a later change of key must first
            // remove and re-add it.
            InternalStorage.Add(vmoObject.Key, vmoObject);
        }

        internal override void RemoveVmoObject(ObjectKeyBase key)
        {
            InternalStorage.Remove(key);
        }

        /// <summary>
        /// Initializes the child collection.
        /// </summary>
        private void InitializeChildCollection()
        {
            InitializeChildCollection(false);
        }

        /// <summary>
        /// Initializes the child collection.
        /// </summary>
        protected void InitializeChildCollection(bool refresh)
        {
            // Initialize child collection
            VmoInternalStorageBase<ObjectKeyBase, VmoObject> preExistingObjectsInternalStorage
                = InternalStorage;

            ResetInternalStorage();

            //Checks if collection is polymorphic container
            if (GetCollectionElementType() != null)
            {
                // The element type name is read from a static non-public ElementType property on
                // the polymorphic element class.
                string elementType =
                    GetCollectionElementType().InvokeMember("ElementType"
                    , System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetProperty
                    , null, null, new object[] { }, CultureInfo.InvariantCulture) as string;

                ParentInstance.InitCollection(elementType);
            }
            else
            {
                IDataContract[] dataContracts = GetDataContractObjects();
                foreach (IDataContract dataContract in dataContracts)
                {
                    ObjectKeyBase key = dataContract.GetObjectKey();
                    VmoObject vmoObject = GetVmoObjectInstance(key, VmoObjectState.Creating);
                    // The contract is set before the object is added, because the key comes from
                    // the data contract.
                    vmoObject.SetDataContract(dataContract);
                    AddVmoObject(vmoObject);
                    // Existing is set after the add, so these objects are not counted as newly
                    // created.
                    vmoObject.SetState(VmoObjectState.Existing);
                }
            }

            //merge
            foreach (VmoObject obj in preExistingObjectsInternalStorage)
            {
                //Moved and deleted objects are not merged back
                if ((obj.State != VmoObjectState.Moved) && (obj.State != VmoObjectState.Deleted))
                {
                    // The key is cloned so assigning the old object again replaces the fresh
                    // copy's entry without the two sharing a key.
                    ObjectKeyBase existingKey = obj.Key.Clone();
                    // The client's existing instance replaces the fresh copy, so references held
                    // by callers stay valid.
                    if (InternalStorage[existingKey] != null)
                    {
                        //Move the pre existing object that also exists on the server back into the internal storage
                        InternalStorage[existingKey] = obj;
                    }
                    else if (obj.State == VmoObjectState.Creating)
                    {
                        //Objects created on the client are kept unless the collection is refreshed
                        if (!refresh)
                        {
                            // On a full refresh objects not yet created are dropped, because the
                            // server is taken as the source of truth.
                            InternalStorage[existingKey] = obj;
                        }
                    }
                    else
                    {
                        //the object does not exist on the server set deleted state to true
                        obj.SetState(VmoObjectState.Deleted);
                    }
                }
            }
            // Set last, so the lazy loaders run this again if an exception leaves it half done.
            IsInitialized = true;
        }

        /// <summary>
        /// Special function overridden for polymorphic containers.
        /// </summary>
        /// <returns>VmoContainer</returns>
        protected virtual Type GetCollectionElementType()
        {
            return null;
        }

        #region ICollection implements

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:VmoContainer"/> instance.
        /// </summary>
        public int Count
        {
            get
            {
                // Reading Count loads the collection from the server the first time, but only
                // under an Existing parent.
                if (!IsInitialized && ParentInstance.State == VmoObjectState.Existing)
                {
                    InitializeChildCollection();
                }
                return InternalStorage.Count;
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:VmoContainer"/> to an array, starting at the specified index.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            int i = index;
            foreach (VmoObject vmoObject in InternalStorage)
            {
                // The index i runs on past the array end without a check, so a short array makes
                // SetValue throw.
                array.SetValue(vmoObject, i++);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:VmoContainer"/> instance is synchronized (thread safe).
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get { return InternalStorage.IsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="T:VmoContainer"/> instance.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return InternalStorage.SyncRoot; }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the inner collection.
        /// <para>Members in the enumerator cannot be deleted from the collection with. 
        /// Removing members should be done with <see cref="P:VmoCollectionBase.Remove(VmoObject)"/> method.</para>
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (!IsInitialized && ParentInstance.State == VmoObjectState.Existing)
            {
                InitializeChildCollection();
            }

            // Not allow to delete elements from this enumerator
            return InternalStorage.GetEnumerator();
        }
        #endregion
    }
}
