using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Contains a collection of objects of type <see cref="HostingServer"/>.<br /><br />
    /// </summary>
    public class HostingServerCollection<T> : NamedVmoObjectCollectionBase<T>  where T : HostingServer
    {
        /// <summary>
        /// Parent of this collection. The parent is the object you need as a starting point when you 
        /// navigate through the configuration object tree structure. 
        /// </summary>
        public ManagementServer Parent
        {
            // Returns null when the parent is not a ManagementServer.
            get{  return ParentInstance as ManagementServer;}
        }


        /// <summary>
        /// Gets the object by the specified <b>id</b>. 
        /// <BR />This method is implicitly called when you request the object zero based <b>index</b> from the <see cref="GenericCollectionBase"/>
        /// </summary>
        public T this[int id] { get { return GetObjectById(id.ToString()); } }

        /// <summary>
        /// Gets the object by the specified <b>name</b>. 
        /// </summary>
        public T this[string name] 
        { 
            get 
            {
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name)); 
            } 
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal HostingServerCollection(VmoObject parentInstance) : base(parentInstance) {}

        /// <summary>
        /// Items can't be built or loaded through this type; a derived collection must supply them.
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            throw new NotImplementedException();
        }

        protected override System.Type GetCollectionElementType()
        {
            // The element type is the base type, whatever T is.
            return typeof (HostingServer);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            throw new NotImplementedException();
        }
    }
}
