/*
 * Maps between video wall configuration items and the platform's FQID and Kind identifiers.
 * ConvertToFQID reads an item's type along with its own and parent paths, chooses a Kind and
 * parses GUIDs from the path ids. ConvertToItemType goes the other way, from a Kind to an item
 * type name, and HasChildren reports which Kinds hold child items. All three methods are static
 * and share no state.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Util.VideoWall
{
    internal class ConfigurationApiClassConverter
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal static FQID ConvertToFQID(ServerId serverId, ConfigurationItem configurationItem)
        {
            // These defaults reach the FQID for any item type with no case below, so an unknown
            // type yields empty GUIDs and an empty kind; folderType is never reassigned and stays
            // FolderType.No.
            Guid kind = Guid.Empty;
            Guid wallId = Guid.Empty;
            Guid objectId = Guid.Empty;
            FolderType folderType = FolderType.No;

            // Both paths are parsed up front even for types that use only one of them.
            ConfigurationItemPath path = new ConfigurationItemPath(configurationItem.Path);
            ConfigurationItemPath parentPath = new ConfigurationItemPath(configurationItem.ParentPath);

            switch (configurationItem.ItemType)
            {
                // Folder item types throw instead of producing an FQID, except
                // MonitorPresetFolder.
                case "LayoutGroupFolder":
                    throw new InternalDRARIVELException("Should not be a DRARIVEL item", null);
                case "LayoutGroup":
                    kind = Kind.LayoutGroup;
                    // TryParse leaves objectId as Guid.Empty when the id text is not a GUID,
                    // without raising an error.
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "LayoutFolder":
                    throw new InternalDRARIVELException("Should not be a DRARIVEL item", null);
                case "Layout":
                    kind = Kind.Layout;
                    // For child items the parent path's id is passed as the FQID's second GUID
                    // argument.
                    Guid.TryParse(parentPath.Id, out wallId);
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "VideoWall":
                    kind = Kind.VideoWall;
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "VideoWallFolder":
                    throw new InternalDRARIVELException("Should not be a DRARIVEL item", null);
                case "Monitor":
                    kind = Kind.VideoWallMonitor;
                    Guid.TryParse(parentPath.Id, out wallId);
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "MonitorFolder":
                    throw new InternalDRARIVELException("Should not be a DRARIVEL item", null);
                case "VideoWallPreset":
                    kind = Kind.VideoWallPreset;
                    Guid.TryParse(parentPath.Id, out wallId);
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "VideoWallPresetFolder":
                    throw new InternalDRARIVELException("Should not be a DRARIVEL item", null);
                case "MonitorPreset":
                    // MonitorPreset maps to Kind.View, which has no reverse case in
                    // ConvertToItemType.
                    kind = Kind.View;
                    Guid.TryParse(parentPath.Id, out wallId);
                    Guid.TryParse(path.Id, out objectId);
                    break;
                case "MonitorPresetFolder":
                    // Unlike the other folder types this does not throw; it returns an FQID with
                    // empty GUIDs and an empty kind.
                    break;
            }
            return new FQID(serverId, wallId, objectId, folderType, kind);
        }

        /// <summary>
        /// Converts a Kind to the corresponding ConfigurationItem item type name.
        /// </summary>
        public static string ConvertToItemType(Guid kind)
        {
            if (kind == Kind.LayoutGroup) return "LayoutGroup";
            if (kind == Kind.Layout) return "Layout";
            if (kind == Kind.VideoWall) return "VideoWall";
            if (kind == Kind.VideoWallMonitor) return "Monitor";
            if (kind == Kind.VideoWallPreset) return "VideoWallPreset";
            if (kind == Kind.Camera) return "Camera";
            // Any other kind, including Kind.View, gives an empty string.
            return "";
        }

        /// <summary>
        /// Does the given item type have child items.
        /// </summary>
        public static HasChildren HasChildren(Guid kind)
        {
            // Only video walls and layout groups report children; every other kind, including
            // unknown ones, gets No.
            if (kind == Kind.VideoWall || kind == Kind.LayoutGroup) return Platform.HasChildren.Yes;
            return Platform.HasChildren.No;
        }
    }
}
