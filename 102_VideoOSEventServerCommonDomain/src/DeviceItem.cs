/*
 * Adapts a domain BaseItem into a platform Item so it can be addressed by FQID and browsed. The
 * constructor copies a camera's address fields into Properties and builds its positioning data.
 * FQID and the private ItemType map the domain type to a Kind GUID and choose a parent and folder
 * type. GetChildren turns camera presets into Preset items, and GetRelated looks up related ids in
 * the repository and wraps each found item in a new DeviceItem under its own server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;
using DomainItemType = VideoOS.EventServer.Common.Domain.Items.ItemType;

namespace VideoOS.EventServer.Common.Domain
{
    public class DeviceItem : Item
    {
        private readonly ServerId _serverId;
        private readonly BaseItem _item;
        private PositioningInformation _posInfo;
        private readonly IItemRepository _itemRepository;
        
        public DeviceItem(ServerId serverId, BaseItem item, IItemRepository itemRepository)
        {
            _serverId = serverId;
            _item = item;
            // Only cameras get the address Properties and positioning; for any other type
            // PositioningInformation stays null.
            if (item.Type == DomainItemType.Camera)
            {
                Properties.Add("SchemeAddress", _item.SchemeAddress);
                Properties.Add("IPAddress", _item.IpAddress);
                Properties.Add("PortAddress", _item.PortAddress);
                // The channel is formatted with the invariant culture so the stored string does
                // not depend on the machine's locale.
                Properties.Add("Channel",_item.Channel.ToString(CultureInfo.InvariantCulture));
                PositioningInformation = new PositioningInformation(_item.GisPoint, _item.CoverageDirection, _item.CoverageDepth, _item.CoverageFieldOfView);
            }
            // This may be null; GetRelated then returns an empty list.
            _itemRepository = itemRepository;
        }

        public override FQID FQID
        {
            get
            {
                Guid id = _item.Guid;
                Guid itemType = ItemType;
                Guid parentId;
                // An item with an empty ParentGuid is placed directly under the server
                // (_serverId.Id), except a Server item, which keeps its empty ParentGuid.
                if (_item.ParentGuid == Guid.Empty && _item.Type != DomainItemType.Server)
                    parentId = _serverId.Id;
                else
                    parentId = _item.ParentGuid;

                FolderType folderType = FolderType.No;
                // Only server items are system-defined folders; all other kinds use FolderType.No.
                if (itemType == Kind.Server)
                    folderType = FolderType.SystemDefined;

                // A GUID id is preferred: a non-empty _item.Guid is used as is; otherwise the
                // string Id is parsed. For example, Id "preset1" fails to parse, so the
                // string-based FQID below is built instead.
                if (id != Guid.Empty || Guid.TryParse(_item.Id, out id))
                    return new FQID(_serverId, parentId, id, folderType, itemType);
                
                return new FQID(_serverId, parentId, _item.Id, folderType, itemType);
            }
        }

        public override string Name => _item.Name;

        public override PositioningInformation PositioningInformation
        {
            get { return _posInfo; }
            set { _posInfo = value; }
        }

        private Guid ItemType
        {
            get
            {
                switch (_item.Type)
                {
                    case DomainItemType.Camera:
                        return Kind.Camera;
                    case DomainItemType.Input:
                        // An input with Subtype 1 maps to TriggerEvent; any other subtype maps to
                        // InputEvent.
                        if (_item.Subtype == 1)
                            return Kind.TriggerEvent;
                        return Kind.InputEvent;
                    case DomainItemType.Output:
                        return Kind.Output;
                    case DomainItemType.Microphone:
                        return Kind.Microphone;
                    case DomainItemType.Speaker:
                        return Kind.Speaker;
                    case DomainItemType.Server:
                        return Kind.Server;
                    case DomainItemType.Hardware:
                        return Kind.Hardware;
                    case DomainItemType.MetadataDevice:
                        return Kind.Metadata;
                    case DomainItemType.PlugIn:
                        // Plug-in items carry their own Kind in PlugInType; if the cast fails, the
                        // mismatch is logged as an error and Folder is returned.
                        var plugInitem = _item as PlugInItem;
                        if (plugInitem != null)
                            return plugInitem.PlugInType;
                        EnvironmentManager.Instance.Log(true, "ItemType convert - pluginitem cast error", _item.Type.ToString());
                        return Kind.Folder;
                    default:
                        // Unmapped types are logged and fall back to Kind.Folder instead of
                        // throwing, so FQID can still be built.
                        EnvironmentManager.Instance.Log(true, "ItemType convert - type unknown", _item.Type.ToString());
                        return Kind.Folder;
                }
            }
        }

        public override Item GetParent()
        {
            // The parent is looked up as a Server kind through FQID.ParentId, so each call
            // rebuilds the FQID first.
            return VideoOS.Platform.Configuration.Instance.GetItem(FQID.ParentId, Kind.Server); 
        }

        public override List<Item> GetChildren()
        {
            // Only cameras with a preset list have children. Each preset's FQID uses the camera
            // GUID as parent and the preset name as its id. Every other case returns null, not an
            // empty list.
            if (_item.Type == DomainItemType.Camera && _item.Presets != null)
            {
                List<Item> res = new List<Item>();
                foreach (PresetData data in _item.Presets)
                {
                    res.Add(new Item(new FQID(_serverId, _item.Guid, data.Name, FolderType.No, Kind.Preset), data.Name));
                }
                return res;
            }
            return null;
        }

        public override List<Item> GetRelated()
        {
            var results = new List<Item>();
            if (_item.RelatedItems!=null && _itemRepository != null)
            {
                foreach (var relatedItemId in _item.RelatedItems)
                {
                    var item = _itemRepository.GetItem(relatedItemId);
                    if (item != null)
                    {
                        // A related item is kept only if its ParentGuid resolves to a configured
                        // server, and it is wrapped with that server's ServerId; ids the
                        // repository cannot find, or items without a server, are skipped silently.
                        var server = VideoOS.Platform.Configuration.Instance.GetItem(item.ParentGuid, Kind.Server);
                        if(server != null)
                            results.Add(new DeviceItem(server.FQID.ServerId, item, _itemRepository));
                    }
                }
            }
            return results;
        }

    }
}
