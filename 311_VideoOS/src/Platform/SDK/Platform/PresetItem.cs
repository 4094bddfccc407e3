/*
 * Represents a camera preset as a configuration item whose parent id is the camera's object id.
 * Edits to the preset are pushed to the server through PropertiesModified.
 */
namespace VideoOS.Platform.SDK.Platform
{
    public class PresetItem : ConfigItem
    {
        ConfigItem _cameraItem;

        public PresetItem(Item cameraItem, System.Guid id, string name)
        : base(new FQID(cameraItem.FQID.ServerId, cameraItem.FQID.ObjectId, id, FolderType.No, Kind.Preset), name)
        {
            // This is null when the camera is not a ConfigItem, and GetParent then returns null;
            // the second constructor leaves it null as well.
            _cameraItem = cameraItem as ConfigItem;
            _children = new System.Collections.Generic.List<Item>();
            _related = new System.Collections.Generic.List<Item>();
            HasChildren = HasChildren.Yes;
            HasRelated = HasRelated.Yes;
            // Both constructors set the object id string to the preset name.
            FQID.ObjectIdString = name;
        }

        public PresetItem(ServerId serverId, System.Guid parentId, System.Guid id, string name)
        : base(new FQID(serverId, parentId, id, FolderType.No, Kind.Preset), name)
        {
            FQID.ObjectIdString = name;
        }

        /// <summary>
        /// Gets the parent of the item
        /// </summary>
        /// <returns>The parent item, or null if the item has no parent (ie. a server)</returns>
        public override Item GetParent()
        {
            return _cameraItem;
        }

        public override void PropertiesModified()
        {
            Config.ISystemInfo systemInfo = (FQID.ServerId.UserContext.Configuration as SDKConfiguration).FindSystemInfo(FQID.ServerId, true);

            // The name is sent before the position, and both are keyed by the preset id and the
            // owning camera's id.
            systemInfo.LoginServer.UpdatePresetName(FQID.ObjectId, FQID.ParentId, Name);
            systemInfo.LoginServer.UpdatePresetPosition(FQID.ObjectId, FQID.ParentId);
        }
    }
}
