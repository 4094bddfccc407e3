/*
 * Converts between view item types and platform item kinds, and grows a view-group tree by hanging
 * each camera's related devices under that camera. AddRelatedDevices finds the camera nodes and
 * matches each to the servers that list it in the description cache. It fetches each camera's
 * related items and keeps those of the requested kinds. Each kept item gets its authorization
 * entries, optional position keys and cached description written into its own properties before
 * FromItem turns it into a child node. The two small data classes hold a view tree together with
 * its group information.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Platform;
using CommunicationCommands = VideoOS.Mobile.Portable.MetaChannel.CommunicationCommands;

namespace VideoOS.Mobile.Server.Service.ViewGroups
{
    public class ViewGroupDataHelper
    {
        /// <summary>
        /// These two maps are kept as exact inverses of each other, so any entry added to one needs
        /// its mirror in the other.
        /// </summary>
        public static readonly Dictionary<ViewItemType, Guid> ViewItemTypeToKind = new Dictionary<ViewItemType, Guid> {
            { ViewItemType.Folder, Kind.Folder },
            { ViewItemType.View, Kind.View },
            { ViewItemType.Camera, Kind.Camera },
            { ViewItemType.FlexView, Guid.Empty },
            { ViewItemType.Microphone, Kind.Microphone },
            { ViewItemType.Speaker, Kind.Speaker },
            { ViewItemType.Metadata, Kind.Metadata }
        };

        public static readonly Dictionary<Guid, ViewItemType> KindТоViewItemType = new Dictionary<Guid, ViewItemType> {
            { Kind.Folder, ViewItemType.Folder },
            { Kind.View, ViewItemType.View },
            { Kind.Camera, ViewItemType.Camera  },
            { Guid.Empty, ViewItemType.FlexView },
            { Kind.Microphone, ViewItemType.Microphone },
            { Kind.Speaker, ViewItemType.Speaker },
            { Kind.Metadata, ViewItemType.Metadata },
        };

#region ViewItemType

        /// <summary>
        /// Looks the kind up through the GetValueByKey extension; what it returns for an unmapped
        /// kind depends on that extension.
        /// </summary>
        public static ViewItemType GetViewItemTypeByKind(Guid kind)
        {
            return KindТоViewItemType.GetValueByKey(kind);
        }

        /// <summary>
        /// The Select is lazy, so each kind is converted only when the result is enumerated, and
        /// again on every enumeration.
        /// </summary>
        public static IEnumerable<ViewItemType> GetViewItemTypeByKind(IEnumerable<Guid> kinds)
        {
            return kinds.Select(GetViewItemTypeByKind);
        }

        public static Guid GetKindByViewItemType(ViewItemType viewItemType)
        {
            return ViewItemTypeToKind.GetValueByKey(viewItemType);
        }

        public static IEnumerable<Guid> GetKindByViewItemType(IEnumerable<ViewItemType> viewItemTypes)
        {
            return viewItemTypes.Select(GetKindByViewItemType);
        }

        public static void AddRelatedDevices(ViewGroupTree tree, VideoOS.Platform.UserContext userContext,
            IEnumerable<ViewItemType> itemTypes, bool includeGpsInfo,
            DescriptionCache descriptionCache, IDictionary<Guid, Item> cameraSource = null)
        {
            Log.TraceBegin(Log.Instance);
            // Materialized once so the per-item Contains check below does not re-run the lazy
            // conversion.
            List<Guid> itemKinds = new List<Guid>(GetKindByViewItemType(itemTypes));
            // Only camera nodes are collected. The list is fixed before any sub-item is added, so
            // the devices attached below are not scanned again.
            List<IViewGroupTree> nodes = tree.Descendants().Where(node => node.ItemType == ViewItemType.Camera).ToList();

            // Build reverse mapping from camera/device ID to server IDs, handling duplicates across servers
            List<(Guid id, ServerId serverId)> flatMapping = descriptionCache.DevicesByServers
                .SelectMany(server => server.Value.Select(id => (id: id, serverId: server.Key))).ToList();
            // For example, DevicesByServers {S1: [A, B], S2: [B]} gives A → [S1] and B → [S1, S2].
            Dictionary<Guid, List<ServerId>> reversedIds = new Dictionary<Guid, List<ServerId>>();
            foreach ((Guid id, ServerId serverId) in flatMapping)
            {
                if (!reversedIds.TryGetValue(id, out var serverIds))
                {
                    serverIds = new List<ServerId>();
                    reversedIds[id] = serverIds;
                }

                // A repeated (device, server) pair is logged and kept once, so each server appears
                // at most once per device.
                if (serverIds.Contains(serverId))
                {
                    // This should NEVER happen
                    Log.Instance.LogInformation("Duplicate device ID found in DevicesByServers: {Id} in server {Key}", id, serverId);
                }
                else
                {
                    serverIds.Add(serverId);
                }
            }

            // Group cameras by their server ID to ensure they get queried against the correct server
            foreach (var group in descriptionCache.DevicesByServers.ToDictionary(group => group.Key, group => nodes.Where(x => reversedIds.ContainsKey(x.CameraId) && reversedIds[x.CameraId].Contains(group.Key)).ToList()))
            {
                foreach (IViewGroupTree node in group.Value)
                {
                    // A caller-supplied item for the camera is used in preference to a
                    // configuration lookup on this group's server. If neither yields an item, the
                    // null-conditional leaves relatedItems null.
                    var relatedItems = (cameraSource != null && cameraSource.ContainsKey(node.CameraId) ? cameraSource[node.CameraId] : userContext.Configuration.GetItem(group.Key, node.CameraId, Kind.Camera))?.GetRelated();
                    if (relatedItems == null)
                    {
                        continue;
                    }

                    // Only related items whose kind is among the requested item types are
                    // attached.
                    relatedItems.Where(relatedItem => itemKinds.Contains(relatedItem.FQID.Kind))
                                .Foreach(relatedItem =>
                                {
                                    // Properties are filled before FromItem runs, because FromItem
                                    // passes the same properties dictionary to the new node.
                                    relatedItem.Properties.AddCapabilities(relatedItem, includeGpsInfo);
                                    relatedItem.Properties.AddDescription(relatedItem, descriptionCache);
                                    node.AddSubItem(ViewGroupTreeExtensions.FromItem(relatedItem));
                                });
                }
            }
            Log.TraceEnd(Log.Instance);
        }

#endregion ViewItemType
    }


    public static class ViewGroupTreeExtensions
    {
        public static ViewGroupTree FromItem(Item item)
        {
            // The item's object ID is given for both ID arguments of the node.
            return new ViewGroupTree(ViewGroupDataHelper.GetViewItemTypeByKind(item.FQID.Kind),
                item.Name, item.FQID.ObjectId, item.FQID.ObjectId, 0, item.Properties);
        }

        /// <summary>
        /// The wire item type of an item by its kind; a kind with no view item type is Unknown.
        /// </summary>
        public static SerializableItemTypes ResolveItemType(this Item item)
        {
            // Both lookups must succeed: a kind with no view item type, or a view item type with
            // no wire type, yields Unknown.
            return ViewGroupDataHelper.KindТоViewItemType.TryGetValue(item.FQID.Kind, out var viewItemType) &&
                SerializableItemTypesHelper.ViewItemTypeToSerializableItemType.TryGetValue(viewItemType, out var itemType) ? itemType : SerializableItemTypes.Unknown;
        }

        /// <summary>
        /// Adds what the user may do with the item (its authorization entries: Live, Playback, PTZ, Preset,
        /// Export*, ..., the keys the client's capabilities read) and, when asked, where it stands (the
        /// Positioning* keys) when the item has a position.
        /// </summary>
        public static void AddCapabilities(this Dictionary<string, string> properties, Item item, bool includeGpsInfo)
        {
            // Each authorization entry overwrites any existing property with the same key. Null
            // authorization adds nothing.
            item.Authorization?.ToList().ForEach(entry => properties[entry.Key] = entry.Value);
            // With includeGpsInfo false the position is never read, so no Positioning keys are
            // written.
            var position = includeGpsInfo ? item.PositioningInformation : null;
            if (position != null && position.IsPointDefined)
            {
                // Invariant culture keeps the decimal separator a period on every server locale,
                // so a latitude of 55.6 is written as "55.6", never "55,6".
                properties[CommunicationCommands.PositioningLatitude] = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                properties[CommunicationCommands.PositioningLongitude] = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                properties[CommunicationCommands.PositioningCoverageDirection] = position.CoverageDirection.ToString(System.Globalization.CultureInfo.InvariantCulture);
                properties[CommunicationCommands.PositioningCoverageDepth] = position.CoverageDepth.ToString(System.Globalization.CultureInfo.InvariantCulture);
                properties[CommunicationCommands.PositioningCoverageFieldOfView] = position.CoverageFieldOfView.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Adds the item's description from the cache where it has one.
        /// </summary>
        public static void AddDescription(this Dictionary<string, string> properties, Item item, DescriptionCache descriptionCache)
        {
            // A null cache gives a null description. Null and empty descriptions both leave any
            // existing Description entry untouched.
            var description = descriptionCache?.GetDescription(item.FQID.ObjectId);
            if (!string.IsNullOrEmpty(description))
                properties[VideoOS.Mobile.Portable.MetaChannel.CommunicationCommands.Description] = description;
        }
    }

    /// <summary>
    /// Pairs one group's view tree with its group information. Both are settable and may be null.
    /// </summary>
    internal class ViewGroupData
    {
        public ViewGroupTree ViewTree { get; set; }
        public VideoOS.Platform.Client.ViewGroupInfo GroupInfo { get; set; }
    }

    /// <summary>
    /// Holds the combined view tree and the per-group data list.
    /// </summary>
    internal class ViewGroupsDatas
    {
        public ViewGroupTree ViewTree { get; private set; }
        public List<ViewGroupData> GroupsInfos { get; private set; }

        /// <summary>
        /// Both members start non-null and empty.
        /// </summary>
        public ViewGroupsDatas()
        {
            ViewTree = new ViewGroupTree();
            GroupsInfos = new List<ViewGroupData>();
        }

        public void SetViewTree(ViewGroupTree newTree)
        {
            // A null argument is replaced by an empty tree, so ViewTree is never null.
            ViewTree = newTree ?? new ViewGroupTree();
        }
    }
}
