using System;
using System.Collections.Generic;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// The site object is a view of the site information on a remote site in a master/slave setup.
    /// It only contain never fetched server information.
    /// </summary>
    public class MasterSite : VmoObject, ICreatable, IDeletable, ISiteBase
    {
        /// <summary>
        /// Created on first access and never reset.
        /// </summary>
        private CustomPropertyCollection _customProperties;
        private AddressCollection _addresses;
        private ServerAddress[] _masterServerAddresses;

        /// <summary>
        /// Filled by Load, Create or Authorize; reading a site property before any of them throws
        /// NullReferenceException.
        /// </summary>
        private SiteInfo SiteInfoContract { get; set; }

        /// <summary>
        /// Gets the site this instance of object collection belongs to.
        /// </summary>
        /// <value>A fully populated <see cref="VideoOS.Management.Client.ManagementServer"/> object.</value>
        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                // A singleton object: the parent is held directly, not through a collection.
                return SingletonParent as ManagementServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets the site identity. All sites have a unique identity.
        /// </summary>
        public Guid Id
        {
            get
            {
                // The contract id must be a GUID string, or the constructor throws
                // FormatException.
                return new Guid(SiteInfoContract.Id);
            }
        }

        /// <summary>
        /// Gets the name of this site. Names do not need to be globally unique, but uniqueness is
        /// probably a good idea for simplifying operation. All sites handled by an instance of the management
        /// server should have a unique name ("Doghouse", "Lord of the Rings", "Sioux Falls"). 
        /// </summary>
        public string Name
        {
            get
            {
                return SiteInfoContract.Name;
            }
        }

        /// <summary>
        /// Gets a description of a site. Descriptions may be of any length, real or made up.
        /// </summary>
        public string Description
        {
            get
            {
                return SiteInfoContract.Description;
            }
        }

        /// <summary>
        /// Gets the connection state to the site. Only valid for slave sites.
        /// </summary>
        public SiteStatus ConnectionState
        {
            get
            {
                // A plain cast; a value outside SiteStatus passes through unchecked.
                return (SiteStatus)SiteInfoContract.ConnectionState;
            }
        }

        /// <summary>
        /// Gets the site version.
        /// </summary>
        public string Version
        {
            get
            {
                return SiteInfoContract.Version;
            }
        }

        /// <summary>
        /// Gets the account this component run as service.
        /// </summary>
        public string ServiceAccount
        {
            get
            {
                return SiteInfoContract.ServiceAccount;
            }
        }

        /// <summary>
        /// Gets the progress of a remote site synchronization. -1 means not started,
        /// 0-100 is progress in %.
        /// </summary>
        public int SynchronizationStatus
        {
            get
            {
                return SiteInfoContract.SynchronizationStatus;
            }
        }

        /// <summary>
        /// Server Address(es)
        /// </summary>
        public AddressCollection ServerAddresses
        {
            get
            {
                // Built once from the contract; a later reload or Authorize does not rebuild it.
                if (_addresses == null)
                {
                    _addresses = new AddressCollection();

                    foreach (var address in SiteInfoContract.Addresses)
                    {
                        // Each URL must be absolute or Uri throws; two equal URLs make the
                        // collection throw on Add.
                        Uri serverUri = new Uri(address.URL);
                        Address newAddress = new Address(serverUri,address.Type);
                        _addresses.Add(newAddress);
                   }
                }
                return _addresses;
            }
        }

        /// <summary>
        /// Gets the time stamp for last handshake with provider.
        /// </summary>
        public DateTime LastConfirmedHandshake
        {
            get
            {
                return SiteInfoContract.LastStatusHandshake;
            }
        }

        /// <summary>
        /// Gets the last time this remote site or remote site group was modified. Month, day, hour and minute
        /// information is available.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return SiteInfoContract.LastModified;
            }
        }

        /// <summary>
        /// Property collection for global site properties
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // State is checked every time, before the cached collection is returned.
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// Authorize a remote site as master.
        /// </summary>
        public void Authorize()
        {
            // Replaces the whole contract with the server's reply; the cached addresses stay.
            SiteInfoContract = GetProxy<ManagementServerClient>().AuthorizeMaster();
        }

        /// <summary>
        /// Empty unless set by the public constructor; the internal constructor leaves it empty.
        /// </summary>
        private string _masterServerId = string.Empty;

        /// <summary>
        /// Creates an instance of <see cref="MasterSite"/>. Instance is immediately persisted in the database.
        /// </summary>
        /// <param name="managementServer"></param>
        /// <param name="masterServerId"></param>
        /// <param name="masterServerAddresses"></param>
        public MasterSite(ManagementServer managementServer, Guid masterServerId, AddressCollection masterServerAddresses)
        {
            SingletonParent = managementServer;
            // The server connection must be set before any proxy call, including Create.
            SetManagementServerObject(managementServer.GetManagementServerObject());
            // Upper case to match the id form used for roles.
            _masterServerId = masterServerId.ToString().ToUpper();

            // Converted now so Create can send them; a null collection throws here.
            InitializeServerAddresses(masterServerAddresses);
        }

        internal MasterSite(ManagementServer parent, ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
            SingletonParent = parent;
            SetManagementServerObject(parent.GetManagementServerObject());
        }

        private void InitializeServerAddresses(AddressCollection masterServerAddresses)
        {
            List<ServerAddress> serverAdresses = new List<ServerAddress>();

            // Iteration keeps the collection's insertion order.
            foreach (var address in masterServerAddresses)
            {
                var serverAddress = new ServerAddress();
                // OriginalString sends the URL as given, not in Uri's normalized form.
                serverAddress.URL = address.ServerUrl.OriginalString;
                serverAddress.Type = address.Type;
                serverAdresses.Add(serverAddress);
            }

            _masterServerAddresses = serverAdresses.ToArray();
        }

        /// <summary>
        /// Creates a new compound object record in the database.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Deletes this instance and its record from the database.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Enums the permissions.
        /// </summary>
        /// <returns></returns>
        public SitePermissionInfo[] EnumPermissions()
        {
            // These overloads pass straight to the base, typed for site permissions.
            return base.EnumPermissions<SitePermissionInfo>();
        }

        /// <summary>
        /// Enums the permissions.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        /// <returns></returns>
        public SitePermissionInfo[] EnumPermissions(SitePermissionSet permissions)
        {
            return base.EnumPermissions<SitePermissionInfo>(permissions);
        }

        /// <summary>
        /// Enums the permissions.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        public SitePermissionInfo[] EnumPermissions(string identity)
        {
            // With no set given, every site permission is queried.
            return base.EnumPermissions<SitePermissionInfo>(identity, SitePermissionSet.All);
        }

        /// <summary>
        /// Enums the permissions.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="permissions">The permissions.</param>
        /// <returns></returns>
        public SitePermissionInfo[] EnumPermissions(string identity, SitePermissionSet permissions)
        {
            return base.EnumPermissions<SitePermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Determines the effective permissions.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        public SitePermissionSet EffectivePermissions(string identity)
        {
            // With no set given, all site permissions are evaluated.
            return EffectivePermissions(identity, SitePermissionSet.All);
        }

        /// <summary>
        /// Determines the effective permissions.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="permissions">The permissions.</param>
        /// <returns></returns>
        public SitePermissionSet EffectivePermissions(string identity, SitePermissionSet permissions)
        {
            return base.EffectivePermissions<SitePermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Allows the specified permissions.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        /// <param name="identity">The identity.</param>
        public void Allow(SitePermissionSet permissions, string identity)
        {
            // A single identity is wrapped in a one-element array.
            Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Allows the specified permissions.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        /// <param name="identities">The identities.</param>
        /// <exception cref="VmoArgumentNullException"><paramref name="identities"/> is <see langword="null"/>.
        /// </exception>
        public void Allow(SitePermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Denies the specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <param name="identity">The identity.</param>
        public void Deny(SitePermissionSet permission, string identity)
        {
            // Forwards to the array overload below.
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Denies the specified permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <param name="identities">The identities.</param>
        public void Deny(SitePermissionSet permission, string[] identities)
        {
        }

        /// <summary>
        /// Revoke specified permissions on the specified site for the specified identities.
        /// </summary>
        /// <param name="permissions">Description of the action that will not be permitted for destination instance.</param>
        /// <param name="identity">Description of who is allowed to else forbidden to.</param>
        public void Revoke(SitePermissionSet permissions, string identity)
        {
            // A single identity is wrapped in a one-element array.
            Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Revoke specified permissions on the specified site for the specified identities.
        /// </summary>
        /// <param name="permissions">Description of the action that will not be permitted for destination instance.</param>
        /// <param name="identities">Description of who is allowed to else forbidden to.</param>
        public void Revoke(SitePermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Retrieves <see cref="SitePermissionSet"/> associated with specified actionId
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns></returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // Converts a server action id into a site permission set.
            return SitePermissionSet.CreateFromActionId(actionId);
        }

        #region VmoObject overrides

        /// <summary>
        /// The object key needs no initialization.
        /// </summary>
        internal override void InitializeObjectKey()
        {
            //Empty!
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            // Contract setting goes through the typed property instead; the base path throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fetches the object data from the database.
        /// </summary>
        /// <returns><see langword="True"/> if object data was fetched, else <see langword="false"/>.</returns>
        /// <remarks>Data contract will be locked after this method returns.</remarks>
        protected override bool LoadVmoObject()
        {
            // Always reports success; a null reply is stored and surfaces later when a property is
            // read.
            SiteInfoContract = GetProxy<ManagementServerClient>().QueryMasterSite();

            return true;
        }

        /// <summary>
        /// A master site has nothing to update locally.
        /// </summary>
        protected override void UpdateVmoObject()
        {
            //Empty!
        }

        /// <summary>
        /// Stores a new instance of the derived class in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void CreateVmoObject()
        {
            // Needs the id and addresses from the public constructor; the reply becomes the
            // contract.
            SiteInfoContract = GetProxy<ManagementServerClient>().CreateMasterSite(_masterServerId, _masterServerAddresses);
        }

        /// <summary>
        /// Deletes the instance of this derived class and its persisted data in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void DeleteVmoObject()
        {
            // Reads the contract's id, so the site must have been loaded or created first.
            GetProxy<ManagementServerClient>().DeleteSite(SiteInfoContract.Id);
        }

        #endregion
    }
}
