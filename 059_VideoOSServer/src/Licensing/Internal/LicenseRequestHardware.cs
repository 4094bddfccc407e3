using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Licensing;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Licensing.Internal;

namespace VideoOS.Server.Licensing.Internal
{
    /// <summary>
    /// The LicenseRequestHardware class is used to generate a license request.
    /// This generated license request does not contain any license information.
    /// This class is used to create a unique license request for a server computer.
    /// It is used after the installation is complete or the user installs more hardware
    /// than they are licensed for. The generated request can be saved as a xml file,
    /// which gets later sent to a customer portal for generating a license file.
    /// </summary>
    internal class LicenseRequestHardware : LicenseRequestBase, ILicenseRequest
    {
        #region Constructors

        /// <summary>
        /// Base constructor for the LicenseRequest class. Called with a null recorder guid,
        /// the license request will be generated for the whole system.
        /// </summary>
        /// <param name="licenseManagerComponentsProvider">Provides the ILicenseManager component. required for communication with the Product defined License server.</param>
        /// <param name="licenseFeatureProvider">Object used to verify the creation of a LicenseDocument object and to check the installed features.</param>
        /// <param name="licenseDocument">An existing LicenseDocument.</param>
        /// <param name="dataComponentFactory">Used to get an <see cref="ILicenseComponent"/> implementation for configuring licensing</param>
        /// <param name="serverLogManager">Optional IServerLogManager reference. Results in no logging to log server</param>
        /// <param name="licenseDataSetComponent">License DataSet Component, for loading Device Pack Services.</param>
        /// <param name="recorderId">The recorderId for generating a License Request for a single recorder. Use Guid.Empty for a system wide License Request.</param>
        /// <param name="includeHardwareIds">Original HW Devices have id's that are changed when they are turned into ICP's. Set this to true if that shall be used (mainly for unit tests)</param>
        public LicenseRequestHardware(
            ILicenseManagerComponentsProvider licenseManagerComponentsProvider,
            ILicenseFeatureProvider licenseFeatureProvider,
            ILicenseDocument licenseDocument,
            IDataComponentFactory dataComponentFactory,
            IServerLogManager serverLogManager,
            ILicenseDataSetComponent licenseDataSetComponent,
            Guid recorderId,
            bool includeHardwareIds,
            IOemResources oemResources)
            : base(licenseManagerComponentsProvider, licenseFeatureProvider, licenseDocument, dataComponentFactory, serverLogManager, licenseDataSetComponent, recorderId, includeHardwareIds, oemResources)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Generates a license request from the LicenseDataSetComponent.
        /// </summary>
        /// <returns>License request Xml string.</returns>
        public string GenerateLicenseRequestAsXml()
        {
            // Server, feature and SLC information are filled in before the recorders are read, so
            // the request already has its base data when hardware is added.
            UpdateLicenseRequestServerInfo();
            UpdateLicenseRequestFeatureInfo();
            UpdateLicenseRequestSLCInfo();

            // Go through each recorder
            LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
            // The write lock is held for the whole loop, so the data sets cannot change while
            // hardware and feeds are being counted.
            try
            {
                // Update data from LicenseDataSetComponent
                KeyValuePair<Guid, LicenseDataSet>[] recorders = LicenseDataSetComponent.LoadRecorderLicenseDataSetsByEnabled(true);
                foreach (KeyValuePair<Guid, LicenseDataSet> pair in recorders)
                {
                    UpdateLicenseRequestFromRecorderConfiguration(pair.Value, pair.Key, false);
                }
            }
            finally
            {
                LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
            }

            // The grace period is only copied when a license exists; otherwise the value already
            // on this object is written.
            if (HasLicense())
            {
                HardwareGracePeriod = LicenseDocument.HardwareGracePeriod;
            }

            // Add DRARIVEL Licensing
            using (IMIPLicenseRequestComponent service = DataComponentFactory.CreateDRARIVELLicenseRequestComponent())
            {
                DRARIVELLicenseRequest = service.QueryDRARIVELLicenseRequest();
            }

            // SBL request information (used to generate SLC)
            using (ISystemBuilderLicenseRequestComponent service = DataComponentFactory.CreateSystemBuilderLicenseRequestComponent())
            {
                SystemBuilderRequest = service.GetSystemBuilderLicenseRequest();
            }

            // Write the formatted XML data to a string
            StringBuilder sb = new StringBuilder();
            // The invariant culture keeps the numbers and dates in the XML the same on every
            // server locale.
            using (StringWriter sw = new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter textWriter = new XmlTextWriter(sw))
                {
                    textWriter.Formatting = Formatting.Indented;
                    textWriter.WriteStartDocument();

                    // Root element
                    textWriter.WriteStartElement("LicenseRequest");

                    // Request Time
                    textWriter.WriteElementString("RequestTime", DateTime.UtcNow.ToString("u", System.Globalization.CultureInfo.InvariantCulture));

                    WriteExpiresDate(textWriter);
                    WriteSLC(textWriter);

                    // System Information
                    WriteSiteInformation(textWriter);
                    WriteHardwareGracePeriod(textWriter);
                    WriteSoftwareInformation(textWriter);
                    WriteComputerRequestInformation(textWriter);
                    WriteProperties(textWriter);

                    // Global feed and channel information
                    WriteFeedRequestInformation(textWriter);
                    WriteChannelRequestInformation(textWriter);

                    // ICP feed and channel information
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPFeedRequestInformation(textWriter);
                        WriteICPChannelRequestInformation(textWriter);
                    }

                    // Recorder Information
                    WriteRecorderRequestInformation(textWriter);

                    // Hardware Information
                    WriteHardwareRequestInformation(textWriter);

                    // ICP Information
                    if (Features.ContainsKey("InterconnectedProducts"))
                    {
                        WriteICPRequestInformation(textWriter);
                    }

                    // DRARIVEL Information
                    WriteQuadaRoInformation(textWriter);

                    // System Builder Information
                    WriteSystemBuilderInformation(textWriter);

                    // Root element
                    textWriter.WriteEndElement();

                    textWriter.WriteEndDocument();
                    // The writer is closed inside the using block so all buffered output reaches
                    // the StringBuilder before it is read below.
                    textWriter.Close();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Determines if an activation is required. If this is true, then the LicenseRequest should be activated,
        /// otherwise the client will start to cache.
        /// </summary>
        /// <returns>Is an activation required?</returns>
        public bool IsActivationRequired()
        {
            // Each read of this property builds a new request from the current configuration, so
            // the checks below compare live hardware with the license and do not use this object's
            // state.
            ILicenseRequest snapshot = SnapshotOfCurrentHardwareToLicense;

            bool isHardwareLicensingFeatureLicensed = LicenseFeatureProvider.IsFeatureLicensed("HardwareLicensing");

            // Check to see if the license request has more incomplete hardware devices than the license, if this is true and
            // the server was restarted, the client would start to cache.

            //
            // Verify that the License Request has the same number of ICP's and normal Hardware devices as the current
            // License Document.
            //
            int normalHardwareCount = snapshot.HardwareList.Count(h => !h.Value.IsInterconnectedProduct);

            int normalLicenseHardwareCount = LicenseDocument.GetHardwareCount(false);
            // A different number of normal or ICP hardware entries means hardware was added or
            // removed, so activation is needed before any per-device check.
            if (normalHardwareCount != normalLicenseHardwareCount)
            {
                return true;
            }

            int icpHardwareCount = snapshot.HardwareList.Count(h => h.Value.IsInterconnectedProduct);
            int icpLicenseHardwareCount = LicenseDocument.GetHardwareCount(true);
            if (icpHardwareCount != icpLicenseHardwareCount)
            {
                return true;
            }

            //
            // Verify that each Hardware Device added has the same number of cameras that was applied
            //
            foreach (KeyValuePair<string, IHardwareInfo> entry in snapshot.HardwareList)
            {
                // Determine if the Hadware ID's match - if they don't then there is a new HW installed or removed
                if (!LicenseDocument.IsMacAddressLicensed(entry.Value.MacAddress))
                {
                    return true;
                }

                // Camera counts are only compared for interconnected products, or for all hardware
                // when HardwareLicensing is not licensed, because in that case the license is
                // bound to camera counts.
                if (entry.Value.IsInterconnectedProduct || !isHardwareLicensingFeatureLicensed)
                {
                    //
                    // Verify the number of cameras match
                    //
                    // Hardware not applied
                    int cameraCount = entry.Value.Feeds["Camera"].Count;

                    // Licensed Hardware
                    int licensedCameraCount = LicenseDocument.GetHardwareCamerasCount(entry.Value.MacAddress);
                    if (cameraCount != licensedCameraCount)
                    {
                        return true;
                    }
                }
            }

            // If we made it here then our hardware configuration has not changed
            return false;
        }

        #endregion Public Methods

        #region Accessors

        /// <summary>
        /// For retrieving the license request without having to actually generate an entire new xml document.  Takes into account settings
        /// from the Feature flags of HardwareCamsOnly and InterconnectedProducts
        /// </summary>
        public ILicenseRequest SnapshotOfCurrentHardwareToLicense
        {
            get
            {
                // The snapshot is built for the whole system (Guid.Empty) with hardware IDs
                // included, and it does not share counters with this object.
                ILicenseRequest snapshot = new LicenseRequestHardware(LicenseManagerComponentsProvider, LicenseFeatureProvider, LicenseDocument, DataComponentFactory, ServerLogManager, LicenseDataSetComponent, Guid.Empty, true, OemResourcesWrapper);

                // Go through each recorder
                LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
                // Here the lock covers only loading the data sets; the copies are processed after
                // it is released, so building the snapshot does not block other writers.
                KeyValuePair<Guid, LicenseDataSet>[] recorders;
                try
                {
                    // Update data from LicenseDataSetComponent
                    recorders = LicenseDataSetComponent.LoadRecorderLicenseDataSetsByEnabled(true);
                }
                finally
                {
                    LicenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
                }
                foreach (KeyValuePair<Guid, LicenseDataSet> pair in recorders)
                {
                    // This overload writes into the snapshot, so this request's own counters and
                    // lists are left untouched.
                    UpdateLicenseRequestFromRecorderConfiguration(snapshot, pair.Value, pair.Key, false);
                }

                return snapshot;
            }
        }

        #endregion Accessors

        #region Protected Methods

        /// <summary>
        /// Updates the LicenseRequest object with hardware elements from LicenseDataSet configuration.
        /// </summary>
        protected void UpdateLicenseRequestFromRecorderConfiguration(LicenseDataSet recorderLicenseDataSet, Guid recorderId, bool includeEmptyMacAddresses)
        {
            //
            // Update Recorders Added
            //
            foreach (LicenseDataSet.RecordersRow recorder in recorderLicenseDataSet.Recorders)
            {
                if (recorder.Enabled)
                {
                    // Recorders is incremented only when the row's IDRecorder equals the
                    // recorderId argument, so the count grows only for the recorder the data set
                    // was loaded under; a disabled recorder row never counts.
                    if (recorderId == new Guid(recorder.IDRecorder))
                    {
                        Recorders++;
                    }
                }
            }

            // Recorders accumulates across every data set passed in, so once one call has counted
            // a recorder, later calls for other recorders no longer return early here even if
            // their own rows matched nothing.
            if (Recorders == 0)
            {
                return;
            }

            //
            // Update Product Registration Information
            //
            foreach (LicenseDataSet.RecordersRow recorder in recorderLicenseDataSet.Recorders)
            {
                // A new device info is created for each recorder and fed that recorder's
                // DevicePackInfo, so product registration data is not carried from one recorder to
                // the next.
                ILicenseDeviceInfo licenseDeviceInfo = LicenseManagerComponentsProvider.CreateLicenseDeviceInfo();
                licenseDeviceInfo?.Initialize(recorder.DevicePackInfo);

                //
                // Update Hardware Added
                //
                foreach (LicenseDataSet.HardwareRow hwRow in recorderLicenseDataSet.Hardware)
                {
                    // Hardware rows are matched to their recorder by ID without regard to case,
                    // because the IDs are stored as strings.
                    if (string.Equals(recorder.IDRecorder, hwRow.IDRecorder, StringComparison.OrdinalIgnoreCase))
                    {
                        if (hwRow.Enabled)
                        {
                            // Hardware with an empty MAC is skipped unless the caller asks for it,
                            // since the license ties each hardware entry to its MAC address.
                            if (includeEmptyMacAddresses || !MacAddressUtilities.IsEmptyMacAddress(hwRow.MacAddress))
                            {
                                // Interconnected products are only included when that feature is
                                // licensed; normal hardware is always included.
                                if (!hwRow.IsInterconnectedProduct || LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
                                {
                                    Guid guid = new Guid(hwRow.IDHardware);
                                    string macAddress = hwRow.MacAddress;
                                    // A null or empty MAC can still get past the check above when
                                    // includeEmptyMacAddresses is true; such rows are logged and
                                    // skipped, not added under an empty key.
                                    if (string.IsNullOrEmpty(macAddress))
                                    {
                                        // should never happen
                                        ServerLogManager?.AddLogEntry(LogEntryId.ProductRegistrationInformationIsInvalid, hwRow.Name);
                                        continue;
                                    }

                                    // The MAC is upper-cased so the same address in different case
                                    // maps to one dictionary key and compares equal in the ICP
                                    // merge.
                                    macAddress = macAddress.ToUpperInvariant();
                                    // Missing text fields become "Unknown" so the XML writer and
                                    // license info never receive null.
                                    string serialNumber = hwRow.SerialNumber ?? "Unknown";
                                    string driverName = hwRow.DriverName ?? "Unknown";
                                    string driverVersion = hwRow.DriverVersion ?? "Unknown";
                                    string detectedModel = hwRow.DetectedModel ?? "Unknown";

                                    List<IDeviceInfo> devices =
                                        recorderLicenseDataSet.Devices.FindByIDHardware(guid)
                                            .Select(d =>
                                                LicenseFactory.CreateNewDeviceInfo(new Guid(d.IDDevice),
                                                    new Guid(d.OriginalIdDevice),
                                                    d.DeviceType, d.Enabled)).ToList();

                                    IHardwareInfo hardware = LicenseFactory.CreateNewHardwareInfo(
                                        guid, hwRow.Name, hwRow.Enabled,
                                        macAddress, serialNumber, driverName, driverVersion, detectedModel,
                                        hwRow.VendorProductID, hwRow.IsInterconnectedProduct,
                                        devices);

                                    // update ProductRegistrationInformation
                                    licenseDeviceInfo?.UpdateLicenseInfo(hardware);

                                    // Feeds must be registered before the hardware is added,
                                    // because validation compares against hardware already in
                                    // HardwareList; adding first would make every device match
                                    // itself and be skipped.
                                    RegisterFeeds(hardware);
                                    AddHardwareToRequest(hardware);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds hardware information to the list.
        /// </summary>
        /// <param name="hardware"></param>
        public void AddHardwareToRequest(IHardwareInfo hardware)
        {
            if (hardware == null)
            {
                throw new ArgumentNullException(nameof(hardware));
            }

            if (hardware.IsInterconnectedProduct)
            {
                // do we already have this MAC?
                KeyValuePair<string, IHardwareInfo> existingHardware =
                    HardwareList.FirstOrDefault(h => h.Key == hardware.MacAddress);
                // A matching MAC is merged into the existing entry instead of replacing it:
                // license counts are summed, and each feed count is added, so two recorders
                // exposing the same interconnected product with 3 and 2 cameras give one entry
                // with 5.
                if (existingHardware.Key != null)
                {
                    // Increment license count
                    existingHardware.Value.LicenseCount += hardware.LicenseCount;
                    // Update feed counts

                    foreach (KeyValuePair<string, ILicenseFeed> feed in hardware.Feeds)
                    {
                        existingHardware.Value.Feeds.IncrementCount(feed.Key, feed.Value.Count);
                    }

                    HardwareList.AddOrUpdate(existingHardware.Value);
                }
                else
                {
                    HardwareList.AddOrUpdate(hardware);
                }
            }
            else
            {
                // Normal hardware goes straight to AddOrUpdate, so a second entry with the same
                // key replaces the first instead of being merged.
                HardwareList.AddOrUpdate(hardware);
            }
        }

        /// <summary>
        /// Registers the feeds for the hardware to be licensed.
        /// </summary>
        /// <param name="hardware"></param>
        public void RegisterFeeds(IHardwareInfo hardware)
        {
            if (hardware == null)
            {
                throw new ArgumentNullException(nameof(hardware));
            }

            // Setup the feeds to use
            IFeedDictionary feeds = hardware.IsInterconnectedProduct ? ICPFeeds : Feeds;

            DefaultLicenseMethod(feeds, hardware);
        }

        /// <summary>
        /// Default license style. Deals with old devices without a Device Pack.
        /// </summary>
        /// <param name="feeds"></param>
        /// <param name="hardware"></param>
        private void DefaultLicenseMethod(IFeedDictionary feeds, IHardwareInfo hardware)
        {
            // Handle each device connected to this hardware
            foreach (IDeviceInfo device in hardware.Devices)
            {
                // Is this device real feed hardware
                if (ValidateDeviceForLicensing(device, hardware))
                {
                    // Limited port licensing
                    hardware.Ports.IncrementCount(device.DeviceType);

                    // Is this device enabled for this feed
                    if (device.Enabled)
                    {
                        // Add this device to the camera feed
                        hardware.Feeds.IncrementCount(device.DeviceType);
                        // The same increment goes to the request-wide dictionary, which
                        // RegisterFeeds chose as ICPFeeds or Feeds, so the totals track the sum
                        // over all hardware.
                        feeds.IncrementCount(device.DeviceType);
                    }
                }
            }
        }

        // Device validation logic
        private bool ValidateDeviceForLicensing(IDeviceInfo device, IHardwareInfo hardware)
        {
            // Validating a device is currently only needed for ICP since device's can repeat.
            if (hardware.IsInterconnectedProduct)
            {
                // The lookup compares MacAddress values rather than the dictionary key, and a
                // default KeyValuePair has a null Key, so the Key check separates "found" from
                // "not found".
                if (HardwareList.FirstOrDefault(h => h.Value.MacAddress == hardware.MacAddress) is
                        KeyValuePair<string, IHardwareInfo> existingHardware &&
                    existingHardware.Key != null)
                {
                    // In order to licenses the device, it needs to exist as an existing device (originalDeviceId) and
                    // the hardware needs to exist as a device (MacAddress)
                    if (existingHardware.Value.Devices.Any(d => d.OriginalDeviceId == device.OriginalDeviceId))
                    {
                        // if so, the device is already counted on the existing hardware
                        return false;
                    }
                }
            }

            // Hardware that is not an interconnected product is never filtered here; every one of
            // its devices goes on to port counting.
            return true;
        }

        /// <summary>
        /// Updates the LicenseRequest object with hardware elements from LicenseDataSet configuration.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="recorderLicenseDataSet"></param>
        /// <param name="recorderId"></param>
        /// <param name="includeEmptyMacAddresses"></param>
        private void UpdateLicenseRequestFromRecorderConfiguration(ILicenseRequest request, LicenseDataSet recorderLicenseDataSet, Guid recorderId, bool includeEmptyMacAddresses)
        {
            //
            // Update Recorders Added
            //
            foreach (LicenseDataSet.RecordersRow recorder in recorderLicenseDataSet.Recorders)
            {
                if (recorder.Enabled)
                {
                    // request.Recorders accumulates across calls on the same snapshot, so this
                    // guard stops processing only until the first matching enabled recorder has
                    // been counted.
                    if (recorderId == new Guid(recorder.IDRecorder))
                    {
                        request.Recorders++;
                    }
                }
            }

            // An early return leaves the request unchanged, so no hardware from a data set is
            // added until at least one recorder has been counted.
            if (request.Recorders == 0)
            {
                return;
            }

            //
            // Update Product Registration Information
            //
            foreach (LicenseDataSet.RecordersRow recorder in recorderLicenseDataSet.Recorders)
            {
                ILicenseDeviceInfo licenseDeviceInfo = LicenseManagerComponentsProvider.CreateLicenseDeviceInfo();
                licenseDeviceInfo?.Initialize(recorder.DevicePackInfo);

                //
                // Update Hardware Added
                //
                foreach (LicenseDataSet.HardwareRow hwRow in recorderLicenseDataSet.Hardware)
                {
                    if (string.Equals(recorder.IDRecorder, hwRow.IDRecorder, StringComparison.OrdinalIgnoreCase))
                    {
                        if (hwRow.Enabled)
                        {
                            if (includeEmptyMacAddresses || !MacAddressUtilities.IsEmptyMacAddress(hwRow.MacAddress))
                            {
                                if (!hwRow.IsInterconnectedProduct || LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
                                {
                                    Guid guid = new Guid(hwRow.IDHardware);
                                    string macAddress = hwRow.MacAddress;
                                    if (string.IsNullOrEmpty(macAddress))
                                    {
                                        // should never happen
                                        ServerLogManager?.AddLogEntry(LogEntryId.ProductRegistrationInformationIsInvalid, hwRow.Name);
                                        continue;
                                    }

                                    macAddress = macAddress.ToUpperInvariant();
                                    string serialNumber = hwRow.SerialNumber ?? "Unknown";
                                    string driverName = hwRow.DriverName ?? "Unknown";
                                    string driverVersion = hwRow.DriverVersion ?? "Unknown";
                                    string detectedModel = hwRow.DetectedModel ?? "Unknown";

                                    List<IDeviceInfo> devices =
                                        recorderLicenseDataSet.Devices.FindByIDHardware(guid)
                                            .Select(d =>
                                                LicenseFactory.CreateNewDeviceInfo(new Guid(d.IDDevice),
                                                    new Guid(d.OriginalIdDevice),
                                                    d.DeviceType, d.Enabled)).ToList();

                                    IHardwareInfo hardware = LicenseFactory.CreateNewHardwareInfo(
                                        guid, hwRow.Name, hwRow.Enabled,
                                        macAddress, serialNumber, driverName, driverVersion, detectedModel,
                                        hwRow.VendorProductID, hwRow.IsInterconnectedProduct,
                                        devices);

                                    // update ProductRegistrationInformation
                                    licenseDeviceInfo?.UpdateLicenseInfo(hardware);
                                    // Feeds and hardware are registered on the target request so
                                    // its HardwareList is the one used for duplicate ICP
                                    // detection.
                                    request.RegisterFeeds(hardware);
                                    request.AddHardwareToRequest(hardware);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Protected Methods
    }
}
