/*
 * Represents a video wall monitor as a property-bag object: settings are read and written by key
 * through the base class, and related objects (its video wall, current view, presets) are looked
 * up by stored id on each access. New monitors are built through a constructor chain that stores
 * the owning wall's id and default display settings before Create hands them to the repository.
 * Create, Update, Delete and Refresh go to the repository, while view-changing actions go through
 * GenericRepositoryFunctions. Every public operation but Create first calls
 * ThrowIfNotCreatedOrDeleted.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    [EntityName("Monitor")]
    public class Monitor : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Created on the first read of Location and reused afterwards; it holds only a reference
        /// back to this monitor.
        /// </summary>
        private Location _monitorLocation;

        public Monitor(VideoWall videoWall) :
            this(videoWall.Repositories, videoWall.Id)
        {
        }

        public Monitor(VideoWall videoWall, Guid customId) :
            this(videoWall.Repositories, videoWall.Id, customId)
        {
        }

        internal Monitor(IVmoRepositories repositories, Guid videoWallId, Guid customId) :
            this(repositories, videoWallId)
        {
            // Runs after the chained constructor has stored the wall id and defaults, so the
            // custom id replaces only Id.
            SetPropertyValue("Id", customId.ToString());
        }

        /// <summary>
        /// Starting point for a new, unsaved monitor: an empty internal id and fresh property and
        /// relation collections. It then stores the parent wall id and the defaults of 4:3 aspect,
        /// size 20, Preserve for empty view items and missing layout, and Independent insertion.
        /// </summary>
        internal Monitor(IVmoRepositories repositories, Guid videoWallId) :
            this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            SetPropertyValue("VideoWallId", videoWallId.ToString());
            AspectRatio = AspectRatio.Aspect4x3;
            MonitorSize = 20;
            EmptyViewItems = PresetLayoutMethod.Preserve;
            InsertionMethod = ElementInsertionMethod.Independent;
            NoLayout = PresetLayoutMethod.Preserve;
        }

        internal Monitor(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized) : base(internalId, objectProperties, relations,
            repositories, isInitialized)
        {
            // Presets are marked not initialized here whatever isInitialized says, and are fetched
            // through LoadMonitorPresets using this monitor's Id.
            MonitorPresets = new MonitorPresetCollection(LoadMonitorPresets, this, false);
        }

        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        public string Description
        {
            get => GetPropertyValue<string>("Description");
            set => SetPropertyValue("Description", value);
        }

        public AspectRatio AspectRatio
        {
            get => GetPropertyValue<AspectRatio>("AspectRatio");
            set => SetPropertyValue("AspectRatio", value);
        }

        public float MonitorSize
        {
            get => GetPropertyValue<float>("MonitorSize");
            set => SetPropertyValue("MonitorSize", value);
        }

        public PresetLayoutMethod EmptyViewItems
        {
            get => GetPropertyValue<PresetLayoutMethod>("EmptyViewItems");
            set => SetPropertyValue("EmptyViewItems", value);
        }

        public ElementInsertionMethod InsertionMethod
        {
            get => GetPropertyValue<ElementInsertionMethod>("InsertionMethod");
            set => SetPropertyValue("InsertionMethod", value);
        }

        public Location Location
        {
            get
            {
                if (_monitorLocation == null)
                    _monitorLocation = new Location(this);

                return _monitorLocation;
            }
        }

        public PresetLayoutMethod NoLayout
        {
            get => GetPropertyValue<PresetLayoutMethod>("NoLayout");
            set => SetPropertyValue("NoLayout", value);
        }

        public DateTime CreatedDate => GetPropertyValue<DateTime>("CreatedDate");

        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        /// Resolved from the stored VideoWallId string on every read; no wall object is kept here.
        /// </summary>
        public VideoWall VideoWall
        {
            get
            {
                var videoWallId = GetPropertyValue<string>("VideoWallId");
                return GetObjectById<VideoWall>(videoWallId);
            }
        }

        internal string VideoWallId => GetPropertyValue<string>("VideoWallId");

        public string ViewId => GetPropertyValue<string>("ViewId");

        /// <summary>
        /// Reads the MonitorState property, which ApplyMonitorState also sets locally.
        /// </summary>
        public string State => GetPropertyValue<string>("MonitorState");

        /// <summary>
        /// Like VideoWall, looked up from ViewId each time it is read.
        /// </summary>
        public View View => GetObjectById<View>(ViewId);

        public MonitorPresetCollection MonitorPresets { get; private set; }

        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Unlike the other operations, Create does no created-or-deleted check before passing the
        /// object to the repository.
        /// </summary>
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

        /// <summary>
        /// With a layout id the call goes to ApplyCamerasAndLayoutToMonitorView; the overload below
        /// omits the layout and uses ApplyCamerasToMonitorView instead. Neither overload checks the
        /// server version.
        /// </summary>
        public void ActivateCameras(Guid[] cameraIds, Guid[] cameraGroupsIds, int fromPosition, Guid layoutId)
        {
            ThrowIfNotCreatedOrDeleted();
            GenericRepositoryFunctions.ApplyCamerasAndLayoutToMonitorView(Repositories, this, cameraIds, cameraGroupsIds,
                fromPosition, layoutId);
        }

        public void ActivateCameras(Guid[] cameraIds, Guid[] cameraGroupsIds, int fromPosition)
        {
            ThrowIfNotCreatedOrDeleted();
            GenericRepositoryFunctions.ApplyCamerasToMonitorView(Repositories, this, cameraIds, cameraGroupsIds,
                fromPosition);
        }

        public void RemoveCameras(Guid[] cameraIds, Guid[] cameraGroupsIds)
        {
            ThrowIfNotCreatedOrDeleted();
            // Checks the server against ServerVersions.v10_0 before removing, as ApplyMonitorState
            // and DisplayText also do.
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            GenericRepositoryFunctions.RemoveCamerasFromMonitorView(Repositories, this, cameraIds, cameraGroupsIds);
        }

        /// <summary>
        /// Applies the viewItems xml to the view of this monitor.
        /// </summary>
        /// <param name="viewItemsXml">Array of xml items to apply</param>
        /// <param name="fromPosition">Position to apply to</param>
        public void ApplyViewItemsXml(string[] viewItemsXml, int fromPosition)
        {
            ThrowIfNotCreatedOrDeleted();
            GenericRepositoryFunctions.ApplyViewItemsXmlToMonitorView(Repositories, this, viewItemsXml, fromPosition);
        }

        public void ApplyMonitorState(string xmlState)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            GenericRepositoryFunctions.ApplyMonitorStateToMonitor(Repositories, this, xmlState);
            // The local value is stored only after the server call returns, so State shows it
            // without a Refresh; if that call throws, the local value stays unchanged.
            SetPropertyValue("MonitorState", xmlState);
        }

        /// <summary>
        /// Change the layout of the monitor
        /// </summary>
        /// <param name="layoutId">a predefined id of a layout</param>
        public void ApplyLayout(Guid layoutId)
        {
            ThrowIfNotCreatedOrDeleted();
            GenericRepositoryFunctions.ApplyLayout(Repositories, layoutId, this);
        }

        private MonitorPreset[] LoadMonitorPresets(bool forced)
        {
            // Loader handed to MonitorPresetCollection; the forced flag passes through unchanged
            // to the parent-id query.
            return Repositories.GetObjectsByParentId<Monitor, MonitorPreset>(Id, forced);
        }
        
        /// <summary>
        /// Displays a message in a specific position and layout.
        /// </summary>
        /// <param name="message">The message to display</param> 
        /// <param name="viewPosition">The position to display the message at</param>
        /// <param name="layoutId">The id of the layout to use</param>
        public void DisplayText(string message, int viewPosition, Guid layoutId)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            GenericRepositoryFunctions.ApplyTextAndLayoutToMonitorView(Repositories, this, message, viewPosition,
                layoutId);
        }
    }
}
