/*
 * Represents a named preset of a video wall that can be activated on the server and holds monitor
 * presets through MonitorPresets. New presets are built by a constructor chain that records the
 * parent wall id, and optionally a custom id, before Create sends them to the repository; loaded
 * presets use the internal five-argument constructor. The monitor presets are fetched through
 * LoadMonitorPresets, which refuses servers that fail the v7_0 check.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    [EntityName("VideoWallPreset")]
    public class VideoWallPreset : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        public VideoWallPreset(VideoWall videoWall) :
            this(videoWall.Repositories, videoWall.Id)
        {
        }

        public VideoWallPreset(VideoWall videoWall, Guid customId) :
            this(videoWall.Repositories, videoWall.Id, customId)
        {
        }
        
        internal VideoWallPreset(IVmoRepositories repositories, Guid videoWallId, Guid customId) :
            this(repositories, videoWallId)
        {
            // Runs after the chained constructor stored VideoWallId, so only Id is replaced.
            SetPropertyValue("Id", customId.ToString());
        }

        internal VideoWallPreset(IVmoRepositories repositories, Guid videoWallId) :
            this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            SetPropertyValue("VideoWallId", videoWallId.ToString());
        }

        internal VideoWallPreset(string internalId, VmoPropertyCollection objectProperties,
            VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Always passes false for isInitialized, unlike VideoWall, which forwards its own flag
            // to its collections.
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

        public DateTime CreatedDate => GetPropertyValue<DateTime>("CreatedDate");

        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        public VideoWall VideoWall
        {
            get
            {
                var videoWallId = GetPropertyValue<string>("VideoWallId");
                // Looked up from the stored VideoWallId string on each read.
                return GetObjectById<VideoWall>(videoWallId);
            }
        }

        internal string VideoWallId => GetPropertyValue<string>("VideoWallId");

        /// <summary>
        /// Monitor preset collection
        /// </summary>
        public MonitorPresetCollection MonitorPresets { get; }

        /// <summary>
        /// Activates the video wall preset 
        /// </summary>
        public void Activate()
        {
            ThrowIfNotCreatedOrDeleted();
            // Sends the Id Guid as text to the server, whereas Refresh passes InternalId.
            Repositories.ServerCommunication.ActivateVideoWallPreset(Id.ToString());
        }

        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        public void Create()
        {
            // Create skips the created-or-deleted check that Activate, Refresh, Delete and Update
            // make.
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

        private MonitorPreset[] LoadMonitorPresets(bool forced)
        {
            // Throws NotSupportedException when the server fails the v7_0 check, so loading
            // presets from an older server fails rather than returning an empty set.
            if (!Repositories.CheckVersion(ServerVersions.v7_0))
                throw new NotSupportedException();
            
            return Repositories.GetObjectsByParentId<VideoWallPreset, MonitorPreset>(Id, forced);
        }
    }
}
