using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all VideoMasterObjects which have names - for example Camera.
    /// </summary>
    public abstract class NamedVmoObject : VmoObject
    {
        /// <summary>
        /// Filled lazily by the DataContract getter, or replaced by SetDataContract once the server
        /// returns a contract.
        /// </summary>
        private INamedDataContract _dataContractObject = null;

        /// <summary>
        /// Gets the data contract instance.
        /// </summary>
        protected abstract INamedDataContract GetDataContractInstance();

        internal INamedDataContract DataContract
        {
            // The first read builds a fresh contract from the derived class, so this getter
            // returns null only if GetDataContractInstance does.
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
        /// The name of the object.
        /// </summary>
        public virtual string Name
        {
            get { return ((NamedObjectKey)Key).Name; }
            set
            {
                // The name is the lookup key, so the object is taken out of its collection and put
                // back under the new name when it is keyed there.
                try
                {
                    ValidateName(value);

                    ObjectKeyBase key = Key;

                    // Pending and Creating objects are not yet keyed in the collection, so only
                    // the key is renamed for them.
                    if (ParentCollection != null && State != VmoObjectState.Pending && State != VmoObjectState.Creating)
                    {
                        // Removal must use the old key before it is renamed, or the stale entry
                        // would stay in the collection's storage.
                        ParentCollection.RemoveVmoObject(key);
                        ((NamedObjectKey)Key).Name = value;
                        ParentCollection.AddVmoObject(this);
                    }
                    else
                    {
                        ((NamedObjectKey)Key).Name = value;
                    }

                    //The contract defines the name property
                    if (DataContract != null)
                    {
                        // The name is written to the contract as well as the key, so
                        // InitializeObjectKey rebuilds the same key later.
                        DataContract.Name = value;
                    }
                    //contract only implements the NameProperty,so send it to the properties collection
                    else
                    {
                        // Without a contract the name goes through the property collection, which
                        // marks it dirty and can move an Existing object to Modified.
                        Properties.SetValue("Name", value);
                    }

                    if (ShouldNotifyPropertyChange)
                        OnPropertyChanged("Name");

                    // Runs after every write so the object state reflects the rename.
                    UpdateObjectState();
                }
                catch (OutOfMemoryException) //so we have some other place to catch & log
                {
                    // Rethrown unwrapped so it is not caught by the general handler below.
                    throw;
                }
                catch (Exception e)
                {
                    // Runs before the wrap; FailedVmoOperationException is then thrown with the
                    // original as inner exception.
                    FilterException(e);
                    throw new FailedVmoOperationException(Resources.SetName, this, e);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NamedVmoObject"/> class.
        /// </summary>
        protected internal NamedVmoObject()
            : base()
        {
        }

        /// <summary>
        /// Constructor called when a new instance is instantiated as the result of a Refresh from the server
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal NamedVmoObject(ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
        }

        /// <summary>
        /// Constructor called when a new instance is instantiated as the result of a Refresh from the server
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected NamedVmoObject(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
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
            // A null contract is not an error; the caller gets false and the current contract is
            // kept.
            if (dataContract == null)
            {
                return false;
            }

            INamedDataContract namedDataContact = dataContract as INamedDataContract;

            // A contract of the wrong kind is an internal error, not a failed load.
            if (namedDataContact == null)
            {
                throw new InternalVmoException(Resources.NotINamedDataContract);
            }
            else
            {
                DataContract = namedDataContact;
                return true;
            }
        }

        /// <summary>
        /// Sets the Key of a VmoObject.
        /// </summary>
        internal override void InitializeObjectKey()
        {
            // The key comes from the contract name when there is one, else from the Name property.
            if (DataContract != null)
                Key = new NamedObjectKey(DataContract.Name);
            else
                Key = new NamedObjectKey(Properties.GetValue<string>("Name"));
        }

        /// <summary>
        /// Gets an empty key used when using TemporaryVmoObjects
        /// </summary>
        /// <returns></returns>
        internal override ObjectKeyBase GetEmptyKey()
        {
            return new NamedObjectKey(string.Empty);
        }

        /// <summary>
        /// Converts the data contract in the vmoobject into a wcf dataContract 
        /// and sends it to the server
        /// </summary>
        protected override void SetCustomProperties()
        {
            // Contracts without custom properties have nothing to send, so the method returns
            // quietly.
            ICustomPropertyContract customPropertyContract = DataContract as ICustomPropertyContract;

            if (customPropertyContract == null)
            {
                return;
            }

            CustomPropertyCollection customPropertyCollection;

            // The derived type must expose an instance property named CustomProperties, public or
            // not; otherwise an internal error is thrown.
            PropertyInfo customPropertyInfo = GetType().GetProperty("CustomProperties", 
                BindingFlags.Instance | BindingFlags.Public | 
                BindingFlags.NonPublic| BindingFlags.GetProperty);

            if (customPropertyInfo == null)
            {
                throw new InternalVmoException(
                    string.Format(Resources.CustomPropertiesPropertyNotFound, GetType().Name));
            }
                
            object propertyInfo = customPropertyInfo.GetValue(this, null);
            if (propertyInfo is CustomPropertyCollection)
            {
                customPropertyCollection = (CustomPropertyCollection)propertyInfo;
            }
            else
            {
                throw new InternalVmoException(
                    string.Format(Resources.CustomPropertiesPropertyNotFound, GetType().Name));
            }

            // The array is sized from the collection count, so an empty collection sends an empty
            // array rather than null.
            CustomPropertyInfo[] properties = new CustomPropertyInfo[customPropertyCollection.Count];

            for (int i = 0; i < customPropertyCollection.Count; i++)
            {
                // Entries whose contract is not a CustomPropertyInfo are left null in the array.
                properties[i] = customPropertyCollection[i].DataContract as CustomPropertyInfo;
            }

            customPropertyContract.CustomProperties = properties;
        }


        /// <summary>
        /// Returns a string that represents the Name of the VmoObject
        /// </summary>
        /// <returns>A string that represents the Name of the VmoObject</returns>
        public override string ToString()
        {
            return Name;
        }

        //used by derivations to overwrite validtion at properties level
        internal virtual void ValidateName(string name)
        {
            // Only null is rejected here; an empty name passes.
            if (name == null)
                throw new ArgumentNullException("name");
        }
    }

    /// <summary>
    /// A class implementing <see cref="IComparer"/> used for sorting the objects based on the NamedObjectKey.
    /// </summary>
    internal class NamedObjectComparer<T> : IComparer<T> where T : ObjectKeyBase
    {

        /// <summary>
        /// Performs a case-insensitive comparison of the names of two object keys.
        /// </summary>
        /// <returns>A signed number indicating the relative values of this instance and value.</returns>
        public int Compare(T x, T y)
        {
            // Both keys are assumed to be NamedObjectKey; any other key type makes the cast null
            // and the Name access throws.
            NamedObjectKey keyx = x as NamedObjectKey;
            NamedObjectKey keyy = y as NamedObjectKey;

            // Ordinal, case-insensitive, so "Cam1" and "CAM1" sort as equal.
            return string.Compare(keyx.Name, keyy.Name, StringComparison.OrdinalIgnoreCase);
        }
    }

    // Property (DynamicProperties) management classes
    internal abstract class VmoPropertyDefinitionProvider
    {
        public abstract int Count
        {
            get;
        }


        public abstract int GetPropertyIndexFromName(string propertyName);

        public abstract PropertyDefinition GetPropertyDefinition(int propertyIndex);

        internal static bool CheckPropertyValid(string propertyName, Type propertyType, ServerVersion serverVersion)
        {
            // Every property is accepted whatever its name, type or server version.
            return true;
        }

        internal virtual int GetPropertyIndexFromNameWithException(string propertyName)
        {
            int propertyIndex = GetPropertyIndexFromName(propertyName);
            // The upper bound lets an index equal to Count through; IndexOfKey returns -1 for
            // unknown names, which the lower bound rejects.
            if ((propertyIndex < 0) || (propertyIndex > Count))
            {
                throw new Exception("UnknownPropertyException");
            }

            return propertyIndex;
        }

        /// <summary>
        /// Same check as GetPropertyIndexFromNameWithException, but reports failure through the
        /// return value instead of throwing.
        /// </summary>
        internal virtual bool TyeGetPropertyIndexFromName(string propertyName, out int propertyIndex)
        {
            propertyIndex = GetPropertyIndexFromName(propertyName);
            if ((propertyIndex < 0) || (propertyIndex > Count))
            {
                return false;
            }
            return true;
        }
    }




    // Free mapping property info
    internal class DynamicPropertyDefinitionProvider : VmoPropertyDefinitionProvider
    {
        /// <summary>
        /// Ordinal sorting fixes each definition's index, so indexes shift when a name is added
        /// that sorts earlier.
        /// </summary>
        private SortedList<string, PropertyDefinition> _listData = new SortedList<string, PropertyDefinition>(StringComparer.Ordinal);


        public void AddDefinition(string name, bool readOnly, Type type)
        {
            // Adding a name twice throws from SortedList.
            _listData.Add(name, new PropertyDefinition(name, readOnly, type));
        }
        public void AddDefinition<T>(string name, bool readOnly)
        {
            _listData.Add(name, new PropertyDefinition(name, readOnly, typeof(T)));
        }

        public override int Count
        {
            get
            {
                return _listData.Count;
            }
        }

        public override int GetPropertyIndexFromName(string propertyName)
        {
            int index = _listData.IndexOfKey(propertyName);

            return index;
        }

        public override PropertyDefinition GetPropertyDefinition(int propertyIndex)
        {
            // The index comes from GetPropertyIndexFromName and follows the sorted order of names.
            return _listData.Values[propertyIndex];
        }
    }

    internal struct PropertyDefinition
    {
        private string _name;
        private Type _propertyType;
        private bool _readOnly;

        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal Type PropertyType
        {
            get { return _propertyType; }
            set { _propertyType = value; }
        }

        internal bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        internal bool IsEnum
        {
            // Throws if the property type was never set.
            get { return _propertyType.IsEnum; }
        }
        internal PropertyDefinition(string name, bool readOnly, Type propertyType)
        {
            _name = name;
            _readOnly = readOnly;
            _propertyType = propertyType;
        }
    }

    /// <summary>
    /// Represents a configuration property and its value. The value can be read and updated.
    /// </summary>
    public class VmoProperty
    {
        private VmoPropertyCollection _propertyCollection;
        private int _propertyIndex;

        /// <summary>
        /// Gets the name of the configuration property.
        /// </summary>
        public string Name
        {
            get
            {
                return _propertyCollection.GetName(_propertyIndex);
            }
        }

        /// <summary>
        /// Gets or sets the value of the configuration property.
        /// When setting the configuration property, the value is queued to be set on the server when
        /// the configuration item to which this property belongs is updated.
        /// </summary>
        public object Value
        {
            get
            {
                return _propertyCollection.GetValue(_propertyIndex);
            }
            set
            {
                // Null is refused here, although the internal SetValueFromUser accepts null.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                // Goes through the user path so the read-only, type and validation checks and
                // dirty marking all apply.
                _propertyCollection.SetValueFromUser(_propertyIndex, value);
            }
        }

        /// <summary>
        /// Gets the Type of the property.
        /// </summary>
        public Type Type
        {
            get
            {
                return _propertyCollection.PropertyType(_propertyIndex);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this property is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _propertyCollection.IsDirty(_propertyIndex);
            }
        }

        internal bool IsEnum
        {
            get
            {
                return _propertyCollection.IsEnum(_propertyIndex);
            }
        }

        /// <summary>
        /// Internal copy constructor for VmoProperty.
        /// </summary>
        /// <param name="property">instance to copy</param>
        internal VmoProperty(VmoProperty property)
        {
            // Shares the same collection and index, so both instances read and write the same
            // value.
            _propertyCollection = property._propertyCollection;
            _propertyIndex = property._propertyIndex;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:VmoProperty"/> class.
        /// </summary>
        /// <param name="propertyCollection">The property collection.</param>
        /// <param name="propertyIndex">Index of the property.</param>
        internal VmoProperty(VmoPropertyCollection propertyCollection, int propertyIndex)
        {
            _propertyCollection = propertyCollection;
            _propertyIndex = propertyIndex;
        }

        /// <summary>
        /// Sets the dirty state of this property.
        /// </summary>
        /// <param name="dirty"></param>
        internal void SetDirty(bool dirty)
        {
            _propertyCollection.SetDirty(_propertyIndex, dirty);
        }

        /// <summary>
        /// Sets the retrieved state
        /// </summary>
        /// <param name="retrieved"></param>
        internal void SetRetrieved(bool retrieved)
        {
            _propertyCollection.SetRetrieved(_propertyIndex, retrieved);
        }

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        /// <param name="value"></param>
        internal void SetValue(object value)
        {
            _propertyCollection.SetValue(_propertyIndex, value);
        }


        #region object type implements

        /// <summary>
        /// Compares the name of the current VmoProperty instance to a specified object and 
        /// returns an integer that indicates their relative position in the sort order.
        /// </summary>
        /// <param name="obj">An instance of VmoProperty to compare.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value
        /// </returns>
        public int CompareTo(Object obj)
        {
            // Compares this instance with a specified object and indicates whether 
            // this instance precedes ( follow etc..) the specified object in the 
            // sort order

            if (obj == null)
            {
                // A null argument sorts before this instance, so Equals(null) is false.
                return -1;
            }

            // Casts without checking, so comparing with an object that is not a VmoProperty throws
            // InvalidCastException.
            return string.Compare(Name, ((VmoProperty)obj).Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns a value indicating whether the specified Object is the same as the specified VmoProperty instance. 
        /// </summary>
        /// <param name="obj">An instance of VmoProperty to compare.</param>
        /// <returns>
        /// true if the object is a VmoProperty and has the same name as the current instance; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return (CompareTo(obj) == 0);
        }

        /// <summary>
        /// Gets hash code for VmoProperty.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the name, matching Equals, which compares names only.
            return this.Name.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Provides features for accessing and manipulating configuration items as a collection of configuration properties.
    /// </summary>
    internal class VmoPropertyCollection
    {
        private VmoObjectBase _parent;

        private VmoPropertyDefinitionProvider _propertyDefinitions;
        private VmoPropertyStorage _propertyStorage;

        internal VmoPropertyDefinitionProvider PropertyDefinitions
        {
            get { return _propertyDefinitions; }
        }

        /// <summary>
        /// Gets the number of configuration properties.
        /// </summary>
        public int Count
        {
            get
            {
                return PropertyDefinitions.Count;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:VmoPropertyCollection"/> class.
        /// </summary>
        /// <param name="parent">The parent vmo object.</param>
        internal VmoPropertyCollection(VmoObjectBase parent, VmoPropertyDefinitionProvider propertyDefinitions)
        {
            _parent = parent;
            _propertyDefinitions = propertyDefinitions;
            if (PropertyDefinitions != null)
            {
                // With no definitions no storage is made, and any later value access throws.
                _propertyStorage = new VmoPropertyStorage(PropertyDefinitions.Count);
            }
        }

        /// <summary>
        /// Get the property definition for the property
        /// </summary>
        /// <param name="propertyIndex"></param>
        /// <returns></returns>
        private PropertyDefinition GetPropertyDefinition(int propertyIndex)
        {
            return _propertyDefinitions.GetPropertyDefinition(propertyIndex);
        }

        /// <summary>
        /// Gets the VmoProperty that contains informationen about this property
        /// </summary>
        /// <param name="propertyIndex">index of the property</param>
        /// <returns>VmoProperty for the named property</returns>
        internal VmoProperty Get(int propertyIndex)
        {
            return GetProperty(propertyIndex);
        }
        
        /// <summary>
        /// Gets the VmoProperty that contains informationen about this property
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>VmoProperty for the named property</returns>
        internal VmoProperty Get(string propertyName)
        {
            return GetProperty(propertyName);
        }

        /// <summary>
        /// Gets the name of the property if set.
        /// </summary>
        internal string GetName(int propertyIndex)
        {
            return GetPropertyDefinition(propertyIndex).Name;
        }

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <returns>The value.</returns>
        internal object GetValue(int propertyIndex)
        {
            return _propertyStorage.GetValue(propertyIndex);
        }

        /// <summary>
        /// Gets the value of the property. (Optimized overload).
        /// </summary>
        /// <returns>The value.</returns>
        internal object GetValue(string propertyName)
        {
            int propertyIndex = FindPropertyId(propertyName);
            // The named overloads load a missing value from the parent first, while the index
            // overloads read storage as it is.
            RetrieveProperty(propertyIndex);
            return GetValue(propertyIndex);
        }

        /// <summary>
        /// Gets the value of the property and converts it to the specified data type.
        /// </summary>
        internal T GetValue<T>(int propertyIndex)
        {
            // A plain cast, so a null stored for a value type throws, and a stored value of
            // another type throws InvalidCastException.
            return (T)_propertyStorage.GetValue(propertyIndex);
        }

        /// <summary>
        /// Gets the value of the property and converts it to the specified data type. (Optimized overload).
        /// </summary>
        internal T GetValue<T>(string propertyName)
        {
            int propertyIndex = FindPropertyId(propertyName);
            RetrieveProperty(propertyIndex);
            return GetValue<T>(propertyIndex);
        }

        /// <summary>
        /// Retrieve a non-initialized property.
        /// </summary>
        /// <param name="propertyIndex">index of property</param>
        private void RetrieveProperty(int propertyIndex)
        {
            if (!IsAvailable(propertyIndex))
            {
                // A value fetched on demand is marked retrieved but not dirty, so it is not sent
                // back as a change.
                SetValue(propertyIndex, _parent.OnPropertyMissing(GetName(propertyIndex), false));
                SetRetrieved(propertyIndex, true);
            }
        }

        /// <summary>
        /// Determine if a particular property is set either by (re-)initialization or by being set.
        /// </summary>
        internal bool IsAvailable(int propertyIndex)
        {
            // A value is available once it was set by the user or loaded; before that storage
            // holds the default null.
            return (IsDirty(propertyIndex) || IsRetrieved(propertyIndex));
        }

        /// <summary>
        /// Gets the Type of the property.
        /// </summary>
        /// <returns>The Type of the property.</returns>
        internal Type PropertyType(int propertyIndex)
        {
            return GetPropertyDefinition(propertyIndex).PropertyType;
        }

        /// <summary>
        /// Gets a value indicating whether this property is read-only.
        /// </summary>
        internal bool IsReadOnly(int propertyIndex)
        {
            return GetPropertyDefinition(propertyIndex).ReadOnly;
        }

        /// <summary>
        /// Gets a value indicating whether this property is dirty.
        /// </summary>
        internal bool IsDirty(int propertyIndex)
        {
            return _propertyStorage.IsDirty(propertyIndex);
        }

        /// <summary>
        /// Sets the dirty state of this property.
        /// </summary>
        internal void SetDirty(int propertyIndex, bool propertyValue)
        {
            _propertyStorage.SetDirty(propertyIndex, propertyValue);
        }

        /// <summary>
        /// Determines whether the property is an enum.
        /// </summary>
        internal bool IsEnum(int propertyIndex)
        {
            return GetPropertyDefinition(propertyIndex).IsEnum;
        }

        internal bool IsRetrieved(int propertyIndex)
        {
            return _propertyStorage.IsRetrieved(propertyIndex);
        }

        internal void SetRetrieved(int propertyIndex, bool propertyValue)
        {
            _propertyStorage.SetRetrieved(propertyIndex, propertyValue);
        }

        internal void SetValue(int propertyIndex, object propertyValue)
        {
            _propertyStorage.SetValue(propertyIndex, propertyValue);
        }

        internal void SetValue(string propertyName, object propertyValue)
        {
            SetValueWithNullCheck(propertyName, propertyValue, false);
        }


        internal void SetValue<T>(string propertyName, T propertyValue)
        {
            SetValueWithNullCheck(propertyName, propertyValue, false);
        }

        internal void SetValueWithNullCheck<T>(string propertyName, T propertyValue, bool allowNull)
        {
            if (!allowNull)
            {
                if (propertyName == null)
                    throw new ArgumentNullException();
            }
            // FindPropertyId throws for unknown names, and allowNull only skips the null check on
            // the name, not on the value.
            SetValueFromUser(FindPropertyId(propertyName), propertyValue);
        }

        internal void SetValueWithNullCheck(string propertyName, object propertyValue, bool allowNull)
        {
            if (!allowNull)
            {
                if (propertyName == null)
                    throw new ArgumentNullException();
            }
            SetValueFromUser(FindPropertyId(propertyName), propertyValue);
        }

        /// <summary>
        /// Find the index for a given property.
        /// </summary>
        /// <returns>index</returns>
        /// <exception cref="Exception">if property is not known</exception>
        internal int FindPropertyId(string propertyName)
        {
            if (PropertyDefinitions != null)
            {
                // Without definitions -1 is returned, which SetValueFromUser handles by only
                // marking the parent modified.
                return PropertyDefinitions.GetPropertyIndexFromNameWithException(propertyName);
            }
            else
                return -1;
        }

        #region Direct ways to set value from the GUI

        /// <summary>
        /// Sets the value of the property with correct Dirty&State handling and PropertyChanged notification.
        /// </summary>
        internal void SetValueFromUser(int propertyIndex, object propertyValue)
        {
            // -1 means no definitions exist; the parent is still marked Modified so an update is
            // sent.
            if (propertyIndex == -1)
            {
                if (_parent.State == VmoObjectState.Existing)
                {
                    _parent.SetState(VmoObjectState.Modified);
                }
                return;
            }

            if (IsReadOnly(propertyIndex))
            {
                throw new PropertyReadOnlyException(GetName(propertyIndex));
            }

            if (propertyValue != null)
            {
                Type typePropertyRegistered = PropertyType(propertyIndex);
                // The type must match exactly; a derived type is refused unless the property is
                // declared as object.
                if (typePropertyRegistered != propertyValue.GetType())
                {
                    if (typePropertyRegistered != typeof(object))
                    {
                        throw new Exception("PropertyTypeMismatchException");
                    }
                }
            }

            // The parent may reject the value by throwing before anything is stored.
            _parent.ValidateProperty(GetProperty(propertyIndex), propertyValue);

            if (_parent.ShouldNotifyPropertyChange)
            {
                // Reference comparison, so an equal but boxed value of a value type still counts
                // as a change.
                if (GetValue(propertyIndex) != propertyValue)
                {
                    SetValue(propertyIndex, propertyValue);
                    SetDirty(propertyIndex, true);
                    _parent.OnPropertyChanged(GetName(propertyIndex));
                    // Only Existing moves to Modified; Creating and other states keep their state.
                    if (_parent.State == VmoObjectState.Existing)
                    {
                        _parent.SetState(VmoObjectState.Modified);
                    }
                }
            }
            else
            {
                SetValue(propertyIndex, propertyValue);
                SetDirty(propertyIndex, true);
                if (_parent.State == VmoObjectState.Existing)
                {
                    _parent.SetState(VmoObjectState.Modified);
                }
            }
        }

        internal void SetDirty()
        {
            if (_parent.State == VmoObjectState.Existing)
            {
                _parent.SetState(VmoObjectState.Modified);
            }
        }
        #endregion
        /// <summary>
        /// Each call makes a new VmoProperty wrapper over the same slot.
        /// </summary>
        private VmoProperty GetProperty(int propertyIndex)
        {
            return new VmoProperty(this, propertyIndex);
        }
 
        private VmoProperty GetProperty(string propertyName)
        {
            return GetProperty(FindPropertyId(propertyName));
        }

    }


    internal class PropertyBitArray
    {
        /// <summary>
        /// Each item takes three bits, but the enum uses offsets 1 to 3.
        /// </summary>
        private const int BitsPerItem = 3;
        internal enum PropertyBitIndex
        {
            /// <summary>
            /// With offsets 1 to 3, Uninitialized of item n sits at bit 3n+3, which is bit 0 of
            /// item n+1.
            /// </summary>
            Retrieved = 1
            , Dirty = 2
            , Uninitialized = 3
        }

        private int _count;
        private BitArray _bitArray;

        internal int Count
        {
            get { return (_count); }
        }

        internal PropertyBitArray(int itemCount)
        {
            _count = itemCount;
            // Example: 4 items give 12 bits, and all flags start cleared.
            _bitArray = new BitArray(itemCount * BitsPerItem, false);
        }

        protected bool GetBit(int itemIndex, PropertyBitIndex propertyBitIndex)
        {
            // Example: Dirty of item 2 is bit 2*3+2 = 8.
            return _bitArray[itemIndex * BitsPerItem + (int)propertyBitIndex]; ;
        }

        protected void SetBit(int itemIndex, PropertyBitIndex propertyBitIndex, bool value)
        {
            _bitArray[itemIndex * BitsPerItem + (int)propertyBitIndex] = value;
        }
    }

    internal class VmoPropertyStorage : PropertyBitArray
    {
        private Object[] _propertyValues;

        internal VmoPropertyStorage(int propertyCount)
            : base(propertyCount)
        {
            // One value slot per property, indexed like the definitions.
            _propertyValues = new object[propertyCount];
        }

        internal bool IsNull(int propertyIndex)
        {
            return GetValue(propertyIndex) == null;
        }


        internal bool IsRetrieved(int propertyIndex)
        {
            return GetBit(propertyIndex, PropertyBitIndex.Retrieved);
        }

        internal void SetRetrieved(int propertyIndex, bool propertyValue)
        {
            SetBit(propertyIndex, PropertyBitIndex.Retrieved, propertyValue);
        }

        internal bool IsDirty(int propertyIndex)
        {
            return GetBit(propertyIndex, PropertyBitIndex.Dirty);
        }

        internal void SetDirty(int propertyIndex, bool propertyValue)
        {
            SetBit(propertyIndex, PropertyBitIndex.Dirty, propertyValue);
        }

        internal object GetValue(int propertyIndex)
        {
            return _propertyValues[propertyIndex];
        }

        internal void SetValue(int propertyIndex, object propertyValue)
        {
            _propertyValues[propertyIndex] = propertyValue;
        }
    }
}
