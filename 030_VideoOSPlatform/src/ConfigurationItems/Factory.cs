using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.Text.RegularExpressions;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains methods to create configuration items.
    /// </summary>
    /// <remarks>An <see cref="IConfigurationItem">IConfigurationItem</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
    public static class Factory
    {
        /// <remarks>An <see cref="IConfigurationItem">IConfigurationItem</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        internal const string DrarivelItemType = "DRARIVELItem";

        /// <remarks>An <see cref="IConfigurationItem">IConfigurationItem</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        internal const string DrarivelItemFolderType = "DRARIVELItemFolder";

        /// <remarks>An <see cref="IConfigurationItem">IConfigurationItem</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        internal const string DrarivelKindType = "DRARIVELKind";

        /// <summary>
        /// This is the lookup used by GetItemTypeFromKind, CreatePath(FQID) and
        /// GetConfigurationItem. Each kind maps to one type name, and Kind.Server maps to "System".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static Dictionary<Guid, string> KindToItemType = new Dictionary<Guid, string>()
        {
            {Kind.Camera, "Camera"},
            {Kind.Folder, "Folder"},
            {Kind.Hardware, "Hardware"},
            {Kind.InputEvent, "InputEvent"},
            {Kind.Layout, "Layout"},
            {Kind.LayoutGroup, "LayoutGroup"},
            {Kind.Matrix, "Matrix"},
            {Kind.Metadata, "Metadata"},
            {Kind.Microphone, "Microphone"},
            {Kind.Output, "Output"},
            {Kind.Preset, "PtzPreset"},
            {Kind.Role, "Role"},
            {Kind.Server, "System"},
            {Kind.SmartWall, "VideoWall"},
            {Kind.SmartWallMonitor, "Monitor"},
            {Kind.SmartWallPreset, "VideoWallPreset"},
            {Kind.Speaker, "Speaker"},
            {Kind.TimeProfile, "TimeProfile"},
            {Kind.TriggerEvent, "UserDefinedEvent"},
            {Kind.User, "User"},
            {Kind.View, "View"}
        };

        /// <summary>
        /// Cache for IsItemTypeSupported, filled only by that method and never cleared here, so one
        /// result lasts for the life of the process.
        /// </summary>
        private static Dictionary<string, bool> SupportedIdTypes = new Dictionary<string, bool>();
        /// <summary>
        /// Controls if Configuration API traffic should be traced in log file.
        /// </summary>
        /// <remarks>This feature is only available on a Smart Client.</remarks>
        public static bool TraceCommunication { get; set; }

        internal static void Log(string method, string message)
        {
            EnvironmentManager.Instance.Log(false, "ConfigAPI:" + method, message);
        }

        internal static void LogBefore(string method, string path)
        {
            EnvironmentManager.Instance.Log(false, "ConfigAPI (Before):" + method, path);
        }

        internal static void LogBefore(string method, ConfigurationItem item)
        {
            EnvironmentManager.Instance.Log(false, "ConfigAPI (Before):" + method, item.DisplayName);
        }


        internal static void LogAfter(string method, ConfigurationItem item)
        {
            // Unlike LogBefore, a null item is logged as "NULL".
            string name = (item == null) ? "NULL" : item.DisplayName;
            EnvironmentManager.Instance.Log(false, "ConfigAPI (After):" + method, name);
        }

        internal static void LogAfter(string method, ConfigurationItem[] items)
        {
            // Null and empty arrays are both logged as "No Items".
            string result = (items == null || items.Length == 0) ? "No Items" : "Items returned:" + items.Length.ToString(CultureInfo.InvariantCulture);
            EnvironmentManager.Instance.Log(false, "ConfigAPI (After):" + method, result);
        }

        /// <summary>
        /// Create a path for an itemType with no id which eventally should give you a list of all items of that type.
        /// </summary>
        /// <param name="itemType">The itemType (like a Camera or a Microphone).</param>
        /// <returns>A path.</returns>
        public static string CreatePath(string itemType)
        {
            if (itemType == null)
                throw new System.ArgumentNullException("itemType");

            // For example "Camera" gives "/Camera"; no Folder suffix is added, unlike the
            // overloads that take an id.
            return string.Format(CultureInfo.InvariantCulture, "/{0}", itemType);
        }

        /// <summary>
        /// Create a path from itemType and Id.
        /// </summary>
        /// <param name="itemType">The itemType (like a Camera or a Microphone).</param>
        /// <param name="id">The id of the item (<see cref="ConfigurationItem"/> Id).</param>
        /// <returns>A path.</returns>
        public static string CreatePath(string itemType, Guid id)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            // For "System" an empty id means the root "/", not a folder; any other id gives
            // "System[id]".
            if (itemType == "System")
            {
                if (id == Guid.Empty)
                    return "/";

                return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", itemType, id);
            }

            // For other types an empty id gives the type's folder: "Camera" gives "/CameraFolder",
            // and "CameraFolder" is not suffixed twice. Item paths with an id have no leading
            // slash, for example "Camera[id]".
            if (id == Guid.Empty)
            {
                if (!itemType.EndsWith("Folder", StringComparison.Ordinal))
                    itemType += "Folder";

                return string.Format(CultureInfo.InvariantCulture, "/{0}", itemType);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", itemType, id);
        }

        /// <summary>
        /// Create a path from itemType and Id.
        /// </summary>
        /// <param name="itemType">The itemType (like a Camera or a Microphone).</param>
        /// <param name="id">The id of the item (<see cref="ConfigurationItem"/> Id).</param>
        /// <returns>A path.</returns>
        public static string CreatePath(string itemType, string id)
        {
            if (itemType == null)
                throw new System.ArgumentNullException("itemType");
            if (id == null)
                throw new System.ArgumentNullException("id");

            if (itemType == "System")
            {
                if (!string.IsNullOrEmpty(id) && id != Guid.Empty.ToString())
                    return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", itemType, id);
                return "/";
            }

            // Only an empty string or the exact hyphenated text of Guid.Empty counts as no id. Any
            // other spelling is placed in the brackets as given.
            if (string.IsNullOrEmpty(id) || id == Guid.Empty.ToString())
            {
                if (!itemType.EndsWith("Folder", StringComparison.Ordinal))
                    itemType += "Folder";

                return string.Format(CultureInfo.InvariantCulture, "/{0}", itemType);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", itemType, id);
        }

        /// <summary>
        /// Create a path from itemType, Id and a folder itemType.
        /// </summary>
        /// <param name="itemType">The itemType (like a Camera or a Microphone).</param>
        /// <param name="id">The id of the item (<see cref="ConfigurationItem"/> Id).</param>
        /// <param name="folderItemType">The itemType (like a MicrophoneFolder).</param>
        /// <returns>A path.</returns>
        public static string CreateFolderPath(string itemType, Guid id, string folderItemType)
        {
            if (itemType == null)
                throw new System.ArgumentNullException("itemType");
            if (folderItemType == null)
                throw new System.ArgumentNullException("folderItemType");

            // The id is never treated as empty here, so Guid.Empty still appears inside the
            // brackets, for example "Hardware[id]/MicrophoneFolder".
            return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]/{2}", itemType, id, folderItemType);
        }

        /// <summary>
        /// Create a path from itemType, Id and a folder itemType.
        /// </summary>
        /// <param name="itemType">The itemType (like a Camera or a Microphone).</param>
        /// <param name="id">The id of the item (<see cref="ConfigurationItem"/> Id).</param>
        /// <param name="folderItemType">The itemType (like a MicrophoneFolder).</param>
        /// <returns>A path.</returns>
        public static string CreateFolderPath(string itemType, string id, string folderItemType)
        {
            if (itemType == null)
                throw new System.ArgumentNullException("itemType");
            if (id == null)
                throw new System.ArgumentNullException("id");
            if (folderItemType == null)
                throw new System.ArgumentNullException("folderItemType");

            return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]/{2}", itemType, id, folderItemType);
        }

        /// <summary>
        /// Create a path from an <see cref="FQID">FQID</see>.
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <returns></returns>
        /// <remarks>The resulting path only contains the itemtype and itemId.</remarks>
        public static string CreatePath(FQID fqid)
        {
            if (fqid == null)
                throw new System.ArgumentNullException("fqid");

            // The id is upper-cased here, while the Guid overload of CreatePath writes the default
            // lower-case form, so paths for the same item can differ in case.
            string id = fqid.ObjectId.ToString().ToUpper(CultureInfo.InvariantCulture);

            // Only the exact server type "XPCORS" is diverted; every other Server kind maps to
            // "System", which gives "System[ID]", or "/" for an empty id.
            if (fqid.Kind == Kind.Server && fqid.ServerId.ServerType == "XPCORS")
            {
                // Dual entries in KindToItemType mapping
                // avoid the silent fail
                return CreatePath("RecordingServer", id);
            }

            // A kind that is not built in yields "DRARIVELItem", so the path becomes "DRARIVELItem[ID]"; a
            // built-in kind missing from the map yields null here.
            string itemType = GetItemTypeFromKind(fqid.Kind);
            if (!string.IsNullOrEmpty(itemType))
                return CreatePath(itemType, id);

            // silent fail
            return null;
        }

        /// <summary>
        /// Gets the type of an item from its kind.
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        /// <remarks>
        /// Returns DRARIVELItem if kind is not recognized.
        /// </remarks>
        public static string GetItemTypeFromKind(Guid kind)
        {
            if (KindToItemType.ContainsKey(kind))
                return KindToItemType[kind];

            if (!UI.Util.IsBuiltInKind(kind))
                return DrarivelItemType;

            // silent fail
            return null;
        }

        /// <summary>
        /// Get the inner Guid in between the brackets.
        /// </summary>
        /// <param name="path">The path (assumed to contain square brackets [].</param>
        /// <returns>An id.</returns>
        public static string GetIdFromPath(string path)
        {
            if (path == null)
                return null;

            // Both wildcards are greedy, so the last bracket pair wins: "Hardware[A]/Camera[B]"
            // gives "B", and "Hardware[A]/MicrophoneFolder" gives "A". Empty brackets give an
            // empty string; no brackets give null.
            Regex r = new Regex(".*\\[(.*)\\].*");
            Match m = r.Match(path);
            // The pattern has exactly one group, so a successful match always has two groups.
            if (m.Success && m.Groups.Count == 2)
            {
                return m.Groups[1].Value;
            }
            return null;
        }

        /// <summary>
        /// Converts a <see cref="ConfigurationItem"/> to an <see cref="Item">Item</see>.
        /// </summary>
        /// <param name="configItem">ConfigurationItem instance.</param>
        /// <returns>An <see cref="Item">Item</see>.</returns>
        /// <remarks>An <see cref="Item">Item</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Guid.TryParse(System.String,System.Guid@)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)")]
        public static Item ConvertDRARIVELItemToItem(ConfigurationItem configItem)
        {
            if (configItem == null)
                throw new System.ArgumentNullException("configItem");

            string kind;
            string id;
            string scheme;
            string host;
            string port;
            string myParentId;
            string pos;
            string myServerId;
            string name;
            string type;
            Utility.TryGetPropertyValue(configItem.Properties, "Name", out name);
            Utility.TryGetPropertyValue(configItem.Properties, "Id", out id);
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.Kind", out kind);
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.ParentId", out myParentId);
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.ServerId", out myServerId);
            if (!Utility.TryGetPropertyValue(configItem.Properties, "FQID.Scheme", out scheme))
                scheme = Uri.UriSchemeHttp;
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.Host", out host);
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.Port", out port);
            Utility.TryGetPropertyValue(configItem.Properties, "FQID.Type", out type);
            Utility.TryGetPropertyValue(configItem.Properties, "GisPoint", out pos);
            int portInt;
            // Missing or unparsable values leave 0 for the port and Guid.Empty for each id below,
            // so a broken record still gives an Item and never throws.
            int.TryParse(port, out portInt);

            Guid myServerIdGuid;
            Guid.TryParse(myServerId, out myServerIdGuid);
            Guid myParentIdGuid;
            Guid.TryParse(myParentId, out myParentIdGuid);
            Guid myId;
            Guid.TryParse(id, out myId);
            Guid kindId;
            Guid.TryParse(kind, out kindId);
            Item res = new Item(new FQID(new ServerId(type, scheme, host, portInt, myServerIdGuid), myParentIdGuid, myId, FolderType.No, kindId), name);
            // Without an enable property the Item keeps its default Enabled value.
            if (configItem.EnableProperty != null)
                res.Enabled = configItem.EnableProperty.Enabled;
            if (!string.IsNullOrEmpty(pos))
                res.PositioningInformation = new PositioningInformation(pos, 0, 0, 0); // height, latoffset, longoffset
            // copy the rest of the properties
            foreach (VideoOS.ConfigurationApi.ClientService.Property p in configItem.Properties)
            {
                // skip common items in Item
                if (p.Key != "Name" &&
                    p.Key != "Id" &&
                    p.Key != "GisPoint" &&
                    !p.Key.StartsWith("FQID.", StringComparison.Ordinal))
                {
                    // The indexer overwrites, so a key that appears more than once keeps its last
                    // value.
                    res.Properties[p.Key] = p.Value;
                }
            }
            return res;
        }
        /// <summary>
        /// Converts an <see cref="DRARIVELItem">DRARIVELItem</see> to an <see cref="Item">Item</see>.
        /// </summary>
        /// <param name="drarivelItem">DRARIVELItem instance.</param>
        /// <returns>An <see cref="Item">Item</see>.</returns>
        /// <remarks>An <see cref="Item">Item</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Guid.TryParse(System.String,System.Guid@)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)")]
        public static Item ConvertDRARIVELItemToItem(DRARIVELItem drarivelItem)
        {
            if (drarivelItem == null)
                throw new System.ArgumentNullException("drarivelItem");

            string type;

            string kind = drarivelItem.Properties.GetValue("FQID.Kind");
            string id;
            string name;
            string scheme;
            string host;
            string port;
            string myParentId;
            string pos;
            string myServerId;
            name = drarivelItem.Properties.GetValue("Name");
            id = drarivelItem.Properties.GetValue("Id");
            myParentId = drarivelItem.Properties.GetValue("FQID.ParentId");
            myServerId = drarivelItem.Properties.GetValue("FQID.ServerId");
            scheme = drarivelItem.Properties.GetValue("FQID.Scheme");
            // Only a missing scheme falls back to http; an empty one is passed on as empty.
            if (scheme == null)
                scheme = Uri.UriSchemeHttp;
            host = drarivelItem.Properties.GetValue("FQID.Host");
            port = drarivelItem.Properties.GetValue("FQID.Port");
            type = drarivelItem.Properties.GetValue("FQID.Type");
            pos = drarivelItem.Properties.GetValue("GisPoint");
            int portInt;
            int.TryParse(port, out portInt);

            Guid myServerIdGuid;
            Guid.TryParse(myServerId, out myServerIdGuid);
            Guid myParentIdGuid;
            Guid.TryParse(myParentId, out myParentIdGuid);
            Guid myId;
            Guid.TryParse(id, out myId);
            Guid kindId;
            Guid.TryParse(kind, out kindId);
            Item res = new Item(new FQID(new ServerId(type, scheme, host, portInt, myServerIdGuid), myParentIdGuid, myId, FolderType.No, kindId), name);
            // Unlike the ConfigurationItem overload, Enabled is always copied here.
            res.Enabled = drarivelItem.Enabled;
            if (!string.IsNullOrEmpty(pos))
                res.PositioningInformation = new PositioningInformation(pos, 0, 0, 0); // height, latoffset, longoffset
            // copy the rest of the properties
            foreach (string p in drarivelItem.Properties.Keys)
            {
                // skip common items in Item
                if (p != "Name" &&
                    p != "Id" &&
                    p != "GisPoint" &&
                    !p.StartsWith("FQID.", StringComparison.Ordinal))
                {
                    res.Properties[p] = drarivelItem.Properties.GetValue(p);
                }
            }
            return res;
        }

        /// <summary>
        /// Fills an existing <see cref="Item">Item</see> with data from an <see cref="DRARIVELItem">DRARIVELItem</see>.
        /// </summary>
        /// <param name="drarivelItem">DRARIVELItem instance.</param>
        /// <param name="item">Item</param>
        /// <remarks>An <see cref="Item">Item</see> is based on the deprecated <see cref="DRARIVELItem">DRARIVELItem</see>.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Guid.TryParse(System.String,System.Guid@)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)")]
        public static void FillDRARIVELItemInItem(DRARIVELItem drarivelItem, Item item)
        {
            if (drarivelItem == null)
                throw new System.ArgumentNullException("drarivelItem");
            if (item == null)
                throw new System.ArgumentNullException("item");

            string kind = drarivelItem.Properties.GetValue("FQID.Kind");
            string id;
            string name;
            string scheme;
            string host;
            string port;
            string myParentId;
            string pos;
            string myServerId;
            string type;
            name = drarivelItem.Properties.GetValue("Name");
            id = drarivelItem.Properties.GetValue("Id");
            myParentId = drarivelItem.Properties.GetValue("FQID.ParentId");
            myServerId = drarivelItem.Properties.GetValue("FQID.ServerId");
            scheme = drarivelItem.Properties.GetValue("FQID.Scheme") ?? Uri.UriSchemeHttp;
            host = drarivelItem.Properties.GetValue("FQID.Host");
            port = drarivelItem.Properties.GetValue("FQID.Port");
            type = drarivelItem.Properties.GetValue("FQID.Type");
            pos = drarivelItem.Properties.GetValue("GisPoint");
            int portInt;
            int.TryParse(port, out portInt);

            Guid myServerIdGuid;
            Guid.TryParse(myServerId, out myServerIdGuid);
            Guid myParentIdGuid;
            Guid.TryParse(myParentId, out myParentIdGuid);
            Guid myId;
            Guid.TryParse(id, out myId);
            Guid kindId;
            Guid.TryParse(kind, out kindId);
            // FQID, Name and Enabled are always replaced, and FolderType is always No whatever the
            // source held.
            item.FQID = new FQID(new ServerId(type, scheme, host, portInt, myServerIdGuid), myParentIdGuid, myId, FolderType.No, kindId);
            item.Name = name;
            item.Enabled = drarivelItem.Enabled;
            // Existing positioning is kept when the source has no GisPoint.
            if (!string.IsNullOrEmpty(pos))
                item.PositioningInformation = new PositioningInformation(pos, 0, 0, 0); // height, latoffset, longoffset
            // copy the rest of the properties
            foreach (string p in drarivelItem.Properties.Keys)
            {
                // skip common items in Item
                if (p != "Name" &&
                    p != "Id" &&
                    p != "GisPoint" &&
                    !p.StartsWith("FQID.", StringComparison.Ordinal))
                {
                    // Properties are merged: keys already on the item that the source lacks are
                    // left in place.
                    item.Properties[p] = drarivelItem.Properties.GetValue(p);
                }
            }
        }

        /// <summary>
        /// Tests if Configuration API is supported on the current server.
        /// </summary>
        /// <param name="serverId">The serverId.</param>
        /// <returns>True if Configuration API is supported.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "API")]
        public static bool IsConfigurationAPISupported(ServerId serverId)
        {
            if (serverId == null)
                throw new System.ArgumentNullException("serverId");

            // Exact comparison, so only "XPCO" qualifies; "XPCORS" and other types return false.
            return (serverId.ServerType == "XPCO");
        }

        /// <summary>
        /// Tests if user is logged in on a Management Server.
        /// </summary>
        /// <param name="serverId">The serverId.</param>
        /// <returns>True if login to server is established.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
        public static bool IsLoginEstablished(ServerId serverId)
        {
            if (serverId == null)
                throw new System.ArgumentNullException("serverId");

            // A user context takes priority over the shared login settings cache.
            var set = serverId.UserContext != null
                          ? serverId.UserContext.GetLoginSettings(serverId)
                          : LoginSettingsCache.GetLoginSettings(serverId);
            // Settings must exist either way; an export-type server counts as logged in even
            // without a token.
            return set != null && (!string.IsNullOrEmpty(set.Token) || serverId.IsExportType);
        }

        /// <summary>
        /// Test if an itemType is supported on the management server.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="itemType"></param>
        /// <returns>True if endpoint and errors are valid.</returns>
        /// <remarks>When the user is not logged in this function may return a false positive.</remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper")]
        public static bool IsItemTypeSupported(ServerId serverId, string itemType)
        {
            if (serverId == null)
                throw new System.ArgumentNullException("serverId");
            if (itemType == null)
                throw new System.ArgumentNullException("itemType");

            if (serverId.ServerType != "XPCO")
                return false;

            // The order of checks matters: server type first, then offline mode (false), then
            // login (true without a probe), then the cache.
            if ((EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient) &&
                    EnvironmentManager.Instance.SmartClientInOfflineMode)
                return false; // no availability test possible when offline

            if (!IsLoginEstablished(serverId))
                return true; // no availability test possible when not logged in

            // The key is the server id text followed directly by the item type, with no separator,
            // so each server and type pair is cached once per process. Only definite answers are
            // stored here; a not-logged-in or unexpected-error result is never cached and is
            // probed again on the next call.
            string id = serverId.Id.ToString() + itemType;
            if (SupportedIdTypes.ContainsKey(id))
            {
                return SupportedIdTypes[id];
            }

            // Both branches give a folder path with no id, so "Camera" probes "/CameraFolder",
            // "CameraFolder" probes "/CameraFolder" and "System" probes "/".
            string path = itemType.EndsWith("Folder", StringComparison.Ordinal) ? CreatePath(itemType) : CreatePath(itemType, Guid.Empty);
            // this is a bit inexact test this way, but does the job for now
            try
            {
                // Constructing the wrapper is the probe itself; the object is dropped, and only
                // whether the server throws matters.
                ConfigurationApiItemWrapper w = new ConfigurationApiItemWrapper(serverId, path);
                SupportedIdTypes[id] = true;
            }
            catch (FaultException<PathNotFoundDRARIVELException>)
            {
                // A path-not-found fault means the server knows the item type but has no items of
                // it, so the type still counts as supported.
                SupportedIdTypes[id] = true; // valid itemtype, just not existing
            }
            catch (FaultException<ArgumentExceptionFault>)
            {
                // An argument fault is taken as the server not knowing the item type, and that
                // false is cached.
                SupportedIdTypes[id] = false;
            }
            catch (Exception e)
            {
                // Other failures, such as connection errors, are reported and answered false
                // without caching, so a later call can succeed.
                EnvironmentManager.Instance.ExceptionHandler("Factory.IsItemTypeSupported", e);
                return false;
            }
            return SupportedIdTypes[id];
        }

        public static IConfigurationItem GetConfigurationItem(FQID fqid)
        {
            if (fqid == null)
                throw new System.ArgumentNullException("fqid");

            string itemType = GetItemTypeFromKind(fqid.Kind);
            // The type name becomes a class name, for example Kind.Camera gives
            // "VideoOS.Platform.ConfigurationItems.Camera". A null type leaves a trailing dot, so
            // creation fails and ends in the DRARIVELException below.
            string classType = "VideoOS.Platform.ConfigurationItems." + itemType;

            try
            {
                // has to be Instance or the BindingFlags will be ignored
                // cannot be static nested class
                ObjectHandle o = Activator.CreateInstanceFrom(Assembly.GetExecutingAssembly().Location,
                    classType, false, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public,
                    null, new object[] { fqid }, null, null);

                // Returns null when the created class does not implement IConfigurationItem. The
                // class needs a public instance constructor that takes an FQID.
                return o?.Unwrap() as IConfigurationItem;
            }
            catch (Exception e)
            {
                throw new DRARIVELException("Unable to create class", e);
            }
        }
    }
}
