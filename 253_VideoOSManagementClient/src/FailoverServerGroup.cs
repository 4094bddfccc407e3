using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A partition collection of failover servers.
    /// </summary>
    public sealed class FailoverServerGroup : GroupedVmoObject,
                                            ICreatable, IUpdatable, IDeletable,
                                            ICustomProperties
    {
        private CustomPropertyCollection _customProperties;
        private FailoverServerCollection _failoverServers;

        #region Properties

        /// <summary>
        /// A generic description of the FailoverServerGroup.
        /// </summary>
        public string Description
        {
            get { return ServerGroupInfoContract.Description; }
            set { ServerGroupInfoContract.Description = value; }
        }

        /// <summary>
        /// Specifies the date and time when the failover server group is created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return ServerGroupInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Specifies the date and time when any of the parameters of the failover server
        /// group was last changed by the administrator.
        /// </summary>
        public DateTime LastModified
        {
            get { return ServerGroupInfoContract.LastModified; }
        }

        /// <summary>
        /// A collection of custom properties about the failover server group.
        /// </summary>
        /// <remarks>Fails with FailedVmoOperationException if the hide state of the object is in deleting or pending states</remarks>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // Checking the state on every access means a deleting or pending group fails even
                // after the collection has been cached.
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// A collection of failover servers in the failover server goup
        /// </summary>
        /// <remarks>Fails with FailedVmoOperationException if the hide state of the object is in deleting or pending states</remarks>
        public FailoverServerCollection FailoverServers
        {
            get
            {
                CheckObjectState();
                // Created lazily and cached; Refresh sets it back to null so it is reloaded.
                if (_failoverServers == null)
                {
                    _failoverServers = new FailoverServerCollection(this);
                }
                return _failoverServers;
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FailoverServerGroup class.
        /// </summary>
        public FailoverServerGroup()
        { }

        /// <summary>
        /// Initializes a new instance of the FailoverServerGroup class.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="name">Failover server group name.</param>
        public FailoverServerGroup(VmoObject parent, string name)
        {
            // The name is validated before it becomes the key, so an invalid name never produces a
            // key.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            Parent = parent;
        }

        internal
        FailoverServerGroup(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        #endregion Constructors

        #region Methods And Functions

        ///<summary>
        ///Refreshes this FailoverServerGroup.
        ///</summary>
        public override void Refresh()
        {
            // Only the server list is released; the custom properties collection stays cached.
            base.Refresh();
            //release child objects
            _failoverServers = null;
        }

        #endregion // Methods And Functions

        #region ICreatable interface

        /// <summary>
        /// Create the FailoverServerGroup now.
        /// </summary>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        /// <exception cref="FailedVmoOperationException">Create failover server group operation failed.</exception>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Pending and PendingModified, or if the parent 
        /// object is not Existing.</remarks>
        public void Create()
        {
            CreateInternal();
        }

        #endregion

        #region IUpdatable interface

        /// <summary>
        /// Update the FailoverServerGroup now.
        /// </summary>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        /// <exception cref="FailedVmoOperationException">Update failover server group operation failed.</exception>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Existing and ExistingModified.</remarks>
        public void Update()
        {
            UpdateInternal();
        }

        #endregion

        #region IDeletable interface

        /// <summary>
        /// Delete the FailoverServerGroup now.
        /// </summary>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        /// <exception cref="FailedVmoOperationException">Delete failover server group operation failed.</exception>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Existing and ExistingModified.</remarks>
        public void Delete()
        {
            DeleteInternal();
        }


        /// <summary>
        /// Move this FailoverServerGroup to a new group.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Move failover server group operation failed.</exception>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Existing.</remarks>
        public void Move()
        {
            MoveInternal();
        }

        #endregion


        #region Platform specific method implementation

        internal override string GroupStructureName
        {
            get
            {
                // This structure name tells the server which kind of group is meant; the
                // collection class uses the same string.
                return "FAILOVER_GROUP";
            }
        }
        #endregion // Platform specific method implemetation
    }
}
