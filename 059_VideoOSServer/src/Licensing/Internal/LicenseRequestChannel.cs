using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Server.DataComponents;
using VideoOS.Licensing;

namespace VideoOS.Server.Licensing.Internal
{
    #region ILicenseRequest Implementation

    /// <summary>
    /// Implements the <see cref="VideoOS.Common.Interfaces.Licensing.ILicenseRequest"/> methods.
    /// </summary>
    /// <seealso cref="VideoOS.Server.Licensing.Internal.LicenseRequestBase" />
    /// <seealso cref="VideoOS.Common.Interfaces.Licensing.ILicenseRequest" />
    internal class LicenseRequestChannel : LicenseRequestBase, ILicenseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseRequestChannel"/> class.
        /// </summary>
        /// <param name="licenseManagerComponentsProvider">The license manager components provider.</param>
        /// <param name="licenseFeatureProvider">The License Feature Provider.</param>
        /// <param name="licenseDocument">The license document interface.</param>
        /// <param name="dataComponentFactory">The data component factory.</param>
        /// <param name="serverLogManager">The server log manager.</param>
        /// <param name="licenseDataSetComponent">The license data set component.</param>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <param name="includeHardwareIds">Include HardwareIDs in the collection process.</param>
        /// <param name="oemResources">The oem resources.</param>
        public LicenseRequestChannel(ILicenseManagerComponentsProvider licenseManagerComponentsProvider, ILicenseFeatureProvider licenseFeatureProvider, ILicenseDocument licenseDocument, IDataComponentFactory dataComponentFactory, IServerLogManager serverLogManager, ILicenseDataSetComponent licenseDataSetComponent, Guid recorderId, bool includeHardwareIds, IOemResources oemResources)
            : base(licenseManagerComponentsProvider, licenseFeatureProvider, licenseDocument, dataComponentFactory, serverLogManager, licenseDataSetComponent, recorderId, includeHardwareIds, oemResources)
        {
        }

        /// <summary>
        /// Generates the license request file contents as XML.
        /// </summary>
        /// <returns>The XML as a string for writing to a file.</returns>
        public string GenerateLicenseRequestAsXml()
        {
            // The counts are rebuilt from scratch on every call. Without this clear, each
            // generation would add the recorders, feeds and hardware again on top of the previous
            // totals.
            ClearExistingHardwareDetails();
            UpdateLicenseRequestServerInfo();
            UpdateLicenseRequestFeatureInfo();
            UpdateLicenseRequestSLCInfo();

            // The write lock is held for the load and for the whole per-recorder update, so the
            // cached data sets cannot change while the counts are gathered. Only enabled recorders
            // are loaded.
            LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
            try
            {
                KeyValuePair<Guid, LicenseDataSet>[] recordersLicenseDataSets = LicenseDataSetComponent.LoadRecorderLicenseDataSetsByEnabled(true);
                foreach (KeyValuePair<Guid, LicenseDataSet> item in recordersLicenseDataSets)
                    UpdateLicenseRequestFromRecorderConfiguration(this, item.Value, item.Key, false);
            }
            finally
            {
                LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
            }
            // The grace period is copied from the licence document only when a licence exists.
            // Otherwise the current value is kept.
            if (this.HasLicense())
                this.HardwareGracePeriod = LicenseDocument.HardwareGracePeriod;

            using (IMIPLicenseRequestComponent drarivelLicenseRequestComponent = DataComponentFactory.CreateDRARIVELLicenseRequestComponent())
                DRARIVELLicenseRequest = drarivelLicenseRequestComponent.QueryDRARIVELLicenseRequest();

            using (ISystemBuilderLicenseRequestComponent systemBuilderLicenseRequestComponent = DataComponentFactory.CreateSystemBuilderLicenseRequestComponent())
                SystemBuilderRequest = systemBuilderLicenseRequestComponent.GetSystemBuilderLicenseRequest();

            return BuildXmlRequest();
        }

        /// <summary>
        /// Determines whether an activation in required that would require an increase in the amount of licenses required.
        /// </summary>
        /// <returns><c>true</c> if an increase in channel license count is required; otherwise, <c>false</c>.</returns>
        public bool IsActivationRequired()
        {
            ILicenseRequest currentSnapshot = SnapshotOfCurrentHardwareToLicense;

            var channelLicensingEnabled = LicenseFeatureProvider.IsFeatureLicensed("ChannelLicensing");

            // Hardware counts are compared separately for ordinary and interconnected hardware. A
            // change in either total means activation is required, even when the combined total is
            // the same.
            var currentSnapshotHardwareCount = currentSnapshot.HardwareList.Count(h => !h.Value.IsInterconnectedProduct);
            var licenseDocumentHardwareCount = LicenseDocument.GetHardwareCount(false);
            if (currentSnapshotHardwareCount != licenseDocumentHardwareCount)
            {
                return true;
            }

            var currentICPHardwareCount = currentSnapshot.HardwareList.Count(h => h.Value.IsInterconnectedProduct);
            var licenseDocumentICPHardwareCount = LicenseDocument.GetHardwareCount(true);
            if (currentICPHardwareCount != licenseDocumentICPHardwareCount)
            {
                return true;
            }

            // Each snapshot entry must have its MAC address in the licence document. The per-MAC
            // camera count is only compared for interconnected hardware, or when channel licensing
            // is off. With channel licensing on, ordinary hardware is matched by MAC address
            // alone.
            foreach (var hardwareInfo in currentSnapshot.HardwareList)
            {
                // Check if license document contains the mac address
                if (!LicenseDocument.IsMacAddressLicensed(hardwareInfo.Value.MacAddress))
                {
                    return true;
                }

                // Check if license document contains the right number of camera licenses for the mac address
                if ((hardwareInfo.Value.IsInterconnectedProduct || !channelLicensingEnabled))
                {
                    // The indexer assumes every hardware entry has a "Camera" feed key. Feeds are
                    // filled only through IncrementCount, so a hardware entry with no camera
                    // device depends on how that dictionary answers an unknown key.
                    var currentSnapshotHardwareCameraCount = hardwareInfo.Value.Feeds["Camera"].Count;
                    var licenseDocumentHardwareCameraCount = LicenseDocument.GetHardwareCamerasCount(hardwareInfo.Value.MacAddress);
                    if (currentSnapshotHardwareCameraCount != licenseDocumentHardwareCameraCount)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the hardware to the request.
        /// </summary>
        /// <param name="hardware">The hardware to add to the request.</param>
        /// <exception cref="System.ArgumentNullException">hardware - Cannot be null</exception>
        public void AddHardwareToRequest(IHardwareInfo hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException("hardware");

            if (hardware.IsInterconnectedProduct)
            {
                // Interconnected hardware is keyed by MAC address. When a second recorder reports
                // the same box, its licence count and feed counts are merged into the existing
                // entry instead of replacing it. For example, two recorders each reporting 4
                // cameras on one box give a single entry with 8.
                KeyValuePair<string, IHardwareInfo> existingCacheKeyAndHardwareInfo =
                    HardwareList.FirstOrDefault(h => h.Key == hardware.MacAddress);
                if (existingCacheKeyAndHardwareInfo.Key != null)
                {
                    // Adding the same BoxMacAddress twice increases the license count for the cache
                    existingCacheKeyAndHardwareInfo.Value.LicenseCount += hardware.LicenseCount;

                    // adding the same BoxMacAddress twice also increases the feed count for the recorder
                    foreach (KeyValuePair<string, ILicenseFeed> kvp in hardware.Feeds)
                    {
                        existingCacheKeyAndHardwareInfo.Value.Feeds.IncrementCount(kvp.Key, kvp.Value.Count);
                    }

                    HardwareList.AddOrUpdate(existingCacheKeyAndHardwareInfo.Value);
                    return;
                }
                else
                {
                    this.HardwareList.AddOrUpdate(hardware);
                }
            }
            else
            {
                // Ordinary hardware is stored with AddOrUpdate, so a later entry with the same key
                // replaces the earlier one instead of being summed.
                this.HardwareList.AddOrUpdate(hardware);
            }
        }

        /// <summary>
        /// We update the feeds with each device that we validate is on that hardware.
        /// </summary>
        /// <param name="hardwareInfo">The hardware info.</param>
        /// <exception cref="System.ArgumentNullException">hardwareInfo - Cannot be null</exception>
        public void RegisterFeeds(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            // Interconnected hardware is counted in ICPFeeds and everything else in Feeds, so the
            // two totals are written to separate XML sections.
            IFeedDictionary licFeeds = hardwareInfo.IsInterconnectedProduct ? this.ICPFeeds : this.Feeds;
            DefaultLicenseMethod(licFeeds, hardwareInfo);
        }

        /// <summary>
        /// Takes the current legacy hardware ID collection and creates a license request for it (used to determine if the current set value matches the license document).
        /// </summary>
        /// <value>An <see cref="ILicenseRequest"/> with the state of the current recorder assumimg all the hardware enabled would have been licensed.</value>
        public ILicenseRequest SnapshotOfCurrentHardwareToLicense
        {
            get
            {
                // This builds a new request with Guid.Empty as the recorder id. It is filled from
                // the database on every read and not cached, so each access costs a full load.
                // Callers such as IsActivationRequired should read it once and keep the result.
                ILicenseRequest snapshotOfCurrentHardwareToLicense =
                    new LicenseRequestChannel(this.LicenseManagerComponentsProvider, this.LicenseFeatureProvider, this.LicenseDocument, this.DataComponentFactory, this.ServerLogManager,
                        this.LicenseDataSetComponent, Guid.Empty, true, this.OemResourcesWrapper);

                // Design Note: DO NOT Cache the results of the following query. We must always fetch up-to-date values from the database.
                KeyValuePair<Guid, LicenseDataSet>[] recordersLicenseDataSets;
                LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
                try
                {
                    recordersLicenseDataSets = LicenseDataSetComponent.LoadRecorderLicenseDataSetsByEnabled(true);
                }
                finally
                {
                    LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
                }
                foreach (var recorderConfig in recordersLicenseDataSets)
                    UpdateLicenseRequestFromRecorderConfiguration(snapshotOfCurrentHardwareToLicense, recorderConfig.Value, recorderConfig.Key, false);

                return snapshotOfCurrentHardwareToLicense;
            }
        }

        /// <summary>
        /// Determines whether [the specified recorder row] [is hardware exempt from license].
        /// </summary>
        /// <param name="recorderRow">The recorder row.</param>
        /// <param name="hardwareRow">The hardware row.</param>
        /// <param name="includeEmptyMacAddresses">if set to <c>true</c> [include empty mac addresses].</param>
        /// <param name="macAddress">The mac address.</param>
        /// <returns></returns>
        private bool IsHardwareExemptFromLicense(LicenseDataSet.RecordersRow recorderRow, LicenseDataSet.HardwareRow hardwareRow, bool includeEmptyMacAddresses, string macAddress)
        {
            // are they even the same recorder
            if (!String.Equals(recorderRow.IDRecorder, hardwareRow.IDRecorder, StringComparison.OrdinalIgnoreCase))
                return true;

            // is the hardware enabled
            if (!hardwareRow.Enabled)
                return true;

            // is a mac address missing
            if (!includeEmptyMacAddresses && MacAddressUtilities.IsEmptyMacAddress(hardwareRow.MacAddress))
                return true;

            // is it an ICP and we allow it?
            if (hardwareRow.IsInterconnectedProduct && !this.LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
                return true;

            // This check is reached only after the earlier exemptions pass. An empty MAC that was
            // allowed through by includeEmptyMacAddresses, or any null MAC, is logged and excluded
            // here.
            if (String.IsNullOrEmpty(macAddress))
            {
                this.ServerLogManager?.AddLogEntry(LogEntryId.LicenseRequestExcludingHardware, new string[] { hardwareRow.Name });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the license request from recorder configuration.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="recorderLicenseDataSet">The recorder license data set.</param>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <param name="includeEmptyMacAddresses">if set to <c>true</c> [include empty mac addresses].</param>
        /// <exception cref="System.ArgumentNullException">
        /// request - Cannot be null
        /// or
        /// recorderLicenseDataSet - Cannot be null
        /// </exception>
        protected void UpdateLicenseRequestFromRecorderConfiguration(ILicenseRequest request, LicenseDataSet recorderLicenseDataSet, Guid recorderId, bool includeEmptyMacAddresses)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            if (recorderLicenseDataSet == null)
                throw new ArgumentNullException(nameof(recorderLicenseDataSet));

            // Nothing is added unless this data set contains an enabled recorder matching
            // recorderId. The check also increments request.Recorders as a side effect.
            if (!ValidateEnabledRecorders(request, recorderLicenseDataSet, recorderId))
                return;

            foreach (var recorderRow in recorderLicenseDataSet.Recorders)
            {
                ILicenseDeviceInfo licenseDeviceInfo = this.LicenseManagerComponentsProvider.CreateLicenseDeviceInfo();
                if (licenseDeviceInfo != null)
                {
                    // licenseDeviceInfo may be null. In that case transfer and preload counts are
                    // simply not applied to the hardware.
                    licenseDeviceInfo.Initialize(recorderRow.DevicePackInfo);
                }

                foreach (var hardwareRow in recorderLicenseDataSet.Hardware)
                {
                    string macAddress = hardwareRow.MacAddress;

                    if (IsHardwareExemptFromLicense(recorderRow, hardwareRow, includeEmptyMacAddresses, macAddress))
                    {
                        continue;
                    }

                    Guid hardwareId = new Guid(hardwareRow.IDHardware);
                    // The MAC is upper-cased before it is stored, so that key comparisons in
                    // AddHardwareToRequest and ValidateDeviceForLicensing match regardless of
                    // case.
                    macAddress = macAddress.ToUpperInvariant();

                    // A missing value becomes the literal "Unknown", so the XML never carries a
                    // null for these fields.
                    string hardwareSerialNumber = hardwareRow.SerialNumber ?? "Unknown";
                    string hardwareDriverName = hardwareRow.DriverName ?? "Unknown";
                    string hardwareDriverVersion = hardwareRow.DriverVersion ?? "Unknown";
                    string hardwareDetectedModel = hardwareRow.DetectedModel ?? "Unknown";

                    List<IDeviceInfo> deviceList = recorderLicenseDataSet.Devices.FindByIDHardware(hardwareId).Select(d => (IDeviceInfo)LicenseFactory.CreateNewDeviceInfo(new Guid(d.IDDevice), new Guid(d.OriginalIdDevice), d.DeviceType, d.Enabled)).ToList();
                    IHardwareInfo hardwareInfo = LicenseFactory.CreateNewHardwareInfo(hardwareId, hardwareRow.Name, hardwareRow.Enabled, macAddress, hardwareSerialNumber,
                        hardwareDriverName, hardwareDriverVersion, hardwareDetectedModel, hardwareRow.VendorProductID, hardwareRow.IsInterconnectedProduct, deviceList);

                    if (licenseDeviceInfo != null)
                    {
                        // update license information if any License related counts such as transfers or preloads are available
                        licenseDeviceInfo.UpdateLicenseInfo(hardwareInfo);
                    }

                    // Feeds must be registered before the hardware is added.
                    // ValidateDeviceForLicensing looks in HardwareList for devices already
                    // recorded on the same interconnected box, and it must not find the current
                    // hardware yet. Otherwise all of its own devices would be skipped.
                    request.RegisterFeeds(hardwareInfo);
                    request.AddHardwareToRequest(hardwareInfo);
                }
            }
        }

        /// <summary>
        /// Builds the XML request.
        /// </summary>
        /// <returns>The license request as a properly formatted XML file for submission</returns>
        private string BuildXmlRequest()
        {
            StringBuilder sb = new StringBuilder(4096);
            using (StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(sw))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;

                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("LicenseRequest");
                    // The "u" format gives a sortable UTC time such as "2000-01-31 13:05:00Z",
                    // independent of the server's culture.
                    xmlTextWriter.WriteElementString("RequestTime", DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture));
                    WriteExpiresDate(xmlTextWriter);
                    WriteSLC(xmlTextWriter);
                    WriteSiteInformation(xmlTextWriter);
                    WriteHardwareGracePeriod(xmlTextWriter);
                    WriteSoftwareInformation(xmlTextWriter);
                    WriteComputerRequestInformation(xmlTextWriter);
                    this.WriteProperties(xmlTextWriter);
                    WriteFeedRequestInformation(xmlTextWriter);
                    WriteChannelRequestInformation(xmlTextWriter);
                    // The interconnected sections are written only when that feature was recorded
                    // in Features. Features is cleared at the start of generation.
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPFeedRequestInformation(xmlTextWriter);
                        WriteICPChannelRequestInformation(xmlTextWriter);
                    }
                    WriteRecorderRequestInformation(xmlTextWriter);
                    WriteHardwareRequestInformation(xmlTextWriter);
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPRequestInformation(xmlTextWriter);
                    }
                    WriteQuadaRoInformation(xmlTextWriter);
                    WriteSystemBuilderInformation(xmlTextWriter);

                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Default license method registers all devices in the packaged recorder configuration with the license.
        /// </summary>
        /// <param name="feeds">The feeds.</param>
        /// <param name="hardware">The hardware.</param>
        private void DefaultLicenseMethod(IFeedDictionary feeds, IHardwareInfo hardware)
        {
            foreach (var deviceInfo in hardware.Devices)
            {
                if (!ValidateDeviceForLicensing(deviceInfo, hardware))
                    continue;

                // Every device that passes validation counts as a port, but only enabled devices
                // count as feeds. For example, 3 cameras with 1 disabled give 3 ports and 2 feeds.
                hardware.Ports.IncrementCount(deviceInfo.DeviceType);
                if (deviceInfo.Enabled)
                {
                    hardware.Feeds.IncrementCount(deviceInfo.DeviceType);
                    feeds.IncrementCount(deviceInfo.DeviceType);
                }
            }
        }

        /// <summary>
        /// Verify whether a device should be registered with the license.
        /// This excludes special cases where certain devices shouldn't be licensed.
        /// Example case: Devices from different RecorderServers on the same Interconnected Products.
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="hardwareInfo"></param>
        /// <returns></returns>
        private bool ValidateDeviceForLicensing(IDeviceInfo deviceInfo, IHardwareInfo hardwareInfo)
        {
            // If the device is from another recorder server it shouldn't be registered to the license
            if (hardwareInfo.IsInterconnectedProduct)
            {
                KeyValuePair<string, IHardwareInfo> existingCacheKeyAndHardwareInfo =
                    HardwareList.FirstOrDefault(h => h.Value.MacAddress == hardwareInfo.MacAddress);
                // A device whose OriginalDeviceId is already present on the same interconnected
                // box is skipped, so a device reported by more than one recorder is licensed only
                // once.
                if (existingCacheKeyAndHardwareInfo.Key != null && existingCacheKeyAndHardwareInfo.Value.Devices.Any(d => d.OriginalDeviceId == deviceInfo.OriginalDeviceId))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the properties, hardware list and feeds to ensure no counts are persisted when rebuilding the Node.
        /// </summary>
        private void ClearExistingHardwareDetails()
        {
            Recorders = 0;
            Properties.Clear();
            HardwareList.Clear();
            Feeds.Clear();
            ICPFeeds.Clear();
            Features.Clear();
        }

        /// <summary>
        /// Validates the enabled recorders.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="recorderLicenseDataSet">The recorder license data set.</param>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <returns></returns>
        private static bool ValidateEnabledRecorders(ILicenseRequest request, LicenseDataSet recorderLicenseDataSet, Guid recorderId)
        {
            foreach (LicenseDataSet.RecordersRow recorderRow in recorderLicenseDataSet.Recorders)
            {
                // increment the active recorder count
                if (recorderRow.Enabled && recorderId == new Guid(recorderRow.IDRecorder))
                    request.Recorders++;
            }
            // The result relies on the running total in request.Recorders, not only on matches in
            // this data set. Once any earlier data set has matched, every later call returns true.
            return request.Recorders > 0;
        }
    }

    #endregion
}
