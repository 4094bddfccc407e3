using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// VMO Entity class - where each instance corresponds to a row in the services table and can be mapped by its VmoClass.
    /// </summary>
    public class SlaveSite : SimpleVmoObject, ICreatable, IDeletable, ISiteBase
    {
        #region local variables

        /// <summary>
        /// Created on first read and kept for the object's lifetime; Refresh does not clear it, so
        /// it survives a reload of the data contract.
        /// </summary>
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Built lazily from the data contract and cleared by Refresh, so the next read rebuilds it
        /// from freshly loaded addresses.
        /// </summary>
        private AddressCollection _addresses;
        private SiteCollection _slaveSites;

        /// <summary>
        /// Used only by CreateVmoObject; it stays empty for sites built from a collection key or a
        /// SiteInfo contract.
        /// </summary>
        private string _slaveServerId = string.Empty;

        /// <summary>
        /// Filled only by the public constructor and sent to the server on create; instances loaded
        /// from the server leave it null.
        /// </summary>
        private ServerAddress[] _slaveServerAddresses;

        #endregion

        #region private properties

        /// <summary>
        /// Returns null when the data contract is not a SiteInfo, and every property below then
        /// throws a NullReferenceException.
        /// </summary>
        protected virtual SiteInfo SiteInfoContract
        {
            get { return DataContract as SiteInfo; }
        }

        /// <summary>
        /// Name of the Site.
        /// </summary>
        public string Name
        {
            get { return SiteInfoContract.Name; }
        }

        /// <summary>
        /// Description of the Site.
        /// </summary>
        public string Description
        {
            get { return SiteInfoContract.Description; }
        }

        /// <summary>
        /// List of server addresses for the Site.
        /// </summary>
        public AddressCollection ServerAddresses
        {
            get
            {
                // The list is built once and then cached, so later changes to the contract's
                // addresses are not seen until Refresh clears it.
                if (_addresses == null)
                {
                    _addresses = new AddressCollection();
                    // A null Addresses array on the contract makes this loop throw, and the cache
                    // stays as a partly filled, empty collection.
                    foreach (ServerAddress address in SiteInfoContract.Addresses)
                    {
                        // new Uri throws UriFormatException on a relative or malformed URL, which
                        // leaves the cached collection partly filled.
                        Address vmoAddress = new Address(new Uri(address.URL), address.Type);
                        _addresses.Add(vmoAddress);
                    }
                }
                return _addresses;
            }
        }

        /// <summary>
        /// LastStatusHandshake of the Site.
        /// </summary>
        public DateTime LastConfirmedHandshake
        {
            get { return SiteInfoContract.LastStatusHandshake; }
        }

        /// <summary>
        /// MarkInconsistent of the Site.
        /// </summary>
        public DateTime MarkedInconsistent
        {
            get { return SiteInfoContract.MarkedInconsistent; }
        }

        /// <summary>
        /// setMarkInconsistent - on success, LastStatusHandshake is changed
        /// </summary>
        public void SetMarkInconsistent()
        {
            // Only the server call is made here; the cached contract is not reloaded, so
            // LastConfirmedHandshake and MarkedInconsistent keep their old values until the object
            // is refreshed.
            GetProxy<ManagementServerClient>().MarkInconsistent(Id.ToString());
        }

        /// <summary>
        /// Used to check if some of the site parameters have been changed.
        /// This method is only reliable if the master server is up and runnning.
        /// </summary>
        /// <returns></returns>
        public bool IsInconsistent()
        {
            // Strictly less than: equal timestamps count as consistent. For example, a handshake
            // at 10:00 and a mark at 10:05 make this return true.
            return (LastConfirmedHandshake < MarkedInconsistent);
        }

        /// <summary>
        /// LastModified of the Site.
        /// </summary>
        public DateTime LastModified
        {
            get { return SiteInfoContract.LastModified; }
        }

        /// <summary>
        /// ConnectionState of the Site.
        /// </summary>
        public SiteStatus ConnectionState
        {
            // A plain cast, so an integer with no matching SiteStatus member passes through as an
            // unnamed enum value and does not throw.
            get { return (SiteStatus)SiteInfoContract.ConnectionState; }
        }

        /// <summary>
        /// Version of the Site.
        /// </summary>
        public string Version
        {
            get { return SiteInfoContract.Version; }
        }

        /// <summary>
        /// Service Account of the Site.
        /// </summary>
        public string ServiceAccount
        {
            get { return SiteInfoContract.ServiceAccount; }
        }

        /// <summary>
        /// Sync Status of the Site.
        /// Mirrored Federated Sites configuration in this Federated Hierarchy are "in sync" with this site's (master) Replicated Sites
        /// </summary>
        public int SynchronizationStatus
        {
            get { return SiteInfoContract.SynchronizationStatus; }
        }

        /// <summary>
        /// Parent of this site
        /// </summary>
        public VmoObject Parent
        {
            get
            {
                // Throws when the site has no parent collection; SlaveSites on this site returns a
                // collection whose parent is this site.
                return ParentCollection.ParentInstance;
            }
        }

        /// <summary>
        /// List of subordinate sites based on this site.
        /// </summary>
        public SiteCollection SlaveSites
        {
            get
            {
                if (_slaveSites == null)
                {
                    // This site becomes the collection's parent, so child sites are queried with
                    // this site's object id.
                    _slaveSites = new SiteCollection(this);
                }
                return _slaveSites;
            }
        }

        /// <summary>
        /// User data
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // Checked before the lazy creation, so an object in an invalid state fails here
                // without allocating the collection.
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return (_customProperties);
            }
        }
        #endregion

        public SlaveSite(Guid slaveServerId, AddressCollection slaveServerAddresses, ManagementServer parent)
        {
            // Upper-case "D" format, because keys and ids are compared as strings and the other
            // constructors upper-case them the same way.
            _slaveServerId = slaveServerId.ToString().ToUpper();
            List<ServerAddress> absl = new List<ServerAddress>();
            foreach (Address addr in slaveServerAddresses)
            {
                ServerAddress sa = new ServerAddress();
                // OriginalString keeps the URL as the caller typed it, without the normalising
                // that Uri.ToString applies.
                sa.URL = addr.ServerUrl.OriginalString;
                sa.Type = addr.Type;
                absl.Add(sa);
            }
            _slaveServerAddresses = absl.ToArray();
            // Same upper-cased form as the id sent on create, so the key matches the id the server
            // returns.
            Key = new SimpleObjectKey(slaveServerId.ToString().ToUpper());
            // Must run after Key is set, so the site is attached to the management server with its
            // final key.
            SetParent(parent);
        }

        #region internal methods

        /// <summary>
        /// Constructor for SlaveSite.
        /// </summary>
        /// <param name="parentCollection">Parent collection.</param>
        /// <param name="key">Key for SlaveSite.</param>
        /// <param name="state">State for SlaveSite.</param>
        internal SlaveSite(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Constructor for SlaveSite.
        /// </summary>
        /// <param name="siteInfo">Site info contract.</param>
        internal SlaveSite(SiteInfo siteInfo)
        {
            // Parsing and re-formatting makes the key the same upper-case "D" form no matter how
            // the server formats the id; an id that is not a GUID throws FormatException here.
            Key = new SimpleObjectKey(new System.Guid(siteInfo.Id).ToString().ToUpper());
            SetDataContract(siteInfo);

        }

        #endregion

        #region SimpleVmoObject Members

        /// <summary>
        /// Applies any changes made to this VMO object, if it is part of a collection. 
        /// If the VMO object is not part of a collection, calling this method is ignored. 
        /// </summary>
        public void Create()
        {
            // Sends _slaveServerId and _slaveServerAddresses, so only instances made with the
            // public constructor carry data to create.
            CreateInternal();
        }

        /// <summary>
        /// Deletes the VMO object from the collection it belongs to, and marks it as 
        /// a new VMO object (eventually to be added to the services table).
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Reloads any kind of cached information for this VMO object in parent collection.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // Clears the cached address list after the base reload so the next read rebuilds it
            // from the new contract.
            _addresses = null;
        }

        /// <summary>
        /// Enumerate all permissions for current VMO object
        /// </summary>
        /// <returns>Permissions information.</returns>
        public SitePermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<SitePermissionInfo>();
        }

        /// <summary>
        /// Enumerates permissions from a site based on a specific PermissionSet
        /// </summary>
        /// <param name="permissions">Permission set on which to base the query.</param>
        /// <returns>Permissions info items.</returns>
        public SitePermissionInfo[] EnumPermissions(SitePermissionSet permissions)
        {
            return EnumPermissions<SitePermissionInfo>(permissions);
        }

        /// <summary>
        /// Retrieves the associated Permissions on this specific item
        /// (Only local permissions are returned, any relationship permissions are not incorporated)
        /// </summary>
        /// <param name="identity">Identity as SID.</param>
        /// <returns>List of permissions.</returns>
        public SitePermissionInfo[] EnumPermissions(string identity)
        {
            // With SitePermissionSet.All every site permission bit is included, so nothing is
            // filtered out.
            return EnumPermissions<SitePermissionInfo>(identity, SitePermissionSet.All);
        }

        /// <summary>
        /// Retrieves the associated Permissions on this specific item
        /// (Only local permissions are returned, any relationship permissions are not incorporated)
        /// Permissions are filtered by PermissionMask
        /// </summary>
        /// <param name="identity">Identity as SID.</param>
        /// <param name="permissions">Set of permissions of interest. This filters the returned permissions.</param>
        /// <returns>List of permissions.</returns>
        public SitePermissionInfo[] EnumPermissions(string identity, SitePermissionSet permissions)
        {
            return EnumPermissions<SitePermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Retrieves the effective permissions for an entity
        /// </summary>
        /// <param name="identity">Entity id.</param>
        /// <returns>List of permissions.</returns>
        public SitePermissionSet EffectivePermissions(string identity)
        {
            // Uses SitePermissionSet.All as the mask, so every site permission is checked.
            return EffectivePermissions(identity, SitePermissionSet.All);
        }

        /// <summary>
        /// Retrieves the effective permissions for a user filtered by a specific permission mask
        /// </summary>
        /// <param name="identity">Entity id.</param>
        /// <param name="permissions">Set of interesting permissions. This filter the returned permissions.</param>
        /// <returns>List of permissions.</returns>
        public SitePermissionSet EffectivePermissions(string identity, SitePermissionSet permissions)
        {
            return EffectivePermissions<SitePermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Grant permissions.
        /// </summary>
        /// <param name="permissions">VMO permission to add.</param>
        /// <param name="identity">Entity id.</param>
        public void Allow(SitePermissionSet permissions, string identity)
        {
            // Wraps the single identity in a one-element array and uses the array overload.
            Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Add Allow permissions (add only needed bit(s))
        /// </summary>
        /// <param name="permissions">VMO Permission to add</param>
        /// <param name="identities">Entities id.</param>
        public void Allow(SitePermissionSet permissions, string[] identities)
        {
            // base is needed here: an unqualified call would resolve back to this overload and
            // recurse forever.
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Remove all explicitly set permissions on given identity for this object
        /// </summary>
        /// <param name="permission">Permissions to add/remove.</param>
        /// <param name="identity">Entity id.</param>
        public void Deny(SitePermissionSet permission, string identity)
        {
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Remove all explicitly set permissions on given identity for this object
        /// </summary>
        /// <param name="permission">Permissions to add/remove.</param>
        /// <param name="identities">Entities id.</param>
        public void Deny(SitePermissionSet permission, string[] identities)
        {
            // This is a no-op call after removing the notion of DENY permissions
            // We leave this method here for backward compatibility
        }

        /// <summary>
        /// Remove permissions.
        /// </summary>
        /// <param name="permissions">Permissions to remove.</param>
        /// <param name="identity">Entity id.</param>
        public void Revoke(SitePermissionSet permissions, string identity)
        {
            // Wraps the single identity in a one-element array and uses the array overload.
            Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Remove permissions.
        /// </summary>
        /// <param name="permissions">Permissions to remove.</param>
        /// <param name="identities">Entities id.</param>
        public void Revoke(SitePermissionSet permissions, string[] identities)
        {
            // base is needed here; an unqualified call would recurse into this overload.
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Returns a contract instance specific for this VMO object.
        /// (Used by the SimpleVmoObject when NewDataContract is called.)
        /// </summary>
        /// <returns>Instance of Site contract.</returns>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new SiteInfo();
        }

        /// <summary>
        /// Create an instance of permission set class for current VMO entity class
        /// </summary>
        /// <param name="actionId">VMS API ActionId</param>
        /// <returns>Permission set object</returns>
        protected override PermissionSetBase PermissionSetFromActionId(String actionId)
        {
            return SitePermissionSet.CreateFromActionId(actionId);
        }

        /// <summary>
        /// Loads VmoObject from backend.
        /// </summary>
        /// <returns>True if success.</returns>
        protected override bool LoadVmoObject()
        {
            // Keyed by the id stored in the current contract, so a contract must already be set
            // before loading.
            return SetDataContract(GetProxy<ManagementServerClient>().QuerySlaveSite(SiteInfoContract.Id));
        }

        /// <summary>
        /// Creates the VmoObject.
        /// </summary>
        protected override void CreateVmoObject()
        {
            // The server's reply replaces the local contract, and later reads show the values the
            // server assigned.
            SetDataContract(GetProxy<ManagementServerClient>().CreateSlaveSite(_slaveServerId, _slaveServerAddresses));
        }

        /// <summary>
        /// Updates the VmoObject.
        /// </summary>
        protected override void UpdateVmoObject()
        {
            // Sites cannot be updated through this class, and the class does not implement
            // IUpdatable.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes the VmoObject.
        /// </summary>
        protected override void DeleteVmoObject()
        {
            // A direct cast: a parent of any other VmoObject type throws InvalidCastException
            // before the null check runs.
            ManagementServer managementServer = (ManagementServer)Parent;

            // A site whose parent is another site, not a management server, cannot be deleted
            // through this method.
            if (managementServer == null)
            {
                throw new NotSupportedException();
            }
            // Deletes by the contract id, not by Key; both come from the same GUID only when the
            // contract was loaded.
            GetProxy<ManagementServerClient>().DeleteSite(SiteInfoContract.Id);
            return;
        }

        #endregion
    }

    /// <summary>
    /// Access rights on a single site.
    /// </summary>
    public sealed class SitePermission : IEquatable<SitePermission>
    {
        /// <summary>
        /// Mode for access rights.
        /// </summary>
        public SitePermissionSetValue Value { get; private set; }
        /// <summary>
        /// Mode for read access rights.
        /// </summary>
        public static SitePermission Read
        {
            // Each read builds a new instance, so comparisons must use == or Equals and never
            // reference identity.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // SitePermissionSetValue is used as a bit index, so Read has to be 0 to match
                // PermissionStorage[0] and "GENERIC_READ".
                return new SitePermission(SitePermissionSetValue.Read);
            }
        }

        /// <summary>
        /// Mode for write access rights.
        /// </summary>
        public static SitePermission Write
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Write has to be 1 to match PermissionStorage[1] and "GENERIC_WRITE".
                return new SitePermission(SitePermissionSetValue.Write);
            }
        }

        /// <summary>
        /// Access rights on a single site.
        /// </summary>
        /// <param name="permissionValue">PermissionSetValue for the VMO Entity class.</param>
        internal SitePermission(SitePermissionSetValue permissionValue)
        {
            Value = permissionValue;

        }

        /// <summary>
        /// Through overloading this operator, it is possible to combine individual permissions using
        /// the + operator
        /// </summary>
        /// <param name="permissionLeft">VMO permission.</param>
        /// <param name="permissionRight">VMO permission.</param>
        /// <returns>Combined permission set.</returns>
        public static SitePermissionSet operator +(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // A new set is built from the left operand; neither operand is changed. Read + Read
            // gives a set with only the Read bit.
            SitePermissionSet newSet = new SitePermissionSet(permissionLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Through overloading this operator, it is possible to combine individual permissions using the | operator
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>New permission set.</returns>
        public static SitePermissionSet operator |(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // Same result as + for two single permissions; both give the union of the two bits.
            SitePermissionSet newSet = new SitePermissionSet(permissionLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Through overloading this operator, it is possible to compare 2 permission values.
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>True if same.</returns>
        public static bool operator ==(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // object.Equals handles nulls: two null operands are equal, and one null operand gives
            // false, with no NullReferenceException.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Through overloading this operator, it is possible to compare 2 permission values.
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>True if different.</returns>
        public static bool operator !=(SitePermission permissionLeft, SitePermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Through overloading this operator, it is possible to convert this single permission object
        /// into a permission set - so 1 single permission can be added to other permissions using the
        /// | operator or + operator.
        ///
        /// For example
        /// SitePermission.Read|SitePermission.Write
        /// 
        /// which is equal to
        /// 
        /// SitePermission perm = new SitePermission();
        /// SitePermissionSet permSet = perm;
        /// permset += SitePermission.Write;
        /// </summary>
        /// <param name="permission">VMO sitep Permission.</param>
        /// <returns>Permission set.</returns>
        public static implicit operator SitePermissionSet(SitePermission permission)
        {
            // Builds a new set each time, so changing that set never affects the permission it
            // came from.
            return new SitePermissionSet(permission);
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="other">Other object.</param>
        /// <returns>True if success.</returns>
        public bool Equals(SitePermission other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Two separate instances with the same Value are equal, which is what makes the new
            // instance returned on each static read usable.
            return Value == other.Value;
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True if success.</returns>
        public sealed override bool Equals(object obj)
        {
            // An object of any other type, including a SitePermissionSet, is never equal to a
            // single permission.
            SitePermission other = obj as SitePermission;
            if (ReferenceEquals(other, null))
                return false;
            return this.Equals(other);
        }

        /// <summary>
        /// GetHashCode.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes only on Value, matching Equals, so equal permissions land in the same hash
            // bucket.
            return Value.GetHashCode();
        }
    }

    /// <summary>
    /// This helper class is used to expose permission on an object.
    /// </summary>
    public class SitePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Returns the permissions information as a SitePermissionSet object
        /// </summary>
        public SitePermissionSet PermissionType
        {
            get
            {
                // A direct cast, which throws InvalidCastException if the stored set is of another
                // permission type.
                return (SitePermissionSet)PermissionTypeInternal;
            }
        }
    }
    /// <summary>
    /// Expose access rights on a single site per user/group.
    /// </summary>
    public sealed class SitePermissionSet : PermissionSetBase, IEquatable<SitePermissionSet>
    {
        #region Public operators

        /// <summary>
        /// Return Read permission
        /// </summary>
        public bool Read
        {
            // Bit 0 is Read; the order must match SitePermissionSetValue, PermissionEnumToString
            // and CreateFromActionId.
            get { return PermissionStorage[0]; }
        }

        /// <summary>
        /// Return Write permission
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[1]; }
        }

        #endregion

        /// <summary>
        /// number of bits in bit array
        /// </summary>
        protected override int NumberOfElements
        {
            // Two bits, one for Read and one for Write; any permission value of 2 or more would
            // index outside the storage.
            get { return 2; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SitePermissionSet()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permission">Permission.</param>
        public SitePermissionSet(SitePermission permission)
        {
            // Only the given bit is set; the other bit stays false.
            SetBit(permission);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permissionSet">Permission set.</param>
        public SitePermissionSet(SitePermissionSet permissionSet)
            : base(permissionSet)
        { }

        /// <summary>
        /// Add more permissions
        /// </summary>
        /// <param name="permission">permission you want to add</param>
        /// <returns>Permission set.</returns>
        public SitePermissionSet Add(SitePermission permission)
        {
            // Changes this set in place and returns it so calls can be chained, unlike + which
            // returns a copy.
            SetBit(permission);
            return this;
        }

        internal void SetBit(SitePermission permission)
        {
            // The enum value is used directly as the bit index, so an enum value outside 0..1
            // throws ArgumentOutOfRangeException.
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(SitePermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Enables all rights
        /// </summary>
        internal static SitePermissionSet All
        {
            get
            {
                SitePermissionSet result = new SitePermissionSet();
                // Every bit is set, so this stays correct if NumberOfElements grows.
                result.PermissionStorage.SetAll(true);
                return result;
            }
        }

        /// <summary>
        /// Combine two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">Permission.</param>
        /// <param name="permissionRight">Permission.</param>
        /// <returns>New permission set.</returns>
        public static SitePermissionSet operator +(SitePermissionSet permissionSetLeft, SitePermission permissionRight)
        {
            // Works on a copy, so the left operand is never changed; += assigns a new set.
            SitePermissionSet newSet = new SitePermissionSet(permissionSetLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        ///  Subtract two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set.</param>
        /// <param name="permissionRight">Permission.</param>
        /// <returns>New permission set.</returns>
        public static SitePermissionSet operator -(SitePermissionSet permissionSetLeft, SitePermission permissionRight)
        {
            // Removing a bit that is not set leaves the copy unchanged and does not throw.
            SitePermissionSet newSet = new SitePermissionSet(permissionSetLeft);
            newSet.ResetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Compare two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set.</param>
        /// <param name="permissionSetRight">Permission set.</param>
        /// <returns>True if same.</returns>
        public static bool operator ==(SitePermissionSet permissionSetLeft, SitePermissionSet permissionSetRight)
        {
            // Handles nulls the same way as SitePermission: null equals null, and null never
            // equals a set.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compare two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set.</param>
        /// <param name="permissionSetRight">Permission set.</param>
        /// <returns>True if different.</returns>
        public static bool operator !=(SitePermissionSet permissionSetLeft, SitePermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Check if two permissions are the same.
        /// </summary>
        /// <param name="other">Other object.</param>
        /// <returns>True if same.</returns>
        public bool Equals(SitePermissionSet other)
        {
            // Equality is decided by the base class, which this file does not show.
            return base.Equals(other);
        }

        /// <summary>
        /// Check if two permissions are the same.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True if same.</returns>
        public sealed override bool Equals(object obj)
        {
            // Sets of another permission type never equal a site set, even when their bits match.
            SitePermissionSet other = obj as SitePermissionSet;
            if (ReferenceEquals(other, null))
                return false;
            return this.Equals(other);
        }

        /// <summary>
        /// GetHashCode.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Enum to string
        /// </summary>
        /// <param name="value">Enum value</param>
        /// <returns>String</returns>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                // The strings here and in CreateFromActionId must stay an exact inverse pair, or
                // an action id read from the server will not map back to its bit.
                case 0:
                    return "GENERIC_READ";
                case 1:
                    return "GENERIC_WRITE";
                default:
                    // Any index past the two known bits is an internal error, not a caller error.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Convert ActionId string to SitePermission object
        /// </summary>
        /// <param name="actionId">ActionId</param>
        /// <returns>SitePermission</returns>

        internal static SitePermission CreateFromActionId(string actionId)
        {
            // The match is case-sensitive and exact; a null actionId falls through to the default
            // branch and raises InternalVmoException, not ArgumentNullException.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new SitePermission(SitePermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new SitePermission(SitePermissionSetValue.Write);
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Convert array of ActionId strings to SitePermissionSet object 
        /// </summary>
        /// <param name="actionIdArray">Array of ActionId strings</param>
        /// <returns>SitePermissionSet object</returns>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // Duplicate ids just set the same bit again, and an empty array gives an empty set. A
            // null array throws.
            var result = new SitePermissionSet();
            foreach (string s in actionIdArray)
            {
                SitePermission accessRights = SitePermissionSet.CreateFromActionId(s);
                // += makes a new set on each pass, so result is reassigned rather than changed in
                // place.
                result += accessRights;
            }
            return result;
        }

    }
}
