/*
 * Lets event server code map items, type codes and visual element types to kinds, and ids to
 * FQIDs, through static calls. Kind lookups and the map element mapping need no setup, but every
 * FQID method and CreateSystemEvent reads FqidProvider, which must be assigned before first use or
 * the call throws a NullReferenceException. The server FQID methods don't use the provider: they
 * build FQIDs from ServerConfigManager's host data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Map.Data;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Utils
{
    /// <summary>
    /// Static kind and FQID conversions of the event server: the kinds come from KindProvider, the
    /// FQIDs from the FullyQualifiedIdentifierProvider that the start creates and hands in.
    /// </summary>
    public static class TypeConverter
    {
        /// <summary>
        /// The setter is internal, so only this assembly can install the provider; it is read on
        /// every call, so replacing it affects later calls at once.
        /// </summary>
        internal static IFullyQualifiedIdentifierProvider FqidProvider { get; set; }

        public static Guid GetKind(BaseItem item)
        {
            return KindProvider.GetKind(item);
        }

        public static Guid GetKind(ItemType itemType, int subType)
        {
            return KindProvider.GetKind(itemType, subType);
        }

        public static Guid GetKind(string classification, int subType)
        {
            return KindProvider.GetKind(classification, subType);
        }

        /// <summary>
        /// The kind whose rights a map element of this visual element object type takes.
        /// </summary>
        public static Guid GetKind(Guid visualElementObjectType)
        {
            // A plain camera and a PTZ camera both map to the camera kind.
            if (visualElementObjectType == VisualElementObjectTypes.Camera || visualElementObjectType == VisualElementObjectTypes.PTZCamera)
                return Kind.Camera;
            if (visualElementObjectType == VisualElementObjectTypes.PTZPreset)
                return Kind.Preset;
            if (visualElementObjectType == VisualElementObjectTypes.Microphone)
                return Kind.Microphone;
            if (visualElementObjectType == VisualElementObjectTypes.Speaker)
                return Kind.Speaker;
            if (visualElementObjectType == VisualElementObjectTypes.Output)
                return Kind.Output;
            if (visualElementObjectType == VisualElementObjectTypes.Event)
                return Kind.InputEvent;
            if (visualElementObjectType == VisualElementObjectTypes.Server)
                return Kind.Server;
            // Any other object type gives Guid.Empty.
            return Guid.Empty;
        }

        public static List<Guid> FilterSourcesToKinds(string sources)
        {
            return KindProvider.FilterSourcesToKinds(sources);
        }

        public static FQID GetFQID(string idString)
        {
            return FqidProvider.GetFQID(idString);
        }

        public static FQID GetFQID(Guid id)
        {
            return FqidProvider.GetFQID(id);
        }

        public static List<FQID> GetFQIDsFromIds(IEnumerable ids)
        {
            return FqidProvider.GetFQIDsFromIds(ids);
        }

        public static List<string> GetIdsAsStringList(List<FQID> fqids)
        {
            return FqidProvider.GetIdsAsStringList(fqids);
        }

        public static Hashtable GetIdsAsHashtable(List<FQID> fqids)
        {
            return FqidProvider.GetIdsAsHashtable(fqids);
        }

        public static Hashtable GetIdsAndServerIdsAsHashtable(List<FQID> fqids)
        {
            return FqidProvider.GetIdsAndServerIdsAsHashtable(fqids);
        }

        public static FQID GetItemFQID(BaseItem item, Guid serverGuid)
        {
            return FqidProvider.GetItemFQID(item, serverGuid);
        }

        public static FQID GetServerFQID(ConfigHost configHost)
        {
            // The server type picks the ServerId type string: XPServer gives "XPCO", XPRecorder
            // gives "XPCORS" and every other type gives "XP".
            string type = configHost.Type == ConfigHost.ServerType.XPServer ? "XPCO"
                : configHost.Type == ConfigHost.ServerType.XPRecorder ? "XPCORS" : "XP";
            var serverId = new ServerId(type, configHost.Scheme, configHost.Address, configHost.Port, configHost.GuidHost);
            // The host guid serves as both the ServerId id and the object id, with GuidParent as
            // the parent.
            return new FQID(serverId, configHost.GuidParent, configHost.GuidHost, FolderType.SystemDefined, Kind.Server);
        }

        public static FQID GetServerFQID(Guid serverGuid)
        {
            ConfigHost configHost = ServerConfigManager.Instance.GetConfigHost(serverGuid);
            if (configHost != null)
            {
                return GetServerFQID(configHost);
            }
            // A guid unknown to ServerConfigManager still yields a server FQID, typed "XP", built
            // from an empty string and 0 instead of host data and with an empty parent, so this
            // method never returns null.
            return new FQID(new ServerId("XP", "", 0, serverGuid), Guid.Empty, serverGuid, FolderType.SystemDefined, Kind.Server);
        }

        public static ServerId GetServerId(Guid serverGuid)
        {
            // Does a full config lookup on each call and so inherits the fallback above for
            // unknown servers.
            return GetServerFQID(serverGuid).ServerId;
        }

        public static BaseEvent CreateSystemEvent(FQID sourceFQID, string sourceName, string eventMessage, Guid eventMessageId, DateTime timestamp)
        {
            // A new factory and converter are built on each call, both using the current
            // FqidProvider.
            return new SystemEventFactory(new RestResourceConverter(FqidProvider)).CreateSystemEvent(sourceFQID, sourceName, eventMessage, eventMessageId, timestamp);
        }
    }
}
