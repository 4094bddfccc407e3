using System;
using System.Globalization;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Role abstraction.
    /// </summary>
    public sealed class Role : NamedVmoObject, ICreatable, IUpdatable, IDeletable
    {
        private RoleInfo RoleInfoContract
        {
            // Null if the data contract is not a RoleInfo.
            get { return DataContract as RoleInfo; }
        }

        /// <summary>
        /// The <see cref="ManagementServer"/> instance of this <see cref="NamedVmoObject"/> instance.
        /// </summary>
        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                // Null if the owning collection's parent is not a ManagementServer.
                return ParentCollection.ParentInstance as ManagementServer;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// Gets the role identity. All roles have a unique identity.
        /// </summary>
        public Guid Id
        {
            get
            {
                // Before the role exists on the server the id is absent or not a GUID; Guid.Empty
                // is returned instead of throwing.
                if (!RoleInfoContract.Id.IsGuid())
                    return Guid.Empty;
                return new Guid(RoleInfoContract.Id);
            }
            // Stored upper case to match the form the server uses; GUID parsing ignores case on
            // read.
            internal set { RoleInfoContract.Id = value.ToString().ToUpper(); }
        }

        /// <summary>
        /// Gets/sets a description of a role. Descriptions may be of any length, real or made up.
        /// </summary>
        public string Description
        {
            get { return RoleInfoContract.Description; }
            set { RoleInfoContract.Description = value; }
        }

        /// <summary>
        /// Gets a <see cref="RoleType"/>.
        /// </summary>
        public RoleType Type
        {
            get { return RoleInfoContract.Type; }
        }

        /// <summary>
        /// Gets the date and time of creation.
        /// </summary>
        /// <exception cref="NotSupportedException">The creation date is not available.</exception>
        public DateTime CreatedDate
        {
            // Always throws; callers must not read it.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the last time this role was modified. Month, day, hour and minute
        /// information is available.
        /// </summary>
        public DateTime LastModified
        {
            get { return RoleInfoContract.LastModified; }
        }

        /// <summary>
        /// Gets the domain account name of a role
        /// </summary>
        public string DomainAccountName
        {
            // The name is prefixed with a fixed domain; a role "Ops" gives "[VideoOS]\Ops".
            get { return string.Format(CultureInfo.InvariantCulture, "[VideoOS]\\{0}", Name); }
        }

        public Role()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Role"/> which can be created
        /// later data persist to database.
        /// </summary>
        /// <param name="managementServer">The instance the new object is attached to.</param>
        /// <param name="name">Name of the new instance of <see cref="Role"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="managementServer"/> or
        /// <paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is the empty string
        /// ("").</exception>
        public Role(ManagementServer managementServer, string name)
        {
            // Validation precedes any assignment so bad input leaves no half-built object.
            ValidateName(name);

            Key = new NamedObjectKey(name);
            Name = name;
            // Attaching last lets the base add the role under its finished key.
            Parent = managementServer;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Role"/> which is associated with the collection
        /// parameter <paramref name="parentCollection"/> and identified by the parameter <paramref name="key"/>.
        /// </summary>
        /// <param name="parentCollection">The collection the new role is
        /// associated with</param>
        /// <param name="key">The unique identifier of the role.</param>
        /// <param name="state">State of the object in the object model</param>
        internal Role(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Creates a new compound object record in the database.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Persist changes made in the object model to the database.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Deletes this instance and its record from the database.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Add member to a role.
        /// More on string name= http://msdn.microsoft.com/en-us/library/ms182353.aspx
        /// </summary>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null</exception>
        /// <exception cref="FailedVmoOperationException"><paramref name="name"/> does not exist.</exception>
        /// <exception cref="FailedVmoOperationException">More than one item exists with the specified name.</exception>
        public Identity AddMember(string name)
        {
            Identity rv;
            try
            {
                // State is checked inside the try, so failures arrive wrapped like the others.
                CheckObjectState();

                // An empty name is reported as ArgumentNullException too; it is then wrapped in
                // FailedVmoOperationException by the catch.
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name");

                // Resolved against the identity source by name; the role is then changed by the
                // identity's SID.
                Identity identity = GetProxy<SecurityClient>().ReadIdentityFromSource(SearchFactor.AccountName, name);
                if (identity == null)
                    throw new FailedVmoOperationException(Resources.UserDoesNotExist);

                // Uses the role's GUID string; an unsaved role sends Guid.Empty's text.
                rv = GetProxy<SecurityClient>().AddMemberToRole(Id.ToString(), identity.Sid);
            }
            catch (OutOfMemoryException)
            {
                // Rethrown unwrapped; memory failure is not turned into an operation error.
                throw;
            }
            catch (Exception ex)
            {
                // The filter runs first so the exceptions it handles escape before the generic
                // wrap.
                FilterException(ex);
                throw new FailedVmoOperationException(Resources.AddMember, this, ex);
            }
            return rv;
        }

        /// <summary>
        /// Remove member from a role
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isBasicUser"></param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null</exception>
        /// <exception cref="VmoUnauthorizedException">User is not authorized.</exception>
        /// <exception cref="FailedVmoOperationException">Other issues.</exception>
        public void RemoveMember(string name, bool isBasicUser)
        {
            try
            {
                CheckObjectState();
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name");

                if (isBasicUser)
                {
                    // A basic user given without a domain gets the basic prefix: "ann" becomes
                    // "[BASIC]\ann"; a name already holding a backslash is used unchanged.
                    if (!name.Contains("\\"))
                        name = string.Format(CultureInfo.InvariantCulture, "[BASIC]\\{0}", name);
                }

                Identity identity = GetProxy<SecurityClient>().ReadIdentity(SearchFactor.AccountName, name, default(QueryMembership));

                // An unknown member is ignored, so removal is idempotent.
                if (identity != null)
                    GetProxy<SecurityClient>().RemoveMemberFromRole(Id.ToString(), identity.Sid);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(Resources.RemoveMember, this, ex);
            }
        }

        /// <summary>
        /// Enums the members.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="VmoUnauthorizedException">User is not authorized.</exception>
        /// <exception cref="FailedVmoOperationException">Other issues.</exception>
        public Identity[] EnumMembers()
        {
            Identity[] identity;
            try
            {
                CheckObjectState();
                // Members are queried by the role's GUID; an empty result is returned as given.
                identity = GetProxy<SecurityClient>().QueryRoleMembers(Id.ToString());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                FilterException(ex);
                throw new FailedVmoOperationException(Resources.EnumMembers, this, ex);
            }
            return identity;
        }

        #region VmoObject overrides

        /// <summary>
        /// Retrieves a new instance of the descendant's <see cref="IDataContract"/> object.
        /// </summary>
        /// <returns></returns>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new RoleInfo();
        }

        /// <summary>
        /// Fetches the object data from the database.
        /// </summary>
        /// <returns><see langword="True"/> if object data was fetched, else <see langword="false"/>.</returns>
        /// <remarks>Data contract will be locked after this method returns.</remarks>
        protected override bool LoadVmoObject()
        {
            // A role without an id yet, such as one built by name, is looked up by name; otherwise
            // by id.
            if (string.IsNullOrEmpty(RoleInfoContract.Id))
                return SetDataContract(GetProxy<SecurityClient>().QueryRoleByName(Name));
            return SetDataContract(GetProxy<SecurityClient>().QueryRoleById(RoleInfoContract.Id));
        }

        /// <summary>
        /// Stores a new instance of the derived class in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void CreateVmoObject()
        {
            // The server's reply replaces the contract, which is how the new id reaches this
            // object.
            SetDataContract(GetProxy<SecurityClient>().CreateRole(RoleInfoContract));
        }

        /// <summary>
        /// Stores the instance of this derived class to the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void UpdateVmoObject()
        {
            // The returned contract replaces the local one, keeping fields set by the server
            // current.
            SetDataContract(GetProxy<SecurityClient>().UpdateRole(RoleInfoContract));
        }

        /// <summary>
        /// Deletes the instance of this derived class and its persisted data in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void DeleteVmoObject()
        {
            // Deleted by id, so the role must have been loaded or created first.
            GetProxy<SecurityClient>().DeleteRole(RoleInfoContract.Id);
        }

        #endregion
    }
}
