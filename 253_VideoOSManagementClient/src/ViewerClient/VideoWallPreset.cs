using System;
using VideoOS;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Object that can be used for addition, deletion and modification of another object of type VideoWallPreset.
    /// No actual operations take place against the Management Server for this object until you call Create (for new objects),
    /// Update (for existing objects) or Delete (for existing objects).
    /// The VmoObjectState will be NotLoaded initially for existing objects, and New for new objects.
    /// The VmoObjectState will change after successful calls to Create, Update and Delete.
    /// </summary>
    public sealed class VideoWallPreset : NamedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Yields null if the base holds another contract type, and then the accessors below throw.
        /// </summary>
        private VideoWallPresetInfo VideoWallPresetInfoContract
        {
            get { return DataContract as VideoWallPresetInfo; }
        }

        /// <summary>
        /// The parent of this object.
        /// </summary>
        public VideoWall Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as VideoWall;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// The unique id of this object.
        /// </summary>
        public Guid Id
        {
            get
            {
                // An Id that is not a GUID string, as on a preset not yet created, reads as
                // Guid.Empty.
                if (!VideoWallPresetInfoContract.Id.IsGuid())
                    return Guid.Empty;
                return new Guid(VideoWallPresetInfoContract.Id);
            }
            internal set
            {
                // Stored in upper case so that the server always receives one form of the Id.
                VideoWallPresetInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// A description of this object.
        /// </summary>
        public string Description
        {
            get { return VideoWallPresetInfoContract.Description; }
            set
            {
                // The change is recorded in Properties before the contract changes, so Update can
                // send it.
                Properties.SetValue("Description", value);
                VideoWallPresetInfoContract.Description = value;
            }
        }

        /// <summary>
        /// The date that this object was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return VideoWallPresetInfoContract.CreatedDate; }
        }

        /// <summary>
        /// The date that this object was last modified.
        /// </summary>
        public DateTime LastModified
        {
            get { return VideoWallPresetInfoContract.LastModified; }
        }

        /// <summary>
        /// The custom properties of this object.
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }
        /// <summary>
        /// Initializes a new instance of the VideoWallPreset class.
        /// </summary>
        public VideoWallPreset()
        {
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPreset class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        public VideoWallPreset(VideoWall parent, string name)
        {
            // Unlike VideoWall, this constructor does not chain to the parameterless one, and none
            // of its options are set here.
            ValidateName(name);

            Key = new NamedObjectKey(name);

            Name = name;
            // The parent is set last, once the key exists, so the preset is filed under its name
            // in the wall's collection.
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPreset class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        /// <param name="id">The guaranteed unique id for this object.</param>
        public VideoWallPreset(VideoWall parent, string name, Guid id)
            : this(parent, name)
        {
            // The caller's id is stored as UserDefinedId, and Id stays empty until the server
            // assigns one.
            VideoWallPresetInfoContract.VideoWallPresetOptions.UserDefinedId = id.ToString();
        }

        internal VideoWallPreset(GenericCollectionBase parentCollection,
                                    ObjectKeyBase key,
                                    VmoObjectState state)
                                    : base(parentCollection, key, state)
        {
            // The state is always "NotLoaded" when constructed internally
        }

        /// <summary>
        /// Create a new VideoWallPreset based on the values of this particular VideoWallPreset object.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Update an existing VideoWallPreset based on the values of this particular VideoWallPreset object.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete an existing VideoWallPreset based on the values of this particular VideoWallPreset object.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Activate the specified preset for the VideoWall that it belongs to.
        /// </summary>
        public void Activate()
        {
            try
            {
                // The argument true is passed to CheckObjectState, which the plain getters do not
                // pass. Activation needs the preset's server Id.
                CheckObjectState(true);
                GetProxy<ViewerClientClient>().ActivateVideoWallPreset(VideoWallPresetInfoContract.Id);
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception e)
            {
                // FilterException runs before the wrap and may throw instead. Any other failure
                // comes out as FailedVmoOperationException with the cause as its inner exception.
                FilterException(e);
                throw new FailedVmoOperationException(Resources.ActivatePreset, this, e);
            }
        }

        /// <summary>
        /// The permission information for all current permissions for this object on the Management Server.
        /// </summary>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPresetPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<VideoWallPresetPermissionInfo>();
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPresetPermissionInfo[] EnumPermissions(VideoWallPresetPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPresetPermissionInfo>(permissions);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPresetPermissionInfo[] EnumPermissions(string identity)
        {
            return EnumPermissions<VideoWallPresetPermissionInfo>(identity, VideoWallPresetPermissionSet.All);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPresetPermissionInfo[] EnumPermissions(string identity, VideoWallPresetPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPresetPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public VideoWallPresetPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, VideoWallPresetPermissionSet.All);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object, using the filter to allow only a subset of the known permissions.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <param name="permissions">The allowed permissions from the caller.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public VideoWallPresetPermissionSet EffectivePermissions(string identity, VideoWallPresetPermissionSet permissions)
        {
            return EffectivePermissions<VideoWallPresetPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Adds permissions for specific enabled functions for the VideoWallPreset on the Management Server.
        /// </summary>
        /// <param name="permissions">The permission set to enable.</param>
        /// <param name="identity">The identity to add the permissions for.</param>
        public void Allow(VideoWallPresetPermissionSet permissions, string identity)
        {
            // A single identity goes in a one element array so both overloads take the same base
            // path.
            base.Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Adds permissions for specific enabled functions for the VideoWallPreset on the Management Server.
        /// </summary>
        /// <param name="permissions">The permission set to enable.</param>
        /// <param name="identities">The identities to add the permissions for.</param>
        public void Allow(VideoWallPresetPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Revokes one or more enabled permissions, removing the specific permissions from the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions to revoke.</param>
        /// <param name="identity">The identity to revoke the permissions for.</param>
        public void Revoke(VideoWallPresetPermissionSet permissions, string identity)
        {
            base.Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Revokes one or more enabled permissions, removing the specific permissions from the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions to revoke.</param>
        /// <param name="identities">The identities to revoke the permissions for.</param>
        public void Revoke(VideoWallPresetPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Deletes the any timebased security for the specified permission for the specified identity.
        /// </summary>
        /// <param name="identity">The identity to delete the permissions for.</param>
        /// <param name="permission">The permission to delete the timebased security for.</param>
        public void DeleteTimebasedSecurity(string identity, VideoWallPresetPermission permission)
        {
            // Only the Activate permission has time-based entries. Any other permission returns
            // with no server call.
            if (permission == VideoWallPresetPermission.Activate)
            {
                GetProxy<SecurityClient>().DeleteTimeBasedAccessEntry(identity, VideoWallPresetPermissionSet.PermissionEnumToActionId((int)VideoWallPresetPermission.Activate.Value),
                                                                        GetObjectId());
                return;
            }
        }

        /// <summary>
        /// Sets the timebased security for the specified permission for the specified identity using the profile id.
        /// </summary>
        /// <param name="identity">The identity to delete the permissions for.</param>
        /// <param name="permission">The permission to set the timebased security for.</param>
        /// <param name="timeProfileId">The timeprofileid to be used.</param>
        /// <param name="isDefaultTimeProfile">True if it is the default time prifle and we disregard the timeprofile id.</param>
        public bool SetTimebasedSecurity(string identity, VideoWallPresetPermission permission, string timeProfileId, bool isDefaultTimeProfile)
        {
            if (permission == VideoWallPresetPermission.Activate)
            {
                // The action id is built from Activate and the preset's object id, so entries are
                // kept per preset and per identity.
                AccessControlTimeProfileEntry result = GetProxy<SecurityClient>().CreateUpdateTimeBasedAccessEntry(identity, VideoWallPresetPermissionSet.PermissionEnumToActionId((int)VideoWallPresetPermission.Activate.Value),
                                                                    GetObjectId(), timeProfileId, isDefaultTimeProfile);
                // Success means the server returned an entry that has an ActionId. A null entry or
                // an empty ActionId gives false, as does any permission other than Activate.
                if (result != null && !string.IsNullOrEmpty(result.ActionId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Queries and retrieves the timebased security for the specified identity.
        /// Will return null if no timebased security exists.
        /// </summary>
        /// <param name="identity">The identity to get the timebased security for.</param>
        /// <param name="permission">The permission to get the timebased security for.</param>
        public TimeProfilePermissionInfo QueryTimebasedSecurity(string identity, VideoWallPresetPermission permission)
        {
            TimeProfilePermissionInfo result = null;
            // For permissions other than Activate, or when no entry exists, the result stays null.
            if (permission == VideoWallPresetPermission.Activate)
            {
                AccessControlTimeProfileEntry actcEntry = GetProxy<SecurityClient>().QueryTimeBasedAccessEntry(identity, VideoWallPresetPermissionSet.PermissionEnumToActionId((int)VideoWallPresetPermission.Activate.Value),
                                                                    GetObjectId());
                // An entry without an ActionId counts as absent and yields null.
                if (actcEntry != null && !string.IsNullOrEmpty(actcEntry.ActionId))
                {
                    result = new TimeProfilePermissionInfo(actcEntry);
                }
            }
            return result;
        }

        protected override INamedDataContract GetDataContractInstance()
        {
            return new VideoWallPresetInfo();
        }

        protected override bool LoadVmoObject()
        {
            try
            {
                // The name lookup needs the parent wall's name too, because preset names are
                // looked up within a wall.
                if (!string.IsNullOrEmpty(VideoWallPresetInfoContract.Id))
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryVideoWallPresetById(VideoWallPresetInfoContract.Id));
                else
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryVideoWallPresetByName(Parent.Name, Name));
            }
            catch (VideoWallNotFoundException)
            {
                return false;
            }
            catch (VideoWallPresetNotFoundException)
            {
                return false;
            }
        }

        protected override void CreateVmoObject()
        {
            // The preset is created under the parent wall's Id, so the wall must already exist on
            // the server.
            SetDataContract(GetProxy<ViewerClientClient>().CreateVideoWallPreset(Parent.Id.ToString(), VideoWallPresetInfoContract));
        }

        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ViewerClientClient>().UpdateVideoWallPreset(VideoWallPresetInfoContract));
        }

        protected override void DeleteVmoObject()
        {
            // The preset is deleted by Id. If the Id is not a GUID, the string for Guid.Empty is
            // sent.
            GetProxy<ViewerClientClient>().DeleteVideoWallPreset(Id.ToString());
        }

        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return VideoWallPresetPermissionSet.CreateFromActionId(actionId);
        }
    }
}
