using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a View layout group object in the VideoOS virtual client hierarchy of objects
    /// </summary>
    public sealed class ViewLayoutGroup : GroupedVmoObject
    {
        #region Private Fields
        /// <summary>
        /// Created on first access to ViewLayouts and reused afterwards.
        /// </summary>
        private ViewLayoutCollection _viewLayouts;
        #endregion Private Fields

        #region Internal RelationShip methods
        /// <summary>
        /// Must be the same string as the collection's GroupStructureName so groups and their
        /// collection refer to one structure.
        /// </summary>
        internal override string GroupStructureName
        {
            get { return "VIEWLAYOUT_GROUP"; }
        }
        #endregion Internal RelationShip methods

        #region Public properties - GroupInfo

        /// <summary>
        /// Gets or sets the description for the group
        /// </summary>
        public String Description
        {
            // Reads and writes go directly to the server group contract; nothing is cached here.
            get { return ServerGroupInfoContract.Description; }
            set { ServerGroupInfoContract.Description = value; }
        }

        /// <summary>
        /// Get the created date
        /// </summary>
        public DateTime CreatedDate
        {
            get { return ServerGroupInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Gets the last time the group was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return ServerGroupInfoContract.LastModified; }
        }
        #endregion Public properties - GroupInfo

        /// <summary>
        /// Gets the child view layouts within this view layout group
        /// </summary>
        public ViewLayoutCollection ViewLayouts
        {
            get
            {
                // Lazy creation; this is not synchronised, so concurrent first access could create
                // two collections.
                if (_viewLayouts == null)
                {
                    _viewLayouts = new ViewLayoutCollection(this); 
                }
                return _viewLayouts;
            }
        }

        #region NON PUBLIC CONSTRUCTORS

        /// <summary>
        /// Should only be used by the VirtualClientViewLayoutGroupCollection to creating this instance
        /// </summary>
        internal ViewLayoutGroup(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base (parentCollection, key, state)
        {
        }

        #endregion
        #region PUBLIC CONSTRUCTORS

        /// <summary>
        /// Constructor for creating a new, empty instance of ViewLayoutGroup
        /// </summary>
        public ViewLayoutGroup()
        {
        }

        /// <summary>
        /// Constructor for creating a new instance of ViewLayoutGroup
        /// </summary>
        /// <param name="parent">parent object</param>
        /// <param name="name">name of the view layout group</param>
        public ViewLayoutGroup(VmoObject parent, string name)
        {
            // Validated first so an invalid name throws before the key, name or parent are
            // assigned.
            ValidateName(name);
            // The key is derived from the name, so lookups by name in the collection find this
            // group.
            Key = new NamedObjectKey(name);
            Name = name;
            Parent = parent;
        }

        #endregion

        #region abstract method implementations
        /// <summary>
        /// Gets the type specific data contract
        /// </summary>
        protected override INamedDataContract GetDataContractInstance()
        {
            // The data contract for a view layout group is a plain ServerGroupInfo.
            return new ServerGroupInfo();
        }
        #endregion abstract method implementations
    }
}
