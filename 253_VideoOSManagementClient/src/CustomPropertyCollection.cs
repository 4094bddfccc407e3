using System;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Collection of custom properties associated with its <see cref="Parent"/>
    /// instance.
    /// </summary>
    public sealed class CustomPropertyCollection : NamedVmoObjectCollectionBase<CustomProperty>
    {
        /// <summary>
        /// The object to which this collection instance belongs to.
        /// </summary>
        public VmoObject Parent
        {
            // The owner passed in at construction; fixed for the collection's lifetime.
            get { return ParentInstance; }
        }

        /// <summary>
        /// Gets the object at <paramref name="index"/>.
        /// </summary>
        /// <param name="index">Zero based index value.</param>
        /// <returns>The instance of <see cref="CustomProperty"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than 0 or not less
        /// than the number of items contained in this collection.</exception>
        public CustomProperty this[int index]
        {
            // Bounds are enforced by the base; an index outside [0, Count) throws
            // ArgumentOutOfRangeException.
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the instance of <see cref="CustomProperty"/> with name <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of <see cref="CustomProperty"/> to retrieve.</param>
        /// <returns>The instance of <see cref="CustomProperty"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"><paramref name="name"/> and
        /// <c>Parent</c> specified no existing <see cref="CustomProperty"/>.</exception>
        public CustomProperty this[string name]
        {
            // Lookup wraps the name in the same key type a property uses for itself, so names must
            // match exactly as the key compares them.
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        /// <summary>
        /// Internal so only an owning object can build the collection, which ties every item to
        /// that owner.
        /// </summary>
        internal CustomPropertyCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Adds the <see cref="CustomProperty"/> instance to this collection, and attaches it to this
        /// collection's <see cref="Parent"/>.
        /// </summary>
        /// <param name="customProperty">Custom property to add to the collection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="customProperty"/> is null.</exception>
        /// <exception cref="FailedVmoOperationException">A custom property with the same name already exists,
        /// see <paramref name="customProperty"/>.</exception>
        public void Add(CustomProperty customProperty)
        {
            // Adding attaches the property to this collection's parent; a duplicate name fails in
            // the base.
            AddInternal(customProperty);
        }

        /// <summary>
        /// Removes <paramref name="customProperty"/> from the collection
        /// if it exist in collection.
        /// </summary>
        /// <param name="customProperty">Custom property to be removed from the collection.</param>
        /// <exception cref="FailedVmoOperationException"><paramref name="customProperty"/> is null or does not exist
        /// in this collection.</exception>
        public void Remove(CustomProperty customProperty)
        {
            // The null check here wraps the error in FailedVmoOperationException so both Remove
            // overloads report failures the same way.
            if (customProperty == null)
                throw new FailedVmoOperationException(Resources.RemoveCollection, this, new ArgumentNullException("customProperty"));
            // Removal is by key, so any instance with the same name removes the stored one.
            RemoveVmoObject(customProperty.Key);
        }

        /// <summary>
        /// Removes the item with name <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Identity of a <see cref="CustomProperty"/> to have removed.</param>
        /// <exception cref="FailedVmoOperationException"><paramref name="name"/> does not exist
        /// in this collection.</exception>
        public void Remove(string name)
        {
            // A null name is handled by the key constructor, not here.
            RemoveVmoObject(new NamedObjectKey(name));
        }

        /// <summary>
        /// Copies all the items of this collection to the array <paramref name="array"/>, starting at
        /// index <paramref name="index"/>.
        /// </summary>
        /// <param name="array">One-dimensional, zero-based <see cref="Array"/> to receive the elements
        /// from this collection.</param>
        /// <param name="index">The zero-based index, where copy starts.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less then zero.
        /// </exception>
        /// <exception cref="ArgumentException">The number of items in this collection is greater than the
        /// available space from <paramref name="index"/> to the end of the <paramref name="array"/>.
        /// </exception>
        public void CopyTo(CustomProperty[] array, int index)
        {
            ((System.Collections.ICollection) this).CopyTo(array, index);
        }

        /// <summary>
        /// Gets a new instance of <see cref="CustomProperty"/> which is associated with this collection
        /// instance and identified by parameter <paramref name="key"/>.
        /// </summary>
        /// <returns>Instance of <see cref="CustomProperty"/>.</returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Factory used by the base when materializing items; each item keeps this collection
            // as its parent.
            return new CustomProperty(this, key, state);
        }

        /// <summary>
        /// Retrieves all instances of <see cref="CustomProperty"/> from the database.
        /// </summary>
        /// <returns><see cref="Array"/> of <see cref="IDataContract"/> objects only
        /// containing their stored properties.</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Fetches every property of the parent in one call, keyed by the parent's object id.
            return Parent.GetProxy<ManagementServerClient>().GetCustomProperties(Parent.GetObjectId());
        }
    }
}
