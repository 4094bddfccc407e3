using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Contains a collection (group) of all the objects of specific type nested under <see cref="HostingServer"/> object.
    /// </summary>
    public class HostedHardwareCollection<T>  :  NamedVmoObjectCollectionBase<T>  where T : HostedHardware
    {
        /// <summary>
        /// Parent of this collection. The parent is the object you need as a starting point when you 
        /// navigate through the configuration object tree structure. 
        /// </summary>
        public HostingServer Parent
        {
            // Returns null, not an exception, when the parent is not a HostingServer.
            get{  return ParentInstance as HostingServer;}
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
                // Checked here so the caller gets an ArgumentNullException before any key is
                // built.
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name)); 
            } 
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal HostedHardwareCollection(VmoObject parentInstance) : base(parentInstance) {}

        /// <summary>
        /// This collection can't build items itself; element creation and loading must come from a
        /// derived type.
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            throw new NotImplementedException();
        }

        protected override System.Type GetCollectionElementType()
        {
            return typeof (HostedHardware);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            throw new NotImplementedException();
        }
    }
}
