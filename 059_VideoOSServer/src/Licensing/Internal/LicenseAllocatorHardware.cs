/*
 * Decides which hardware units and their devices a recording server may use under hardware-based
 * licensing, and records each decision in three places: the RecorderLicense, the per-recorder
 * LicenseDataSet, and the site-wide count manager. AllocateLicenses handles the hardware unit
 * first and then walks its devices, and the device pass runs even when the hardware pass gives up
 * early. A persisted value of 0 marks an item as unlicensed, DateTime.MaxValue ticks marks a
 * permanent grant, and any other positive value is the expiry tick of a temporary license.
 * Temporary hardware and feed licenses are kept in the temporary license storage so that later
 * passes reuse the same expiry instead of starting a new grace period. The
 * changes-without-activation budget is compared against the site-wide used count on every pass.
 */
using VideoOS.Common.Interfaces.Licensing;
using System;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Licensing;

/// <summary>
/// Acquires and releases hardware/feeds licenses.
/// This implementation is used when BasedOn = 'Hardware'.
/// </summary>
namespace VideoOS.Server.Licensing.Internal
{
    /// <summary>
    /// Allocator for hardware-based licensing that is stateless apart from its injected
    /// collaborators and the changes-without-activation budget, so repeated calls for the same
    /// hardware converge on the same stored values.
    /// </summary>
    internal class LicenseAllocatorHardware : ILicenseAllocator
    {        
        /// <summary>
        /// Fixed key passed to RecorderLicense for every permanent device grant, for both
        /// non-camera devices and cameras covered by a spare.
        /// </summary>
        private const string PermanentDummyLicenseKey = "ffac8a74-85c4-4ce9-8f99-8ce7a790387d";
        /// <summary>
        /// Fixed key passed to RecorderLicense for camera feeds that run on a temporary (wallet)
        /// license, including duplicates that reuse an existing wallet entry.
        /// </summary>
        private const string FeedBasedTemporaryKey = "ffac8a74-85c4-4ce9-8099-8ce7a790387d";

        private readonly ILicenseCountManager _licenseCountManager;
        private readonly ILicenseDocument _licenseDocument;
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;
        private readonly IServerEnvironment _serverEnvironment;
        /// <summary>
        /// Set only in the constructor and read afterwards; it is the site-wide cap compared
        /// against the count manager's used count.
        /// </summary>
        private int _totalAllowedChangesWithoutActivation;
        
        public LicenseAllocatorHardware(ILicenseCountManager licenseCountManager, ILicenseDocument licenseDocument,
            ITemporaryLicenseStorage temporaryLicenseStorage, IServerEnvironment serverEnvironment, int allowedChangesWithoutActivation)
        {
            if (licenseCountManager == null)
                throw new ArgumentNullException("licenseCountManager");
            if (licenseDocument == null)
                throw new ArgumentNullException("licenseDocument");
            if (temporaryLicenseStorage == null)
                throw new ArgumentNullException("temporaryLicenseStorage");
            if (serverEnvironment == null)
                throw new ArgumentNullException("serverEnvironment");
            // Zero is accepted, and then the used < allowed test can only pass while the used
            // count is below zero, so no new changes-without-activation tokens are granted.
            if (allowedChangesWithoutActivation < 0)
                throw new ArgumentOutOfRangeException("allowedChangesWithoutActivation");
            
            _licenseCountManager = licenseCountManager;
            _licenseDocument = licenseDocument;
            _temporaryLicenseStorage = temporaryLicenseStorage;
            _serverEnvironment = serverEnvironment;
            _totalAllowedChangesWithoutActivation = allowedChangesWithoutActivation;
        }

        public void AllocateLicenses(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            AcquireHardwareLicense(hardwareInfo, recorderLicense, recorderLicenseDataSet, acquireNewLicenses, ignoreAlreadyLicensed);

            AcquireFeedsForHardware(hardwareInfo, recorderLicense, recorderLicenseDataSet, acquireNewLicenses, ignoreAlreadyLicensed);
        }
        
        private void AcquireHardwareLicense(IHardwareInfo hardware, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            // Determine whether changes-without-activation flag is currently active for the whole system
            var usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
            // Both values are read once per call, so every decision below uses the same snapshot
            // of the budget.
            var allowedChangesWithoutActivation = _totalAllowedChangesWithoutActivation;

            //The hardware has been disabled for licensing does not need any more work
            // also wash any cached values we may have for this hardware
            // this should handle when re-licensing happens but the gui hasn't kicked in yet but
            // recording server piped us to say things have been disabled
            if (hardware.Enabled == false)
            {
                // Persisting 0 makes later passes treat this hardware as unlicensed, so it is
                // skipped unless acquireNewLicenses is set.
                recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, 0);
                HandleChangesWithoutActivationForDisabledHardware(hardware);
                return;
            }

            // Get temporary license from 'license wallet' and add to document
            long hardwareLicenseCache = recorderLicenseDataSet.LicenseHardware.GetPersistedValue(hardware.Id);
            // Covers both permanent (MaxValue ticks) and temporary (expiry ticks) grants, and
            // expired temporary values still count because their ticks stay positive.
            bool isAlreadyLicensed = hardwareLicenseCache > 0;

            //when we have new stream other than metadata stream, the hardware license cache can become 0
            //so we need to check acquireNewLicenses flag to determine to license the camera devices and device level licensing
            if (!acquireNewLicenses && !isAlreadyLicensed)
            {
                return; //No need to handle hardware already licensed
            }

            if (ignoreAlreadyLicensed && isAlreadyLicensed)
            {
                return; //No need to check for hardware license in Database
            }

            // Allocate permanent hardware license if license is activated or a spare 
            // otherwise check for time based licenses
            if (!_licenseCountManager.IsHardwareLicensedOnSite(hardware.MacAddress))
            {
                // Only hardware not yet counted on the site is checked against the cap, so a MAC
                // already registered by this or another recorder is not counted twice.
                // Interconnected products use int.MaxValue as their limit, so in practice they are
                // never refused here.
                var totalUsedHardware = _licenseCountManager.GetHardwareUsedOnSite(hardware.IsInterconnectedProduct);
                var totalAllowedHardware = hardware.IsInterconnectedProduct ? int.MaxValue : _licenseDocument.HardwareLicenseCount;

                // Example: with 10 used and 10 allowed, 11 > 10 refuses the unit and persists 0;
                // with 9 used, 10 > 10 is false and the MAC is registered.
                if (totalUsedHardware + 1 > totalAllowedHardware)
                {
                    recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, 0);
                    
                    //We can't license this hardware, license count exceeded
                    return;
                }

                _licenseCountManager.AddLicensedHardware(hardware.MacAddress, hardware.IsInterconnectedProduct, recorderLicense.RecorderId, false);
            }

            // A MAC listed in the license document gets a permanent license keyed by the
            // document's device key, and any leftover wallet entry is removed so it cannot be
            // picked up again.
            if (_licenseDocument.IsMacAddressLicensed(hardware.MacAddress))
            {
                recorderLicense.AddHardwareLicense(hardware.Id, new PermanentLicense(hardware.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardware.MacAddress)));
                _temporaryLicenseStorage.RemoveHardwareLicense(hardware.MacAddress);
                recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, DateTime.MaxValue.Ticks);
                _licenseCountManager.UpdateHardwareLicenseValue(hardware.MacAddress, DateTime.MaxValue.Ticks);
            }
            else
            {
                // An input that cannot be parsed as a MAC hashes the same as the empty MAC, and
                // that equality is the test used below to reject it.
                string macAddressHashString = MacAddressUtilities.CreateMacAddressHashString(hardware.MacAddress);
                string emptyMacAddressHashString =
                    MacAddressUtilities.CreateMacAddressHashString(MacAddressUtilities.EmptyMacAddress);

                if (emptyMacAddressHashString == macAddressHashString) // Not a MacAddress
                {
                    _serverEnvironment.Server.Logger.LogError(string.Format(CultureInfo.InvariantCulture,
                        "Mac address must have the format 'NN:NN:NN:NN:NN:NN' where NN is a hex number and ':' is an optional seperator character (any char). MAC Address: {0} Device Name: {1}",
                        hardware.MacAddress, hardware.Name));
                    recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, 0);
                    return;
                }

                // True while budget remains. Example: with 3 allowed, 2 used gives true and 3 used
                // gives false.
                bool usedChangesWithoutActivationLimit =
                    usedChangesWithoutActivation < allowedChangesWithoutActivation;
 
                TemporaryLicense license = _temporaryLicenseStorage.FindLicense(hardware.MacAddress);

                // license not yet in temporary storage (NOTE: act as if already stored and aquired in DB)
                if (license == null)
                {
                    // First sighting starts a grace period from the current UTC time. Example:
                    // with a HardwareGracePeriod of 30, the license expires 30 days from now. A
                    // token is attached only to non-interconnected hardware and only while budget
                    // remains.
                    license = new TemporaryLicense(hardware.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), null);
                    if (usedChangesWithoutActivationLimit && !hardware.IsInterconnectedProduct)
                    {
                        license.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                        _licenseCountManager.AddHardwareToChangesWithoutActivation(hardware.MacAddress);
                    }

                    // Storing the license here makes later passes find it and keep this expiry
                    // rather than restarting the grace period.
                    _temporaryLicenseStorage.AddLicense(license);

                    recorderLicense.AddHardwareLicense(hardware.Id, license);
                    recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, license.ExpiryDateUtc.Ticks);
                    return;
                }
                
                //Handle unchanged/undeleted hardware 
                if (!hardware.IsInterconnectedProduct)
                {
                    // Grants a token to an existing wallet license if budget remains. The second
                    // branch clears a current-year token only when the used count is strictly
                    // above the limit, so a count exactly at the limit leaves tokens unchanged.
                    if (usedChangesWithoutActivationLimit && !license.IsChangedWithoutActivation())
                    {
                        license.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                    }
                    else if (usedChangesWithoutActivation > allowedChangesWithoutActivation &&
                             license.IsChangedWithoutActivation() &&
                             license.HasCurrentYearToken(_licenseDocument.ActivatedDate))
                    {
                        license.ClearChangesWithoutActivationToken();
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardware.MacAddress);
                    }
                }

                // An expired license is still granted to the recorder if it carries a
                // changes-without-activation token.
                if (!license.IsExpired() || license.IsChangedWithoutActivation())
                {
                    recorderLicense.AddHardwareLicense(hardware.Id, license);
                }

                // Move changes-without-activation token to the central storage
                if (license.IsChangedWithoutActivation() && license.HasCurrentYearToken(_licenseDocument.ActivatedDate) )
                {
                    // Re-registers the MAC on each pass while it holds a current-year token, so
                    // the central used count reflects tokens held in the wallet.
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(
                        hardware.MacAddress);
                }
                // The expiry is persisted even when the license was not added to the recorder, so
                // the hardware keeps a positive cached value and counts as already licensed on the
                // next pass.
                recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardware.Id, license.ExpiryDateUtc.Ticks);
                _licenseCountManager.UpdateHardwareLicenseValue(hardware.MacAddress, license.ExpiryDateUtc.Ticks);
            }
        }

        private void AcquireFeedsForHardware(IHardwareInfo hardware, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            //Handle camera feeds
            foreach (IDeviceInfo deviceInfo in hardware.Devices)
            {
                // Each device's own Enabled flag is checked, so devices are processed even when
                // the hardware pass returned early.
                if (deviceInfo.Enabled == false)
                {
                    SetDeviceNotLicensed(deviceInfo.Id, recorderLicenseDataSet);
                    continue;
                }

                bool isDeviceAlreadyLicensed = recorderLicenseDataSet.LicenseDevice.GetPersistedValue(deviceInfo.Id) > 0;

                // Same gating as the hardware pass: an unlicensed device is left alone unless
                // acquireNewLicenses is set, and with ignoreAlreadyLicensed a licensed device is
                // not re-evaluated.
                if (acquireNewLicenses == false && isDeviceAlreadyLicensed == false)
                {
                    continue;
                }

                if (ignoreAlreadyLicensed && isDeviceAlreadyLicensed)
                {
                    continue;
                }

                AcquireFeedsForHardware_ProcessDevice(hardware, deviceInfo, recorderLicense, recorderLicenseDataSet);
            }
        }

        private void AcquireFeedsForHardware_ProcessDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet)
        {
            // Each camera device consumes exactly one feed from the site-wide and per-hardware
            // counts.
            const int FEED_COUNT = 1;

            // Devices that are not cameras always get a permanent grant with the last flag false
            // and never touch feed counts.
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, PermanentDummyLicenseKey, DateTime.MaxValue.Ticks, false);
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, DateTime.MaxValue.Ticks);
                return;
            }

            // Non-interconnected hardware never consumes feed licenses here, so each camera on it
            // gets a permanent grant.
            if (!hardwareInfo.IsInterconnectedProduct)
            {
                //Gold/Pro/Corporate don't have feed based licenses
                SetDevicePermanentLicensed(deviceInfo.Id, deviceInfo.OriginalDeviceId, hardwareInfo, recorderLicenseDataSet, recorderLicense);
                return;
            }

            // If the same MAC and original device id are already counted on the site, the feed is
            // not counted again and reuses the existing grant.
            if (_licenseCountManager.IsCameraFeedLicensedOnSite(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId))
            {
                //camera feed already used by other recording server
                SetCameraDeviceLicensedAsDuplicate(deviceInfo.Id, deviceInfo.OriginalDeviceId, hardwareInfo, recorderLicenseDataSet, recorderLicense);
                return;
            }

            int totalUsedCameraFeeds = _licenseCountManager.GetCameraFeedsUsedOnSite(hardwareInfo.IsInterconnectedProduct);
            int totalAllowedCameraFeeds = _licenseDocument.GetFeedLicenses("Camera", hardwareInfo.IsInterconnectedProduct);
            // Example: with 50 camera feeds allowed site-wide and 50 used, 51 > 50 refuses the
            // feed and persists 0.
            if (totalUsedCameraFeeds + FEED_COUNT > totalAllowedCameraFeeds)
            {
                SetDeviceNotLicensed(deviceInfo.Id, recorderLicenseDataSet);
                return; //We can't license this device, license count exceeded
            }

            //Before we add hardware feeds as 'spares' we need to make sure we have 
            //as many license spaes as feeds for this hardware
            int totalAllowedForHardware = _licenseDocument.GetHardwareCamerasCount(hardwareInfo.MacAddress);
            int totalUsedForHardware = _licenseCountManager.GetCameraFeedsUsedByHardware(hardwareInfo.MacAddress);

            // Example: if the document allows 4 cameras for this MAC and 3 are counted, a spare
            // remains and the feed becomes permanent; at 4 counted it falls through to a temporary
            // wallet license.
            if (totalAllowedForHardware > totalUsedForHardware)
            {
                //there is at least one unused spare to give to this feed
                SetDevicePermanentLicensed(deviceInfo.Id, deviceInfo.OriginalDeviceId, hardwareInfo, recorderLicenseDataSet, recorderLicense);
                // The feed is registered with MaxValue ticks so the site count records it as
                // permanent.
                _licenseCountManager.AddLicensedCameraFeed(recorderLicense.RecorderId, hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, hardwareInfo.IsInterconnectedProduct, DateTime.MaxValue.Ticks, FEED_COUNT);
                return;
            }

            // There are no spares left - try the wallet system for temporary licenses
            TemporaryDeviceLicense license = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId);
            if (license == null)
            {
                // Created only when none exists, so the grace period starts once per MAC and
                // original device id pair and later passes reuse this expiry.
                license = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty);
                _temporaryLicenseStorage.AddDeviceLicense(license);
            }
            recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, FeedBasedTemporaryKey, license.ExpiryDateUtc.Ticks, true);
            recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, license.ExpiryDateUtc.Ticks);
            // Temporary feeds are still counted on the site, so they use up site-wide feed
            // capacity just like permanent ones.
            _licenseCountManager.AddLicensedCameraFeed(recorderLicense.RecorderId, hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, hardwareInfo.IsInterconnectedProduct, license.ExpiryDateUtc.Ticks, FEED_COUNT);
        }
        
        /// <summary>
        /// Keeps a disabled hardware unit's current-year token counted in the central budget, but
        /// only for non-interconnected hardware that already holds a wallet license, and only while
        /// the used count is below the limit. No token is granted here.
        /// </summary>
        private void HandleChangesWithoutActivationForDisabledHardware(IHardwareInfo hardware)
        {
            //In case where a hardware has been disableld
            //  b) the hardware has changed without activation
            //we allow the change to the hardware
            //and also allocate changes without activation to it
            //if its not already allocated
            TemporaryLicense license = _temporaryLicenseStorage.FindLicense(hardware.MacAddress);
            if (license != null)
            {
                // Determine whether changes-without-activation flag is currently active for the whole system
                var usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
                var allowedChangesWithoutActivation = _totalAllowedChangesWithoutActivation;
                var changesWithoutActivation = usedChangesWithoutActivation < allowedChangesWithoutActivation;
                var hasChangesWithoutActivationTokenForThisYear = license.IsChangedWithoutActivation() && license.HasCurrentYearToken(_licenseDocument.ActivatedDate);
                if (hasChangesWithoutActivationTokenForThisYear && changesWithoutActivation&& !hardware.IsInterconnectedProduct)
                {
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(hardware.MacAddress);
                }
            }
        }

        /// <summary>
        /// Persisting 0 makes the device count as unlicensed, so it is skipped on later passes
        /// unless acquireNewLicenses is set.
        /// </summary>
        private static void SetDeviceNotLicensed(Guid deviceId, LicenseDataSet recorderLicenseDataSet)
        {
            recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceId, 0);
        }

        private void SetDevicePermanentLicensed(Guid deviceId, Guid originalDeviceId, IHardwareInfo hardware, LicenseDataSet recorderLicenseDataSet, RecorderLicense recorderLicense)
        {
            // Any wallet entry for the feed is removed first so a permanent grant is not shadowed
            // by a leftover temporary one.
            _temporaryLicenseStorage.RemoveDeviceLicense(hardware.MacAddress, originalDeviceId);
            recorderLicense.AddDeviceLicense(hardware.Id, deviceId, PermanentDummyLicenseKey, DateTime.MaxValue.Ticks, true);
            recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceId, DateTime.MaxValue.Ticks);
        }

        private void SetCameraDeviceLicensedAsDuplicate(Guid deviceId, Guid originalDeviceId, IHardwareInfo hardware, LicenseDataSet recorderLicenseDataSet, RecorderLicense recorderLicense)
        {
            TemporaryDeviceLicense license = _temporaryLicenseStorage.FindDeviceLicense(hardware.MacAddress, originalDeviceId);
            long expiryDateUtcTicks = _licenseCountManager.GetCameraFeedLicenseValue(hardware.MacAddress, originalDeviceId);

            // A duplicate feed with a wallet entry reuses that expiry and the temporary key.
            // Without one it is granted permanently, and in neither case is it counted on the site
            // again.
            if (license != null)
            {
                recorderLicense.AddDeviceLicense(hardware.Id, deviceId, FeedBasedTemporaryKey, license.ExpiryDateUtc.Ticks, true);
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceId, license.ExpiryDateUtc.Ticks);
                return;
            }

            SetDevicePermanentLicensed(deviceId, originalDeviceId, hardware, recorderLicenseDataSet, recorderLicense);
        }
    }
}
