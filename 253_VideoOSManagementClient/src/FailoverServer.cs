using System;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Extents the VMO object with methods to Add, Remove and find devices
    /// </summary>
    public sealed class FailoverServer : SimpleVmoObject,
                                            ICreatable, IUpdatable, IDeletable
    {
        private FailoverServerInfo FailoverServerInfoContract
        {
            get { return DataContract as FailoverServerInfo; }
        }

        #region Properties

        /// <summary>
        /// Lookup parent
        /// </summary>
        public VmoObject Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// The position of the failover server.
        /// </summary>
        public int Position
        {
            get { return FailoverServerInfoContract.Position; }
        }

        /// <summary>
        /// The id of the failoer server recorder.
        /// </summary>
        public Guid HotStandbyRecorderId
        {
            get 
            {
                // An id that is missing or malformed is reported as Guid.Empty instead of
                // throwing.
                if (FailoverServerInfoContract.HotStandbyRecorderId.IsGuid() == false)
                    return Guid.Empty;
                return new Guid(FailoverServerInfoContract.HotStandbyRecorderId); 
            }
            // Stored in upper case, so the text sent to the server always has the same casing for
            // a given Guid.
            set { FailoverServerInfoContract.HotStandbyRecorderId = value.ToString().ToUpperInvariant(); }
        }
        /// <summary>
        /// Name of the failover server.
        /// </summary>
        public string Name
        {
            get { return FailoverServerInfoContract.Name; }
            set { FailoverServerInfoContract.Name = value; }
        }

        /// <summary>
        /// A generic description of the FailoverServer.
        /// </summary>
        public string Description
        {
            get { return FailoverServerInfoContract.Description; }
            set { FailoverServerInfoContract.Description = value; }
        }

        /// <summary>
        /// Specifies whether the failover server is enabled.
        /// </summary>
        public bool Enabled
        {
            // Reads the options object on the contract, so it fails if FailoverServerOptions is
            // null.
            get { return FailoverServerInfoContract.FailoverServerOptions.Enabled; }
        }

        /// <summary>
        /// Gets the options for this object
        /// </summary>
        public FailoverServerOptions Options
        {
            get { return FailoverServerInfoContract.FailoverServerOptions; }
        }

        /// <summary>
        /// Specifies the circumstances under which the failover server is available.
        /// </summary>
        public ServiceStatus Status
        {
            get
            {
                return FailoverServerInfoContract.Status;
            }
            private set
            {
                FailoverServerInfoContract.Status = value;
            }
        }

        /// <summary>
        /// Specifies the date and time when any of the parameters of the failover server
        /// group was last changed by the administrator.
        /// </summary>
        public DateTime LastModified
        {
            get { return FailoverServerInfoContract.LastModified; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FailoverServer class.
        /// </summary>
        public FailoverServer()
        { }

        /// <summary>
        /// Initializes a new instance of the FailoverServer class.
        /// </summary>
        public FailoverServer(VmoObject parent, Guid id, Guid serviceId)
            : this()
        {
            // The key, the UserDefinedId and the later lookup by this[Guid] all use the same
            // id.ToString() text.
            Key = new SimpleObjectKey(id.ToString());
            Parent = parent;
            // The contract used here is created lazily by GetDataContractInstance, which already
            // supplies a non-null options object.
            FailoverServerInfoContract.FailoverServerOptions.UserDefinedId = id.ToString();
            FailoverServerInfoContract.FailoverServerOptions.ServiceId = serviceId.ToString();

        }

        internal FailoverServer(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        #endregion // Constructors

        #region Methods And Functions

        /// <summary>
        /// Create the Failover server now. This method verifies that the parent object
        /// is in a valid state before creating this object.
        /// </summary>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Pending and PendingModified, or if the parent 
        /// object is not Existing.</remarks>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        /// <exception cref="FailedVmoOperationException">Create failover server operation failed</exception>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Update the failover server now. 
        /// </summary>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete the failover server now.
        /// </summary>
        /// <remarks>This method fails with a FailedVmoOperationException if called when the 
        /// object is in a state other than Pending and PendingModified.</remarks>
        /// <exception cref="OperationCanceledByServerVmoException">Operation cancelled by add-on module.</exception>
        /// <exception cref="FailedVmoOperationException">Delete failover server operation failed</exception>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Move this failover server to a new group. If the collection does not 
        /// support moving, a runtime exception will be thrown.
        /// </summary>
        /// <param name="newParent">The new parent object</param>
        /// <param name="insertAtPosition">Insert failover server at this position</param>
        /// <exception cref="FailedVmoOperationException">Move operation failed</exception>
        public void Move(VmoObject newParent, int insertAtPosition)
        {
            // Only a parent that already exists on the server can receive the server.
            if (newParent == null)
                throw new ArgumentNullException("failoverGroup");

            if (newParent.State != VmoObjectState.Existing)
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.OnlyInExistingState);

            try
            {
                this.GetProxy<FailoverServerClient>().MoveFailoverServer(this.Id.ToString(), newParent.GetObjectId(), insertAtPosition);
                // The state is set to Moved only after the server call succeeds, so a failed move
                // leaves it unchanged.
                SetState(VmoObjectState.Moved);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is passed on unchanged instead of being wrapped with the
                // other failures.
                throw;
            }
            catch (Exception ex)
            {
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.MoveToGroup, this, ex);
            }
        }

        /// <summary>
        /// Enable or disable the Failover server. 
        /// </summary>
        /// <param name="enable"></param>
        public void SetEnabled(bool enable)
        {
            if (enable)
            {
                this.GetProxy<FailoverServerClient>().EnableFailoverServer(Id.ToString());
            }
            else
            {
                this.GetProxy<FailoverServerClient>().DisableFailoverServer(Id.ToString());
            }
            // The local flag changes only after the server call returns, so a failed call leaves
            // it as it was.
            FailoverServerInfoContract.FailoverServerOptions.Enabled = enable;
        }

        /// <summary>
        /// Stops the failover service.
        /// </summary>
        public void Stop()
        {
            this.GetProxy<FailoverServerClient>().StopFailoverService(Id.ToString());
            // Once stopped, the server is marked stopped and its state set to Deleted on this
            // side.
            Status = ServiceStatus.Stopped;
            SetState(VmoObjectState.Deleted);
        }

        #endregion // Methods And Functions 

        #region Platform specific method implementation


        /// <summary>
        /// Get configuration object for use in 'Create' methods.
        /// </summary>
        /// <returns></returns>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            FailoverServerInfo info = new FailoverServerInfo();
            // Options must never be null, because Enabled, SetEnabled and the constructor all use
            // it directly.
            info.FailoverServerOptions = new FailoverServerOptions();
            return info;
        }

        /// <summary>
        /// Load Failoverserver object
        /// </summary>
        /// <returns>True if sucussful load</returns>
        protected override bool LoadVmoObject()
        {
            // Loads by the object's Id; false means the server returned no contract.
            return SetDataContract(this.GetProxy<FailoverServerClient>().QueryFailoverServer(Id.ToString()));
        }

        /// <summary>
        /// Create Failoverserver object
        /// </summary>
        protected override void CreateVmoObject()
        {
            // The server's reply replaces the local contract, so values set by the server, such as
            // Position, become visible.
            SetDataContract(this.GetProxy<FailoverServerClient>().CreateFailoverServer(Parent.GetObjectId(), FailoverServerInfoContract));
        }

        /// <summary>
        /// Update Failoverserver object
        /// </summary>
        protected override void UpdateVmoObject()
        {
            SetDataContract(this.GetProxy<FailoverServerClient>().UpdateFailoverServer(FailoverServerInfoContract));
        }

        /// <summary>
        /// Delete Failoverserver object
        /// </summary>
        protected override void DeleteVmoObject()
        {
            this.GetProxy<FailoverServerClient>().DeleteFailoverServer(Id.ToString());
        }
        #endregion Platform specific method implemetation

    }
}
