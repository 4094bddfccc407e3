/*
 * Builds an XML license request that describes the enabled recorders and their hardware, and
 * decides whether the current hardware no longer matches the license document.
 * GenerateLicenseRequestAsXml resets the gathered state and refreshes the server, feature and SLC
 * details. It then walks every recorder in a dataset loaded under the license cache write lock and
 * adds each non-exempt device through AddHardwareToRequest. Finally it computes the aggregates and
 * serializes everything through BuildXmlRequest and the Write* overrides. IsActivationRequired
 * compares a fresh request, built by SnapshotOfCurrentHardwareToLicense, against the document's
 * hardware counts, MAC addresses and camera counts.
 */
#pragma warning disable VSTHRD010, VSTHRD200, VSTHRD100, VSTHRD002, VSTHRD010, CS0618

using Microsoft.Extensions.Logging;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.ServerLog;
using VideoOS.Licensing;
using VideoOS.Server.DataComponents;

using LogDefinitions = VideoOS.Common.Integration.Properties.LogDefinitions;

#nullable enable

namespace VideoOS.Server.Licensing;

internal class LicenseRequestChannel : LicenseRequestBase, ILicenseRequest
{
    public LicenseRequestChannel(
        ILicenseManagerComponentsProvider licenseManagerComponentsProvider,
        ILicenseFeatureProvider licenseFeatureProvider,
        ILicenseDocument licenseDocument,
        IDataComponentFactory dataComponentFactory,
        IServerLogManager serverLogManager,
        ILocalizedLogger auditAndSystemLogger,
        ILicenseDataSetComponent licenseDataSetComponent,
        bool includeHardwareIds,
        Common.Integration.IOemResources oemResources)
        : base(licenseManagerComponentsProvider, licenseFeatureProvider, licenseDocument, dataComponentFactory, serverLogManager, auditAndSystemLogger, licenseDataSetComponent,
            includeHardwareIds, oemResources)
    {
    }

    public string GenerateLicenseRequestAsXml()
    {
        // Clears counters and collections first, so that calling this twice on the same object
        // does not pile up recorders, hardware or feeds from an earlier run.
        ClearExistingHardwareDetails();
        UpdateLicenseRequestServerInfo();
        UpdateLicenseRequestFeatureInfo();
        UpdateLicenseRequestSLCInfo();

        // The dataset load and the walk over recorders both run under the cache write lock, and
        // the finally block releases the lock even if a recorder update throws.
        this.LicenseDataSetComponent.LicenseCacheLock.EnterWriteLock();
        try
        {
            var licenseSnapshot = this.LicenseDataSetComponent.LoadLicenseDataSet(out _);

            foreach (var recorder in licenseSnapshot.Recorders)
            {
                // Passes this as the target request and false, so hardware with an empty MAC
                // address is left out.
                UpdateLicenseRequestFromRecorderConfiguration(this, licenseSnapshot, recorder.Id, false);
            }
        }
        finally
        {
            this.LicenseDataSetComponent.LicenseCacheLock.ExitWriteLock();
        }

        // Aggregates are computed only after all hardware has been added, because the Write*
        // methods read GetAggregateFeeds per MAC address when BuildXmlRequest runs.
        HardwareList.UpdateHardwareAggregates();
        HardwareList.UpdateTotalFeedCountsAcrossAllHardware(Feeds);
        HardwareList.UpdateTotalICPFeedCountsAcrossAllHardware(ICPFeeds);

        // The grace period is copied only when a license exists; otherwise HardwareGracePeriod is
        // left as it was.
        if (HasLicense())
        {
            HardwareGracePeriod = LicenseDocument.HardwareGracePeriod;
        }

        // Each component is disposed by its using block as soon as its single query returns.
        using (var drarivelRequestComponent = DataComponentFactory.CreateDRARIVELLicenseRequestComponent())
        {
            DRARIVELLicenseRequest = drarivelRequestComponent.QueryDRARIVELLicenseRequest();
        }

        using (var sbRequestComponent = DataComponentFactory.CreateSystemBuilderLicenseRequestComponent())
        {
            SystemBuilderRequest = sbRequestComponent.GetSystemBuilderLicenseRequest();
        }

        return BuildXmlRequest();
    }

    public bool IsActivationRequired()
    {
        // Each read of this property builds a new request from a fresh dataset load, so it is read
        // once here and reused for every comparison below.
        var actualLicense = SnapshotOfCurrentHardwareToLicense;

        var isChannelLicensingLicensed = LicenseFeatureProvider.IsFeatureLicensed("ChannelLicensing");

        var nonInterConnectedHardware = actualLicense.HardwareList.NonInterconnectedCount;
        var documentHardwareCount = LicenseDocument.GetHardwareCount(false);

        // Counts are compared first, non-interconnected (false) and then interconnected (true).
        // For example, 5 ordinary devices in the snapshot against 4 in the document returns true
        // without looking at any MAC address.
        if (nonInterConnectedHardware != documentHardwareCount)
        {
            return true;
        }

        var interconnectedHardware = actualLicense.HardwareList.InterconnectedCount;
        var licenseHardwareCount = LicenseDocument.GetHardwareCount(true);

        if (interconnectedHardware != licenseHardwareCount)
        {
            return true;
        }

        // Check for hardware mismatch in places where we have hardware, the license file must match.
        foreach (var hardwareInfoList in actualLicense.HardwareList)
        {
            foreach (var hardwareInfo in hardwareInfoList.Value)
            {
                // Any device whose MAC address the document does not license requires activation.
                if (!LicenseDocument.IsMacAddressLicensed(hardwareInfo.MacAddress))
                {
                    return true;
                }

                // Camera counts are checked only for interconnected products, or when
                // ChannelLicensing is not licensed. With channel licensing on, an ordinary device
                // with 4 cameras licensed for 2 passes, but an interconnected one returns true.
                if (hardwareInfo.IsInterconnectedProduct || !isChannelLicensingLicensed)
                {
                    var liveActualFeedTotals = hardwareInfo.Feeds["Camera"].Count;
                    var licensedCameraTotals = LicenseDocument.GetHardwareCamerasCount(hardwareInfo.MacAddress);
                    if (liveActualFeedTotals != licensedCameraTotals)
                    {
                        return true;
                    }
                }
            }
        }

        // Reached only when both counts, every MAC address and every checked camera count match.
        return false;
    }

    public void AddHardwareToRequest(IHardwareInfo hardware)
    {
        if (hardware == null)
        {
            throw new ArgumentNullException(nameof(hardware));
        }

        HardwareList.AddHardware(hardware);
    }

    public ILicenseRequest SnapshotOfCurrentHardwareToLicense
    {
        get
        {
            // The new instance starts with empty collections, and it is created with
            // includeHardwareIds true, so any XML it produced would carry real MAC addresses and
            // serial numbers.
            var snapshotOfHardwareToLicense = new LicenseRequestChannel(
                LicenseManagerComponentsProvider,
                LicenseFeatureProvider,
                LicenseDocument,
                DataComponentFactory,
                this.ServerLogManager,
                AuditAndSystemLogger,
                LicenseDataSetComponent,
                true,
                OemResourcesWrapper);

            // null! only satisfies the nullable checker; if LoadLicenseDataSet throws, the
            // exception leaves the getter before the value is used.
            ILicenseSnapshot licenseSnapshot = null!;

            this.LicenseDataSetComponent.LicenseCacheLock.EnterWriteLock();
            try
            {
                licenseSnapshot = LicenseDataSetComponent.LoadLicenseDataSet(out _);
            }
            finally
            {
                this.LicenseDataSetComponent.LicenseCacheLock.ExitWriteLock();
            }

            // Unlike GenerateLicenseRequestAsXml, only the load is held under the lock; the walk
            // over recorders runs after the lock has been released.
            foreach (var recorderInfo in licenseSnapshot.Recorders)
            {
                // The helper runs on this instance, so it uses this instance's LicenseDocument and
                // feature provider, but it adds the hardware to the snapshot request.
                UpdateLicenseRequestFromRecorderConfiguration(snapshotOfHardwareToLicense, licenseSnapshot, recorderInfo.Id, false);
            }

            return snapshotOfHardwareToLicense;
        }
    }

    public string GenerateSerializedIntegrationRegistrations()
    {
        return WriteIntegrationInformation();
    }

    /// <summary>
    /// Returns true for hardware to leave out of the request. The checks run in order: disabled,
    /// empty MAC (unless allowed), interconnected without the InterconnectedProducts feature, and
    /// lastly a null or empty macAddress. That last check applies whatever includeEmptyMacAddresses
    /// is, and it is the only one that writes a log entry.
    /// </summary>
    private bool IsHardwareExemptFromLicense(IHardwareInfo hardwareInfo, bool includeEmptyMacAddresses, string macAddress)
    {
        // Skip disabled devices
        if (!hardwareInfo.Enabled)
        {
            return true;
        }

        // Skip devices with weird mac addresses
        if (!includeEmptyMacAddresses && MacAddressUtilities.IsEmptyMacAddress(hardwareInfo.MacAddress))
        {
            return true;
        }

        // Skip interconnected devices if the setting doesn't allow them to be licensed
        if (hardwareInfo.IsInterconnectedProduct && !this.LicenseFeatureProvider.IsFeatureLicensed("InterconnectedProducts"))
        {
            return true;
        }

        if (string.IsNullOrEmpty(macAddress))
        {
            // ServerLogManager may be null and is skipped then, while the audit and system logger
            // is called every time.
            ServerLogManager?.AddLogEntry(VideoOS.Common.Integration.LogEntryId.LicenseNoMacAddressForHardware, hardwareInfo.Name);
            AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, VideoOS.Common.Integration.LogEntryId.LicenseNoMacAddressForHardware, Guid.Empty, Environment.MachineName,
                VideoOS.Common.Integration.SourceType.Server, () => LogDefinitions.LicenseNoMacAddressForHardware, hardwareInfo.Name);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Collects up licensing information of the requests for this license request object.
    /// </summary>
    protected void UpdateLicenseRequestFromRecorderConfiguration(ILicenseRequest request, ILicenseSnapshot licenseSnapshot, Guid recorderId, bool includeEmptyMacAddresses)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        if (licenseSnapshot == null)
        {
            throw new ArgumentNullException(nameof(licenseSnapshot));
        }

        // Unknown or disabled recorders are skipped entirely and are not counted in Recorders.
        var recorderInfo = licenseSnapshot.GetRecorder(recorderId);
        if (recorderInfo == null || !recorderInfo.Enabled)
        {
            return;
        }

        // The count goes up before the hardware is checked, so a recorder whose hardware is all
        // exempt still counts.
        request.Recorders++;

        // A fresh evaluator is created per recorder, and a null one is tolerated; it sees only
        // hardware that passed the exemption checks.
        var hardwareLicenseCountEvaluator = LicenseManagerComponentsProvider.CreateHardwareLicenseCountEvaluator(LicenseDocument);

        foreach (var hardwareInfo in recorderInfo.Hardware)
        {
            var macAddress = hardwareInfo.MacAddress;

            if (IsHardwareExemptFromLicense(hardwareInfo, includeEmptyMacAddresses, macAddress))
            {
                continue;
            }

            if (hardwareLicenseCountEvaluator != null)
            {
                hardwareLicenseCountEvaluator.UpdateLicenseCount(hardwareInfo);
            }

            // The call goes through the interface, so the hardware lands in whichever request was
            // passed in, either this one or a snapshot.
            request.AddHardwareToRequest(hardwareInfo);
        }
    }

    protected override void WriteHardwareRequestInformation(XmlTextWriter request)
    {
        request.WriteStartElement("HardwareCollection");

        // Writes one Hardware element per non-interconnected device, holding feeds, identity, key,
        // driver, ports, model and server details, in that order.
        foreach (var hardware in HardwareList.NonInterconnectHardware)
        {
            request.WriteStartElement("Hardware");

            var aggregateFeeds = HardwareList.GetAggregateFeeds(hardware.MacAddress);

            WriteAggregateFeedsToRequestInformation(request, aggregateFeeds);

            // When hardware IDs are not included, the MacAddress and SerialNumber elements are
            // still written but empty, which keeps the structure the same; the hashed Key is
            // written in both cases.
            if (IncludeHardwareIds)
            {
                request.WriteElementString("MacAddress", hardware.MacAddress);
                request.WriteElementString("SerialNumber", hardware.SerialNumber);
            }
            else
            {
                request.WriteElementString("MacAddress", string.Empty);
                request.WriteElementString("SerialNumber", string.Empty);
            }

            request.WriteElementString("Key", hardware.MacAddressHashed);

            request.WriteStartElement("Driver");
            request.WriteElementString("Name", hardware.DriverName);
            request.WriteElementString("Version", hardware.DriverVersion);
            // The invariant culture keeps the driver number's text independent of the server
            // locale.
            request.WriteElementString("Number", hardware.DriverNumber.ToString(CultureInfo.InvariantCulture));
            request.WriteEndElement();

            WritePortsToRequestInformation(request, hardware.Ports);

            request.WriteElementString("Model", hardware.DetectedModel);

            WriteServerHardwareRequestInformation(request, hardware.MacAddress);

            request.WriteEndElement();
        }

        request.WriteEndElement();
    }

    protected override void WriteICPRequestInformation(XmlTextWriter request)
    {
        request.WriteStartElement("ICPCollection");

        // Interconnected devices write their MAC address as SystemID, and their Key is hashed from
        // it here. Their driver element has no Number, and no ports, model or server details are
        // written.
        foreach (var hardware in HardwareList.InterconnectHardware)
        {
            request.WriteStartElement("ICP");

            var aggregateFeeds = HardwareList.GetAggregateFeeds(hardware.MacAddress);

            WriteAggregateFeedsToRequestInformation(request, aggregateFeeds);

            if (IncludeHardwareIds)
            {
                request.WriteElementString("SystemID", hardware.MacAddress);
                request.WriteElementString("SerialNumber", hardware.SerialNumber);
            }
            else
            {
                request.WriteElementString("SystemID", string.Empty);
                request.WriteElementString("SerialNumber", string.Empty);
            }

            var key = MacAddressUtilities.CreateMacAddressHashString(hardware.MacAddress);
            request.WriteElementString("Key", key);

            request.WriteStartElement("Driver");
            request.WriteElementString("Name", hardware.DriverName);
            request.WriteElementString("Version", hardware.DriverVersion);
            request.WriteEndElement();

            request.WriteEndElement();
        }

        request.WriteEndElement();
    }

    protected override void WriteChannelRequestInformation(XmlTextWriter request)
    {
        // Each ordinary device counts 1 if its ChannelLicenseCount is 1; otherwise it counts its
        // camera feed count, with a minimum of 1. For example, a ChannelLicenseCount-1 device with
        // 8 cameras, a device with 0 cameras and one with 4 cameras give 1 + 1 + 4 = 6.
        var totalCount = 0;

        foreach (var hardware in HardwareList.NonInterconnectHardware)
        {
            if (hardware.ChannelLicenseCount == 1)
            {
                totalCount++;
            }
            else
            {
                var aggregateFeeds = HardwareList.GetAggregateFeeds(hardware.MacAddress);

                if (aggregateFeeds.TryGetValue("Camera", out var feed))
                {
                    totalCount += Math.Max(1, feed.Count);
                }
                else
                {
                    totalCount++;
                }
            }
        }

        request.WriteStartElement("DeviceChannels");
        request.WriteAttributeString("Count", totalCount.ToString(CultureInfo.InvariantCulture));
        request.WriteEndElement();
    }

    protected override void WriteICPChannelRequestInformation(XmlTextWriter request)
    {
        var totalCount = 0;

        // Uses the same minimum of one per device as ordinary hardware, but ChannelLicenseCount is
        // ignored, so every interconnected device counts by its camera feed.
        foreach (var hardware in HardwareList.InterconnectHardware)
        {
            var aggregateFeeds = HardwareList.GetAggregateFeeds(hardware.MacAddress);

            if (aggregateFeeds.TryGetValue("Camera", out var feed))
            {
                totalCount += Math.Max(1, feed.Count);
            }
            else
            {
                totalCount++;
            }
        }

        request.WriteStartElement("ICPChannels");
        request.WriteAttributeString("Count", totalCount.ToString(CultureInfo.InvariantCulture));
        request.WriteEndElement();
    }

    private string BuildXmlRequest()
    {
        var sb = new StringBuilder(4096);
        StringWriter? stringWriter = null;

        try
        {
            stringWriter = new StringWriter(sb, CultureInfo.InvariantCulture);

            using var writer = new XmlTextWriter(stringWriter);

            // Once the XmlTextWriter exists, its using disposes the StringWriter, so the local is
            // set to null to prevent a second dispose; the finally block disposes it only if the
            // constructor threw.
            stringWriter = null;

            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("LicenseRequest");

            // The "u" format gives a universal sortable timestamp taken from UTC time.
            writer.WriteElementString("RequestTime", DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture));

            WriteExpiresDate(writer);
            WriteSLC(writer);
            WriteSiteInformation(writer);
            WriteHardwareGracePeriod(writer);
            WriteSoftwareInformation(writer);
            WriteComputerRequestInformation(writer);
            WriteProperties(writer);
            WriteFeedRequestInformation(writer);
            WriteChannelRequestInformation(writer);

            // The interconnected feed and channel sections depend on Features, which is cleared at
            // the start of GenerateLicenseRequestAsXml and holds only what was added after that.
            if (Features.ContainsKey("InterconnectedProducts"))
            {
                WriteICPFeedRequestInformation(writer);
                WriteICPChannelRequestInformation(writer);
            }

            WriteRecorderRequestInformation(writer);
            WriteHardwareRequestInformation(writer);

            // The ICP collection follows the ordinary hardware collection, behind the same feature
            // check.
            if (Features.ContainsKey("InterconnectedProducts"))
            {
                WriteICPRequestInformation(writer);
            }

            // DRARIVEL (3rd party) plugins information.
            // These are all provided by 3rd parties for the PRIBEZO.
            WriteQuadaRoInformation(writer);

            WriteSystemBuilderInformation(writer);

            // Include which version of the license whitelist was used when generating this license request
            WriteWhiteList(writer);

            writer.WriteEndElement(); // LicenseRequest
            writer.WriteEndDocument();
        }
        finally
        {
            // only populated if there's an XmlTextWriter constructor error (non-conformant runtime implementation)
            stringWriter?.Dispose();
        }

        // The StringBuilder is read after the writer's using scope has ended, so disposal has
        // flushed all output into it.
        return sb.ToString();
    }

    private void WriteWhiteList(XmlTextWriter request)
    {
        // A new evaluator supplies the version reported in the Whitelist element's Version
        // attribute.
        var hardwareLicenseCountEvaluator = LicenseManagerComponentsProvider.CreateHardwareLicenseCountEvaluator(LicenseDocument);
        request.WriteStartElement("Whitelist");
        request.WriteAttributeString("Version", hardwareLicenseCountEvaluator.Version);
        request.WriteEndElement();
    }

    private static void WriteAggregateFeedsToRequestInformation(XmlTextWriter request, IAggregateFeedDictionary feedDictionary)
    {
        request.WriteStartElement("Feeds");

        foreach (var feed in feedDictionary.Values)
        {
            request.WriteStartElement("Feed");
            request.WriteAttributeString("name", feed.Name);

            // The channels attribute is added only to the Camera feed (case-insensitive) and only
            // when enabled indexes exist. For example, indexes 0, 2 and 3 give channels="0,2,3",
            // and the element text holds the feed count.
            if (feedDictionary.EnabledCameraIndexes.Length > 0 &&
                feed.Name.Equals("Camera", StringComparison.OrdinalIgnoreCase))
            {
                request.WriteAttributeString("channels", string.Join(",", feedDictionary.EnabledCameraIndexes));
            }

            request.WriteString(feed.Count.ToString(CultureInfo.InvariantCulture));
            request.WriteEndElement();
        }

        request.WriteEndElement();
    }

    private void ClearExistingHardwareDetails()
    {
        // Only these members are reset; the DRARIVEL and SystemBuilder requests are reassigned
        // later in GenerateLicenseRequestAsXml, and HardwareGracePeriod only when a license
        // exists.
        Recorders = 0;
        this.Properties.Clear();
        HardwareList.Clear();
        Feeds.Clear();
        ICPFeeds.Clear();
        Features.Clear();
    }
}
