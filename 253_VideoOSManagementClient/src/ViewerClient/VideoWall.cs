using System;
using VideoOS;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Object that can be used for addition, deletion and modification of another object of type VideoWall.
    /// No actual operations take place against the Management Server for this object until you call Create (for new objects),
    /// Update (for existing objects) or Delete (for existing objects).
    /// The VmoObjectState will be NotLoaded initially for existing objects, and New for new objects.
    /// The VmoObjectState will change after successful calls to Create, Update and Delete.
    /// </summary>
    public sealed class VideoWall: NamedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        /// <summary>
        /// Built lazily by the VideoWallPresets getter and then reused, so it reflects the server
        /// as it was on first access.
        /// </summary>
        private VideoWallPresetCollection _presets;
        private MonitorCollection _monitors;
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Yields null if the base holds some other contract type, in which case every property
        /// below throws NullReferenceException.
        /// </summary>
        private VideoWallInfo VideoWallInfoContract
        {
            get { return DataContract as VideoWallInfo; }
        }

        /// <summary>
        /// The parent of this object.
        /// </summary>
        public SmartClient Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as SmartClient;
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
                // An Id that is not a GUID string, such as the one on a wall that has not been
                // created yet, reads as Guid.Empty instead of throwing.
                if (!VideoWallInfoContract.Id.IsGuid())
                    return Guid.Empty;
                return new Guid(VideoWallInfoContract.Id);
            }
            internal set
            {
                // Stored in upper case, so the string sent to the server stays in one form, for
                // example "1A2B..." and never "1a2b...".
                VideoWallInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// A description of this object.
        /// </summary>
        public string Description
        {
            get { return VideoWallInfoContract.Description; }
            set
            {
                // The change is recorded in Properties before the contract is written, so Update
                // can see which fields changed.
                Properties.SetValue("Description", value);
                VideoWallInfoContract.Description = value;
            }
        }

        /// <summary>
        /// Video wall width.
        /// </summary>
        public double Width
        {
            get { return VideoWallInfoContract.VideoWallOptions.Width; }
            set
            {
                // Width and Height are not range checked here, so zero or negative values go to
                // the server unchanged.
                Properties.SetValue("Width", value);
                VideoWallInfoContract.VideoWallOptions.Width = value;
            }
        }

        /// <summary>
        /// Video wall height.
        /// </summary>
        public double Height
        {
            get { return VideoWallInfoContract.VideoWallOptions.Height; }
            set
            {
                Properties.SetValue("Height", value);
                VideoWallInfoContract.VideoWallOptions.Height = value;
            }
        }

        /// <summary>
        /// Enables statustext in Smart Wall.
        /// </summary>
        public bool StatusText
        {
            get { return VideoWallInfoContract.VideoWallOptions.StatusText; }
            set
            {
                Properties.SetValue("StatusText", value);
                VideoWallInfoContract.VideoWallOptions.StatusText = value;
            }
        }

        /// <summary>
        /// Titlebar setting for Smart Wall.
        /// </summary>
        public TitleBar TitleBar
        {
            get { return VideoWallInfoContract.VideoWallOptions.TitleBar; }
            set
            {
                Properties.SetValue("TitleBar", value);
                VideoWallInfoContract.VideoWallOptions.TitleBar = value;
            }
        }

        /// <summary>
        /// The date that this object was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return VideoWallInfoContract.CreatedDate; }
        }

        /// <summary>
        /// The date that this object was last modified.
        /// </summary>
        public DateTime LastModified
        {
            get { return VideoWallInfoContract.LastModified; }
        }

        /// <summary>
        /// The contained VideoWallPreset objects that was available on the Management Server when this collection was retrieved.
        /// </summary>
        public VideoWallPresetCollection VideoWallPresets
        {
            get
            {
                // CheckObjectState runs before the collection is created, so the state check comes
                // before any lazy load of child presets.
                CheckObjectState();
                if (_presets == null)
                {
                    _presets = new VideoWallPresetCollection(this);
                }
                return _presets;
            }
        }

        /// <summary>
        /// The contained Monitor objects that was available on the Management Server when this collection was retrieved.
        /// </summary>
        public MonitorCollection Monitors
        {
            get
            {
                CheckObjectState();
                if (_monitors == null)
                {
                    _monitors = new MonitorCollection(this);
                }
                return _monitors;
            }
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
        /// Initializes a new instance of the VideoWall class.
        /// </summary>
        public VideoWall()
        {
            // A new wall starts at 200 by 200 unless the caller sets a size. Walls built by the
            // internal constructor skip this and take their size from the server.
            VideoWallInfoContract.VideoWallOptions.Width = 200;
            VideoWallInfoContract.VideoWallOptions.Height = 200;
        }

        /// <summary>
        /// Initializes a new instance of the VideoWall class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        public VideoWall(SmartClient parent, string name)
            :this()
        {
            // The name is validated before it becomes the key, so a bad name fails here and never
            // reaches a collection.
            ValidateName(name);

            Key = new NamedObjectKey(name);

            Name = name;
            // The parent is set last, after Key and Name, because the parent collection files the
            // object under its key.
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the VideoWall class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        /// <param name="id">The guaranteed unique id for this object.</param>
        public VideoWall(SmartClient parent, string name, Guid id) :this(parent, name)
        {
            // The caller's id goes into UserDefinedId and not into Id, so Id stays Guid.Empty
            // until Create returns the server's copy.
            VideoWallInfoContract.VideoWallOptions.UserDefinedId = id.ToString();
        }

        /// <summary>
        /// Used by collections for walls that already exist on the server. Only the key is known at
        /// this point, and the contract loads on demand.
        /// </summary>
        internal VideoWall(GenericCollectionBase parentCollection,
                                ObjectKeyBase key,
                                VmoObjectState state)
                                : base(parentCollection,key, state)
        {
            // The state is always "NotLoaded" when constructed internally
        }

        /// <summary>
        /// Create a new VideoWall based on the values of this particular VideoWall object.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Update an existing VideoWall based on the values of this particular VideoWall object.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete an existing VideoWall based on the values of this particular VideoWall object.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// The permission information for all current permissions for this object on the Management Server.
        /// </summary>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<VideoWallPermissionInfo>();
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPermissionInfo[] EnumPermissions(VideoWallPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPermissionInfo>(permissions);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPermissionInfo[] EnumPermissions(string identity)
        {
            return EnumPermissions<VideoWallPermissionInfo>(identity, VideoWallPermissionSet.All);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public VideoWallPermissionInfo[] EnumPermissions(string identity, VideoWallPermissionSet permissions)
        {
            return EnumPermissions<VideoWallPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public VideoWallPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, VideoWallPermissionSet.All);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object, using the filter to allow only a subset of the known permissions.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <param name="permissions">The allowed permissions from the caller.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public VideoWallPermissionSet EffectivePermissions(string identity, VideoWallPermissionSet permissions)
        {
            return EffectivePermissions<VideoWallPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Adds permissions for specific enabled functions for the VideoWall on the Management Server.
        /// </summary>
        /// <param name="permissions">The permission set to enable.</param>
        /// <param name="identity">The identity to add the permissions for.</param>
        public void Allow(VideoWallPermissionSet permissions, string identity)
        {
            // A single identity is wrapped in a one element array so that both overloads take the
            // same path in the base class.
            base.Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Adds permissions for specific enabled functions for the VideoWall on the Management Server.
        /// </summary>
        /// <param name="permissions">The permission set to enable.</param>
        /// <param name="identities">The identities to add the permissions for.</param>
        public void Allow(VideoWallPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Revokes one or more enabled permissions, removing the specific permissions from the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions to revoke.</param>
        /// <param name="identity">The identity to revoke the permissions for.</param>
        public void Revoke(VideoWallPermissionSet permissions, string identity)
        {
            base.Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Revokes one or more enabled permissions, removing the specific permissions from the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions to revoke.</param>
        /// <param name="identities">The identities to revoke the permissions for.</param>
        public void Revoke(VideoWallPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Gives the base an empty contract of the right type, which VideoWallInfoContract then
        /// casts.
        /// </summary>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new VideoWallInfo();
        }

        protected override bool LoadVmoObject()
        {
            try
            {
                // The lookup prefers Id and falls back to the name when there is no Id, which
                // covers a wall known only by its key.
                if (!string.IsNullOrEmpty(VideoWallInfoContract.Id))
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryVideoWallById(VideoWallInfoContract.Id));
                else
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryVideoWallByName(Name));
            }
            catch (VideoWallNotFoundException)
            {
                // A wall missing on the server becomes a false return and not an exception, which
                // lets the base treat it as not found.
                return false;
            }
        }

        protected override void CreateVmoObject()
        {
            // The contract returned by the server replaces the local one, so Id, CreatedDate and
            // LastModified are refreshed after Create.
            SetDataContract(GetProxy<ViewerClientClient>().CreateVideoWall(VideoWallInfoContract));
        }

        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ViewerClientClient>().UpdateVideoWall(VideoWallInfoContract));
        }

        protected override void DeleteVmoObject()
        {
            // The wall is deleted by Id, so an Id that is not a GUID is sent as Guid.Empty in its
            // string form.
            GetProxy<ViewerClientClient>().DeleteVideoWall(Id.ToString());
        }

        /// <summary>
        /// Maps a server action id back to the permission set type of this wall when permission
        /// entries are read.
        /// </summary>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return VideoWallPermissionSet.CreateFromActionId(actionId);
        }
    }
}
