/*
 * Builds a LicenseInformation object from the license manager and a license snapshot, and can
 * serialize it to XML. Both public entry points take the snapshot from the manager, or else load
 * it from the data-set component and hand it back to the manager when it was not already
 * initialized. Both then call UpdateLicenseInformation, which either adopts a cached instance or
 * fills in product, SLC, expiry, owner, sites, features, state and available counts, returning
 * early when the license is missing, invalid or expired. Used counts come from walking enabled
 * recorders and their enabled hardware, with a hardware or channel updater chosen by license type,
 * and for SLS3 per-device states are resolved and the calculator simulates activation. The
 * _licenseInfo instance is created once per writer and updated in place under a lock on the
 * license manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Configuration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;
using VideoOS.Server.Configuration;
using VideoOS.Server.Properties;

namespace VideoOS.Server.Licensing;

/// <summary>
///   Creates the license information XML.
/// </summary>
internal sealed class LicenseInfoXmlWriter
{
    /// <summary>
    /// Source of every license value read here, and also the object locked in
    /// UpdateLicenseInformation.
    /// </summary>
    private ILicenseManager _licenseManager;
    /// <summary>
    /// Result object returned or serialized by the public methods; it is replaced as a whole only
    /// when cached information is supplied.
    /// </summary>
    private LicenseInformation _licenseInfo;
    private readonly ILogger _licenseLogger;

    internal LicenseInfoXmlWriter(ILicenseManager licenseManager)
    {
        // A null manager is rejected at once, since every method dereferences it without further
        // checks.
        if (licenseManager == null)
        {
            throw new ArgumentNullException(nameof(licenseManager));
        }

        _licenseManager = licenseManager;
        _licenseInfo = new LicenseInformation();
        _licenseLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
    }

    public LicenseInformation CreateLicenseInformationCache(ILicenseDataSetComponent data)
    {
        // The manager's snapshot takes precedence; the data-set component is only a fallback.
        var snapshot = _licenseManager.LoadLicenseSnapshot();

        // Without a data component the snapshot stays null.
        if (snapshot == null && data != null)
        {
            var isInitialized = false;
            snapshot = data.LoadLicenseDataSet(out isInitialized);
            // When the data set reports it was not already initialized, the freshly loaded
            // snapshot is given to the manager.
            if (!isInitialized)
            {
                _licenseManager.UpdateLicenseSnapshot(snapshot);
            }
        }

        // Passing null as cached information forces a full recalculation instead of reusing a
        // cache.
        UpdateLicenseInformation(null, snapshot);
        return _licenseInfo;
    }

    public string CreateLicenseInformationXml(LicenseInformation cachedLicenseInfo, ILicenseDataSetComponent data)
    {
        _licenseLogger.LogDebug("Start CreateLicenseInformationXml");

        var snapshot = _licenseManager.LoadLicenseSnapshot();

        if (snapshot == null)
        {
            var isInitialized = false;
            // With a null data component the call is skipped, so the snapshot stays null and
            // isInitialized stays false.
            snapshot = data?.LoadLicenseDataSet(out isInitialized);

            // The manager is only updated when no cached information exists; with a cache the
            // snapshot is not read, because UpdateLicenseInformation returns right after adopting
            // the cache.
            if (cachedLicenseInfo == null && isInitialized == false)
            {
                _licenseManager.UpdateLicenseSnapshot(snapshot);
            }
        }

        UpdateLicenseInformation(cachedLicenseInfo, snapshot);

        _licenseLogger.LogDebug("End CreateLicenseInformationXml");

        // Serializes whatever _licenseInfo now holds, which is the caller's cached instance when
        // one was passed.
        return _licenseInfo.ToXml();
    }

    private void UpdateLicenseInformation(LicenseInformation cachedLicenseInfo, ILicenseSnapshot licenseSnapshot)
    {
        // Locking on the manager stops concurrent calls from filling the shared _licenseInfo at
        // the same time, and also excludes any other code that locks the same manager.
        lock (_licenseManager)
        {
            if (cachedLicenseInfo != null)
            {
                // The license information is cached on the system's management server as it's rather time-consuming and
                // system resource intensive to calculate. The ILicenseManager (License Manager) is also cached so
                // the cached license information is only updated when a license has been changed, which will lead to
                // the call parameter cachedLicenseInfo being null.
                _licenseInfo = cachedLicenseInfo;
                return;
            }

            // Without a license only the state is set; all other fields keep their earlier values.
            if (!_licenseManager.HasLicense())
            {
                _licenseInfo.LicenseState = LicenseState.Invalid;
                return;
            }

            _licenseInfo.ProductName = _licenseManager.ProductName;

            // A missing SLC marks the license invalid and stops before expiry, owner or features
            // are read.
            if (UpdateSystemSLC() == false)
            {
                return;
            }

            _licenseInfo.EncryptedSlc = _licenseManager.EncryptedSlc;
            if (_licenseManager.LicenseExpires)
            {
                _licenseInfo.LicenseExpirationDate = _licenseManager.LicenseExpiryDate;
            }
            else
            {
                // DateTime.MaxValue marks a license that never expires, the same convention used
                // for features and device dates.
                _licenseInfo.LicenseExpirationDate = DateTime.MaxValue;
            }

            _licenseInfo.LicenseActivationDate = _licenseManager.LicenseActivatedDate;
            _licenseInfo.Owner = LicenseOwnerInformation.FromXml(_licenseManager.LicenseOwnerXml);
            _licenseInfo.SitesLicenseXml = SitesLicenseXml.FromXml(_licenseManager.SitesInformationXml);

            // Features are filled before the validity check, so they are present even when the
            // state ends up Expired or Invalid.
            UpdateFeatureInformation();

            // UpdateLicenseState has already set Expired or Invalid when it returns false, so no
            // counts are calculated.
            if (UpdateLicenseState() == false)
            {
                return;
            }

            // Valid is assigned only after the SLC, expiry and verification checks have all
            // passed.
            _licenseInfo.LicenseState = LicenseState.Valid;

            var totalLicense = _licenseManager.TotalActivatedLicenses;

            _licenseInfo.TotalActivated.HardwareCount = totalLicense.HardwareCount;
            _licenseInfo.TotalActivated.CameraCount = totalLicense.CameraCount;
            _licenseInfo.TotalActivated.ICPCameraCount = totalLicense.ICPCameraCount;
            _licenseInfo.TotalActivated.CalvavelCameraCount = totalLicense.CalvavelCameraCount;

            // This must be set before UpdateUsedLicensesInformation, which clamps the replaced
            // count to this limit.
            _licenseInfo.HardwareLicenses.TotalReplacementLimit =
                _licenseManager.TotalReplacementLimit;

            // Available counts must come before used counts, because the missing-license check
            // compares against HardwareLicenses.Available.
            UpdateAvailableLicenseInformation();
            UpdateUsedLicensesInformation(licenseSnapshot);

            // The guard avoids walking every recorder, hardware item and device when debug logging
            // is off.
            if (_licenseLogger.IsEnabled(LogLevel.Debug))
            {
                _licenseLogger.LogDebug("License Information");
                _licenseLogger.LogDebug("Available: {Available}", _licenseInfo.HardwareLicenses.Available);
                _licenseLogger.LogDebug("Used: {Used}", _licenseInfo.HardwareLicenses.Used);
                _licenseLogger.LogDebug("Temporary: {Temporary}", _licenseInfo.HardwareLicenses.Temporary);
                _licenseLogger.LogDebug("Expired: {Expired}", _licenseInfo.HardwareLicenses.Expired);
                _licenseLogger.LogDebug("Replaced: {Replaced}", _licenseInfo.HardwareLicenses.Replaced);
                _licenseLogger.LogDebug("Missing: {Missing}", _licenseInfo.HardwareLicenses.Missing);
                _licenseLogger.LogDebug("Total Replacement Limit: {TotalReplacementLimit}", _licenseInfo.HardwareLicenses.TotalReplacementLimit);

                if (licenseSnapshot != null)
                {
                    foreach (var recorder in licenseSnapshot.Recorders)
                    {
                        foreach (var hw in recorder.Hardware)
                        {
                            _licenseLogger.LogDebug("Hardware. Name: {HardwareName}; Mac: {MacAddress}; Id: {HardwareId}; License State: {LicenseState}; ICP: {IsInterconnectedProduct}; Has non camera devices enabled: {EnabledNonCameraDevices}",
                                hw.Name, hw.MacAddress, hw.Id, hw.LicenseState, hw.IsInterconnectedProduct, hw.EnabledNonCameraDevices.Count > 0);
                            // Devices are ordered by type so the log groups them together.
                            foreach (var device in hw.CameraDevices.OrderBy(d => d.DeviceType))
                            {
                                _licenseLogger.LogDebug("Device. DeviceType: {DeviceType}; DeviceId: {DeviceId}; DeviceIndex: {DeviceIndex}; Enabled: {DeviceEnabled}; LicenseState: {LicenseState}; OriginalDeviceId: {OriginalDeviceId}",
                                    device.DeviceType, device.Id, device.DeviceIndex, device.Enabled, device.LicenseState, device.OriginalDeviceId);
                            }
                        }
                    }
                }
            }
        }
    }

    private bool UpdateLicenseState()
    {
        try
        {
            // Expiry is checked before verification, so an expired license reports Expired rather
            // than Invalid.
            if (_licenseManager.IsLicenseExpired)
            {
                _licenseInfo.LicenseState = LicenseState.Expired;
                return false;
            }

            // Verification reports failure by throwing LicenseException, whose error number is
            // stored as an invariant-culture string.
            _licenseManager.VerifyLicense();
        }
        catch (LicenseException err)
        {
            _licenseInfo.LicenseState = LicenseState.Invalid;
            _licenseInfo.LicenseErrorMessage = err.ErrorNumber.ToString(CultureInfo.InvariantCulture);
            return false;
        }

        return true;
    }

    private bool UpdateSystemSLC()
    {
        // Both null and empty SLC values count as invalid.
        var systemSlc = _licenseManager.SystemSLC;
        if (!string.IsNullOrEmpty(systemSlc))
        {
            _licenseInfo.Slc = systemSlc;
            return true;
        }

        _licenseInfo.LicenseState = LicenseState.Invalid;
        _licenseInfo.LicenseErrorMessage = Resources.SLCInvalidInLicense;
        return false;
    }

    private void UpdateFeatureInformation()
    {
        // The manager must also implement ILicenseFeatureProvider; otherwise this cast throws
        // InvalidCastException.
        var features = ((ILicenseFeatureProvider)_licenseManager).QueryVisibleFeatures();

        foreach (var feature in features)
        {
            var licensed = ((ILicenseFeatureProvider)_licenseManager).IsFeatureLicensed(feature.Name);
            // When no expiry date is available, MaxValue is used to mean the feature never
            // expires.
            var expiresTicked = ((ILicenseFeatureProvider)_licenseManager).TryGetFeatureExpiryDate(feature.Name, out var expires);
            if (!expiresTicked)
            {
                expires = DateTime.MaxValue;
            }

            // The feature name serves as both of the first two arguments.
            var featureInfo = new FeatureInformation(feature.Name, feature.Name, licensed, expires, feature.Visible);

            if (feature.Parameters.Count > 0)
            {
                foreach (var pair in feature.Parameters)
                {
                    // Expires parameter are added through the FeatureInformation, so leave it out here
                    if (!string.Equals(pair.Key, "Expires", StringComparison.Ordinal))
                    {
                        var param = new FeatureParameterInformation(pair.Key, pair.Key, pair.Value);
                        featureInfo.Parameters.Add(param);
                    }
                }
            }

            _licenseInfo.Features.Add(featureInfo);
        }
    }

    private void UpdateAvailableLicenseInformation()
    {
        _licenseInfo.RecorderLicenses.Available = _licenseManager.RecorderLicenseCount;

        // Whether the ChannelLicensing feature is licensed decides if available hardware licenses
        // are counted as channels or as hardware.
        if (((ILicenseFeatureProvider)_licenseManager).IsFeatureLicensed("ChannelLicensing"))
        {
            _licenseInfo.HardwareLicenses.Available = _licenseManager.ChannelLicenseCount;
        }
        else
        {
            _licenseInfo.HardwareLicenses.Available = _licenseManager.HardwareLicenseCount;
        }

        var builtInTypes = RegisteredDeviceType.BuiltInTypes.GetAllKnownTypes();

        // Each built-in device type gets two entries, one for regular feed licenses and one for
        // ICP feed licenses.
        foreach (var type in builtInTypes)
        {
            var feedLicense1 = new FeedLicenseInformation(type);
            feedLicense1.Available = _licenseManager.GetFeedLicenses(type);
            _licenseInfo.FeedLicenses.Add(feedLicense1);

            var feedLicense2 = new FeedLicenseInformation(type);
            feedLicense2.Available = _licenseManager.GetICPFeedLicenses(type);
            _licenseInfo.ICPFeedLicenses.Add(feedLicense2);
        }
    }

    private void UpdateUsedLicensesInformation(ILicenseSnapshot licenseSnapshot)
    {
        // This stays 0 unless the license is SLS3 and a calculator exists, so for other license
        // types the later check gives MissingLicenses = false whenever Available is zero or more.
        var missingLicenses = 0;
        var calculator = _licenseManager.LicenseCalculator;
        var activeHardware = new List<IHardwareInfo>();

        // Each recorder adds its enabled hardware to activeHardware, which the calculator uses
        // below.
        foreach (var recorderInfo in licenseSnapshot.Recorders)
        {
            UpdateRecorderLicenseInformation(recorderInfo, licenseSnapshot, activeHardware);
        }

        if (calculator != null && _licenseInfo.LicenseType == LicenseType.SLS3)
        {
            // Simulate activation here now that we have calculated used hardware licenses and find if
            // any licenses would be missing to activate the active hardware.
            _licenseInfo.LicenseReport.MissingLicenses = calculator.CalculateLicenseRequirements(activeHardware, out var calculationResults);

            // The per-hardware results of the simulated activation are kept in the report.
            _licenseInfo.LicenseReport.LicenseCalculationResults.AddRange(calculationResults);
            // calculate the number of licenses used in this system to be displayed in the "About...", only when SLSv3 is used
            missingLicenses = calculationResults.Sum(h => h.ChannelLicenses);
            // True when at least one hardware item needs more than one channel license.
            _licenseInfo.LicenseReport.MultiLicenseHardware = calculationResults.Where(h => h.ChannelLicenses > 1).Any();
        }

        // This overwrites the value returned by the calculator. For example, results needing 1, 2
        // and 1 channel licenses sum to 4; with 3 available, MissingLicenses is true, and with 4
        // available it is false.
        _licenseInfo.LicenseReport.MissingLicenses = missingLicenses > _licenseInfo.HardwareLicenses.Available;

        // Get replaced hardware not yet activated. To be used as a warning and letting
        //  the user know that hardware has been replaced too many times. Limit is set by vendor.
        _licenseInfo.HardwareLicenses.Replaced = _licenseManager.CountManager.UsedChangesWithoutActivation;

        _licenseLogger.LogInformation("UsedChangesWithoutActivation : {UsedChangesWithoutActivation}", _licenseManager.CountManager.UsedChangesWithoutActivation);
        _licenseLogger.LogInformation("TotalReplacementLimit        : {TotalReplacementLimit}", _licenseInfo.HardwareLicenses.TotalReplacementLimit);

        // Set replaced to total limit to avoid showing wrong information in About... and "System Information" dialogs
        if (_licenseInfo.HardwareLicenses.Replaced > _licenseInfo.HardwareLicenses.TotalReplacementLimit)
        {
            // For example, 12 unactivated changes against a limit of 10 are reported as 10.
            _licenseInfo.HardwareLicenses.Replaced = _licenseInfo.HardwareLicenses.TotalReplacementLimit;
        }
    }

    private void UpdateRecorderLicenseInformation(IRecorderInfo recorderInfo, ILicenseSnapshot licenseSnapshot, List<IHardwareInfo> activeHardware)
    {
        // A null or disabled recorder is counted as neither used nor missing, and none of its
        // hardware reaches activeHardware.
        if (recorderInfo == null || !recorderInfo.Enabled)
            return;

        // The hardware license count evaluator calculates missing, replaced and "expired" hardware information based
        // on the device license status information received from all hardware within the system. The same evaluator
        // instance is used for all hardware within a system, which is why the management server caches the license info.
        // It's costly to calculate the license state information (especially in large systems), so the management server
        // caches the license information and the only way to update the cached information, is to clear the cache -
        // which only happens when a licensing event is triggered.
        var hardwareLicenseCountEvaluator = _licenseManager.HardwareLicenseCountEvaluator;

        // A recorder with a license in the snapshot counts as used; one without a license counts
        // as missing.
        var recorderLicense = licenseSnapshot.GetRecorderLicense(recorderInfo.Id);
        if (recorderLicense != null)
        {
            ++_licenseInfo.RecorderLicenses.Used;
        }
        else
        {
            ++_licenseInfo.RecorderLicenses.Missing;
        }

        // The same evaluator instance is passed on for every hardware item of this recorder.
        UpdateRecorderLicenseInformation(recorderInfo, hardwareLicenseCountEvaluator, licenseSnapshot, activeHardware);
    }

    private void UpdateRecorderLicenseInformation(IRecorderInfo recorderInfo, IHardwareLicenseCountEvaluator hardwareLicenseCountEvaluator, ILicenseSnapshot licenseSnapshot, List<IHardwareInfo> activeHardware)
    {
        if (recorderInfo == null)
        {
            return;
        }

        foreach (var hardwareInfo in recorderInfo.Hardware)
        {
            // Only enabled hardware is added to activeHardware and given license information.
            if (hardwareInfo.Enabled)
            {
                activeHardware.Add(hardwareInfo);
                ILicenseInfoUpdater licenseInfoUpdater = null;
                // A new updater is created for each hardware item, and its type depends on the
                // license type.
                if (_licenseInfo.LicenseType == LicenseType.Hardware)
                {
                    licenseInfoUpdater = new HardwareLicenseInfoUpdater(_licenseManager, _licenseInfo);
                }
                else if (_licenseInfo.LicenseType == LicenseType.SLS3)
                {
                    foreach (var deviceInfo in hardwareInfo.EnabledDevices)
                    {
                        // For SLS3, each enabled device's license state is settled before the
                        // channel updater runs for the hardware.
                        UpdateDeviceInfoLicenseState(licenseSnapshot, hardwareInfo, deviceInfo);
                    }

                    licenseInfoUpdater = new ChannelLicenseInfoUpdater(_licenseManager, _licenseInfo);
                }
                else
                {
                    // This exception is thrown outside UpdateLicenseState's try block, so it
                    // propagates out of the public methods.
                    throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.InvalidHwLicenseMode);
                }

                licenseInfoUpdater?.UpdateLicenseInformation(recorderInfo.Id, hardwareLicenseCountEvaluator, licenseSnapshot, hardwareInfo);
            }
        }
    }

    private void UpdateDeviceInfoLicenseState(ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
    {
        // Use cached value if set.
        if (deviceInfo.LicenseState != DeviceInfoLicenseState.Unknown)
        {
            return;
        }

        var actualLicenseExpireDate = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);

        // A status recorded by the count manager takes precedence over the dates in the snapshot.
        if (_licenseManager.CountManager.DeviceStatus.ContainsKey(deviceInfo.Id))
        {
            // Has changed in the offline activation handling.
            deviceInfo.LicenseState = _licenseManager.CountManager.DeviceStatus[deviceInfo.Id];

            // If the device is used in offline activation handling and is in local license, check if the client license for this camera is valid anymore
            if (deviceInfo.LicenseState == DeviceInfoLicenseState.Used)
            {
                // Only dates are compared, in UTC, so a license expiring today is still treated as
                // used.
                if (actualLicenseExpireDate.Date < DateTime.UtcNow.Date)
                {
                    // Client license for this camera has expired, even if this device is in local license handling
                    deviceInfo.LicenseState = DeviceInfoLicenseState.Expired;

                    return;
                }
            }

            // Keep deviceInfo.LicenseState as the cache value from offline activation handling
            return;
        }

        // A device with changes that are not yet activated is marked Changed, whatever its expiry
        // date.
        var inChangesWithoutActivation = _licenseManager.CountManager.IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo);
        if (inChangesWithoutActivation)
        {
            deviceInfo.LicenseState = DeviceInfoLicenseState.Changed;
            return;
        }

        // Zero ticks is the default DateTime, which here means the device has no license.
        if (actualLicenseExpireDate.Ticks == 0)
        {
            deviceInfo.LicenseState = DeviceInfoLicenseState.Missing;
            return;
        }

        // A MaxValue date means the license never expires, and it is reported as Valid rather than
        // Used.
        if (actualLicenseExpireDate.Ticks == DateTime.MaxValue.Ticks)
        {
            deviceInfo.LicenseState = DeviceInfoLicenseState.Valid;
            return;
        }

        // The comparison uses dates only. For example, an expiry yesterday gives Expired, while an
        // expiry today falls through to Used.
        if (actualLicenseExpireDate.Date < DateTime.UtcNow.Date)
        {
            // Device license has expired
            deviceInfo.LicenseState = DeviceInfoLicenseState.Expired;
            return;
        }

        // At this point the date is today or later, so this branch always applies.
        if (actualLicenseExpireDate.Date >= DateTime.UtcNow.Date)
        {
            // Device license used
            deviceInfo.LicenseState = DeviceInfoLicenseState.Used;
        }
    }
}
