/*
 * Grants or withdraws the licenses of one piece of hardware and its devices for one recorder, and
 * writes each result to the recorder license, the license snapshot, the temporary license store
 * and the site-wide count manager. AllocateLicenses settles the hardware license first and then
 * the device licenses, and both steps use the same rule for skipping work. Hardware whose MAC
 * address the license document lists gets a non-expiring license. Other hardware gets a
 * grace-period temporary license, which may carry a changes-without-activation token up to the
 * limit this class holds. Camera feeds on interconnected hardware are counted against the
 * document's feed limit, and all other devices get non-expiring entries.
 */
using System;
using Microsoft.Extensions.Logging;
using static VideoOS.Common.Integration.Data;

namespace VideoOS.Server.Licensing
{
    internal sealed class LicenseAllocatorHardware : ILicenseAllocator
    {
        /// <summary>
        /// Passed as the license-kind argument of AddDeviceLicense for every non-expiring device
        /// entry; SupportedByBasicAndSaasLicense is passed for every grace-period device entry.
        /// </summary>
        private const string SupportedByBasicLicense = "ffac8a74-85c4-4ce9-8f99-8ce7a790387d";
        private const string SupportedByBasicAndSaasLicense = "ffac8a74-85c4-4ce9-8099-8ce7a790387d";
        /// <summary>
        /// Key passed to GetFeedLicenses to read the camera feed limit.
        /// </summary>
        private const string CameraDeviceTypeName = "Camera";

        private readonly VideoOS.Common.Interfaces.Licensing.ILicenseCountManager _licenseCountManager;
        private readonly VideoOS.Common.Interfaces.Licensing.ILicenseDocument _licenseDocument;
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;
        private readonly IServerEnvironment _serverEnvironment;

        /// <summary>
        /// Limit on changes without activation, compared with the count manager's used count; each
        /// hardware allocation reads it afresh, so a reset affects only later calls.
        /// </summary>
        private int _totalAllowedChangesWithoutActivation;

        /// <summary>
        /// Throws on any null dependency or a negative limit, so the methods below never null-check
        /// these fields.
        /// </summary>
        public LicenseAllocatorHardware(
            VideoOS.Common.Interfaces.Licensing.ILicenseCountManager licenseCountManager,
            VideoOS.Common.Interfaces.Licensing.ILicenseDocument licenseDocument,
            ITemporaryLicenseStorage temporaryLicenseStorage,
            IServerEnvironment serverEnvironment,
            int allowedChangesWithoutActivation)
        {
            _licenseCountManager = licenseCountManager ?? throw new ArgumentNullException(nameof(licenseCountManager));
            _licenseDocument = licenseDocument ?? throw new ArgumentNullException(nameof(licenseDocument));
            _temporaryLicenseStorage = temporaryLicenseStorage ?? throw new ArgumentNullException(nameof(temporaryLicenseStorage));
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
            if( allowedChangesWithoutActivation < 0 )
                throw new ArgumentOutOfRangeException("allowedChangesWithoutActivation");
            _totalAllowedChangesWithoutActivation = allowedChangesWithoutActivation;
        }

        /// <summary>
        /// Replaces the limit that later AcquireHardwareLicense and
        /// HandleChangesWithoutActivationForDisabledHardware calls compare against.
        /// </summary>
        public void ResetChangesWithoutActivation(int changesWithoutActivation)
        {
            _totalAllowedChangesWithoutActivation = changesWithoutActivation;
        }

        /// <summary>
        /// The device step runs even when the hardware step returned early without a license; it
        /// checks only the hardware's Enabled flag, not the hardware license result.
        /// </summary>
        public void AllocateLicenses(
            VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot,
            bool acquireNewLicenses,
            bool ignoreAlreadyLicensed)
        {
            AcquireHardwareLicense(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses, ignoreAlreadyLicensed);
            AcquireFeedsForHardware(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses, ignoreAlreadyLicensed);
        }

        private void AcquireHardwareLicense(
            VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot,
            bool acquireNewLicenses,
            bool ignoreAlreadyLicensed)
        {
            // Both values are read once, before this call adds to or removes from the count; for
            // example used 2 and allowed 3 make couldChangeWithoutActivation true further down.
            int usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
            int allowedChangesWithoutActivation = _totalAllowedChangesWithoutActivation;
            // Disabled hardware loses its snapshot entry but keeps its temporary license in
            // storage; any token it carries can still be counted.
            if (!hardwareInfo.Enabled)
            {
                // If the hardware is disabled, remove the hardware license immediately.
                licenseSnapshot.RemoveHardwareLicense(hardwareInfo);

                HandleChangesWithoutActivationForDisabledHardware(hardwareInfo);

                return;
            }

            // We want to check for new hardware licenses if the parameter is true, or if the hardware is already licensed, so we can update the licensing
            var licensedHwExpireDate = licenseSnapshot.GetHardwareLicenseExpireDate(hardwareInfo).Ticks;
            // A zero-tick expire date, which is DateTime.MinValue, counts as not licensed.
            var isHwLicensedAlready = licensedHwExpireDate > 0;
            // && binds tighter than ||, so this skips when nothing is to be acquired and nothing
            // is licensed, or when licensed hardware is to be ignored; with acquireNewLicenses
            // false and ignoreAlreadyLicensed false, licensed hardware still proceeds so its
            // license is refreshed.
            if (!acquireNewLicenses && !isHwLicensedAlready || ignoreAlreadyLicensed && isHwLicensedAlready)
                return;

            // Only hardware not yet counted on the site takes a slot; hardware already counted
            // goes on without a limit check.
            if (!_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
            {
                int hardwareUsedOnSite = _licenseCountManager.GetHardwareUsedOnSite(hardwareInfo.IsInterconnectedProduct);
                // int.MaxValue leaves interconnected hardware effectively unlimited; for other
                // hardware with a count of 10, 10 used gives 11 > 10 and is refused, while 9 used
                // passes.
                int hardwareLicenseCount = hardwareInfo.IsInterconnectedProduct ? int.MaxValue : _licenseDocument.HardwareLicenseCount;

                // new hardware
                if (hardwareUsedOnSite + 1 > hardwareLicenseCount)
                {
                    // Don't have available hardware licenses, remove the hardware license if previously applied.
                    licenseSnapshot.RemoveHardwareLicense(hardwareInfo);

                    return;
                }

                // The slot is taken here, before the permanent or temporary decision and before
                // the MAC address check below.
                _licenseCountManager.AddLicensedHardware(hardwareInfo, recorderLicense.RecorderId, false);
            }

            // The license document decides permanence by MAC address, regardless of any
            // grace-period state.
            if (_licenseDocument.IsMacAddressLicensed(hardwareInfo.MacAddress))
            {
                // Hardware is licensed permanently
                recorderLicense.AddHardwareLicense(hardwareInfo.Id, new PermanentLicense(hardwareInfo.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardwareInfo.MacAddress)));
                // Drops any stored grace-period license for this MAC, so the hardware no longer
                // appears as temporary once it is permanent.
                _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);

                // DateTime.MaxValue with Utc kind is the non-expiring marker used for hardware and
                // device entries alike.
                licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));

                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, DateTime.MaxValue.Ticks);
            }
            else
            {
                // Invalidity is detected by comparing hashes, so any input whose hash equals that
                // of EmptyMacAddress is rejected.
                string hashMacAddress = VideoOS.Licensing.MacAddressUtilities.CreateMacAddressHashString(hardwareInfo.MacAddress);
                string emptyHashMacAddress = VideoOS.Licensing.MacAddressUtilities.CreateMacAddressHashString(VideoOS.Licensing.MacAddressUtilities.EmptyMacAddress);
                if (emptyHashMacAddress == hashMacAddress) // mac address sent was invalid
                {
                    // MacAddress and DeviceName are structured-logging placeholders filled from
                    // the two trailing arguments.
                    _serverEnvironment.Server.Logger.LogError("Mac address must have the format 'NN:NN:NN:NN:NN:NN' where NN is a hex number and ':' is an optional separator character (any char). MAC Address: {MacAddress} Device Name: {DeviceName}", hardwareInfo.MacAddress, hardwareInfo.Name);
                    // No valid mac address is available, remove the hardware license if previously applied.
                    licenseSnapshot.RemoveHardwareLicense(hardwareInfo);

                    return;
                }

                // Strictly less than, so used 3 with allowed 3 gives no new token.
                bool couldChangeWithoutActivation = usedChangesWithoutActivation < allowedChangesWithoutActivation;

                // Hardware is not a permanent license, check grace period.
                TemporaryLicense temporaryLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
                // First sighting of this MAC: the grace period runs HardwareGracePeriod days from
                // now and is stored, so later calls reuse the same expiry instead of restarting
                // it.
                if (temporaryLicense == null)
                {
                    temporaryLicense = new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), null);
                    // Interconnected hardware never receives a token and is never added to the
                    // changes count.
                    if (couldChangeWithoutActivation && !hardwareInfo.IsInterconnectedProduct)
                    {
                        // The token is tied to ActivatedDate; HasCurrentYearToken later checks it
                        // against that same date.
                        temporaryLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                        _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                    }
                    _temporaryLicenseStorage.AddLicense(temporaryLicense);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, temporaryLicense);

                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, temporaryLicense.ExpiryDateUtc);
                }
                else
                {
                    // Interconnected hardware skips token handling but still gets the expiry logic
                    // below.
                    if (!hardwareInfo.IsInterconnectedProduct)
                    {
                        // The clear branch needs used strictly above allowed, so used equal to
                        // allowed leaves an existing token in place; for example used 4 and
                        // allowed 3 clear a current-year token and report the MAC to
                        // RemoveHardwareFromChangesWithoutActivation.
                        if (couldChangeWithoutActivation && !temporaryLicense.IsChangedWithoutActivation())
                        {
                            // Add use us allowed change without activation token
                            temporaryLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                        }
                        else if (usedChangesWithoutActivation > allowedChangesWithoutActivation && temporaryLicense.IsChangedWithoutActivation() && temporaryLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
                        {
                            // Remove changed without activation token from the license
                            temporaryLicense.ClearChangesWithoutActivationToken();
                            _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                        }
                    }

                    // An expired license is still granted while it carries a token, so a token
                    // lets the hardware keep working past its grace period.
                    if (!temporaryLicense.IsExpired() || temporaryLicense.IsChangedWithoutActivation())
                    {
                        recorderLicense.AddHardwareLicense(hardwareInfo.Id, temporaryLicense);
                    }

                    // Tokens held on a license found in storage are reported to the count manager
                    // on each pass through this branch.
                    if (temporaryLicense.IsChangedWithoutActivation() && temporaryLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
                    {
                        // Add the changed without activation to the count
                        _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                    }

                    // The snapshot and count manager get the stored expiry even when the license
                    // was expired and not granted to the recorder above.
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, temporaryLicense.ExpiryDateUtc);

                    _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, temporaryLicense.ExpiryDateUtc.Ticks);
                }
            }
        }

        /// <summary>
        /// Disabled hardware is skipped whole, while each disabled device on enabled hardware is
        /// removed from the snapshot even when the skip flags would otherwise have left it alone.
        /// </summary>
        private void AcquireFeedsForHardware(VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardware,
            RecorderLicense recorderLicense,
            VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot,
            bool acquireNewLicenses,
            bool ignoreAlreadyLicensed)
        {
            if (!hardware.Enabled)
            {
                return;
            }

            foreach (VideoOS.Common.Interfaces.Licensing.IDeviceInfo device in hardware.Devices)
            {
                if (!device.Enabled)
                {
                    SetDeviceNotLicensed(device, licenseSnapshot);
                    continue;
                }

                // Same zero-tick test and skip rule as for hardware, applied per device.
                bool isDeviceLicensedAlready = licenseSnapshot.GetDeviceLicenseExpireDate(device).Ticks > 0;

                // We want to check for new device licenses if the parameter is true, or if the device is already licensed, so we can update the licensing
                if (!acquireNewLicenses && !isDeviceLicensedAlready || ignoreAlreadyLicensed && isDeviceLicensedAlready)
                    continue;

                AcquireFeedsForHardware_ProcessDevice(hardware, device, recorderLicense, licenseSnapshot);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: non-camera, then non-interconnected hardware, then a feed
        /// already counted on site, then the site feed limit, then the document's per-hardware
        /// camera count, and finally a grace-period license.
        /// </summary>
        private void AcquireFeedsForHardware_ProcessDevice(VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardwareInfo, VideoOS.Common.Interfaces.Licensing.IDeviceInfo deviceInfo,
            RecorderLicense recorderLicense,
            VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot)
        {
            // Each camera device uses exactly one feed from the site limit.
            const int numberOfFeedsConsumed = 1;

            // Microphones and speakers get a non-expiring entry and never count against any feed
            // limit.
            if (!VideoOS.Common.Integration.Configuration.RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                // microphone or speaker
                recorderLicense.AddDeviceLicense(
                    hardwareInfo.Id,
                    deviceInfo.Id,
                    SupportedByBasicLicense,
                    DateTime.MaxValue.Ticks);

                licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));

                return;
            }

            // Camera feeds on hardware that is not interconnected are not counted here and always
            // get a non-expiring entry.
            if (!hardwareInfo.IsInterconnectedProduct)
            {
                // permanently allow device
                SetDevicePermanentLicensed(deviceInfo, hardwareInfo, licenseSnapshot, recorderLicense);
                return;
            }

            // A feed already counted on site is re-licensed without taking another feed.
            if (_licenseCountManager.IsCameraFeedLicensedOnSite(hardwareInfo, deviceInfo))
            {
                SetCameraDeviceLicensedAsDuplicate(deviceInfo, hardwareInfo, licenseSnapshot, recorderLicense);
                return;
            }

            int camerafeedsUsedOnSite = _licenseCountManager.GetCameraFeedsUsedOnSite(hardwareInfo.IsInterconnectedProduct);
            int maxNumberCameraFeeds = _licenseDocument.GetFeedLicenses(CameraDeviceTypeName,
                                                                        hardwareInfo.IsInterconnectedProduct);
            // With 8 of 8 feeds used, 8 + 1 > 8 refuses the device and removes its snapshot entry.
            if (camerafeedsUsedOnSite + numberOfFeedsConsumed > maxNumberCameraFeeds)
            {
                SetDeviceNotLicensed(deviceInfo, licenseSnapshot);
                return;
            }

            // Find number of camera feeds for the given hardware
            int hardwareCameraCount = _licenseDocument.GetHardwareCamerasCount(hardwareInfo.MacAddress);
            int camerafeedsUsedByHardware = _licenseCountManager.GetCameraFeedsUsedByHardware(hardwareInfo.MacAddress);

            var recorderInfo = licenseSnapshot.GetRecorder(recorderLicense.RecorderId);
            // With 2 cameras licensed for this MAC and 1 used, the device becomes permanent and is
            // counted with a MaxValue expiry; once 2 are used, later cameras fall through to a
            // grace-period license.
            if (hardwareCameraCount > camerafeedsUsedByHardware)
            {
                SetDevicePermanentLicensed(deviceInfo, hardwareInfo, licenseSnapshot, recorderLicense);
                _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, DateTime.MaxValue.Ticks, numberOfFeedsConsumed);
                return;
            }

            TemporaryDeviceLicense temporaryLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            // The stored license is reused when present, so the grace period is not restarted on
            // later calls.
            if (temporaryLicense == null)
            {
                // First time we see the device, add a temporary license
                temporaryLicense = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty);
                _temporaryLicenseStorage.AddDeviceLicense(temporaryLicense);
            }

            // The recorder gets the grace-period expiry whether or not that date has already
            // passed.
            recorderLicense.AddDeviceLicense(
                hardwareInfo.Id,
                deviceInfo.Id,
                SupportedByBasicAndSaasLicense,
                temporaryLicense.ExpiryDateUtc.Ticks);
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, temporaryLicense.ExpiryDateUtc);

            // The feed is counted with its grace-period expiry, so the count manager can tell it
            // apart from permanent feeds counted with MaxValue ticks.
            _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, temporaryLicense.ExpiryDateUtc.Ticks, numberOfFeedsConsumed);

        }

        /// <summary>
        /// Keeps the changes-without-activation count of disabled hardware in step; there is no
        /// stored license and nothing to do if the MAC was never given a grace period.
        /// </summary>
        private void HandleChangesWithoutActivationForDisabledHardware(VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardware)
        {
            TemporaryLicense temporaryLicense = _temporaryLicenseStorage.FindLicense(hardware.MacAddress);
            if (temporaryLicense != null)
            {
                // Monitor changes without activation token
                int usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
                int allowedChangesWithoutActivation = _totalAllowedChangesWithoutActivation;
                bool couldChangeWithoutActivation = usedChangesWithoutActivation < allowedChangesWithoutActivation;
                bool isChangedWithoutActivation = temporaryLicense.IsChangedWithoutActivation() && temporaryLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate);
                // Counts a current-year token only while the limit is not yet reached and only for
                // hardware that is not interconnected.
                if (isChangedWithoutActivation && couldChangeWithoutActivation && !hardware.IsInterconnectedProduct)
                {
                    // The hardware token has been removed without counting an use at the time.
                    // Add the token at count since the hardware is disabled.
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(hardware.MacAddress);
                }
            }
        }

        /// <summary>
        /// Only the snapshot entry is removed; the recorder license and the temporary store are
        /// left unchanged.
        /// </summary>
        private static void SetDeviceNotLicensed(VideoOS.Common.Interfaces.Licensing.IDeviceInfo deviceInfo, VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot)
        {
            licenseSnapshot.RemoveDeviceLicense(deviceInfo);
        }

        /// <summary>
        /// The device's grace-period license is dropped first, so later allocations cannot fall
        /// back to an older expiry.
        /// </summary>
        private void SetDevicePermanentLicensed(VideoOS.Common.Interfaces.Licensing.IDeviceInfo deviceInfo, VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardware, VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense)
        {
            _temporaryLicenseStorage.RemoveDeviceLicense(hardware.MacAddress, deviceInfo.UniqueIdentifier);
            recorderLicense.AddDeviceLicense(
                hardware.Id,
                deviceInfo.Id,
                SupportedByBasicLicense,
                DateTime.MaxValue.Ticks);
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
        }

        /// <summary>
        /// A feed already counted on site keeps its grace-period expiry when a temporary device
        /// license is stored; otherwise it becomes non-expiring.
        /// </summary>
        private void SetCameraDeviceLicensedAsDuplicate(VideoOS.Common.Interfaces.Licensing.IDeviceInfo deviceInfo, VideoOS.Common.Interfaces.Licensing.IHardwareInfo hardware, VideoOS.Common.Interfaces.Licensing.ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense)
        {
            // Check the temporary license registry if there is any left grace period for the device feed (Activation less vs duplicate feed)
            var temporaryLicense = _temporaryLicenseStorage.FindDeviceLicense(hardware.MacAddress, deviceInfo.UniqueIdentifier);
            var expLic = _licenseCountManager.GetCameraFeedLicenseValue(hardware, deviceInfo);
            if(temporaryLicense != null)
            {
                // Temporary licenses use their expiry date
                recorderLicense.AddDeviceLicense(hardware.Id, deviceInfo.Id, SupportedByBasicAndSaasLicense, temporaryLicense.ExpiryDateUtc.Ticks);
                licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, temporaryLicense.ExpiryDateUtc);
                return;
            }

            // No temporary device license is stored here, so the device gets the non-expiring
            // entry.
            SetDevicePermanentLicensed(deviceInfo, hardware, licenseSnapshot, recorderLicense);
        }
    }
}
