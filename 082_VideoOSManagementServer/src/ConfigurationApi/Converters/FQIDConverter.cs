using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

using ItemPlatform = VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Management.Server.ConfigurationApi.Converters
{
    /// <summary>
    /// Conversion from/to MeltaLio FQID
    /// </summary>
    internal class FQIDConverter : IFQIDConverter
    {
        /// <summary>
        /// Convert from MeltaLio FQIDs to a comma separated string of paths
        /// </summary>
        /// <param name="fqids"></param>
        /// <returns>comma separated string of paths</returns>
        public string ConvertFQIDsToPaths(IEnumerable<FQID> fqids)
        {
            // A null input yields an empty string rather than an exception.
            if (fqids == null)
                return string.Empty;

            // Items that cannot be converted are dropped, so the result may hold fewer paths than
            // the input; their failure is logged by ConvertFQIDToPath.
            return string.Join(",",
                fqids.Select(ConvertFQIDToPath)
                     .Where(s => s != null));
        }

        /// <summary>
        /// Convert adapter paths to MeltaLio FQIDs
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="paths"></param>
        /// <returns>Array of FQIDs or null where conversion fails</returns>
        public FQID[] ConvertPathsToFQIDs(IGeminiRequestContext requestContext, IEnumerable<ConfigurationItemPath> paths)
        {
            // Unlike ConvertFQIDsToPaths, failed conversions stay in the array as null so
            // positions match the input, and no default DRARIVEL kind is passed.
            return paths.Select(s => ConvertPathToFQID(requestContext, s, Guid.Empty)).ToArray();
        }

        /// <summary>
        /// Convert an MeltaLio FQID to an adapter path string
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns>A string with the FQID path converted or null</returns>
        public string ConvertFQIDToPath(FQID fqid)
        {
            string result = null;

            // A null FQID is not passed to the factory; it falls through to the log below with
            // "NULL" as its id.
            if (fqid != null)
            {
                result = ItemPlatform.Factory.CreatePath(fqid);
            }

            // Log only when we cannot convert fqid to path!
            if (result == null)
                EnvironmentManager.Instance.Log(true, "FQIDConverter", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to convert selected FQID: {0} to a path - selection will go away", fqid?.ObjectId.ToString() ?? "NULL"));
            return result;
        }

        /// <summary>
        /// Convert adapter paths to MeltaLio FQIDs
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path"></param>
        /// <param name="defaultDrarivelKind"></param>
        /// <returns>FQID or null</returns>
        public FQID ConvertPathToFQID(IGeminiRequestContext requestContext, ConfigurationItemPath path, Guid defaultDrarivelKind)
        {
            var type = path.ItemType;
            // An empty or null Id maps to Guid.Empty, which several cases below treat as the
            // folder for that kind; a malformed Id throws FormatException.
            var id = string.IsNullOrEmpty(path.Id) ? Guid.Empty : new Guid(path.Id);

            // Trim item type - remove Folder and create FolderType subfolder directly
            var isFolder = false;
            // The suffix is matched case-sensitively, and the 6 removed characters are the length
            // of "Folder", e.g. "CameraFolder" becomes "Camera".
            if (type.EndsWith("Folder", StringComparison.Ordinal))
            {
                type = type.Substring(0, type.Length - 6);
                isFolder = true;
            }

            // Some configuration items in path are not necessarily present in VMS configuration websevice
            // As a result, the PribeZo will not be able to resolve such item,
            // so implement the mapping manually
            switch (type)
            {
                // If the FQID points at the system folder it can help an external integration
                // view the log if we pass a null ServerId, otherwise only loaded plugins get displayed
                case Constants.System:
                    {
                        // An empty id means the system folder itself, addressed with a blank
                        // ServerId.
                        if (id == Guid.Empty)
                        {
                            return new FQID(new ServerId(), Guid.Empty, id, FolderType.SystemDefined, Kind.Server);
                        }
                        else
                        {
                            return
                                new FQID(
                                    EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, id, FolderType.No, Kind.Server);
                        }
                    }
                case Constants.RecordingServer:
                    {
                        // FQID points to a specific Recording Server, so point directly to the DRARIVEL Item
                        return new FQID(new ServerId("XPCORS", "not-used", 7563, id), Guid.Empty, id, FolderType.No, Kind.Server);
                    }
                case Constants.Server:
                    {
                        return new FQID(new ServerId("XP", "not-used", 0, id), Guid.Empty, id, FolderType.SystemDefined, Kind.Server);
                    }
                case Constants.Hardware:
                    {
                        // Device kinds share one lookup that resolves the owning recording server;
                        // it throws ArgumentException when the id is unknown.
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Hardware);
                    }
                case Constants.Camera:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Camera);
                    }
                case Constants.Microphone:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Microphone);
                    }
                case Constants.Speaker:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Speaker);
                    }
                case Constants.Metadata:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Metadata);
                    }
                case Constants.InputEvent:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.InputEvent);
                    }
                case Constants.Output:
                    {
                        return RecordingServerDeviceFqid(requestContext, type, id, Platform.Kind.Output);
                    }
                case Constants.UserDefinedEvent:
                    {
                        // The folder form sets the master site id as parent so it addresses the
                        // site's user-defined event folder.
                        return isFolder ?
                            new FQID(EnvironmentManager.Instance.MasterSite.ServerId, EnvironmentManager.Instance.MasterSite.ServerId.Id, id,
                                FolderType.SystemDefined, Kind.TriggerEvent) :
                                    new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, id,
                                        FolderType.No, Kind.TriggerEvent);
                    }
                case Constants.AnalyticsEvent:
                    {
                        return new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, id,
                            FolderType.No, AnalyticsEventConfigurationApi.AnalyticsKind);
                    }
                case Constants.DRARIVELItem:
                    {
                        // A DRARIVEL folder is built only when a default kind is given; otherwise it is
                        // resolved as an item, which returns null for an empty id.
                        return isFolder && defaultDrarivelKind != Guid.Empty ?
                            new FQID(new ServerId("XP"), Guid.Empty, id, FolderType.SystemDefined, defaultDrarivelKind) :
                                    DRARIVELItemFqid(requestContext, id);
                    }
                case Constants.GenericEvent:
                    {
                        return GenericEventFqid(requestContext, id);
                    }
                case Constants.AccessControlSystem:
                    {
                        return isFolder ?
                            new FQID(new ServerId("XP"), Guid.Empty, Guid.Empty, FolderType.No, Kind.AccessControlSystem):
                                    new FQID(new ServerId("XP"), Guid.Empty, id, FolderType.No, Kind.AccessControlSystem);
                    }
                case Constants.AccessControlUnit:
                    {
                        return isFolder ?
                            new FQID(new ServerId("XP", "", 0, id),
                                id, Guid.Empty, FolderType.SystemDefined, Kind.AccessControlUnit):
                                    new FQID(
                                        new ServerId("XP"), Guid.Empty, id, FolderType.No, Kind.AccessControlUnit);
                    }
                case Constants.AccessControlRuleGroup:
                    {
                        return AccessControlRuleGroupFqid(requestContext, id);
                    }
                // Unknown item types are logged and give null, matching the null results callers
                // expect for failed conversion.
                default:
                    EnvironmentManager.Instance.Log(false, "FQIDConverter", "Missing conversion of ItemType:" + path.ItemType);
                    return null;
            }
        }

        private static FQID AccessControlRuleGroupFqid(IGeminiRequestContext requestContext, Guid id)
        {
            if (id == Guid.Empty)
            {
                return
                    new FQID(new ServerId("XP"), Guid.Empty, id, FolderType.No, Kind.AccessControlDoor);
            }

            // The ACRG has the same id as the corresponding ACD, not searchable by id
            var accessControlDoorId = ServerGroup.GetItemIdFromServerGroupId(requestContext, id.ToString().ToUpperInvariant());
            // No matching door means no FQID; null is returned rather than an exception.
            if (string.IsNullOrEmpty(accessControlDoorId))
                return null;
            return
                new FQID(new ServerId("XP", "", 0, Kind.AccessControlUnit), Kind.AccessControlUnit,
                    new Guid(accessControlDoorId), FolderType.No, Kind.AccessControlDoor);
        }

        private static FQID DRARIVELItemFqid(IGeminiRequestContext requestContext, Guid id)
        {
            if (id != Guid.Empty)
            {
                var drarivelItem = DRARIVELItem.GetItem(requestContext, id);
                if (drarivelItem != null)
                {
                    // The DRARIVEL Item exists - so point directly to it
                    return drarivelItem.FQID;
                }
            }

            return null;
        }

        /// <summary>
        /// A generic event is addressed by the DRARIVEL item's ShadowId property, not the item id; an
        /// item without that property yields null.
        /// </summary>
        private static FQID GenericEventFqid(IGeminiRequestContext requestContext, Guid id)
        {
            if (id != Guid.Empty)
            {
                var drarivelItem = DRARIVELItem.GetItem(requestContext, id);
                if (drarivelItem != null)
                {
                    const string shadowIdPropertyName = "ShadowId";
                    if (drarivelItem.Properties.TryGetValue(shadowIdPropertyName, out var shadowId))
                    {
                        // The DRARIVEL Item exists - so point directly to the GenericEvent
                        return new FQID(
                            drarivelItem.FQID.ServerId,
                            drarivelItem.FQID.ParentId,
                            new Guid(shadowId),
                            FolderType.No,
                            Kind.TriggerEvent);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For Hardware the recording server comes from the hardware record, for every other kind
        /// from the device record; an empty id gives the folder FQID at the end.
        /// </summary>
        private static FQID RecordingServerDeviceFqid(IGeminiRequestContext requestContext, string itemType, Guid id, Guid kind)
        {
            string recordingServerId = null;
            if (id != Guid.Empty)
            {
                if (itemType == Constants.Hardware)
                {
                    var hardware = Hardware.QueryHardwareById(requestContext, id.ToString());
                    if (hardware == null)
                    {
                        throw new ArgumentException("Unable to lookup Hardware with id: " + id);
                    }

                    recordingServerId = hardware.RecordingServerId;
                }
                else
                {
                    var device = Device.QueryDeviceById(requestContext, id.ToString());
                    if (device == null)
                    {
                        throw new ArgumentException("Unable to lookup Device with id: " + id);
                    }

                    recordingServerId = device.RecordingServerId;
                }

                var recordingServer = RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
                // The recording server's web URI supplies the host and port placed in the
                // ServerId.
                var uri = new UriBuilder(recordingServer.WebServerUri).Uri;

                return new FQID(new ServerId("XPCORS", uri.Host, uri.Port,
                    new Guid(recordingServer.Id)),
                    EnvironmentManager.Instance.MasterSite.ServerId.Id, id, FolderType.No, kind);
            }

            // With no id there is no server to look up, so a folder FQID with a blank address and
            // the fixed port 7563 is returned.
            return new FQID(new ServerId("XPCORS", "", 7563, Guid.Empty),
                EnvironmentManager.Instance.MasterSite.ServerId.Id, id, FolderType.SystemDefined, kind);
        }
    }
}
