using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An VmoObject extended with a number position.
    /// </summary>
    public abstract class NumberedVmoObject : VmoObject
    {
        private INumberedDataContract _dataContractObject;

        #region Properties

        /// <summary>
        /// Gets / sets the data contract object.
        /// </summary>
        internal INumberedDataContract DataContract
        {
            get
            {
                // Creates an empty contract on first use so a new object can be filled in before
                // the server has supplied data.
                if (_dataContractObject == null)
                    _dataContractObject = GetDataContractInstance();
                return _dataContractObject;
            }

            private set { _dataContractObject = value; }
        }

        /// <summary>
        /// The position property of the object.
        /// </summary>
        /// <remarks>Setting this property fails with a FailedVmoOperationException if
        /// the object is not in Pending or Deleted state.</remarks>
        /// <exception cref="FailedVmoOperationException"></exception>
        public virtual int Position
        {
            get
            {
                return ((NumberedObjectKey)Key).Position;
            }
            set
            {
                try
                {
                    // Validated before any change, so a rejected position leaves both the key and
                    // the collection as they were.
                    ValidatePosition(value);

                    ObjectKeyBase oldKey = Key;

                    // move the object between collections if needed
                    if (ParentCollection != null && State != VmoObjectState.Pending && State != VmoObjectState.Creating)
                    {
                        // The object is removed under its old key and added back under the new
                        // one, because its place in the parent collection depends on the key.
                        ParentCollection.RemoveVmoObject(oldKey);
                        ((NumberedObjectKey)Key).Position = value;
                        ParentCollection.AddVmoObject(this);
                    }
                    else
                    {
                        ((NumberedObjectKey)Key).Position = value;
                    }
                    // The key and the data contract must hold the same position; the contract is
                    // what gets sent to the server.
                    DataContract.Position = value;

                    if (ShouldNotifyPropertyChange)
                    {
                        OnPropertyChanged("Position");
                    }

                    UpdateObjectState();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // FilterException runs before the wrap, so exceptions it rethrows reach the
                    // caller unwrapped.
                    FilterException(e);
                    throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.SetName, this, e);
                }
            }
        }

        #endregion // Properties

        #region Constructors


        /// <summary>
        /// Initialize a new instance of NumberedVmoObject
        /// </summary>
        protected internal NumberedVmoObject()
        {
        }

        internal NumberedVmoObject(ObjectKeyBase key, VmoObjectState state) : base(key, state)
        {
        }

        /// <summary>
        /// Initialize a new instance of NumberedVmoObject in mode pending.
        /// </summary>
        /// <param name="parentCollection">The parent collection.</param>
        /// <param name="key">The key.</param>
        /// <param name="state">The state.</param>
        protected NumberedVmoObject(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        #endregion // Constructors

        #region Methods And Functions 

        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (dataContract == null)
                return false;

            INumberedDataContract numberedDataContract = dataContract as INumberedDataContract;
            // A contract that is present but of the wrong kind is an internal error, while a null
            // contract only returns false.
            if (numberedDataContract == null)
                throw new InternalVmoException(VideoOS.Management.Client.Properties.Resources.NotINumberedDataContract);;

            DataContract = numberedDataContract;
            return true;
        }

        internal override void InitializeObjectKey()
        {
            // The key is rebuilt from the contract position, so the contract has to be set before
            // this runs.
            Key = new NumberedObjectKey((int)DataContract.Position);
        }

        /// <summary>
        /// Set the custom properties
        /// </summary>
        /// <remarks>This method is overridden from SimpleVmoObject</remarks>
        protected override void SetCustomProperties()
        {
            ICustomPropertyContract customPropertyContract = DataContract as ICustomPropertyContract;
            if (customPropertyContract == null)
                return;

            CustomPropertyCollection customPropertyCollection = null;

            // do reflection because we need to get the constructed type (if it is constructed)
            // to make a proper cast. If we used interfaces instead (from the practical point of view, 
            // the simplest solution), we would lose run-time type checking and we could easily
            // pass in a wrong collection type
            System.Reflection.PropertyInfo pi = this.GetType().GetProperty("CustomProperties",
                       System.Reflection.BindingFlags.Public
                       | System.Reflection.BindingFlags.NonPublic
                       | System.Reflection.BindingFlags.GetProperty
                       | System.Reflection.BindingFlags.Instance);

            if (pi == null)
                throw new InternalVmoException(String.Format(VideoOS.Management.Client.Properties.Resources.CustomPropertiesPropertyNotFound, GetType().Name));

            object customPropertiesObject = pi.GetValue(this, null);
            if (customPropertiesObject is CustomPropertyCollection)
            {
                customPropertyCollection = customPropertiesObject as CustomPropertyCollection;
            }
            else
            {
                throw new InternalVmoException(String.Format(VideoOS.Management.Client.Properties.Resources.CustomPropertiesPropertyNotFound, GetType().Name));
            }

            // Copies the contracts of every custom property into the outgoing contract; an entry
            // that is not a CustomPropertyInfo is stored as null.
            CustomPropertyInfo[] customPropertyInfoArray = new CustomPropertyInfo[customPropertyCollection.Count];
            for (int i = 0; i < customPropertyCollection.Count; i++)
            {
                customPropertyInfoArray[i] = customPropertyCollection[i].DataContract as CustomPropertyInfo;
            }

            customPropertyContract.CustomProperties = customPropertyInfoArray;
        }


        internal override ObjectKeyBase GetEmptyKey()
        {
            // -1 can never be a valid position, because ValidatePosition rejects any value below
            // 0.
            return new NumberedObjectKey(-1);
        }

        /// <summary>
        /// Get the string representation of this object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Position.ToString();
        }

        internal virtual void ValidatePosition(int position)
        {
            if (position < 0)
                throw new ArgumentOutOfRangeException("position");
        }

        /// <summary>
        /// Method to get an instance of a proper data contract, used when
        /// no data contract has been set yet.
        /// </summary>
        /// <returns>An instance of a proper data contract</returns>
        protected abstract INumberedDataContract GetDataContractInstance();

        #endregion // Methods And Functions
    }
}
