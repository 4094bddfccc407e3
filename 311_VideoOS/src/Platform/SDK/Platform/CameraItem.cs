/*
 * Represents one camera as a configuration item whose children are its presets. The constructor
 * reads presets, related items, properties and positioning data from the camera object once, and
 * later reads return those stored values. The preset methods send create and delete requests to
 * the login server first and change the local child list only after the call returns, wrapping any
 * failure in a DRARIVELException. Every AddChild and AddRangeChild overload leads into
 * AddChild(ConfigItem).
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Util;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// Items of kind Camera
    /// </summary>
    internal class CameraItem : ConfigItem
    {
        /// <summary>
        /// Captured from the camera at construction; the property setter below discards assigned
        /// values.
        /// </summary>
        private PositioningInformation _posInfo;

        /// <summary>
        /// Constructor for CameraItem
        /// </summary>
        /// <param name="serverId">ServerId</param>
        /// <param name="camera">The camera</param>
        public CameraItem(ServerId serverId, ICamera camera) :
            base(new FQID(serverId, camera.Recorder.Guid, camera.Guid, FolderType.No,
                Kind.Camera), camera.Name)
        {
            _children = ConfigurationAsync.BuildPresets(serverId, camera, this);
            _related = ConfigurationAsync.BuildRelated(camera);
            ConfigurationAsync.AddProperties(camera, camera.CameraAccess, this);
            ConfigurationAsync.AddCameraProperties(camera, this);
            // The flags are derived once from the lists built above; a null list and an empty list
            // both give No.
            HasChildren = _children != null && _children.Count > 0 ? HasChildren.Yes : HasChildren.No;
            HasRelated = _related != null && _related.Count > 0 ? HasRelated.Yes : HasRelated.No;

            // For cameras read from a file, the object id string becomes the export name.
            CameraInFile cif = camera as CameraInFile;
            if (cif != null)
                FQID.ObjectIdString = cif.DBExportName;
            _posInfo = camera.PositioningInformation;
        }

        public override Item GetParent()
        {

            // A recorder-based folder is preferred as parent; if ParentId is not a known recorder,
            // the configuration is asked for a Server item with that id.
            ISystemInfo systemInfo = ((SDKConfiguration)FQID.ServerId.UserContext.Configuration).FindSystemInfo(FQID.ServerId, false);
            if (systemInfo.Recorders.ContainsKey(FQID.ParentId))
            {
                IRecorder recorder = systemInfo.Recorders[FQID.ParentId];
                if (recorder != null)
                {
                    return new RecorderFolderByTypeItem(systemInfo, recorder, Guid.Empty);
                }
            }

            SDKConfiguration sdkConfiguration = (SDKConfiguration) FQID.ServerId.UserContext.Configuration;
            return sdkConfiguration.GetItem(FQID.ServerId, FQID.ParentId, Kind.Server);
        }

        public override Data.DataSource GetDataSource()
        {
            // The constructor sets the FQID kind to Camera, so this branch is taken unless the
            // kind is changed later.
            if (FQID.Kind == Kind.Camera)
            {
                return new Data.SequenceDataSource(this);
            }
            return null;
        }
        public override List<Item> GetChildren()
        {
            // Returns a fresh empty list instead of null, so callers can enumerate without a null
            // check; that list is not stored.
            if (_children == null)
                return new List<Item>();
            return _children;
        }
        public override List<Item> GetRelated()
        {
            if (_related == null)
                return new List<Item>();
            return _related;
        }

        #region Presets
        /// <summary>
        /// Add a new preset
        /// </summary>
        /// <param name="item">Item of Kind.Preset. Its id is replaced by the id of the created preset</param>
        /// <returns>ConfigItem</returns>
        public override ConfigItem AddChild(ConfigItem item)
        {
            try
            {
                SDKConfiguration sdkConfiguration = (SDKConfiguration) item.FQID.ServerId.UserContext.Configuration;
                ISystemInfo systemInfo = sdkConfiguration.FindSystemInfo(item.FQID.ServerId, true);
                // The preset is created on the server for this camera, and the returned id
                // overwrites the item's ObjectId before the item is added locally; e.g. an item
                // built with a new Guid ends up with the server-assigned one.
                Guid id = systemInfo.LoginServer.CreatePreset(FQID.ObjectId, item.Name);
                item.FQID.ObjectId = id;
                _children.Add(item);

                return item;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as DRARIVELException, and only the inner message is kept.
                throw new DRARIVELException("Unable to add new preset:" + ex.Message);
            }
        }

        public override Item AddChild(Item item)
        {
            // Builds a PresetItem from the item's id and name, whose id AddChild(ConfigItem) then
            // replaces.
            return AddChild(item.FQID, item.Name);
        }

        public override void AddRangeChild(ICollection<ConfigItem> items)
        {
            // Each item is sent separately; a failure stops the loop, and the presets before it
            // stay created.
            foreach (ConfigItem item in items)
            {
                AddChild(item);
            }
        }
        public override void AddRangeChild(ICollection<Item> items)
        {
            foreach (Item item in items)
            {
                AddChild(item);
            }
        }

        /// <summary>
        /// Remove an child item, limited to Type PresetItem
        /// At most one item can be deleted at a time.
        /// </summary>
        /// <param name="item">ConfigItem to remove</param>
        public override void RemoveChild(Item item)
        {
            try
            {
                // Membership is checked locally first; this exception is itself caught below, so
                // the caller sees "Unable to remove new preset:No child to remove".
                if (!_children.Contains(item))
                {
                    throw new DRARIVELException("No child to remove");
                }
                SDKConfiguration sdkConfiguration = (SDKConfiguration) FQID.ServerId.UserContext.Configuration;
                ISystemInfo systemInfo = sdkConfiguration.FindSystemInfo(FQID.ServerId, true);
                // The arguments are the preset id, then the camera id; the child is removed
                // locally only if the server delete returns without throwing.
                systemInfo.LoginServer.DeletePreset(item.FQID.ObjectId, FQID.ObjectId);
                _children.Remove(item);
            }
            catch (Exception ex)
            {
                throw new DRARIVELException("Unable to remove new preset:" + ex.Message);
            }
        }
        public override ConfigItem AddChild(FQID fqid, string name)
        {
            return AddChild(new PresetItem(this, fqid.ObjectId, name));
        }
        public override ConfigItem AddChild(string name, Guid kind, FolderType folderType)
        {
            // Both checks run before anything is created; the new preset starts with a random Guid
            // that the server's id replaces.
            if (kind != Kind.Preset)
            {
                throw new DRARIVELException("Only Kind.Preset can be used");
            }
            if (folderType != FolderType.No)
            {
                throw new DRARIVELException("Only FolderType.No can be used");
            }
            return AddChild(new PresetItem(this, Guid.NewGuid(), name));
        }

        #endregion Presets
        /// <summary>
        /// Function to be called when changes might have made to an item so that client cache can be updated
        /// For instance when changing position info and so on for Audio devices
        /// </summary>
        public override void PropertiesModified()
        {
        }

        /// <summary>
        /// Returns the value captured at construction; assignments are ignored.
        /// </summary>
        public override PositioningInformation PositioningInformation
        {
            get { return _posInfo; }
            set { }
        }
    }
}
