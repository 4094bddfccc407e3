using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Setting what retention options users of a specific role should be able to specify maximum is 70 retention options.
    /// </summary>
    [EntityName("RetentionOptionRoleRelation")]
    public class RetentionOptionRoleRelation : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// New retention option enabled for the specified role.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        /// <param name="idRole">Id of the specified role.</param>
        /// <param name="idRetentionOption">Id of the retention option allowed for the role.</param>
        public RetentionOptionRoleRelation(ManagementServer managementServer, Guid idRole, Guid idRetentionOption)
            : this(managementServer.Repositories, idRole, idRetentionOption)
        {
        }

        /// <summary>
        /// Create a new retention option setting that isn't defined before it is saved to the server.
        /// </summary>
        /// <param name="managementServer">The management server.</param>
        public RetentionOptionRoleRelation(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
        }

        internal RetentionOptionRoleRelation(IVmoRepositories repositories, Guid idRole, Guid idRetentionOption)
            : this(repositories)
        {
            // The version is checked before the ids, so an old server fails first even when the
            // ids are valid.
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            if (idRole == Guid.Empty)
            {
                // An empty Guid counts as missing and raises ArgumentNullException, not
                // ArgumentException.
                throw new ArgumentNullException("idRole");
            }
            if (idRetentionOption == Guid.Empty)
            {
                throw new ArgumentNullException("idRetentionOption");
            }
            // Both ids are stored as Guid strings, which the public string setters can later
            // overwrite with any text.
            SetPropertyValue("IdRetentionOption", idRetentionOption.ToString());
            SetPropertyValue("IdRole", idRole.ToString());
        }

        /// <summary>
        /// This builds a new, unsaved relation with an empty internal id. Nothing is set until the
        /// properties are assigned.
        /// </summary>
        internal RetentionOptionRoleRelation(IVmoRepositories repositories) : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }

        internal RetentionOptionRoleRelation(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }


        /// <summary>
        /// Id of the role (see ManagementServer.Roles).
        /// </summary>
        public string IdRole
        {
            get
            {
                return GetPropertyValue<string>("IdRole");
            }
            set
            {
                SetPropertyValue("IdRole", value);
            }
        }

        /// <summary>
        /// Id of retention option with default value and settings for acceptable range (see MeltaLio Management Server Administrators manual).
        /// </summary>
        public string IdRetentionOption
        {
            get
            {
                return GetPropertyValue<string>("IdRetentionOption");
            }
            set
            {
                SetPropertyValue("IdRetentionOption", value);
            }
        }

        /// <summary>
        /// Name of the retention option to be overridden for role.
        /// </summary>
        public string RetentionName
        {
            get
            {
                return GetPropertyValue<string>("RetentionName");
            }
            set
            {
                SetPropertyValue("RetentionName", value);
            }
        }

        /// <summary>
        /// Refreshes the object. If the creation of the object is pending it will wait until it has been created. If the object has been deleted by another client it will make the object as deleted.
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Create the object.
        /// </summary>
        public void Create()
        {
            // Create makes no state check, so a repeated call is left for the repository to
            // handle.
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the object. The updated object will be refreshed at the next call to Update().
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the object.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            // Every server operation on this type requires a v6_0 server.
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Is custom properties supported.
        /// </summary>
        public override bool IsCustomPropertiesSupported
        {
            get
            {
                // Custom properties are never supported for this type, whatever the server
                // version.
                return false;
            }
        }
    }
}
