using System;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all VideoMasterObjects which requires an Id - for example View.
    /// </summary>
    public abstract class SimpleVmoObject : VmoObject
    {
        /// <summary>
        /// Filled lazily by the DataContract getter, or replaced by SetDataContract once the server
        /// returns a contract.
        /// </summary>
        private ISimpleDataContract _dataContractObject = null;

        /// <summary>
        /// Gets the data contract instance.
        /// </summary>
        protected abstract ISimpleDataContract GetDataContractInstance();

        internal ISimpleDataContract DataContract
        {
            get
            {
                if (_dataContractObject == null)
                {
                    _dataContractObject = GetDataContractInstance();
                }
                return _dataContractObject;
            }
            private set
            {
                _dataContractObject = value;
            }
        }

        /// <summary>
        /// The Id of the object.
        /// </summary>
        public virtual Guid Id
        {
            // The key stores the id as an upper-case string, and this getter parses it back into a
            // Guid.
            get { return new Guid(((SimpleObjectKey)Key).Id); }
            set
            {
                try
                {
                    ObjectKeyBase key = Key;

                    // Pending and Creating objects are not yet keyed in the collection, so only
                    // the key changes for them.
                    if (ParentCollection != null && State != VmoObjectState.Pending && State != VmoObjectState.Creating)
                    {
                        // Removal must use the old key before the id is changed, or the stale
                        // entry would stay in the collection's storage.
                        ParentCollection.RemoveVmoObject(key);
                        ((SimpleObjectKey)Key).Id = value.ToString().ToUpper();
                        ParentCollection.AddVmoObject(this);
                    }
                    else
                    {
                        ((SimpleObjectKey)Key).Id = value.ToString().ToUpper();
                    }

                    // The contract is written unconditionally, so the getter must never return
                    // null here.
                    DataContract.Id = value.ToString().ToUpper();

                    if (ShouldNotifyPropertyChange)
                        OnPropertyChanged("Id");

                    UpdateObjectState();
                }
                catch (OutOfMemoryException) //so we have some other place to catch & log
                {
                    throw;
                }
                catch (Exception e)
                {
                    FilterException(e);
                    // The resource used is the one for setting a name, even though this sets the
                    // id.
                    throw new FailedVmoOperationException(Resources.SetName, this, e);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SimpleVmoObject"/> class.
        /// </summary>
        protected internal SimpleVmoObject()
            : base()
        {
        }

        /// <summary>
        /// Constructor called when a new instance is instantiated as the result of a Refresh from the server
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal SimpleVmoObject(ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
        }

        /// <summary>
        /// Constructor called when a new instance is instantiated as the result of a Refresh from the server
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal SimpleVmoObject(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Sets the data contract so that it can read the attributes from it.
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns>true if its successfull.</returns>
        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (dataContract == null)
            {
                // A null contract is not an error; the caller gets false and the current contract
                // is kept.
                return false;
            }

            ISimpleDataContract simpleDataContract = dataContract as ISimpleDataContract;

            if (simpleDataContract == null)
            {
                throw new InternalVmoException(Resources.NotISimpleDataContract);
            }
            else
            {
                DataContract = simpleDataContract;
                return true;
            }
        }

        /// <summary>
        /// Sets the Key of a VmoObject.
        /// </summary>
        internal override void InitializeObjectKey()
        {
            // Forces the lazy contract into being, so without a loaded contract the key takes that
            // fresh contract's id.
            Key = new SimpleObjectKey(DataContract.Id);
        }

        /// <summary>
        /// Gets an empty key used when using TemporaryVmoObjects
        /// </summary>
        /// <returns></returns>
        internal override ObjectKeyBase GetEmptyKey()
        {
            return new SimpleObjectKey(string.Empty);
        }

        /// <summary>
        /// Converts the data contract in the vmoobject into a wcf dataContract 
        /// and sends it to the server
        /// </summary>
        protected override void SetCustomProperties()
        {
            ICustomPropertyContract customPropertyContract = DataContract as ICustomPropertyContract;

            if (customPropertyContract == null)
            {
                return;
            }

            // The derived type must expose an instance property named CustomProperties, public or
            // not; otherwise an internal error is thrown.
            System.Reflection.PropertyInfo propertyInfo = GetType().GetProperty("CustomProperties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
            if (propertyInfo == null)
            {
                throw new InternalVmoException(string.Format(Resources.CustomPropertiesPropertyNotFound, GetType().Name));
            }

            CustomPropertyCollection customPropertyCollection;

            object property = propertyInfo.GetValue(this, null);
            if (property is CustomPropertyCollection)
            {
                customPropertyCollection = (CustomPropertyCollection)property;
            }
            else
            {
                throw new InternalVmoException(string.Format(Resources.CustomPropertiesPropertyNotFound, GetType().Name));
            }

            CustomPropertyInfo[] properties = new CustomPropertyInfo[customPropertyCollection.Count];

            for (int i = 0; i < customPropertyCollection.Count; i++)
            {
                // Entries whose contract is not a CustomPropertyInfo are left null in the array.
                properties[i] = customPropertyCollection[i].DataContract as CustomPropertyInfo;
            }

            customPropertyContract.CustomProperties = properties;
        }

        /// <summary>
        /// Returns a string that represents the Id of the VmoObject.
        /// </summary>
        /// <returns>A string that represents the Id of the VmoObject.</returns>
        public override string ToString()
        {
            return Id.ToString();
        }

        //used by derivations to overwrite validtion at properties level
        internal virtual void ValidateId(Guid id)
        {
            // The empty Guid is rejected, reported as an argument-null error.
            if (id == Guid.Empty)
                throw new ArgumentNullException("id");
        }
    }
}
