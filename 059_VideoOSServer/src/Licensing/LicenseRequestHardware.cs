/*
 * Builds a hardware-based license request as XML and decides whether the current hardware set
 * needs a new activation. Enabled recorders are loaded under the license cache write lock. Each
 * recorder's usable hardware is filtered, its devices are counted into per-hardware and
 * request-wide feed dictionaries, and the hardware is merged into HardwareList. The Write
 * overrides then serialize that collected state. IsActivationRequired builds a fresh snapshot
 * through SnapshotOfCurrentHardwareToLicense and compares its hardware counts, MAC addresses and
 * camera counts with the license document. Interconnected hardware is kept apart from other
 * hardware throughout, with its own feed dictionary, channel count and XML collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.ServerLog;

using VideoOS.Licensing;

using VideoOS.Server.DataComponents;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// License request whose counts come from recorder hardware; state is accumulated on the
    /// instance, so one instance describes one gathering pass.
    /// </summary>
    internal class LicenseRequestHardware : LicenseRequestBase, ILicenseRequest
    {
        /// <summary>
        /// includeHardwareIds is forwarded to the base and decides whether real MAC addresses and
        /// serial numbers, or empty strings, are written into the hardware and ICP elements.
        /// </summary>
        public LicenseRequestHardware(ILicenseManagerComponentsProvider licenseManagerComponentsProvider,
            ILicenseFeatureProvider licenseFeatureProvider,
            ILicenseDocument licenseDocument,
            IDataComponentFactory dataComponentFactory,
            IServerLogManager serverLogManager,
            ILocalizedLogger auditAndSystemLogger,
            ILicenseDataSetComponent licenseDataSetComponent,
            bool includeHardwareIds,
            IOemResources oemResources
            )
            : base(licenseManagerComponentsProvider,
                  licenseFeatureProvider,
                  licenseDocument,
                  dataComponentFactory,
                  serverLogManager,
                  auditAndSystemLogger,
                  licenseDataSetComponent,
                  includeHardwareIds,
                  oemResources)
        {
        }

        public string GenerateLicenseRequestAsXml()
        {
            // Server, feature and SLC info, the recorder counts, grace period, DRARIVEL and system
            // builder data must all be gathered before writing, since the Write methods read only
            // the collected state.
            UpdateLicenseRequestServerInfo();

            UpdateLicenseRequestFeatureInfo();

            UpdateLicenseRequestSLCInfo();

            // The write lock is held across both the load and the per-recorder updates, so the
            // enabled recorder set cannot change while it is being counted into this request.
            LicenseDataSetComponent.LicenseCacheLock.EnterWriteLock();

            try
            {
                var recorders = LicenseDataSetComponent.LoadLicenseDataSetByEnabled(true);
                foreach (var recorderInfo in recorders.Recorders)
                {
                    // Passing false skips hardware whose MAC address is empty; each call also
                    // increments Recorders and adds the recorder's hardware to HardwareList.
                    UpdateLicenseRequestFromRecorderConfiguration(recorderInfo, false);
                }
            }
            finally
            {
                LicenseDataSetComponent.LicenseCacheLock.ExitWriteLock();
            }

            // The grace period is copied from the license document only when a license exists;
            // otherwise HardwareGracePeriod keeps whatever value it already had.
            if (HasLicense())
            {
                HardwareGracePeriod = LicenseDocument.HardwareGracePeriod;
            }

            // Each data component is disposed right after its single query, so only the returned
            // request data is kept on the instance.
            using (IMIPLicenseRequestComponent aDrarivelLicenseRequestComponent = DataComponentFactory.CreateDRARIVELLicenseRequestComponent())
            {
                DRARIVELLicenseRequest = aDrarivelLicenseRequestComponent.QueryDRARIVELLicenseRequest();
            }

            using (ISystemBuilderLicenseRequestComponent aSystemBuilderLicenseRequestComponent = DataComponentFactory.CreateSystemBuilderLicenseRequestComponent())
            {
                SystemBuilderRequest = aSystemBuilderLicenseRequestComponent.GetSystemBuilderLicenseRequest();
            }

            StringBuilder xml = new StringBuilder();
            StringWriter xmlStringWriter = null;
            try
            {
                // InvariantCulture keeps numbers and dates written through this writer independent
                // of the server's locale.
                xmlStringWriter = new StringWriter(xml, CultureInfo.InvariantCulture);

                using (XmlTextWriter request = new XmlTextWriter(xmlStringWriter))
                {
                    // From here the XmlTextWriter owns the StringWriter and closes it on dispose;
                    // clearing the local stops the finally block from disposing it a second time.
                    xmlStringWriter = null; // writing handled by request

                    request.Formatting = Formatting.Indented;
                    request.WriteStartDocument();
                    request.WriteStartElement("LicenseRequest");

                    // The "u" format gives a sortable UTC timestamp ending in Z, independent of
                    // the server's time zone.
                    request.WriteElementString("RequestTime", DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture));

                    WriteExpiresDate(request);

                    WriteSLC(request);

                    WriteSiteInformation(request);

                    WriteHardwareGracePeriod(request);

                    WriteSoftwareInformation(request);

                    WriteComputerRequestInformation(request);

                    WriteProperties(request);

                    WriteFeedRequestInformation(request);
                    WriteChannelRequestInformation(request);

                    // ICP feed and channel elements are written only when the collected Features
                    // contain the InterconnectedProducts key; otherwise the request holds no ICP
                    // sections at all.
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPFeedRequestInformation(request);
                        WriteICPChannelRequestInformation(request);
                    }
                    WriteRecorderRequestInformation(request);

                    // Non-interconnected hardware is written first, and the ICP collection follows
                    // under the same feature check.
                    WriteHardwareRequestInformation(request);
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPRequestInformation(request);
                    }
                    WriteQuadaRoInformation(request);
                    WriteSystemBuilderInformation(request);

                    request.WriteEndElement();
                    request.WriteEndDocument();
                }
            }
            finally
            {
                // Runs only when the XmlTextWriter constructor threw, because the local was
                // cleared once the writer took ownership.
                xmlStringWriter?.Dispose(); // in case creation of the XMLTextWriter failed
            }
            return xml.ToString();
        }

        /// <summary>
        /// Returns true at the first difference found, checking the cheap totals before walking
        /// each hardware entry.
        /// </summary>
        public bool IsActivationRequired()
        {
            // Check if the total number of hardware activated or deactivated have or an existing one has changed count
            ILicenseRequest snapshot = SnapshotOfCurrentHardwareToLicense;
            // When HardwareLicensing is licensed, only interconnected hardware gets the
            // per-hardware camera comparison below.
            bool hardwareLicensingLicensed = LicenseFeatureProvider.IsFeatureLicensed("HardwareLicensing");

            int nonInterconnectHardwareCount = snapshot.HardwareList.NonInterconnectHardware.Count;
            int baseStationCount = LicenseDocument.GetHardwareCount(false);
            // For example, a snapshot with 3 non-interconnected hardware entries against a
            // document that counts 2 requires activation at once.
            if (nonInterconnectHardwareCount != baseStationCount)
                return true;

            int interconnectHardwareCount = snapshot.HardwareList.InterconnectHardware.Count;
            int interconnectStationCount = LicenseDocument.GetHardwareCount(true);
            if (interconnectHardwareCount != interconnectStationCount)
                return true;

            // NO iterate and compare the mac addresses and their feed SkuNames for the hardware requiring license
            foreach (KeyValuePair<string, List<IHardwareInfo>> values in snapshot.HardwareList)
            {
                foreach (IHardwareInfo hardware in values.Value)
                {
                    // Any MAC address in the snapshot that the document does not know forces
                    // activation, even if the totals matched.
                    if (!LicenseDocument.IsMacAddressLicensed(hardware.MacAddress))
                        return true;

                    // Camera counts are compared for interconnected hardware always, and for all
                    // hardware when HardwareLicensing is not licensed.
                    if (hardware.IsInterconnectedProduct || !hardwareLicensingLicensed)
                    {
                        // NOTE: Will not take variable cost into account, assuming the hardware is not eligible for variable cost with no activated licenses to begin with
                        int requestCameraFeedsCount = hardware.Feeds["Camera"].Count;
                        int hardwareCamerasCount = LicenseDocument.GetHardwareCamerasCount(hardware.MacAddress);
                        // For example, hardware with 4 enabled camera feeds in the snapshot but 3
                        // cameras in the document requires activation.
                        if (requestCameraFeedsCount != hardwareCamerasCount)
                            return true;
                    }
                }
            }
            // Totals, MAC addresses and the required camera counts all match the document.
            return false;
        }

        /// <summary>
        /// Interconnected entries sharing a MAC address are merged into one base station entry;
        /// other hardware is passed straight to HardwareList.
        /// </summary>
        public void AddHardwareToRequest(IHardwareInfo hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException("hardware");

            if (hardware.IsInterconnectedProduct)
            {
                IHardwareInfo baseStation = HardwareList.InterconnectHardware.FirstOrDefault(h => h.MacAddress == hardware.MacAddress);
                if (baseStation != null)
                {
                    // Merging adds counts: an existing LicenseCount of 2 plus an incoming 3 gives
                    // 5, and an existing Camera feed count of 4 plus 2 gives 6.
                    baseStation.LicenseCount += hardware.LicenseCount;
                    // Appends Feeds to the Base Station object
                    foreach (var entry in hardware.Feeds)
                    {
                        baseStation.Feeds.IncrementCount(entry.Key, entry.Value.Count);
                    }
                    // The merged base station object, not the incoming one, is what gets passed to
                    // AddHardware.
                    HardwareList.AddHardware(baseStation);
                }
                else
                {
                    HardwareList.AddHardware(hardware);
                }
            }
            else
            {
                HardwareList.AddHardware(hardware);
            }

        }

        /// <summary>
        /// Each read builds a new request from the current enabled recorders, so callers that need
        /// a stable view should read it once into a local.
        /// </summary>
        public ILicenseRequest SnapshotOfCurrentHardwareToLicense
        {
            get
            {
                // The snapshot always includes hardware ids, whatever this instance was built
                // with.
                var result = new LicenseRequestHardware(
                    LicenseManagerComponentsProvider,
                    LicenseFeatureProvider,
                    LicenseDocument,
                    DataComponentFactory,
                    ServerLogManager,
                    AuditAndSystemLogger,
                    LicenseDataSetComponent,
                    true,
                    OemResourcesWrapper);

                var recorders = (ILicenseSnapshot)null;

                // Only the load is done under the lock; the recorders are counted into the
                // snapshot after the lock is released.
                LicenseDataSetComponent.LicenseCacheLock.EnterWriteLock();

                try
                {
                    recorders = LicenseDataSetComponent.LoadLicenseDataSetByEnabled(true);
                }
                finally
                {
                    LicenseDataSetComponent.LicenseCacheLock.ExitWriteLock();
                }

                foreach (var recorderInfo in recorders.Recorders)
                {
                    // Recorders that are not enabled are neither counted nor scanned for hardware.
                    if (recorderInfo.Enabled)
                    {
                        result.Recorders++;
                        // The private overload filters with this instance's providers but
                        // registers feeds and hardware on the snapshot.
                        UpdateLicenseRequestFromRecorderConfiguration(result, recorderInfo, false);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Expecting this method to only be called when creating a license request.
        /// </summary>
        /// <returns></returns>
        public string GenerateSerializedIntegrationRegistrations()
        {
            // Delegates to the base writer; no recorder or feature state is gathered here first,
            // unlike GenerateLicenseRequestAsXml.
            return WriteIntegrationInformation();
        }

        /// <summary>
        /// Adds one enabled recorder's hardware to this request; a null or disabled recorder
        /// changes nothing, not even the Recorders count.
        /// </summary>
        protected void UpdateLicenseRequestFromRecorderConfiguration(IRecorderInfo recorderInfo, bool includeEmptyMacAddresses)
        {
            if (recorderInfo != null && recorderInfo.Enabled)
            {
                Recorders++;

                foreach (IHardwareInfo hardware in recorderInfo.Hardware)
                {
                    if (!hardware.Enabled)
                        continue;

                    // Hardware whose MAC counts as empty to MacAddressUtilities is skipped
                    // silently unless includeEmptyMacAddresses is true.
                    if (!includeEmptyMacAddresses && MacAddressUtilities.IsEmptyMacAddress(hardware.MacAddress))
                        continue;

                    // Interconnected hardware contributes nothing when the InterconnectedProducts
                    // feature is not licensed.
                    if (hardware.IsInterconnectedProduct && !LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
                        continue;

                    var macAddress = hardware.MacAddress;

                    // Catches a null or empty address that got past the earlier check; it is
                    // logged to both the server log and the system log and then skipped.
                    if (string.IsNullOrEmpty(macAddress))
                    {
                        ServerLogManager?.AddLogEntry(LogEntryId.LicenseNoMacAddressForHardware, hardware.Name);

                        AuditAndSystemLogger.SystemLog(LogLevel.Error,
                            LogEntryId.LicenseNoMacAddressForHardware, Guid.Empty, Environment.MachineName, SourceType.Server,
                            () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseNoMacAddressForHardware, hardware.Name);
                        continue;
                    }

                    // Feeds are registered before the hardware is added, so the duplicate check in
                    // ValidateDeviceForLicensing compares only against hardware added earlier.
                    RegisterFeeds(hardware);
                    AddHardwareToRequest(hardware);
                }
            }
        }

        protected override void WriteHardwareRequestInformation(XmlTextWriter request)
        {
            request.WriteStartElement("HardwareCollection");

            // Only non-interconnected hardware is written here; interconnected entries go to the
            // ICPCollection instead.
            foreach (IHardwareInfo hardware in HardwareList.NonInterconnectHardware)
            {
                request.WriteStartElement("Hardware");
                {
                    WriteFeedRequestInformation(request, hardware.Feeds);

                    if (IncludeHardwareIds)
                    {
                        request.WriteElementString("MacAddress", hardware.MacAddress);
                        request.WriteElementString("SerialNumber", hardware.SerialNumber);
                    }
                    else
                    {
                        // If the hardware is not licensed to influence the request then to avoid activation issues moving in and out of the acceptable grace period the hardware ids are not included.
                        request.WriteElementString("MacAddress", string.Empty);
                        request.WriteElementString("SerialNumber", string.Empty);
                    }
                    // The hashed MAC is written as Key in both branches, so each entry stays
                    // identifiable even when the raw ids are blanked.
                    request.WriteElementString("Key", hardware.MacAddressHashed);

                    request.WriteStartElement("Driver");
                    {
                        request.WriteElementString("Name", hardware.DriverName);
                        request.WriteElementString("Version", hardware.DriverVersion);
                        // DriverNumber is formatted with InvariantCulture so the number does not
                        // depend on the server's locale.
                        request.WriteElementString("Number", hardware.DriverNumber.ToString(CultureInfo.InvariantCulture));
                    }
                    request.WriteEndElement();

                    WritePortsToRequestInformation(request, hardware.Ports);

                    // System builder status
                    request.WriteElementString("Model", hardware.DetectedModel);

                    // Server-specific details for this hardware are looked up by its raw MAC
                    // address, even when that address is not written out.
                    WriteServerHardwareRequestInformation(request, hardware.MacAddress);
                }
                request.WriteEndElement();
            }
            request.WriteEndElement();
        }

        /// <summary>
        /// Writes one ICP element per interconnected entry in HardwareList, after merging, so base
        /// stations that share a MAC address appear once.
        /// </summary>
        protected override void WriteICPRequestInformation(XmlTextWriter request)
        {
            request.WriteStartElement("ICPCollection");

            foreach (IHardwareInfo hardware in HardwareList.InterconnectHardware)
            {
                request.WriteStartElement("ICP");
                {
                    WriteFeedRequestInformation(request, hardware.Feeds);

                    if (IncludeHardwareIds)
                    {
                        // For interconnected hardware the MAC address value is written under the
                        // SystemID element.
                        request.WriteElementString("SystemID", hardware.MacAddress);
                        request.WriteElementString("SerialNumber", hardware.SerialNumber);
                    }
                    else
                    {
                        // If the hardware is not licensed to influence the request then to avoid activation issues moving in and out of the acceptable grace period the hardware ids are not included.
                        request.WriteElementString("SystemID", string.Empty);
                        request.WriteElementString("SerialNumber", string.Empty);
                    }
                    // The key is hashed here from the raw MAC address, while the
                    // non-interconnected writer uses the precomputed MacAddressHashed.
                    string macAddress = MacAddressUtilities.CreateMacAddressHashString(hardware.MacAddress);
                    request.WriteElementString("Key", macAddress);
                    request.WriteStartElement("Driver");
                    {
                        request.WriteElementString("Name", hardware.DriverName);
                        request.WriteElementString("Version", hardware.DriverVersion);
                    }
                    request.WriteEndElement();
                }
                request.WriteEndElement();
            }
            request.WriteEndElement();
        }

        /// <summary>
        /// Writes the total device channel count for non-interconnected hardware as the Count
        /// attribute of DeviceChannels.
        /// </summary>
        protected override void WriteChannelRequestInformation(XmlTextWriter request)
        {
            int deviceChannels = 0;

            foreach (IHardwareInfo hardware in HardwareList.NonInterconnectHardware)
            {
                // Hardware with ChannelLicenseCount 1 counts as one channel however many cameras
                // it has.
                if (hardware.ChannelLicenseCount == 1)
                {
                    deviceChannels++;
                }
                else
                {
                    if (hardware.Feeds.TryGetValue("Camera", out ILicenseFeed camera))
                    {
                        // At least one channel per hardware: with one entry at ChannelLicenseCount
                        // 1 and 4 cameras, one with 3 cameras and one with 0 cameras, the total is
                        // 1 + 3 + 1 = 5.
                        deviceChannels += Math.Max(1, camera.Count);
                    }
                    else
                    {
                        // no camera, count 1 anyway...
                        deviceChannels++;
                    }
                }
            }
            request.WriteStartElement("DeviceChannels");
            request.WriteAttributeString("Count", deviceChannels.ToString(CultureInfo.InvariantCulture)); // target device or "floating" hardware
            request.WriteEndElement();
        }

        /// <summary>
        /// Same counting as device channels but without the ChannelLicenseCount rule:
        /// interconnected entries with 2, 0 and 5 cameras give 2 + 1 + 5 = 8.
        /// </summary>
        protected override void WriteICPChannelRequestInformation(XmlTextWriter request)
        {
            int icpChannels = 0;

            foreach (IHardwareInfo hardware in HardwareList.InterconnectHardware)
            {
                if (hardware.Feeds.TryGetValue("Camera", out ILicenseFeed camera))
                {
                    icpChannels += Math.Max(1, camera.Count);
                }
                else
                {
                    // no camera, count 1 anyway...
                    icpChannels++;
                }
            }

            request.WriteStartElement("ICPChannels");
            request.WriteAttributeString("Count", icpChannels.ToString(CultureInfo.InvariantCulture));
            request.WriteEndElement();
        }

        private void RegisterFeeds(IHardwareInfo hardware)
        {
            // Interconnected devices are totaled in ICPFeeds and all others in Feeds, keeping the
            // two request-wide totals apart.
            IFeedDictionary globality = hardware.IsInterconnectedProduct ? ICPFeeds : Feeds;
            DefaultLicenseMethod(globality, hardware);
        }

        /// <summary>
        /// Counts accumulate both on the hardware object itself and in the request-wide dictionary
        /// passed in.
        /// </summary>
        private void DefaultLicenseMethod(IFeedDictionary feeds, IHardwareInfo hardware)
        {
            foreach (IDeviceInfo device in hardware.Devices)
            {
                if (ValidateDeviceForLicensing(device, hardware))
                {
                    // Ports count every validated device, while feeds below count only enabled
                    // ones: 3 cameras with 1 disabled add 3 ports but 2 feeds.
                    hardware.Ports.IncrementCount(device.DeviceType);

                    if (device.Enabled)
                    {
                        hardware.Feeds.IncrementCount(device.DeviceType);
                        feeds.IncrementCount(device.DeviceType);
                    }
                }
            }

        }

        /// <summary>
        /// If the hardware is an interconnected hardware, check if this is a duplicate for the camera.
        /// Cameras are never supposed to be written twice in the license request.
        /// </summary>
        /// <param name="device">A device connected to a hardware</param>
        /// <param name="hardware">The hardware device connected to the server</param>
        /// <returns>A boolean value indicating if the device should be added to the license request or not</returns>
        private bool ValidateDeviceForLicensing(IDeviceInfo device, IHardwareInfo hardware)
        {
            // Non-interconnected devices always pass; duplicates are looked for only among
            // interconnected entries with the same MAC address.
            if (hardware.IsInterconnectedProduct)
            {
                IHardwareInfo interconnectHardware = HardwareList.InterconnectHardware
                    .FirstOrDefault(h => h.MacAddress == hardware.MacAddress);
                if (interconnectHardware != null)
                {
                    // Devices are matched by OriginalDeviceId, so a device already held by the
                    // existing base station entry is not counted twice.
                    if (interconnectHardware.Devices.Any(d => d.OriginalDeviceId == device.OriginalDeviceId))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Snapshot variant of the recorder update: it neither checks the recorder's Enabled flag
        /// nor increments Recorders, leaving both to the caller.
        /// </summary>
        private void UpdateLicenseRequestFromRecorderConfiguration(LicenseRequestHardware licenseRequest, IRecorderInfo recorderInfo, bool includeEmptyMacAddresses)
        {
            foreach (IHardwareInfo hardware in recorderInfo.Hardware)
            {
                if (!hardware.Enabled)
                    continue;

                if (!includeEmptyMacAddresses && MacAddressUtilities.IsEmptyMacAddress(hardware.MacAddress))
                    continue;

                if (hardware.IsInterconnectedProduct && !LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
                    continue;

                // Hardware with a null or empty MAC address is logged to both logs and left out of
                // the snapshot.
                if (string.IsNullOrEmpty(hardware.MacAddress))
                {
                    ServerLogManager?.AddLogEntry(LogEntryId.LicenseNoMacAddressForHardware, hardware.Name);

                    AuditAndSystemLogger.SystemLog(LogLevel.Error,
                        LogEntryId.LicenseNoMacAddressForHardware, Guid.Empty, Environment.MachineName, SourceType.Server,
                        () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseNoMacAddressForHardware, hardware.Name);

                    continue;
                }

                // Calls go to the target request, so its HardwareList and feed totals are filled
                // while this instance stays unchanged.
                licenseRequest.RegisterFeeds(hardware);
                licenseRequest.AddHardwareToRequest(hardware);
            }
        }
    }
}
