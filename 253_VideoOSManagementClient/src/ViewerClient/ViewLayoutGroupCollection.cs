using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Collection of View layout groups within the Smart Client 
    /// </summary>
    public sealed class ViewLayoutGroupCollection : GroupedVmoObjectCollectionBase<ViewLayoutGroup>
    {
        internal override string GroupStructureName
        {
            // Must match ViewLayoutGroup.GroupStructureName.
            get { return "VIEWLAYOUT_GROUP"; }
        }

        /// <summary>
        /// The parent owing the collection
        /// </summary>
        public SmartClient Parent
        {
            //lint --e{1775} This is OK the parent will be a SmartClient
            get { return ParentInstance as SmartClient; }
        }

        /// <summary>
        /// Gets the View Layout group for the specified index of the collection
        /// </summary>
        /// <param name="index">The index of the equired View Layout in the collection</param>
        /// <returns>The ViewLayoutGroup is found otherwise null</returns>
        public ViewLayoutGroup this[int index]
        {
            // Returns null when nothing is found at the index, as documented above.
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the View Layout group for the specified name
        /// </summary>
        /// <param name="name">The name of the equired View Layout</param>
        /// <returns>The ViewLayoutGroup is found otherwise null</returns>
        public ViewLayoutGroup this[string name]
        {
            get
            {
                // The argument passed to ArgumentNullException is used as the parameter name, so
                // this text shows up as that name.
                if (name == null)
                    throw new System.ArgumentNullException("name cannot be null");
                // Looks up by a name-based key, matching the key built by the public
                // ViewLayoutGroup constructor.
                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        /// <summary>
        /// Internal, so collections are created only for a SmartClient owner.
        /// </summary>
        internal ViewLayoutGroupCollection(SmartClient parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Creates a view layout group instance belonging to this collection
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // if this instance is created manually via the constructor the ObjectKey is auto generated based on name
            // and the path is set.
            return new ViewLayoutGroup(this, key, state);
        }
    }
}
