/*
 * Status node for a recording server that combines the server's session info from the controller
 * with the states of the devices listed for it. UpdateState starts from Error and moves to Ok only
 * once the session is up and the server item is known. It then drops to Warning when an enabled
 * device reports an error and the user's read permission on that device comes back Explicit or
 * Unknown. GetStatusDetails builds a localized XML document of CPU, memory, network and disk
 * figures from the session's recorder details, or an error document when those details are absent
 * or report an error. Both methods swallow every exception: UpdateState keeps whatever it had last
 * set, and GetStatusDetails returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Resources.Strings;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.Security.Authorization;

using VideoOS.Platform;

using Xml = System.Xml;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

using StatusDetailErrorType = VideoOS.EventServer.Common.Infrastructure.Communication.Data.StatusDetailErrorType;
namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementServer : StatusElement
    {
        /// <summary>
        /// User identities passed to the permission manager when deciding whether a failing device
        /// produces a warning.
        /// </summary>
        private UserId[] _userIds;
        private ItemStatus _itemStatus;
        /// <summary>
        /// Source of per-server session info, queried by GUID on every UpdateState and
        /// GetStatusDetails call.
        /// </summary>
        private ServerController _serverController;
        private Server _server;
        /// <summary>
        /// Ids of every device belonging to this server, walked in order by UpdateState.
        /// </summary>
        private List<string> _serverDevices;
        /// <summary>
        /// Optional filter on _serverDevices. Null means every listed device is checked; otherwise
        /// only ids contained here are checked.
        /// </summary>
        private System.Collections.Generic.HashSet<string> _knownDevices;
        private PermissionManager _permissionManager;

        /// <summary>
        /// The constructors differ only in where identity comes from and whether a known-device
        /// filter is given. Those without the filter leave it null, so all server devices are
        /// considered. The string-id forms leave the server id as Guid.Empty.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public StatusElementServer(string id, string ownerId, Guid type, UserId[] userIds, ItemStatus itemStatus, ServerController serverController, Server server, List<string> serverDevices, PermissionManager permissionManager)
            : base(id, ownerId, type, Guid.Empty)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _server = server;
            _serverDevices = serverDevices;
            _knownDevices = null;
            _permissionManager = permissionManager;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public StatusElementServer(string id, string ownerId, Guid type, UserId[] userIds, ItemStatus itemStatus, ServerController serverController, Server server, List<string> serverDevices, HashSet<string> knownDevices, PermissionManager permissionManager)
            : base(id, ownerId, type, Guid.Empty)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _server = server;
            _serverDevices = serverDevices;
            _knownDevices = knownDevices;
            _permissionManager = permissionManager;
        }

        /// <summary>
        /// Takes identity, including the server id, from the storage record instead of from string
        /// arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public StatusElementServer(IVisualElementStorage visualElementStorage, UserId[] userIds, ItemStatus itemStatus, ServerController serverController, Server server, List<string> serverDevices, PermissionManager permissionManager)
            : base(visualElementStorage)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _server = server;
            _serverDevices = serverDevices;
            _knownDevices = null;
            _permissionManager = permissionManager;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public StatusElementServer(IVisualElementStorage visualElementStorage, UserId[] userIds, ItemStatus itemStatus, ServerController serverController, Server server, List<string> serverDevices, HashSet<string> knownDevices, PermissionManager permissionManager)
            : base(visualElementStorage)
        {
            _userIds = userIds;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _server = server;
            _serverDevices = serverDevices;
            _knownDevices = knownDevices;
            _permissionManager = permissionManager;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            // The base call updates the children first and resets the state to Ok and the alarm
            // counts to zero. Error then becomes the default for every path that ends early or
            // throws.
            base.UpdateState(rights);
            State = VisualElementStateTypes.Error;
            // Any exception is swallowed, whether it comes from GUID parsing, the controller, the
            // item lookup or the permission manager. State and counts keep whatever was last
            // assigned, so a failure after the Ok assignment leaves Ok.
            try
            {
                // Id must parse as a GUID. Otherwise the constructor throws, the catch swallows
                // it, and the node stays in Error with zero alarms.
                Guid serverGuid = new Guid(Id);
                ServerSessionInfo sessionInfo = _serverController.GetServerSessionInfo(serverGuid);
                // With no session info the state stays Error and no alarm counts are copied.
                if (sessionInfo != null)
                {
                    // A session that is not Up leaves the state at Error, but its alarm counts are
                    // still copied below.
                    if (sessionInfo.State == ServerSessionInfo.SessionState.Up)
                    {
                        // The server item is looked up by the session's GUID in lowercase
                        // hyphenated form, and a missing item leaves Error.
                        BaseItem serverItem = _itemStatus.Item(sessionInfo.ServerGuid.ToString());
                        if (serverItem != null)
                        {
                            if (serverItem.HasSuppressStatusItem())
                            {
                                State = VisualElementStateTypes.Ok;
                            }
                            else
                            {
                                // Ok is assumed before the device scan, and only a failing device
                                // can lower it to Warning.
                                State = VisualElementStateTypes.Ok;
                                bool useDevice;
                                // The outcome does not depend on list order: any qualifying
                                // failing device yields Warning, and the loop stops at the first
                                // one.
                                foreach (string deviceId in _serverDevices)
                                {
                                    // Reset for each device so the filter decision never carries
                                    // over from the previous id.
                                    useDevice = false;
                                    if (_knownDevices != null)
                                    {
                                        if (_knownDevices.Contains(deviceId))
                                        {
                                            useDevice = true;
                                        }
                                    }
                                    else
                                    {
                                        useDevice = true;
                                    }
                                    if (useDevice)
                                    {
                                        // Device ids not present in the item lookup are skipped.
                                        BaseItem deviceItem = _itemStatus.Item(deviceId);
                                        if (deviceItem != null)
                                        {
                                            bool? deviceError = deviceItem.GetState("Error");
                                            // A suppressed device sets Ok again and is otherwise
                                            // ignored. Because the loop ends on the first warning,
                                            // no earlier warning can be overwritten here.
                                            if (deviceItem.HasSuppressStatusItem())
                                            {
                                                State = VisualElementStateTypes.Ok;
                                            }
                                            else
                                                if (deviceItem.Enabled.HasValue && deviceItem.Enabled.Value &&
                                                    deviceError.HasValue && deviceError.Value)
                                                {
                                                    // Reached only for an enabled device whose Error
                                                    // state is true. Only cameras, microphones, speakers
                                                    // and outputs are checked against the user's read
                                                    // permission; any other device type keeps Unknown
                                                    // and so always produces a warning.
                                                    AuthorizationType right = AuthorizationType.Unknown;
                                                    switch (deviceItem.Type)
                                                    {
                                                        case ItemType.Camera:
                                                            right = _permissionManager.CheckReadPermission(_userIds, Kind.Camera, deviceId, false);
                                                            break;
                                                        case ItemType.Microphone:
                                                            right = _permissionManager.CheckReadPermission(_userIds, Kind.Microphone, deviceId, false);
                                                            break;
                                                        case ItemType.Speaker:
                                                            right = _permissionManager.CheckReadPermission(_userIds, Kind.Speaker, deviceId, false);
                                                            break;
                                                        case ItemType.Output:
                                                            right = _permissionManager.CheckReadPermission(_userIds, Kind.Output, deviceId, false);
                                                            break;
                                                        default:
                                                            //Don't validate security on other items.
                                                            break;
                                                    }
                                                    // Explicit or Unknown authorization marks the server
                                                    // Warning and ends the scan, so later devices are
                                                    // not examined. Any other result lets the scan
                                                    // continue with the state unchanged.
                                                    if (right == AuthorizationType.Explicit || right == AuthorizationType.Unknown)
                                                    {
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
                    // Alarm counts come from the session info, not the item lookup, and are copied
                    // for callers with AlarmReadRights whether or not the session is Up.
                    if (rights.Contains("AlarmReadRights"))
                    {
                        NewAlarms = sessionInfo.NewAlarms;
                        InProgressAlarms = sessionInfo.InProgressAlarms;
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        public override string GetStatusDetails(string language)
        {
            // Every failure inside, including a non-GUID Id, ends in the empty catch and a null
            // result.
            try
            {
                // With tryParents false, a null set means no resources exist for exactly this
                // culture. The method then works in en-US, and the language attribute reports that
                // culture.
                ResourceSet set = EventServerResources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false);
                if (set == null)
                {
                    language = FallbackCultureString;
                }
                CultureInfo culture = new CultureInfo(language);

                Guid serverGuid = new Guid(Id);
                ServerSessionInfo sessionInfo = _serverController.GetServerSessionInfo(serverGuid);
                // Only recorder sessions whose StatusDetails object is a
                // CorporateRecorderStatusDetails get a figures document. Every other case falls
                // through to the server-not-available error document at the end.
                if (sessionInfo != null && sessionInfo.Type == ConfigHost.ServerType.XPRecorder)
                {
                    CorporateRecorderStatusDetails statusDetails = sessionInfo.StatusDetails as CorporateRecorderStatusDetails;

                    if (statusDetails != null)
                    {
                        using (MemoryStream memStream = new MemoryStream())
                        {
                            Xml.XmlWriterSettings xmlSettings = new Xml.XmlWriterSettings();
                            xmlSettings.Encoding = Encoding.UTF8;
                            xmlSettings.OmitXmlDeclaration = false;
                            using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(memStream, xmlSettings))
                            {
                                // start document
                                if (statusDetails.StatusDetailError == StatusDetailErrorType.NoError)
                                {
                                    // Without an error, the root is a details element with the
                                    // same language attribute the other element kinds write,
                                    // followed by one detail entry per figure.
                                    xmlWriter.WriteStartElement(XmlStringDetails);
                                    xmlWriter.WriteAttributeString(XmlStringLanguage, language);

                                    // CPU Peek
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_CPUPeek", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                    // Percentages and byte counts are cast to long and written by
                                    // WriteValue as invariant integers, so any fractional part is
                                    // dropped; a value such as 87.9 would be written as 87.
                                    xmlWriter.WriteValue((long)statusDetails.PeakProcessorStatusDetails.PercentProcessorTime);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();

                                    // CPU Usage
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_CPUUsage", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                    xmlWriter.WriteValue((long)statusDetails.LatestProcessorStatusDetails.PercentProcessorTime);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();

                                    // Memory Available
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    // All four memory entries come from one MemoryStatusDetails
                                    // object: available and used physical memory, then
                                    // committed-free and committed bytes for virtual memory.
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_MemoryFree", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    xmlWriter.WriteValue((long)statusDetails.MemoryStatusDetails.AvailablePhysicalMemory);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();
                                    // Memory Used
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_MemoryUsed", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    xmlWriter.WriteValue((long)statusDetails.MemoryStatusDetails.UsedPhysicalMemory);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();

                                    // Virtual Memory Available
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_VirtualMemoryFree", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    xmlWriter.WriteValue((long)statusDetails.MemoryStatusDetails.CommittedFree);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();
                                    // Virtual Memory Used
                                    xmlWriter.WriteStartElement(XmlStringDetail);
                                    xmlWriter.WriteAttributeString(XmlStringDetailName, EventServerResources.ResourceManager.GetString("StatusDetail_VirtualMemoryUsed", culture));
                                    xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                    xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                    xmlWriter.WriteValue((long)statusDetails.MemoryStatusDetails.CommittedBytes);
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();

                                    // Each network adapter adds two entries. Their labels are
                                    // resource format strings with the adapter name inserted as
                                    // the first argument, formatted with the invariant culture.
                                    foreach (INetworkAdapterStatusDetail networkAdapterStatusDetails in statusDetails.NetworkAdapterStatusDetails)
                                    {
                                        // Network
                                        xmlWriter.WriteStartElement(XmlStringDetail);
                                        xmlWriter.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, EventServerResources.ResourceManager.GetString("StatusDetail_NetworkUsage", culture), networkAdapterStatusDetails.Name));
                                        xmlWriter.WriteStartElement(XmlStringDetailInteger);
                                        xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytesPerSecond);
                                        xmlWriter.WriteValue((long)networkAdapterStatusDetails.BytesTotalPerSec);
                                        xmlWriter.WriteEndElement();
                                        xmlWriter.WriteEndElement();

                                        // Network
                                        xmlWriter.WriteStartElement(XmlStringDetail);
                                        xmlWriter.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, EventServerResources.ResourceManager.GetString("StatusDetail_NetworkUtilization", culture), networkAdapterStatusDetails.Name));
                                        xmlWriter.WriteStartElement(XmlStringDetailDecimal);
                                        xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitPercent);
                                        // Utilization is written as a string formatted in the
                                        // chosen culture, so its decimal separator follows the
                                        // language attribute rather than the invariant form of the
                                        // integer entries.
                                        xmlWriter.WriteValue(networkAdapterStatusDetails.PercentNetworkUtilization.ToString(culture));
                                        xmlWriter.WriteEndElement();
                                        xmlWriter.WriteEndElement();
                                    }

                                    //DiskStatusDetails disks forEach
                                    foreach (IDiskStatusDetail diskStatusDetails in statusDetails.DiskStatusDetails)
                                    {
                                        // Disks reported as removable get the recorder-disk label
                                        // and all others get the archive-disk label. Both write
                                        // free space in bytes, with the disk name inserted into
                                        // the label.
                                        if (diskStatusDetails.DiskType == DriverType.RemovableDisk)
                                        {
                                            // Recording hard drive
                                            xmlWriter.WriteStartElement(XmlStringDetail);
                                            xmlWriter.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, EventServerResources.ResourceManager.GetString("StatusDetail_RecorderDiskFree", culture), diskStatusDetails.Name));
                                            xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                            xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                            xmlWriter.WriteValue((long)diskStatusDetails.FreeSpace);
                                            xmlWriter.WriteEndElement();
                                            xmlWriter.WriteEndElement();
                                        }
                                        else
                                        {
                                            // Hard drive
                                            xmlWriter.WriteStartElement(XmlStringDetail);
                                            xmlWriter.WriteAttributeString(XmlStringDetailName, string.Format(CultureInfo.InvariantCulture, EventServerResources.ResourceManager.GetString("StatusDetail_ArchiveDiskFree", culture), diskStatusDetails.Name));
                                            xmlWriter.WriteStartElement(XmlStringDetailInt64);
                                            xmlWriter.WriteAttributeString(XmlStringUnit, XmlStringUnitBytes);
                                            xmlWriter.WriteValue((long)diskStatusDetails.FreeSpace);
                                            xmlWriter.WriteEndElement();
                                            xmlWriter.WriteEndElement();
                                        }
                                    }
                                    xmlWriter.WriteEndElement(); // element details

                                }
                                else
                                {
                                    // On an error, the document has a details_error root holding
                                    // one localized message and no language attribute. Only
                                    // AccessDenied and ServerUnavailable have messages.
                                    switch (statusDetails.StatusDetailError)
                                    {
                                        case StatusDetailErrorType.AccessDenied:
                                            xmlWriter.WriteStartElement(XmlStringDetailError);
                                            xmlWriter.WriteValue(EventServerResources.ResourceManager.GetString("StatusDetail_InsufficientRightsRecorder", culture));
                                            xmlWriter.WriteEndElement();
                                            break;
                                        case StatusDetailErrorType.ServerUnavailable:
                                            xmlWriter.WriteStartElement(XmlStringDetailError);
                                            xmlWriter.WriteValue(EventServerResources.ResourceManager.GetString("StatusDetail_ServerNotResponding", culture));
                                            xmlWriter.WriteEndElement();
                                            break;
                                        default:
                                            // Any other error type returns null, and leaving
                                            // through the using blocks disposes the writer and the
                                            // stream.
                                            return null;
                                    }
                                }
                                // Both branches above arrive here with a finished root element.
                                // The flush pushes the buffered XML into the stream before it is
                                // read back as text.
                                xmlWriter.Flush();
                                memStream.Seek(0, SeekOrigin.Begin);
                                string data = new StreamReader(memStream, Encoding.UTF8).ReadToEnd();
                                return data;
                            }
                        }
                    }
                }

                // Fallback document for a missing session, a non-recorder session, or details of
                // another type: a details_error root holding the server-not-available message.
                using (MemoryStream memStream = new MemoryStream())
                {
                    Xml.XmlWriterSettings xmlSettings = new Xml.XmlWriterSettings();
                    xmlSettings.Encoding = Encoding.UTF8;
                    xmlSettings.OmitXmlDeclaration = false;
                    using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(memStream, xmlSettings))
                    {
                        xmlWriter.WriteStartElement(XmlStringDetailError);
                        xmlWriter.WriteValue(EventServerResources.ResourceManager.GetString("StatusDetail_ServerNotAvailable", culture));
                        xmlWriter.WriteEndElement();
                        xmlWriter.Flush();
                        memStream.Seek(0, SeekOrigin.Begin);
                        string data = new StreamReader(memStream, Encoding.UTF8).ReadToEnd();
                        return data;
                    }
                }
            }
            catch (Exception)
            {

            }
            // Reached only after an exception has been swallowed, because every other path returns
            // inside the try.
            return null;
        }
    }
}
