using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A Default collection for TimeProfileBase sub-collections
    /// </summary>
    public class TimeProfileCollection<T> : NamedVmoObjectCollectionBase<T> where T : TimeProfileBase
    {
        /// <summary>
        /// The default ManagementServer for all instances in this collection.
        /// </summary>
        public ManagementServer Parent => ParentInstance as ManagementServer;

        /// <summary>
        /// The TimeProfileBase instances contained in the collection
        /// </summary>
        /// <param name="index">index of the TimeProfileBase instance</param> 
        public T this[int index] => GetObjectByIndex(index);

        /// <summary>
        /// The TimeProfileBase instances contained in the collection
        /// </summary>
        /// <param name="id">Id as string of the TimeProfileBase instance</param>         
        public T this[System.Guid id] => GetObjectById(id.ToString());

        /// <summary>
        /// The TimeProfileBase instances contained in the collection
        /// </summary>
        /// <param name="name">Name of the TimeProfileBase instance</param>         
        public T this[string name]
        {
            get
            {

                // The name indexer rejects null before building a NamedObjectKey. The Guid indexer
                // looks up by id instead.
                if (name == null)
                    throw new System.ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        internal TimeProfileCollection(VmoObject parentInstance)
            : base(parentInstance)
        { }

        protected override System.Type GetCollectionElementType()
        {
            // Reports the shared base type, so calendar and sunclock collections use the same
            // element type.
            return typeof(TimeProfileBase);
        }

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            throw new System.NotImplementedException();
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            throw new System.NotImplementedException();
        }
    }
}
