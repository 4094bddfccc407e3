/*
 * Decides which camera feeds and which hardware units on one recording server get a license, one
 * piece of hardware per call. The results are written to four places: the RecorderLicense, the
 * LicenseDataSet rows (expiry ticks, 0 for none, DateTime.MaxValue.Ticks for permanent), the
 * shared ILicenseCountManager tallies, and temporary licenses in ITemporaryLicenseStorage.
 * AllocateLicenses always runs the camera pass first. When that pass reports nothing and both
 * flags are set, it licenses the hardware on its own. With both flags set it then reconciles the
 * hardware license from the device states the camera pass left behind. Each new temporary license
 * lasts the document's hardware grace period, and one for a product that is not interconnected
 * gets a changes-without-activation token while the used count is below the configured limit.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing.LicenseManager
{
    /// <summary>
    /// This class is responsible for allocating licenses, for recording server channel products.
    /// </summary>
    internal class LicenseAllocatorChannel : ILicenseAllocator
    {
        /// <summary>
        /// Each camera feed takes one feed license; it is the countRequired passed to every
        /// IsLicenseAvailable call in this class.
        /// </summary>
        private const int CameraFeedLicenseCount = 1;
        private readonly ILicenseCountManager _licenseCountManager;
        private readonly ILicenseDocument _licenseDocument;
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;
        /// <summary>
        /// Compared with the count manager's UsedChangesWithoutActivation; a license gets a new
        /// token only while the used count is strictly below this value, and a used count strictly
        /// above it lets a current-year token be cleared.
        /// </summary>
        private readonly int _totalAllowedChangesWithoutActivation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseAllocatorChannel"/> class.
        /// </summary>
        /// <param name="licenseCountManager">The license count manager to use.</param>
        /// <param name="licenseDocument">The license document to use.</param>
        /// <param name="temporaryLicenseStorage">The license storage to use.</param>
        /// <param name="serverEnvironment">The serverEnvironment for which to allocate licences for</param>
        /// <param name="allowedChangesWithoutActivation">Total number of allowed Hardware/SC changes without license activation</param>
        public LicenseAllocatorChannel(ILicenseCountManager licenseCountManager, ILicenseDocument licenseDocument, ITemporaryLicenseStorage temporaryLicenseStorage, IServerEnvironment serverEnvironment, int allowedChangesWithoutActivation)
        {
            if (licenseCountManager == null)
            {
                throw new ArgumentNullException("licenseCountManager");
            }

            if (licenseDocument == null)
            {
                throw new ArgumentNullException("licenseDocument");
            }

            if (temporaryLicenseStorage == null)
            {
                throw new ArgumentNullException("temporaryLicenseStorage");
            }

            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            // Zero is accepted and means no token is ever granted, as long as the used count is
            // never negative.
            if (allowedChangesWithoutActivation < 0)
            {
                throw new ArgumentOutOfRangeException("allowedChangesWithoutActivation");
            }

            _licenseCountManager = licenseCountManager;
            _licenseDocument = licenseDocument;
            _temporaryLicenseStorage = temporaryLicenseStorage;
            _totalAllowedChangesWithoutActivation = allowedChangesWithoutActivation;
        }

        #region ILicenseAllocator Members

        /// <inheritdoc />
        public void AllocateLicenses(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            // The camera pass always runs because it is the left operand of the &&. The
            // hardware-only path runs only when the pass returns false and both acquireNewLicenses
            // and ignoreAlreadyLicensed are true. Example: hardware with only non-camera devices
            // and both flags true; the pass skips every device, returns false, and the hardware
            // gets its own license.
            if (!AcquireLicenseForCameraFeeds(hardwareInfo, recorderLicense, recorderLicenseDataSet, acquireNewLicenses, ignoreAlreadyLicensed) && (acquireNewLicenses && ignoreAlreadyLicensed))
            {
                AcquireLicenseForHardwareWithoutCamera(hardwareInfo, recorderLicense, recorderLicenseDataSet);
            }

            // This must follow the camera pass, because it reads the LicenseState values that pass
            // just set on each device.
            if (acquireNewLicenses && ignoreAlreadyLicensed)
            {
                //we have to do this to get the hardware revision back to the recorder after a Management Server restart.
                EnsureHardwareLicensedOnRecordingServer(hardwareInfo, recorderLicense, recorderLicenseDataSet);
            }
        }

        #endregion

        /// <summary>
        /// Acquires the license for camera feeds.
        /// </summary>
        /// <param name="hardwareInfo">The hardware information.</param>
        /// <param name="recorderLicense">The license information</param>
        /// <param name="recorderLicenseDataSet">The data set with current license information.</param>
        /// <param name="acquireNewLicenses">if set to <c>true</c> acquire new licenses.</param>
        /// <param name="ignoreAlreadyLicensed">if set to <c>true</c> ignore already licensed.</param>
        /// <returns></returns>
        private bool AcquireLicenseForCameraFeeds(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            // Becomes true in the skip branch, the refresh branch and the acquire branch below. A
            // disabled device or a non-camera device never sets it.
            bool anyCameraDevicesLicensed = false;

            // The order of checks matters: disabled, then non-camera, then the persisted value, so
            // a disabled camera never reaches the license pool.
            foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
            {
                // Licenses does not need to be checked if recording server or device is disabled.
                if (!hardwareInfo.Enabled || !deviceInfo.Enabled)
                {
                    // Disabled hardware or a disabled device gets a persisted value of 0 and is
                    // marked as needing no license, whatever its device type.
                    SetDeviceNoLicenseRequired(deviceInfo, recorderLicenseDataSet);
                    continue;
                }

                //If the device is not a camera, add it as no license required when not acquiring new licenses.
                bool isDeviceTypeCamera = RegisteredDeviceType.IsCamera(deviceInfo.DeviceType);
                // A non-camera device is written as permanent (MaxValue ticks) only on a refresh
                // call. When acquiring, it is left untouched and just skipped.
                if (!isDeviceTypeCamera)
                {
                    if (!acquireNewLicenses)
                    {
                        recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, "ffac8a74-85c4-4ce9-8f99-8ce7a790387d", DateTime.MaxValue.Ticks, false);
                        recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, DateTime.MaxValue.Ticks);
                        SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_NoLicenseRequired);
                    }

                    continue;
                }

                // The persisted value is expiry ticks, so any positive value, MaxValue included,
                // counts as an existing license.
                long persistedDeviceValue = recorderLicenseDataSet.LicenseDevice.GetPersistedValue(deviceInfo.Id);
                bool hasPersistedDeviceLicense = persistedDeviceValue > 0;

                //If the camera device has a persisted license but no license is available then the device is set as not licensed.
                if (hasPersistedDeviceLicense && !acquireNewLicenses && !IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount))
                {
                    // On a refresh with no free feed left, the stored license is reset to 0 and
                    // the device marked unlicensed. Clearing the flag sends the device into the
                    // first branch below, which still sets anyCameraDevicesLicensed.
                    SetDeviceNotLicensed(deviceInfo, recorderLicenseDataSet);
                    hasPersistedDeviceLicense = false;
                }

                //Check we have already done this for this hardware, if yes we dont need to do it again.
                //If there is no persisted device license and not acquiring a new license then simply skip it.
                if ((!hasPersistedDeviceLicense && !acquireNewLicenses) || (ignoreAlreadyLicensed && hasPersistedDeviceLicense))
                {
                    // Two cases land here. No stored license while only refreshing means nothing
                    // to do. A stored license with ignoreAlreadyLicensed means it is kept as it
                    // is. For example, persisted>0 with both flags true takes this branch, not the
                    // acquire branch.
                    anyCameraDevicesLicensed = true;
                    continue;
                }
                //Just add already persisted license in if the camera devices already has a persisted license.
                else if (hasPersistedDeviceLicense && !acquireNewLicenses)
                {
                    // When the license document does not list this MAC and device as licensed, the
                    // stored value is replaced by now plus HardwareGracePeriod days. Example: with
                    // a 30-day period, a camera missing from the document is persisted as now+30
                    // days.
                    if (!_licenseDocument.IsDeviceLicensed(hardwareInfo.MacAddress, deviceInfo.Id))
                    {
                        recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks);
                    }

                    // This reads back the value persisted just above, so the overwrite must happen
                    // first.
                    AddLicenseForPermanentOrGraceCameraDevice(hardwareInfo, deviceInfo, recorderLicenseDataSet, recorderLicense);
                    anyCameraDevicesLicensed = true;
                }
                //If there is no device license and we are to acquire new license then we need to get a new license and persist it.
                else if (!hasPersistedDeviceLicense && acquireNewLicenses)
                {
                    // Only cameras without a stored license reach this point, and only on
                    // acquiring calls. A true result marks the hardware as having a camera feed.
                    bool cameraLicensed = AcquireLicenseForCameraFeed(hardwareInfo, deviceInfo, recorderLicense, recorderLicenseDataSet);
                    if (cameraLicensed && !anyCameraDevicesLicensed)
                    {
                        anyCameraDevicesLicensed = true;
                    }
                }
            }

            if (!anyCameraDevicesLicensed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Acquires the license for hardware without camera.
        /// </summary>
        /// <param name="hardwareInfo">The hardware information.</param>
        /// <param name="recorderLicense">The license information</param>
        /// <param name="recorderLicenseDataSet">The data set with current license information.</param>
        private void AcquireLicenseForHardwareWithoutCamera(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet)
        {
            // Disabled hardware returns before any storage, data set or count manager is touched.
            if (!hardwareInfo.Enabled)
            {
                //No licenses assigned to disabled hardware without camera
                return;
            }

            // Sampled once per call, so registrations made further down do not change
            // canUseChangesWithoutActivation. Example: limit 3 and used 2 gives true; used 3 gives
            // false.
            int usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
            bool canUseChangesWithoutActivation = usedChangesWithoutActivation < _totalAllowedChangesWithoutActivation;
            //If there is a license for feed available then we need to create license for the hardware.
            if (IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount))
            {
                //License device does not have license, so we need to create one.
                TemporaryLicense hardwareLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
                // With no stored temporary license, a new one is created, stored, added to the
                // recorder and persisted. The return then skips the site registration and value
                // update at the end of this branch.
                if (hardwareLicense == null)
                {
                    hardwareLicense = new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), null);
                    // Interconnected products never receive a changes-without-activation token.
                    if (canUseChangesWithoutActivation && (!hardwareInfo.IsInterconnectedProduct))
                    {
                        hardwareLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                        _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                    }
                    _temporaryLicenseStorage.AddLicense(hardwareLicense);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, hardwareLicense);
                    recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardwareInfo.Id, hardwareLicense.ExpiryDateUtc.Ticks);
                    return;
                }
                else
                {
                    // For an existing license that is not interconnected, a token is granted while
                    // under the limit, or revoked when the used count is over it.
                    if (!hardwareInfo.IsInterconnectedProduct)
                    {
                        if (canUseChangesWithoutActivation && (hardwareLicense.IsChangedWithoutActivation() == false))
                        {
                            hardwareLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                        }
                        else if ((usedChangesWithoutActivation > _totalAllowedChangesWithoutActivation) && hardwareLicense.IsChangedWithoutActivation() && hardwareLicense.HasCurrentYearToken(this._licenseDocument.ActivatedDate))
                        {
                            // Revocation needs the used count strictly above the limit and a token
                            // for the current year of the activation date. Example: limit 3 and
                            // used 4 clears it; used 3 leaves it.
                            hardwareLicense.ClearChangesWithoutActivationToken();
                            _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                        }
                    }
                    // An expired license still goes to the recorder while it carries a token.
                    if (!hardwareLicense.IsExpired() || hardwareLicense.IsChangedWithoutActivation())
                    {
                        recorderLicense.AddHardwareLicense(hardwareInfo.Id, hardwareLicense);
                    }

                    // A current-year token is registered again with the count manager on every
                    // call that reaches here.
                    if (hardwareLicense.IsChangedWithoutActivation() && hardwareLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
                    {
                        _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                    }
                    // The expiry is persisted even when the license was not added to the recorder
                    // above.
                    recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardwareInfo.Id, hardwareLicense.ExpiryDateUtc.Ticks);
                }

                // The hardware is registered on the site only once; its license value is refreshed
                // every time.
                if (!_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
                {
                    _licenseCountManager.AddLicensedHardware(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderLicense.RecorderId, false);
                }

                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, hardwareLicense.ExpiryDateUtc.Ticks);
            }
            else
            {
                //Remove license in cases where license existed for hardware but all of its feeds where revoked.
                if (!_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
                {
                    // With no free feed, the hardware is still registered on the site, but its
                    // value is set to 0 so it counts as unlicensed.
                    _licenseCountManager.AddLicensedHardware(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderLicense.RecorderId, false);
                }

                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, 0);

                //Remove temporary license if any is present.
                TemporaryLicense temporaryLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
                if (temporaryLicense != null)
                {
                    // The found instance's expiry is set to tick 0 before it is removed from
                    // storage.
                    temporaryLicense.ExpiryDateUtc = new DateTime(0, DateTimeKind.Utc);
                    _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
                }
            }
        }

        /// <summary>
        /// Acquires the license for camera feed.
        /// </summary>
        /// <param name="hardwareInfo">The hardware information.</param>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="recorderLicense">The recorder license.</param>
        /// <param name="recorderLicenseDataSet">The data set with current license information.</param>
        /// <returns></returns>
        private bool AcquireLicenseForCameraFeed(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet)
        {
            // A non-camera device is written as permanent and not licensed, and false tells the
            // caller that no camera feed was handled.
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, "ffac8a74-85c4-4ce9-8f99-8ce7a790387d", DateTime.MaxValue.Ticks, false);
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, DateTime.MaxValue.Ticks);
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_NoLicenseRequired);
                return false;
            }

            // A full pool leaves the camera unlicensed with a persisted value of 0; otherwise a
            // temporary license is found or created.
            if (!IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount))
            {
                SetDeviceNotLicensed(deviceInfo, recorderLicenseDataSet);
            }
            else
            {
                AddTemporaryDeviceLicense(hardwareInfo, deviceInfo, recorderLicense, recorderLicenseDataSet);
            }

            return true;
        }

        /// <summary>
        /// Adds the required count to the site-wide used count and compares it with the document's
        /// limit: the camera feed count for interconnected products, the channel count otherwise.
        /// Example: used 9, required 1, max 10 gives 10&lt;=10, true; used 10 gives false.
        /// </summary>
        private bool IsLicenseAvailable(bool isInterconnectedProduct, int countRequired)
        {
            int countOfChannelLicensesUsed = _licenseCountManager.CountOfLicensesUsed(isInterconnectedProduct);
            int maxChannelLicenseCount = isInterconnectedProduct ? _licenseDocument.GetICPFeedLicenses("Camera") : _licenseDocument.ChannelLicenseCount;
            return (countOfChannelLicensesUsed + countRequired <= maxChannelLicenseCount);
        }

        /// <summary>
        /// Sets that device has no license requirement
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="recorderLicenseDataSet">The recorder license data set.</param>
        private void SetDeviceNoLicenseRequired(IDeviceInfo deviceInfo, LicenseDataSet recorderLicenseDataSet)
        {
            // Same persisted value of 0 as SetDeviceNotLicensed; only the reported state differs.
            recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, 0);
            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_NoLicenseRequired);
        }

        /// <summary>
        /// Sets the device not licensed.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="recorderLicenseDataSet">The recorder license data set.</param>
        private void SetDeviceNotLicensed(IDeviceInfo deviceInfo, LicenseDataSet recorderLicenseDataSet)
        {
            recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, 0);
            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_Unlicensed);
        }

        /// <summary>
        /// Adds the temporary device license.
        /// </summary>
        /// <param name="hardwareInfo">The hardware information.</param>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="recorderLicense">The license information</param>
        /// <param name="recorderLicenseDataSet">The data set with current license information.</param>
        private void AddTemporaryDeviceLicense(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet)
        {          
            // Device licenses are looked up by MAC and OriginalDeviceId, and their
            // changes-without-activation entries are keyed by the OriginalDeviceId string rather
            // than the MAC.
            int usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
            bool canUseChangesWithoutActivation = usedChangesWithoutActivation < _totalAllowedChangesWithoutActivation;

            bool keepDeviceLicense = false;

            TemporaryDeviceLicense deviceLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId);
            // A new license is always kept. Its state is UpgradedLicenseGrace when it got a token
            // and Licensed otherwise.
            if (deviceLicense == null)
            {
                deviceLicense = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty);
                if (canUseChangesWithoutActivation && (!hardwareInfo.IsInterconnectedProduct))
                {
                    deviceLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(deviceInfo.OriginalDeviceId.ToString());
                    SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_UpgradedLicenseGrace);
                }
                else
                {
                    SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_Licensed);
                }
                _temporaryLicenseStorage.AddDeviceLicense(deviceLicense);
                keepDeviceLicense = true;
            }
            else
            {
                // Applies the same grant-or-revoke token rule as for hardware licenses, with the
                // same strict comparisons against the limit.
                if (!hardwareInfo.IsInterconnectedProduct)
                {
                    if (canUseChangesWithoutActivation && (deviceLicense.IsChangedWithoutActivation() == false))
                    {
                        deviceLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                    }
                    else if ((usedChangesWithoutActivation > _totalAllowedChangesWithoutActivation) && deviceLicense.IsChangedWithoutActivation() && deviceLicense.HasCurrentYearToken(this._licenseDocument.ActivatedDate))
                    {
                        deviceLicense.ClearChangesWithoutActivationToken();
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(deviceInfo.OriginalDeviceId.ToString());
                    }
                }
                // An expired license without a token is not kept. The device then gets no recorder
                // entry, no feed count, and keeps its old persisted device value.
                if (!deviceLicense.IsExpired() || deviceLicense.IsChangedWithoutActivation())
                {
                    keepDeviceLicense = true;
                }

                if (deviceLicense.IsChangedWithoutActivation() && deviceLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
                {
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(deviceInfo.OriginalDeviceId.ToString());
                }
                // The hardware row receives this device license's expiry ticks.
                recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardwareInfo.Id, deviceLicense.ExpiryDateUtc.Ticks);
            }

            // An existing license does not set the state above, so an Undetermined device is
            // promoted to Licensed here, even when the license is not kept.
            if (deviceInfo.LicenseState == DeviceInfoLicenseState.NC_Undetermined)
            {
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_Licensed);
            }

            // A kept license is added to the recorder, persisted for the device and counted as one
            // feed, all with the same expiry ticks.
            if (keepDeviceLicense)
            {
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, "ffac8a74-85c4-4ce9-8099-8ce7a790387d", deviceLicense.ExpiryDateUtc.Ticks, true);
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, deviceLicense.ExpiryDateUtc.Ticks);
                _licenseCountManager.AddLicensedCameraFeed(recorderLicense.RecorderId, hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, hardwareInfo.IsInterconnectedProduct, deviceLicense.ExpiryDateUtc.Ticks, 1);
            }

        }

        /// <summary>
        /// Handles the refresh path for a camera with a stored license. A value below MaxValue is a
        /// dated license: Grace once its day has passed, Licensed otherwise. Example: expiry
        /// yesterday gives Grace; today or later gives Licensed. MaxValue is permanent: the
        /// temporary device license is removed and the state becomes NoLicenseSpare.
        /// </summary>
        private void AddLicenseForPermanentOrGraceCameraDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, LicenseDataSet recorderLicenseDataSet, RecorderLicense recorderLicense)
        {
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                return;
            }

            long persistedDeviceValue = recorderLicenseDataSet.LicenseDevice.GetPersistedValue(deviceInfo.Id);
            if (persistedDeviceValue < DateTime.MaxValue.Ticks)
            {
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, "ffac8a74-85c4-4ce9-8099-8ce7a790387d", persistedDeviceValue, RegisteredDeviceType.IsCamera(deviceInfo.DeviceType));
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, persistedDeviceValue);
                DateTime licenseDateUtc = new DateTime(persistedDeviceValue, DateTimeKind.Utc);
                if(licenseDateUtc.Date < DateTime.UtcNow.Date)
                {
                    SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_Grace);
                }
                else
                {
                    SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_Licensed);
                }
                
            }
            else
            {
                _temporaryLicenseStorage.RemoveDeviceLicense(hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId);
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, "ffac8a74-85c4-4ce9-8f99-8ce7a790387d", DateTime.MaxValue.Ticks, RegisteredDeviceType.IsCamera(deviceInfo.DeviceType));
                recorderLicenseDataSet.LicenseDevice.SetPersistedValue(deviceInfo.Id, DateTime.MaxValue.Ticks);
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NC_NoLicenseSpare);
                
            }

            // The feed is counted in both branches, using the persisted value read at the start.
            _licenseCountManager.AddLicensedCameraFeed(recorderLicense.RecorderId, hardwareInfo.MacAddress, deviceInfo.OriginalDeviceId, hardwareInfo.IsInterconnectedProduct, persistedDeviceValue, 1);
        }

        /// <summary>
        /// Writes the state to the device object and to the count manager's DeviceStatus map keyed
        /// by device Id, replacing any earlier entry.
        /// </summary>
        private void SetDeviceStatus(IDeviceInfo deviceInfo, DeviceInfoLicenseState licenseState)
        {
            deviceInfo.LicenseState = licenseState;
            if (_licenseCountManager.DeviceStatus.ContainsKey(deviceInfo.Id))
            {
                _licenseCountManager.DeviceStatus[deviceInfo.Id] = licenseState;
            }
            else
            {
                _licenseCountManager.DeviceStatus.Add(deviceInfo.Id, licenseState);
            }
        }

        /// <summary>
        /// Make sure hardware is properly licensed on the recording server,
        /// at least one of is cameras deviceinfo needs to be licensed
        /// </summary>
        /// <param name="hardwareInfo">The hardware info.</param>
        /// <param name="recorderLicense">The recorderLicense.</param>
        /// <param name="recorderLicenseDataSet">The data set with current license information.</param>
        private void EnsureHardwareLicensedOnRecordingServer(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet)
        {
            // Hardware with no enabled device is not reconciled at all.
            if (hardwareInfo.Devices.Where(d => d.Enabled).Count() > 0)
            {
                bool hardwareAlreadyLicensedOnSite = _licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress);

                // Stays 0 for hardware not yet on the site. new DateTime(0) falls on 1 January of
                // year 1, so isInGracePeriod is then true.
                long hardwareLicenseValue = 0;
                if (hardwareAlreadyLicensedOnSite)
                    hardwareLicenseValue = _licenseCountManager.GetHardwareLicenseValue(hardwareInfo.MacAddress);

                // Grace here means the stored date lies before today's UTC date, compared by day
                // only.
                bool isInGracePeriod = new DateTime(hardwareLicenseValue, DateTimeKind.Utc).Date < DateTime.UtcNow.Date;
                // Counts only enabled cameras in UpgradedLicenseGrace, Grace or Licensed.
                // Non-camera devices never keep the hardware license alive.
                bool areAnyDevicesLicensedAndEnabled = hardwareInfo.Devices.Where(d => d.Enabled && 
                (RegisteredDeviceType.IsCamera(d.DeviceType) && (d.LicenseState == DeviceInfoLicenseState.NC_UpgradedLicenseGrace || 
                d.LicenseState == DeviceInfoLicenseState.NC_Grace || 
                d.LicenseState == DeviceInfoLicenseState.NC_Licensed))).Any();

                // Hw in grace period, but no cameras with license available
                if (isInGracePeriod && !IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount))
                {
                    // If cameras with license exist, keep license. Otherwise; remove hw license.
                    if (RemoveExpiredHardwareLicense(hardwareInfo, recorderLicenseDataSet, recorderLicense, areAnyDevicesLicensedAndEnabled))
                    {
                        // Returns only when no enabled camera is licensed and the hardware was
                        // revoked. Otherwise execution falls through and the hardware license is
                        // refreshed.
                        return;
                    }
                }

                // in case hardware does not exist, add it in with a grace period.
                if (!hardwareAlreadyLicensedOnSite)
                {
                    // New hardware is registered with an expiry of now plus the grace period and
                    // marked as in its grace period.
                    _licenseCountManager.AddLicensedHardware(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderLicense.RecorderId);
                    _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks);
                    hardwareInfo.LicenseState = HardwareLicenseState.N_InGracePeriod;
                }

                TemporaryLicense hardwareLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
                // A license created here is used only for this call and is not added to
                // _temporaryLicenseStorage.
                if (hardwareLicense == null)
                {
                    hardwareLicense = new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod));
                }
                // A license that expired before today is extended to now plus the grace period, or
                // to a later expiry taken from any enabled Grace device. Example: with a 30-day
                // period and a Grace camera whose license ends now+45 days, the hardware gets
                // now+45.
                if (DateTime.UtcNow.Date > hardwareLicense.ExpiryDateUtc.Date)
                {
                    long edgeStoredHardwareLicense = DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks;
                    foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
                    {
                        if (deviceInfo.Enabled && deviceInfo.LicenseState == DeviceInfoLicenseState.NC_Grace)
                        {
                            TemporaryDeviceLicense deviceLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.Id);
                            if (deviceLicense != null && deviceLicense.ExpiryDateUtc.Ticks > edgeStoredHardwareLicense)
                            {
                                edgeStoredHardwareLicense = deviceLicense.ExpiryDateUtc.Ticks;
                            }
                        }
                    }

                    hardwareLicense.ExpiryDateUtc = new DateTime(edgeStoredHardwareLicense, DateTimeKind.Utc);
                }

                // The same expiry is written to the recorder, the data set and the count manager,
                // so the three stay in step.
                recorderLicense.AddHardwareLicense(hardwareInfo.Id, hardwareLicense);
                recorderLicenseDataSet.LicenseHardware.SetPersistedValue(hardwareInfo.Id, hardwareLicense.ExpiryDateUtc.Ticks);

                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, hardwareLicense.ExpiryDateUtc.Ticks);
            }
        }

        /// <summary>
        /// Returns true after revoking when there are no licensed devices. False means nothing was
        /// changed and the caller goes on refreshing.
        /// </summary>
        private bool RemoveExpiredHardwareLicense(IHardwareInfo hardwareInfo, LicenseDataSet recorderLicenseDataSet, RecorderLicense recorderLicense, bool hasLicensedDevices)
        {
            if (!hasLicensedDevices)
            {
                if (!_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
                {
                    _licenseCountManager.AddLicensedHardware(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderLicense.RecorderId, false);
                }
                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, 0);
                hardwareInfo.LicenseState = HardwareLicenseState.N_NotLicensed_ChangeNotLicensed;

                // Only an existing hardware row is cleared; a missing row is ignored.
                LicenseDataSet.LicenseHardwareRow hardwareLicenseDataSet = recorderLicenseDataSet.LicenseHardware.FindByIDHardware(hardwareInfo.Id);
                if (hardwareLicenseDataSet != null)
                {
                    hardwareLicenseDataSet.License = 0;
                }

                return true;
            }
            return false;
        }
    }
}
