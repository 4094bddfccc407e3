using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The entity name ties this class to the server's VideoWall type.
    /// </summary>
    [EntityName("VideoWall")]
    public class VideoWall : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        public VideoWall(ManagementServer managementServer) :
            this(managementServer.Repositories)
        {
        }

        public VideoWall(ManagementServer managementServer, Guid customId) :
            this(managementServer.Repositories, customId)
        {
        }

        internal VideoWall(IVmoRepositories repositories, Guid customId) :
            this(repositories)
        {
            // Unlike user-defined events, no server version check runs before the custom id is
            // stored.
            SetPropertyValue("Id", customId.ToString());
        }

        internal VideoWall(IVmoRepositories repositories) :
            this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // A new wall starts with a 200 by 200 position grid, matching the documented initial
            // values.
            Width = 200;
            Height = 200;
        }

        internal VideoWall(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized) : base(internalId, objectProperties, relations,
            repositories, isInitialized)
        {
            // Child collections are built for both new and loaded walls and fill lazily through
            // the load methods below.
            Monitors = new MonitorCollection(LoadMonitors, this, isInitialized);
            VideoWallPresets = new VideoWallPresetCollection(LoadVideoWallPresets, this, isInitialized);
        }

        /// <summary>
        ///     Gets/sets the Name property
        /// </summary>
        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        /// <summary>
        ///     Gets/sets the Description property
        /// </summary>
        public string Description
        {
            get => GetPropertyValue<string>("Description");
            set => SetPropertyValue("Description", value);
        }

        /// <summary>
        ///     The width of the monitors position grid, in pixels.The initial value is 200.
        /// </summary>
        public double Width
        {
            get => GetPropertyValue<double>("Width");
            set => SetPropertyValue("Width", value);
        }

        /// <summary>
        ///     The height of the monitors position grid, in pixels. The initial value is 200.
        /// </summary>
        public double Height
        {
            get => GetPropertyValue<double>("Height");
            set => SetPropertyValue("Height", value);
        }

        /// <summary>
        ///     If true, the selected preset index will be overlayed the display.
        /// </summary>
        public bool StatusText
        {
            get => GetPropertyValue<bool>("StatusText");
            set => SetPropertyValue("StatusText", value);
        }

        public TitleBar TitleBar
        {
            get => GetPropertyValue<TitleBar>("TitleBar");
            set => SetPropertyValue("TitleBar", value);
        }

        public DateTime CreatedDate => GetPropertyValue<DateTime>("CreatedDate");

        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        public void Create()
        {
            Repository.CreateObject(this);
        }

        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        public MonitorCollection Monitors { get; }
        public VideoWallPresetCollection VideoWallPresets { get; }

        /// <summary>
        /// Monitors are looked up by this wall's id; the flag decides whether cached objects are
        /// refreshed.
        /// </summary>
        private Monitor[] LoadMonitors(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<VideoWall, Monitor>(Id, refreshCachedObjects);
        }

        private VideoWallPreset[] LoadVideoWallPresets(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<VideoWall, VideoWallPreset>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Lets the base class map a server action id back to a video wall permission set.
        /// </summary>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return VideoWallPermissionSet.CreateFromActionId(actionId);
        }

        public VideoWallPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<VideoWallPermissionInfo>();
        }

        public VideoWallPermissionInfo[] EnumPermissions(VideoWallPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPermissionInfo>(permissions);
        }

        public VideoWallPermissionInfo[] EnumPermissions(string identity)
        {
            // Without an explicit set, asks for every permission the connected server version
            // supports.
            return EnumPermissions<VideoWallPermissionInfo>(identity,
                VideoWallPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        public VideoWallPermissionInfo[] EnumPermissions(string identity, VideoWallPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPermissionInfo>(identity, permissions);
        }

        public VideoWallPermissionSet EffectivePermissions(string identity)
        {
            // Without an explicit set, evaluates every permission the connected server version
            // supports.
            return EffectivePermissions(identity,
                VideoWallPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        public VideoWallPermissionSet EffectivePermissions(string identity, VideoWallPermissionSet permissions)
        {
            return EffectivePermissions<VideoWallPermissionSet>(identity, permissions);
        }

        public void Allow(VideoWallPermissionSet permissions, string identity)
        {
            // Wraps the single identity in a one-element array so both overloads share the base
            // logic.
            Allow(permissions, new[] { identity });
        }

        public void Allow(VideoWallPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        public void Revoke(VideoWallPermissionSet permissions, string identity)
        {
            Revoke(permissions, new[] { identity });
        }

        public void Revoke(VideoWallPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        //Time based security functions
        static Lazy<Dictionary<VideoWallPermission, string>> _xlatPermissionToActionId = new Lazy<Dictionary<VideoWallPermission, string>>(() =>
        {
            // Built once, on first use, and shared by all walls. Only Operate and Playback have
            // time-based entries.
            return new Dictionary<VideoWallPermission, string>
            {
                { VideoWallPermission.Operate, VideoWallPermissionSet.PermissionEnumToActionId(VideoWallPermissionSetValue.Operate) },
                { VideoWallPermission.Playback, VideoWallPermissionSet.PermissionEnumToActionId(VideoWallPermissionSetValue.Playback) }
            };
        });

        /// <summary>
        /// Clears a time based access entry for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to remove </param>
        public void DeleteTimeBasedSecurity(string identity, VideoWallPermission permission)
        {
            string action;
            // Permissions outside the map are ignored without contacting the server.
            if(_xlatPermissionToActionId.Value.TryGetValue(permission, out action))
                Repositories.ServerCommunication.DeleteTimeBasedAccessEntry(identity, action, InternalId);
        }

        /// <summary>
        /// Sets a time based permission for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to set </param>
        /// <param name="timeProfileId">the time profile ID being applied</param>
        /// <param name="isDefaultTimeProfile">if the time profile entry is part of a default time profile</param>
        /// <returns>true if sucessful</returns>
        public bool SetTimeBasedSecurity(string identity, VideoWallPermission permission, string timeProfileId, bool isDefaultTimeProfile)
        {
            string action;
            // An unmapped permission fails with false and no server call.
            if (!_xlatPermissionToActionId.Value.TryGetValue(permission, out action))
                return false;
            var result = Repositories.ServerCommunication.CreateUpdateTimeBasedAccessEntry(identity, action, InternalId, timeProfileId, isDefaultTimeProfile);
            // A missing result or an empty action id counts as failure.
            return (result != null && !string.IsNullOrEmpty(result.ActionId));
        }

        /// <summary>
        /// Queries a time based access entry for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to query </param>
        /// <returns>returns a permission object if the entry for the action exists, null if it does not exist</returns>
        public TimeProfilePermissionInfo QueryTimeBasedSecurity(string identity, VideoWallPermission permission)
        {
            string action;
            if (!_xlatPermissionToActionId.Value.TryGetValue(permission, out action))
                return null;
            var result = Repositories.ServerCommunication.QueryTimeBasedAccessEntry(identity, action, InternalId);
            // An empty action id is treated the same as no entry.
            if (result == null || string.IsNullOrEmpty(result.ActionId))
                return null;
            return new TimeProfilePermissionInfo(result);
        }
    }
}
