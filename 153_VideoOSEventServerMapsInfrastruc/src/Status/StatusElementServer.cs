/*
 * Works out a map status for one server element and builds a localized XML document of server
 * status details. UpdateState looks up the server session by the element Id read as a Guid. If the
 * session is connected and has a status item, it starts from Ok and scans the server's devices,
 * turning the state to Warning when the users can't read an enabled device that is in error.
 * GetStatusDetails uses the same session lookup. For a recorder it writes a details document or an
 * error element, for any other case a "server not available" error, and it returns null after any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.LocalizationResources;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Domain.Status;
using VideoOS.Platform;

namespace VideoOS.EventServer.Maps.Infrastructure.Status
{
    public class StatusElementServer : StatusElement
    {
        /// <summary>
        /// Users whose read permission is checked on each enabled device that reports an error.
        /// </summary>
        private readonly IUser[] _userIds;
        private readonly IItemRepository _itemStatus;
        private readonly IServerController _serverController;
        /// <summary>
        /// Ids of the devices scanned by UpdateState; each id is also the key used to fetch that
        /// device's status item from the item repository.
        /// </summary>
        private readonly List<string> _serverDevices;
        /// <summary>
        /// Optional filter on _serverDevices: when null every listed device is checked, otherwise
        /// only devices that are also in this set.
        /// </summary>
        private readonly HashSet<string> _knownDevices;
        private readonly IPermissionManager _permissionManager;
        private readonly ILocalizationResourceProvider _resourceProvider;

        /// <summary>
        /// Passes Guid.Empty as the last base argument and leaves _knownDevices null, so
        /// UpdateState checks every device in serverDevices.
        /// </summary>
        public StatusElementServer(string id, string ownerId, Guid type, IUser[] userIds, IItemRepository itemStatus, IServerController serverController, List<string> serverDevices, IPermissionManager permissionManager, ILocalizationResourceProvider resourceProvider)
            : base(id, ownerId, type, Guid.Empty)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _serverDevices = serverDevices;
            _knownDevices = null;
            _permissionManager = permissionManager;
            _resourceProvider = resourceProvider;
        }
        /// <summary>
        /// Same as the first constructor, but knownDevices limits which of serverDevices are
        /// checked.
        /// </summary>
        public StatusElementServer(string id, string ownerId, Guid type, IUser[] userIds, IItemRepository itemStatus, IServerController serverController, List<string> serverDevices, HashSet<string> knownDevices, IPermissionManager permissionManager, ILocalizationResourceProvider resourceProvider)
            : base(id, ownerId, type, Guid.Empty)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _serverDevices = serverDevices;
            _knownDevices = knownDevices;
            _permissionManager = permissionManager;
            _resourceProvider = resourceProvider;
        }
        /// <summary>
        /// Builds the element from stored visual element data with no device filter.
        /// </summary>
        public StatusElementServer(IVisualElementStorage visualElementStorage, IUser[] userIds, IItemRepository itemStatus, IServerController serverController, List<string> serverDevices, IPermissionManager permissionManager, ILocalizationResourceProvider resourceProvider)
            : base(visualElementStorage)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _serverDevices = serverDevices;
            _knownDevices = null;
            _permissionManager = permissionManager;
            _resourceProvider = resourceProvider;
        }
        /// <summary>
        /// Builds the element from stored visual element data, with knownDevices as the device
        /// filter.
        /// </summary>
        public StatusElementServer(IVisualElementStorage visualElementStorage, IUser[] userIds, IItemRepository itemStatus, IServerController serverController, List<string> serverDevices, HashSet<string> knownDevices, IPermissionManager permissionManager, ILocalizationResourceProvider resourceProvider)
            : base(visualElementStorage)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _serverDevices = serverDevices;
            _knownDevices = knownDevices;
            _permissionManager = permissionManager;
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// rights is the set of right names for the requesting context; here only "AlarmReadRights"
        /// is looked at, after the base class has seen the set.
        /// </summary>
        public override void UpdateState(HashSet<string> rights)
        {
            base.UpdateState(rights);
            // Error is the default and stays in place if Id is not a Guid, the session is missing
            // or not connected, the server has no status item, or anything throws.
            State = VisualElementStateTypes.Error;

            try
            {
                // A non-Guid Id throws here; the empty catch below swallows it, so the state stays
                // Error and alarm counts are not copied.
                Guid id = new Guid(Id);
                ServerSessionInfo sessionInfo = _serverController.GetServerSessionInfo(id);
                if (sessionInfo != null)
                {
                    // A session that is not connected keeps Error, but it still reaches the alarm
                    // count copy further down.
                    if (sessionInfo.State == ServerSessionInfo.SessionState.Connected)
                    {
                        BaseItem itemStatus = _itemStatus.GetItem(sessionInfo.ServerGuid.ToString());
                        if (itemStatus != null)
                        {
                            // A server whose status is suppressed is shown as Ok without looking
                            // at any of its devices.
                            if (itemStatus.HasSuppressStatusItem())
                            {
                                State = VisualElementStateTypes.Ok;
                            }
                            else
                            {
                                // Ok is assumed first, and the device loop can only lower it to
                                // Warning.
                                State = VisualElementStateTypes.Ok;

                                foreach (var dev in _serverDevices)
                                {
                                    // With devices A and B listed and _knownDevices = {B}, only B
                                    // is fetched and checked; with _knownDevices null, both are.
                                    bool checkDevice = false;
                                    if (_knownDevices != null)
                                    {
                                        if (_knownDevices.Contains(dev))
                                        {
                                            checkDevice = true;
                                        }
                                    }
                                    else
                                    {
                                        checkDevice = true;
                                    }
                                    if (checkDevice)
                                    {
                                        // A device with no status item in the repository is
                                        // skipped and does not affect the state.
                                        var deviceItemStatus = _itemStatus.GetItem(dev);
                                        if (deviceItemStatus != null)
                                        {
                                            // GetState gives a nullable flag; only an explicit
                                            // true counts as an error below.
                                            var error = deviceItemStatus.GetState("Error");

                                            // Setting Ok here cannot undo a Warning, because the
                                            // loop stops at the first Warning it finds.
                                            if (deviceItemStatus.HasSuppressStatusItem())
                                            {
                                                State = VisualElementStateTypes.Ok;
                                            }
                                            else if (deviceItemStatus.Enabled.HasValue)
                                            {
                                                // Only enabled devices flagged in error need a
                                                // permission check; disabled devices, and devices
                                                // with no error value, leave the state as it is.
                                                if (deviceItemStatus.Enabled.Value && error.HasValue && error.Value)
                                                {
                                                    // auth starts as Deny, so an erroring device whose
                                                    // type is not one of the four cases below always
                                                    // produces a Warning.
                                                    AuthorizationType auth = AuthorizationType.Deny;

                                                    switch (deviceItemStatus.Type)
                                                    {
                                                        case ItemType.Camera:
                                                            auth = _permissionManager.CheckReadPermission(_userIds, Kind.Camera, dev, false);
                                                            break;
                                                        case ItemType.Microphone:
                                                            auth = _permissionManager.CheckReadPermission(_userIds, Kind.Microphone, dev, false);
                                                            break;
                                                        case ItemType.Speaker:
                                                            auth = _permissionManager.CheckReadPermission(_userIds, Kind.Speaker, dev, false);
                                                            break;
                                                        case ItemType.Output:
                                                            auth = _permissionManager.CheckReadPermission(_userIds, Kind.Output, dev, false);
                                                            break;
                                                    }

                                                    // Re. #QA-8417: Deactivated devices do not require read permissions.
                                                    // If user has insufficient read permission on a active device, we will fail/
                                                    // the computation and display a warning ("Device error" and yellow triangle).
                                                    if (auth == AuthorizationType.DenyByDefault ||
                                                        auth == AuthorizationType.Deny)
                                                    {
                                                        // This break is outside the switch, so it ends the
                                                        // whole device loop; e.g. devices A (in error,
                                                        // readable), B (in error, denied) and C give Warning
                                                        // at B, and C is never fetched.
                                                        State = VisualElementStateTypes.Warning;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Runs for any found session, connected or not; without the alarm read right,
                    // NewAlarms and InProgressAlarms are not set by this method.
                    if (rights.Contains("AlarmReadRights"))
                    {
                        NewAlarms = sessionInfo.NewAlarms;
                        InProgressAlarms = sessionInfo.InProgressAlarms;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns an XML string, or null when the recorder reports an unhandled error kind or
        /// anything throws.
        /// </summary>
        public override string GetStatusDetails(string language)
        {
            try
            {
                // When the provider has no resource set for the requested language, the fallback
                // culture name is used both for the lookups and in the language attribute written
                // below. An unknown culture name throws in the CultureInfo constructor, which ends
                // in null.
                if (_resourceProvider.GetResourceSet(new CultureInfo(language), true, false) == null)
                {
                    language = FallbackCultureString;
                }
                CultureInfo culture = new CultureInfo(language);

                // A non-Guid Id throws here and the method returns null.
                var serverGuid = new Guid(Id);
                var info = _serverController.GetServerSessionInfo(serverGuid);
                // Full details are only written for recorder sessions whose details are
                // CorporateRecorderStatusDetails; every other case falls through to the "server
                // not available" document.
                if (info != null && info.Type == ServerType.Recorder)
                {
                    var statusDetails = info.StatusDetails as CorporateRecorderStatusDetails;
                    if (statusDetails != null)
                    {
                        using (MemoryStream memstream = new MemoryStream())
                        {
                            // The writer emits UTF-8 with an XML declaration, and the same
                            // encoding is used to read the bytes back below.
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Encoding = System.Text.Encoding.UTF8;
                            settings.OmitXmlDeclaration= false;
                            using (XmlWriter writer = XmlWriter.Create(memstream, settings))
                            {
                                // On success the output is a Details root with a language
                                // attribute. Each Detail child has a localized name and one typed
                                // value element that carries a unit attribute.
                                if (statusDetails.StatusDetailError == StatusDetailErrorType.Success)
                                {
                                    writer.WriteStartElement(XmlStringDetails);
                                    writer.WriteAttributeString(XmlStringLanguage, language);

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_CPUPeek", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                    // Values are cast to long, so the Int64 elements hold whole
                                    // numbers.
                                    writer.WriteValue((long)statusDetails.PeakProcessorStatusDetails.PercentProcessorTime);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_CPUUsage", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                    writer.WriteValue((long)statusDetails.LatestProcessorStatusDetails.PercentProcessorTime);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_MemoryFree", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    // The free and used physical memory and committed memory
                                    // figures are all written with the bytes unit.
                                    writer.WriteValue((long)statusDetails.MemoryStatusDetails.AvailablePhysicalMemory);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_MemoryUsed", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    writer.WriteValue((long)statusDetails.MemoryStatusDetails.UsedPhysicalMemory);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_VirtualMemoryFree", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    writer.WriteValue((long)statusDetails.MemoryStatusDetails.CommittedFree);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    writer.WriteStartElement(XmlStringDetail);
                                    writer.WriteAttributeString(XmlStringDetailName, _resourceProvider.GetString("StatusDetail_VirtualMemoryUsed", culture));
                                    writer.WriteStartElement(XmlStringDetailInt64);
                                    writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    writer.WriteValue((long)statusDetails.MemoryStatusDetails.CommittedBytes);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    // Each network adapter adds two details, throughput and
                                    // utilization, and each label is formatted with the adapter
                                    // name. An empty adapter list adds nothing.
                                    foreach (var adapter in statusDetails.NetworkAdapterStatusDetails)
                                    {
                                        writer.WriteStartElement(XmlStringDetail);
                                        // The invariant culture formats only the label text; the
                                        // label wording itself comes from the chosen culture.
                                        writer.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, _resourceProvider.GetString("StatusDetail_NetworkUsage", culture), adapter.Name));
                                        // Throughput is written under the integer element type
                                        // with a bytes-per-second unit, not under the Int64 type
                                        // used for the other byte values.
                                        writer.WriteStartElement(XmlStringDetailInteger);
                                        writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytesPerSecond);
                                        writer.WriteValue((long)adapter.BytesTotalPerSec);
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();

                                        writer.WriteStartElement(XmlStringDetail);
                                        writer.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, _resourceProvider.GetString("StatusDetail_NetworkUtilization", culture), adapter.Name));
                                        writer.WriteStartElement(XmlStringDetailDecimal);
                                        writer.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                        // Utilization is written as text formatted in the chosen
                                        // culture, so the decimal separator follows the language;
                                        // e.g. 12.5 becomes "12,5" for "da-DK".
                                        writer.WriteValue(adapter.PercentNetworkUtilization.ToString(culture));
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }

                                    foreach (var disk in statusDetails.DiskStatusDetails)
                                    {
                                        // Local archive disks get the recorder disk label and any
                                        // other disk type gets the archive disk label; both write
                                        // free space in bytes.
                                        if (disk.DiskType == DiskStatusDetailType.LocalArchiveDisk)
                                        {
                                            writer.WriteStartElement(XmlStringDetail);
                                            writer.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, _resourceProvider.GetString("StatusDetail_RecorderDiskFree", culture), disk.Name));
                                            writer.WriteStartElement(XmlStringDetailInt64);
                                            writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                            writer.WriteValue((long)disk.FreeSpace);
                                            writer.WriteEndElement();
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement(XmlStringDetail);
                                            writer.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, _resourceProvider.GetString("StatusDetail_ArchiveDiskFree", culture), disk.Name));
                                            writer.WriteStartElement(XmlStringDetailInt64);
                                            writer.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                            writer.WriteValue((long)disk.FreeSpace);
                                            writer.WriteEndElement();
                                            writer.WriteEndElement();
                                        }
                                    }
                                    // Closes the Details root opened at the start of the success
                                    // branch.
                                    writer.WriteEndElement();
                                }
                                else if (statusDetails.StatusDetailError == StatusDetailErrorType.InsufficientRights)
                                {
                                    // Without sufficient rights the output is only a single error
                                    // element with a localized message and no Details root.
                                    writer.WriteStartElement(XmlStringDetailError);
                                    writer.WriteValue(_resourceProvider.GetString("StatusDetail_InsufficientRightsRecorder", culture));
                                    writer.WriteEndElement();
                                }
                                else if (statusDetails.StatusDetailError == StatusDetailErrorType.ServerNotResponding)
                                {
                                    writer.WriteStartElement(XmlStringDetailError);
                                    writer.WriteValue(_resourceProvider.GetString("StatusDetail_ServerNotResponding", culture));
                                    writer.WriteEndElement();
                                }
                                else
                                {
                                    // Any other error kind gives null, and the using blocks
                                    // dispose the writer and stream.
                                    return (null);
                                }

                                // The writer buffers its output, so it must be flushed before the
                                // stream is rewound and read; without the Seek, ReadToEnd would
                                // start at the end and return an empty string.
                                writer.Flush();
                                memstream.Seek(0, SeekOrigin.Begin);
                                // StreamReader drops the byte order mark that the UTF-8 setting
                                // writes, so the string starts at the XML declaration.
                                return (new StreamReader(memstream, System.Text.Encoding.UTF8).ReadToEnd());
                            }
                        }
                    }
                }

                // Reached when the session is missing, is not a recorder, or has no
                // CorporateRecorderStatusDetails.
                using (MemoryStream memstream = new MemoryStream())
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = System.Text.Encoding.UTF8;
                    settings.OmitXmlDeclaration = false;
                    using (XmlWriter writer = XmlWriter.Create(memstream, settings))
                    {
                        writer.WriteStartElement(XmlStringDetailError);
                        writer.WriteValue(_resourceProvider.GetString("StatusDetail_ServerNotAvailable", culture));
                        writer.WriteEndElement();

                        writer.Flush();
                        memstream.Seek(0, SeekOrigin.Begin);
                        return (new StreamReader(memstream, System.Text.Encoding.UTF8).ReadToEnd());
                    }
                }
            }
            catch (Exception)
            { }

            // Reached only after an exception has been swallowed.
            return (null);
        }
    }
}
