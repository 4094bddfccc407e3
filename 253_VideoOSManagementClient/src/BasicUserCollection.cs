using System;
using VideoOS.Management.Client.Proxy;
using System.Globalization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a collection of basic user objects
    /// </summary>
    public sealed class BasicUserCollection : SimpleVmoObjectCollectionBase<BasicUser>
    {
        /// <summary>
        /// Gets the management server that this collection belongs to
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Gets a Basic User with the specified index
        /// </summary>
        /// <param name="index">index of the Basic User to get</param>
        /// <returns>Basic User with the specified index</returns>
        public BasicUser this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets a Basic User with the specified id
        /// </summary>
        /// <param name="id">id of the Basic User to get</param>
        /// <returns>Basic User with the specified id</returns>
        public BasicUser this[Guid id]
        {
            get 
            {
                // The id is upper-cased before lookup, so a Guid matches a stored key only if that
                // key was stored upper-cased too.
                return GetObjectById(id.ToString().ToUpper(CultureInfo.CurrentCulture));
            }
        }

        internal BasicUserCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Builds the wrapper for each loaded key with the state the collection hands in.
            return new BasicUser(this, key, state);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // The Management Server currently only supports a simple query that returns all Basic Users,
            // so the query cannot be limited by a filter. 
            return Parent.GetProxy<ManagementServerClient>().QueryBasicUsers();
        }
    }
}
