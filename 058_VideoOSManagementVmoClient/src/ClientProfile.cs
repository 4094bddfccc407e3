using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// An abstract class for any client profile item.
    /// </summary>
    [EntityName("ClientProfile")]
    public abstract class ClientProfile : VmoObjectGuidBased, IUpdatable, ICreatable, IDeletable
    {
        /// <summary>
        /// The role collection starts unloaded and fills from the server when it is first accessed.
        /// </summary>
        internal ClientProfile(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
           : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Roles are loaded by this profile's Id through LoadRoles, so the list is only
            // meaningful once the profile exists on the server.
            AttachedRoles = new RoleCollection(LoadRoles, this, false);
        }

        /// <summary>
        /// Gets or sets the name of the ClientProfile.
        /// </summary>
        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        /// <summary>
        /// Gets or sets the description of the ClientProfile.
        /// </summary>
        public string Description
        {
            get => GetPropertyValue<string>("Description");
            set => SetPropertyValue("Description", value);
        }

        /// <summary>
        /// Gets the time when the ClientProfile was last modified.
        /// </summary>
        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        /// Gets or sets the Settings xml (for the client profile) as described by <see cref="ClientProfileSettings"/>.
        /// </summary>
        public string SettingsXml
        {
            // The public name is SettingsXml, but the stored property key is "Settings".
            get => GetPropertyValue<string>("Settings");
            set => SetPropertyValue("Settings", value);
        }

        /// <summary>
        /// Gets a value indicating if this client profile is the default profile.
        /// </summary>
        public bool IsDefaultProfile => GetPropertyValue<bool>("IsDefault");

        /// <summary>
        /// Gets a collection of roles that the client profile is attached to.
        /// </summary>
        public RoleCollection AttachedRoles { get; private set; }

        /// <summary>
        /// Attach the client profile to a specific role, so that role will take the client profile into use.
        /// Note that it also will be removed from any other role it currently have been attached to.
        /// </summary>
        /// <param name="roleId">The role that it should be attached to.</param>
        public void AttachToRole(Guid roleId)
        {
            // Unlike Update and Delete, this does not check whether the profile has been created.
            // Only the version is checked.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            // The server moves the profile to the given role, and the roles list is then reloaded
            // to match.
            Repositories.ServerCommunication.AttachClientProfileToRole(InternalId, roleId.ToString());
            // Refresh(false) reloads the list without forcing a refresh of role objects that are
            // already cached.
            AttachedRoles.Refresh(false);
        }

        /// <summary>
        /// Refresh cached data, reloads all properties on this instance.
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Creates an instance of the ClientProfile on VMS.
        /// </summary>
        public void Create()
        {
            // Don't run ThrowIfNotCreatedOrDeleted as this is Create
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the current instance of the ClientProfile on VMS.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the current instance of the ClientProfile on VMS.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Move the priority of the client profile one notch up.
        /// </summary>
        public void MovePriorityUp()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            // Priority is changed directly on the server. Local properties are not refreshed
            // afterwards.
            Repositories.ServerCommunication.ClientProfileMoveUpPriority(InternalId);
        }

        /// <summary>
        /// Move the priority of the client profile one notch down.
        /// </summary>
        public void MovePriorityDown()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repositories.ServerCommunication.ClientProfileMoveDownPriority(InternalId);
        }

        /// <summary>
        /// The roles are the child objects that the repository finds under this profile's Id.
        /// </summary>
        private Role[] LoadRoles(bool refreshCachedObjects) => Repositories.GetObjectsByParentId<ClientProfile, Role>(this.Id, refreshCachedObjects);
    }
}
