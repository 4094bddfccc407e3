using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Client Profile section.
    /// </summary>
    /// <remarks>Contains Client Profiles created on the Management Server.</remarks>
    public class ClientProfileSection : VmoObjectSecurity
    {
        private readonly Guid _managementServerId;
        /// <summary>
        /// Empty means not yet asked; the server is queried on first read, and InternalRefresh
        /// clears both ids to force a new query.
        /// </summary>
        private string activeManagementClientProfileId = string.Empty;
        private string activeSmartClientProfileId = string.Empty;
        
        internal ClientProfileSection(ManagementServer managementServer)
            : base(managementServer.Repositories, managementServer.InternalId)
        {
            _managementServerId = managementServer.Id;
            // Both profile collections are filled lazily, on first request, from the server's
            // profile children.
            ManagementClientProfiles = new ManagementClientProfileCollection(LoadManagementClientProfiles, managementServer, false);
            SmartClientProfiles = new SmartClientProfileCollection(LoadSmartClientProfiles, managementServer, false);
            
        }

        internal void InternalRefresh()
        {
            activeManagementClientProfileId = string.Empty;
            activeSmartClientProfileId = string.Empty;
        }

        /// <summary>
        /// Gets the collection of ManagementClient profile.
        /// </summary>
        public ManagementClientProfileCollection ManagementClientProfiles { get; private set; }

        /// <summary>
        /// Gets the collection of SmartClient profile.
        /// </summary>
        public SmartClientProfileCollection SmartClientProfiles { get; private set; }

        /// <summary>
        /// Returns the currently used <see cref="ManagementClientProfile"/>.
        /// </summary>
        public ManagementClientProfile ActiveManagementClientProfile
        {
            get
            {
                if (string.IsNullOrEmpty(activeManagementClientProfileId))
                {
                    activeManagementClientProfileId = Repositories.ServerCommunication.QueryActiveManagementClientProfileId();
                }
                // new Guid throws FormatException when the server returns an id that is not a
                // GUID.
                return Repositories.GetObjectById<ManagementClientProfile>(new Guid(activeManagementClientProfileId));
            }
        }

        /// <summary>
        /// Returns the currently used SmartClientProfile.
        /// </summary>
        public SmartClientProfile ActiveSmartClientProfile
        {
            get
            {
                if (string.IsNullOrEmpty(activeSmartClientProfileId))
                {
                    activeSmartClientProfileId = ((IServerFunctions)Repositories.ServerCommunication).QueryActiveSmartClientProfileId();
                }
                return Repositories.GetObjectById<SmartClientProfile>(new Guid(activeSmartClientProfileId));
            }
        }

        /// <summary>
        /// Get SmartClientProfile of a username.
        /// </summary>
        /// <remarks>Will return configuration object even if the role is not assigned to the user</remarks>
        /// <param name="sid">The user sid</param>
        /// <returns><see cref="SmartClientProfile"/>.</returns>
        public SmartClientProfile GetSmartClientProfileBySid(string sid)
        {
            // This is not cached, unlike the active profile ids, so each call queries the server
            // for the given sid.
            var smartClientProfileId = ((IServerFunctions)Repositories.ServerCommunication).QueryActiveSmartClientProfileId(sid);
            // The second argument asks the repository for a fresh copy instead of a cached object.
            return Repositories.GetObjectById<SmartClientProfile>(new Guid(smartClientProfileId), true);
        }

        //LoadMethod
        private ManagementClientProfile[] LoadManagementClientProfiles(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, ManagementClientProfile>(_managementServerId, refreshCachedObjects);
        }

        //LoadMethod
        private SmartClientProfile[] LoadSmartClientProfiles(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, SmartClientProfile>(_managementServerId, refreshCachedObjects);
        }
    }
}
