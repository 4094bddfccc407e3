using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Holds a collection of roles on behalf of a <see cref="ManagementServer"/>.
    /// </summary>
    public sealed class RoleCollection : NamedVmoObjectCollectionBase<Role>
    {
        /// <summary>
        /// Gets the instance at <paramref name="index"/> in this collection.
        /// </summary>
        /// <param name="index">0 based index value, valid <c>[0..Count)</c>.</param>
        /// <returns>Instance of Role.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less 0, or not less
        /// than the number of items contained in this collection.</exception>
        public Role this[int index]
        {
            // Bounds are enforced by the base.
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Retrieves an instance of <see cref="Role"/> found by the identity uniquely identifying it.
        /// </summary>
        /// <param name="id">Unique identity of a role.</param>
        /// <returns>Return the instance of <see cref="Role"/> associated with <paramref name="id"/>.</returns>
        public Role this[Guid id]
        {
            // Looked up by the GUID string's default lower-case form; matching depends on how the
            // base compares ids, while roles store ids upper case.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Retrieves an instance of <see cref="Role"/> found by the name uniquely identifying it.
        /// </summary>
        /// <param name="name">Unique name of a role.</param>
        /// <returns>Return the instance of <see cref="Role"/> associated with <paramref name="name"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is the empty string ("")</exception>
        public Role this[string name]
        {
            // The key type rejects null and empty names.
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        /// <summary>
        /// Gets the <see cref="ManagementServer"/> instance this <see cref="RoleCollection"/> belongs
        /// to.
        /// </summary>
        public ManagementServer Parent
        {
            // Null if the owner is not a ManagementServer.
            get { return ParentInstance as ManagementServer; }
        }

        /// <summary>
        /// Gets the date and time of the last modification.
        /// </summary>
        /// <exception cref="NotSupportedException">The date is not available.</exception>
        public DateTime LastModified
        {
            // Always throws; the setter below discards any value.
            get { throw new NotSupportedException(); }
            set { }
        }

        /// <summary>
        /// Gets the date and time of creation.
        /// </summary>
        /// <exception cref="NotSupportedException">The date is not available.</exception>
        public DateTime CreatedDate
        {
            // Always throws; the setter discards the value.
            get { throw new NotSupportedException(); }
            set { }
        }

        internal RoleCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Gets a new instance of <see cref="Role"/> which is associated with this collection
        /// instance and identified by parameter <paramref name="key"/>.
        /// </summary>
        /// <returns>Instance of <see cref="Role"/>.</returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Factory for items; each role keeps this collection as its parent.
            return new Role(this, key, state);
        }

        /// <summary>
        /// Retrieves all instances of <see cref="Role"/> from the database.
        /// </summary>
        /// <returns><see cref="Array"/> of <see cref="IDataContract"/> objects only
        /// containing their stored properties.</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Reads all roles from the security service reached through the parent.
            return Parent.GetProxy<SecurityClient>().QueryRoles();
        }
    }
}
