/*
 * Decides which licenses one recording server grants to one piece of hardware and its devices. It
 * writes the results to three places: the hardware and device LicenseState fields, the
 * RecorderLicense passed in, and the ILicenseSnapshot, with device states also mirrored into the
 * count manager's DeviceStatus map. AllocateLicenses is the only public entry and picks one of
 * three flows: custom-licensed hardware, hardware the evaluator accepts (licensed as one unit by
 * MAC), and other hardware (cameras licensed one by one, then the hardware itself). A grant comes
 * from one of three sources: a permanent entry in the license document, a temporary grace license
 * kept in ITemporaryLicenseStorage, or a slot from a capped pool of changes without activation.
 * IsLicenseAvailable reads usage from the same count manager that the allocation steps add
 * hardware and camera feeds to, so the order in which hardware is allocated decides who gets the
 * remaining capacity.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Implements ILicenseAllocator. Besides its injected collaborators, the only mutable field is
    /// the change-without-activation cap, so each AllocateLicenses call depends on the count
    /// manager, storage and document state it is handed rather than on anything kept from earlier
    /// calls.
    /// </summary>
    internal sealed class LicenseAllocatorChannel : ILicenseAllocator
    {
        /// <summary>
        /// Number of feed licenses one camera needs. It is passed as countRequired to
        /// IsLicenseAvailable and as the count to AddLicensedCameraFeed. For example, with a
        /// channel count of 10, 9 used gives 9 + 1 &lt;= 10, so a license is available; 10 used
        /// gives 11 &lt;= 10, so none is.
        /// </summary>
        private const int CameraFeedLicenseCount = 1;
        /// <summary>
        /// Days added to UtcNow for the device license expiry written by
        /// AddLicenseForChangeWithoutActivationCameraDevice. It does not depend on the document's
        /// HardwareGracePeriod, so a camera on a change without activation gets now + 100 days even
        /// when the grace period is shorter.
        /// </summary>
        private const int AutoRenewalPeriod = 100;
        /// <summary>
        /// License type id passed to AddDeviceLicense together with DateTime.MaxValue ticks, both
        /// for permanently licensed cameras and for devices marked as not requiring a license.
        /// </summary>
        private const string CameraBaseLicenseTypeId = "ffac8a74-85c4-4ce9-8f99-8ce7a790387d";
        /// <summary>
        /// License type id passed to AddDeviceLicense together with a finite expiry in ticks, for
        /// grace, change-without-activation and already-licensed-elsewhere device entries.
        /// </summary>
        private const string GraceCameraLicenseTypeId = "ffac8a74-85c4-4ce9-8099-8ce7a790387d";

        /// <summary>
        /// Manager that handles license counting.
        /// </summary>
        private readonly ILicenseCountManager _licenseCountManager;

        /// <summary>
        /// Information containing the current license snapshot of a system.
        /// </summary>
        private readonly ILicenseDocument _licenseDocument;

        /// <summary>
        /// Storage of all currently available licenses after initial access.
        /// </summary>
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;

        /// <summary>
        /// Evaluates a given driver to determine if its of a known driver type and calculates the number of licenses it consumes.
        /// </summary>
        private readonly IHardwareLicenseCountEvaluator _hardwareLicenseCountEvaluator;

        /// <summary>
        /// Number of camera ICP feeds.
        /// </summary>
        private readonly int _cameraIcpFeeds;

        /// <summary>
        /// Number of channel licenses.
        /// </summary>
        private readonly int _channelLicenseCount;

        /// <summary>
        /// Amount of default allowed changes without activation before grace period expires.
        /// </summary>
        private int _totalAllowedChangesWithoutActivation;

        /// <summary>
        /// Built in the constructor from the same license document; AllocateLicenses asks it first
        /// whether the hardware uses a custom licensing type.
        /// </summary>
        private readonly ICustomLicenseType _customLicenseType;

        /// <summary>
        /// Goal is to have one logger for this class type.
        /// </summary>
        private Microsoft.Extensions.Logging.ILogger _licenseLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref=" LicenseAllocatorChannel"/> class.
        /// </summary>
        /// <param name="licenseCountManager">
        /// The license Count Manager.
        /// </param>
        /// <param name="licenseDocument">
        /// Information containing the current license snapshot of a system.
        /// </param>
        /// <param name="temporaryLicenseStorage">
        /// Storage of all currently available licenses after initial access.
        /// </param>
        /// <param name="hardwareLicenseCountEvaluator">
        /// Evaluator for license counting of a given device driver.
        /// </param>
        /// <param name="allowedChangesWithoutActivation">
        /// Amount of default allowed changes without activation before grace period expires.
        /// </param>
        internal LicenseAllocatorChannel(ILicenseCountManager licenseCountManager, ILicenseDocument licenseDocument, ITemporaryLicenseStorage temporaryLicenseStorage, IHardwareLicenseCountEvaluator hardwareLicenseCountEvaluator, int allowedChangesWithoutActivation)
        {
            // Zero is accepted. With a cap of zero, AllowChangesWithoutActivation can only succeed
            // for hardware whose MAC the count manager already holds in its
            // change-without-activation set, because used < 0 is never true.
            if (allowedChangesWithoutActivation < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(allowedChangesWithoutActivation));
            }

            // Every dependency is checked before any field is read, so a null argument throws
            // ArgumentNullException and no half-built instance is left.
            _licenseCountManager = licenseCountManager ?? throw new ArgumentNullException(nameof(licenseCountManager));
            _licenseDocument = licenseDocument ?? throw new ArgumentNullException(nameof(licenseDocument));
            _temporaryLicenseStorage = temporaryLicenseStorage ?? throw new ArgumentNullException(nameof(temporaryLicenseStorage));

            _hardwareLicenseCountEvaluator = hardwareLicenseCountEvaluator ?? throw new ArgumentNullException(nameof(hardwareLicenseCountEvaluator));
            _totalAllowedChangesWithoutActivation = allowedChangesWithoutActivation;

            // Receives the constructor argument, which at this point is the same object already
            // stored in _licenseDocument.
            _customLicenseType = new CustomLicenseType(licenseDocument);

            // Both capacity limits are read once and kept in readonly fields. IsLicenseAvailable
            // therefore uses these values for the whole life of the instance, even if the document
            // reports different counts later.
            _cameraIcpFeeds = _licenseDocument.GetICPFeedLicenses("Camera");
            _channelLicenseCount = _licenseDocument.ChannelLicenseCount;

            // Logger category "Licensing", created from Server.DebugLoggerFactory; used for the
            // creation message and for the per-hardware debug lines.
            _licenseLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
            _licenseLogger.LogInformation("License Allocation Created: AllowedChangesWithoutActivation: {AllowedChangesWithoutActivation}", _totalAllowedChangesWithoutActivation);
        }

        /// <summary>
        /// Replaces the cap stored by the constructor. The value is stored as given, and the new
        /// cap applies from the next AllowChangesWithoutActivation check.
        /// </summary>
        public void ResetChangesWithoutActivation(int changesWithoutActivation)
        {
            _totalAllowedChangesWithoutActivation = changesWithoutActivation;
        }

        /// <summary>
        /// Allocates licenses for given recorder hardware.
        /// </summary>
        /// <param name="hardwareInfo">Hardware encapsulating recording server.</param>
        /// <param name="recorderLicense">Recorder license info.</param>
        /// <param name="licenseSnapshot">License snapshot of the current state.</param>
        /// <param name="acquireNewLicenses">True if new licenses are to be added.</param>
        /// <param name="ignoreAlreadyLicensed">Do not add unlicensed hardware to rescan queue - someone is processing it already</param>
        public void AllocateLicenses(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            // Custom-licensed hardware is always marked Free first. Except for camera-based
            // Calvavel drivers, it ends as DoesNotRequireLicense with a grace hardware license when
            // enabled.
            CustomLicensingType customLicensingType = _customLicenseType.CustomLicenseIsUsed(hardwareInfo);
            // UnknownLicenseType means the hardware is not custom licensed, so control skips this
            // block and goes to the evaluator-based flows below.
            if (customLicensingType != CustomLicensingType.UnknownLicenseType)
            {
                // Setting Free here, and not leaving Unknown, matters later. The other-server
                // checks only rewrite hardware whose state is still Unknown, so on the custom path
                // they return their result without adding their own temporary hardware license.
                hardwareInfo.LicenseState = HardwareLicenseState.Free;
                // Enum.Parse throws when the document's parameter value is not a
                // CustomLicensingType name. The Calvavel driver check runs first, so other drivers
                // never reach the parse.
                bool isProdRequiringCameraLicense =
                    DriverNumbering.IsCalvavelDrarivelDriver(hardwareInfo.DriverNumber) &&
                    _licenseDocument.TryGetFeatureParameterValue("CustomLicenseType", hardwareInfo.DriverName, out string driverName) &&
                    (CustomLicensingType)Enum.Parse(typeof(CustomLicensingType), driverName) == CustomLicensingType.CameraBased;

                // Calvavel is an exception, we dont wish to acquire a license on the product, but do on the cameras.
                if (!isProdRequiringCameraLicense)
                {
                    // Only enabled hardware gets a hardware grace license, keyed by MAC and
                    // expiring HardwareGracePeriod days from now with an empty token. Disabled
                    // hardware gets none, but its devices are still marked below.
                    if (hardwareInfo.Enabled)
                    {
                        // This temporary license goes only into the recorder license; it is not
                        // put into _temporaryLicenseStorage.
                        TemporaryLicense tempLicense = new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty);
                        recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
                    }

                    // Marks every device, disabled and non-camera ones included, as not requiring
                    // a license with a never-expiring entry. It then replaces the Free state set
                    // above with DoesNotRequireLicense.
                    AcquireZeroLicenseForHardware(hardwareInfo, recorderLicense, licenseSnapshot);
                    // Returning here skips the debug log line written at the end of the
                    // camera-based branch.
                    return;
                }
                else
                {
                    // The two checks on the same flag mean exactly one camera step runs:
                    // already-licensed when only renewing, unlicensed when acquiring new licenses.
                    // The hardware-level step runs after it in both cases.
                    if (!acquireNewLicenses)
                    {
                        AcquireLicensesForAlreadyLicensedCalvavelDevices(hardwareInfo, recorderLicense, licenseSnapshot);
                    }

                    // Acquiring new licenses on the Calvavel path gives cameras grace licenses
                    // only and does not test feed capacity.
                    if (acquireNewLicenses)
                    {
                        AcquireLicensesForCalvavelDevicesWithoutLicense(hardwareInfo, recorderLicense, licenseSnapshot);
                    }

                    // Licenses the hardware unit and its non-camera devices after all camera
                    // states for this hardware have been written.
                    AcquireLicensesForHardwareAndNonCameraCalvavelDevices(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
                }
                // Logs the final hardware state for the camera-based custom path. The zero-license
                // path returned earlier and writes no log line.
                _licenseLogger.LogDebug("AllocateLicenses : {HardwareName} : {LicenseState}", hardwareInfo.Name, hardwareInfo.LicenseState);
                return;
            }


            // When the evaluator returns true, the hardware takes the whitelist flow, where the
            // MAC-based hardware license decides all device states. Otherwise each camera is
            // licensed on its own, followed by the hardware.
            if (_hardwareLicenseCountEvaluator.UpdateLicenseCount(hardwareInfo))
            {
                // The whitelist flow handles both renewing and acquiring, so acquireNewLicenses is
                // passed through instead of being split into two calls as below.
                AcquireLicenseForHardwareOnWhitelist(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
            }
            else
            {
                // Same split as the Calvavel path. When renewing, only cameras with existing
                // licenses are processed; when acquiring, only devices still in the Unknown state
                // are processed.
                if (!acquireNewLicenses)
                {
                    AcquireLicensesForAlreadyLicensedDevices(hardwareInfo, recorderLicense, licenseSnapshot);
                }

                if (acquireNewLicenses)
                {
                    AcquireLicensesForDevicesWithoutLicense(hardwareInfo, recorderLicense, licenseSnapshot);
                }

                // Runs after the camera steps for the same reason as on the Calvavel path: the
                // hardware is licensed after its cameras.
                AcquireLicensesForHardwareAndNonCameraDevices(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
            }
                _licenseLogger.LogDebug("AllocateLicenses : {HardwareName} : {LicenseState}", hardwareInfo.Name, hardwareInfo.LicenseState);
        }

        #region License Allocated Hardware - Usually non-camera driver types

        /// <summary>
        /// Hardware-level step for camera-based custom hardware. When the hardware has no camera
        /// devices and is disabled, nothing is done here and the Free state set by AllocateLicenses
        /// remains.
        /// </summary>
        private void AcquireLicensesForHardwareAndNonCameraCalvavelDevices(
            IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot,
            bool acquireNewLicenses)
        {
            // With camera devices, the hardware license does not use capacity. It becomes a
            // permanent license if the MAC hash is in the document, otherwise Free with a new
            // grace license. Non-camera devices only get states when new licenses are being
            // acquired.
            if (hardwareInfo.HasCameraDevices)
            {
                UpdateHardwareLicenseTypeToValidOrFree(hardwareInfo, recorderLicense);
                if (acquireNewLicenses)
                {
                    SetNonCameraLicenseStatesForHardwareWithEnabledCameras(hardwareInfo, recorderLicense, licenseSnapshot);
                }

                return;
            }

            if (hardwareInfo.Enabled)
            {
                // The returned flag is true only when the hardware holds some license after this
                // call (another recorder, permanent or grace).
                bool hardwareAcquiredLicense = ProcessEnabledNonWhitelistedCalvavelHardware(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
                // The non-short-circuit & evaluates both operands, but both are plain booleans
                // already computed, so the result equals &&. Devices are marked only when
                // acquiring and the hardware got a license.
                if (acquireNewLicenses & hardwareAcquiredLicense)
                {
                    SetAllDevicesNoLicenseRequiredForHardwareWithoutEnabledCameras(hardwareInfo, recorderLicense, licenseSnapshot);
                }
            }
        }

        /// <summary>
        /// Processes enabled non whitelisted Calvavel hardware.
        /// </summary>
        /// <param name="hardwareInfo">Hardware to process</param>
        /// <param name="recorderLicense">Recorder license</param>
        /// <param name="licenseSnapshot">License snapshot</param>
        /// <param name="acquireNewLicenses">True if new licenses are to be added</param>
        /// <returns>True if the license is acquired</returns>        
        private bool ProcessEnabledNonWhitelistedCalvavelHardware(
            IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot,
            bool acquireNewLicenses)
        {
            // Check if hardware is already licensed on the other recording server
            if (CheckAndUpdateNonWhitelistedHardwareAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo))
            {
                // Because AllocateLicenses already set the state to Free, the helper finds no
                // Unknown state and only reports the result; true here still counts as "licensed"
                // for the caller.
                return true;
            }

            // Looked up before the permanent check so that the grace branch below can reuse an
            // existing stored license instead of creating one.
            TemporaryLicense tempLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);

            // Check if hardware is licensed.
            bool hardwareLicensed = _licenseDocument.IsMacAddressLicensedHash(hardwareInfo.MacAddressHashed);
            // A document entry for the hashed MAC wins over any temporary license. The stored
            // temporary license is dropped and a permanent one with the document's device key is
            // added.
            if (hardwareLicensed)
            {
                _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);

                EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
                recorderLicense.AddHardwareLicense(hardwareInfo.Id, new PermanentLicense(hardwareInfo.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardwareInfo.MacAddress)));
                hardwareInfo.LicenseState = HardwareLicenseState.Licensed;
                // DateTime.MaxValue ticks with Utc kind is this file's marker for "never expires".
                // AddLicenseForGraceCameraDevice and EnsureTemporaryDeviceLicenseExists treat that
                // value as having no real expiry date.
                licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
                return true;
            }

            // When only renewing, hardware that is not permanently licensed gets nothing here, and
            // false tells the caller not to mark its devices.
            if (!acquireNewLicenses)
            {
                return false;
            }

            // make temporary license, if needed.
            tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);

            // An expired grace license marks the hardware and every device LicenseExpired and
            // records the old expiry in the snapshot. The false return keeps the caller from
            // marking devices as not requiring a license.
            if (tempLicense.IsExpired())
            {
                hardwareInfo.LicenseState = HardwareLicenseState.LicenseExpired;
                hardwareInfo.Devices.ForEach(device => SetDeviceStatus(device, DeviceInfoLicenseState.LicenseExpired));
                licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);
                return false;
            }

            // The expiry is clamped before it is used, so a stored date far in the future is
            // pulled back to now + grace period (see EnsureDateDoesNotExceedGracePeriod).
            tempLicense.ExpiryDateUtc = EnsureDateDoesNotExceedGracePeriod(tempLicense.ExpiryDateUtc);
            EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
            recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
            licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);
            hardwareInfo.LicenseState = HardwareLicenseState.TemporaryGrace;
            return true;
        }

        #endregion

        #region Calvavel Camera based unlicensed devices

        /// <summary>
        /// Acquires licenses for calvavel cameras that lack licenses.
        /// </summary>
        /// <param name="hardwareInfo">Hardware to process</param>
        /// <param name="recorderLicense">Recorder license</param>
        /// <param name="licenseSnapshot">License snapshot</param>
        private void AcquireLicensesForCalvavelDevicesWithoutLicense(
            IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot)
        {
            // Disabled hardware gets no new camera licenses, whatever the state of its devices.
            if (!hardwareInfo.Enabled)
            {
                return;
            }

            foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
            {
                // Short-circuit order matters: disabled devices never reach the other-server
                // check, and that check may itself mark the device
                // AlreadyLicensedOnAnotherRecordingServer and add a grace entry, after which it is
                // skipped here.
                if (deviceInfo.Enabled && !IsDeviceAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo, deviceInfo))
                {
                    bool isCamera = RegisteredDeviceType.IsCamera(deviceInfo.DeviceType);
                    if (isCamera)
                    {
                        ProcessEnabledCalvavelCameraDeviceWithoutLicense(hardwareInfo, deviceInfo, recorderLicense, licenseSnapshot);
                    }
                }
            }
        }

        /// <summary>
        /// Processes an Calvavel camera device without a license.
        /// </summary>
        /// <param name="hardwareInfo">The hardware info for Calvavel devices</param>
        /// <param name="deviceInfo">Device info of the camera</param>
        /// <param name="recorderLicense">Recorder license info</param>
        /// <param name="licenseSnapshot">Snapshot of the license to be updated</param>
        private void ProcessEnabledCalvavelCameraDeviceWithoutLicense(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            // When the snapshot expiry is before today, HasGracePeriodExpired has already run
            // AddLicenseForGraceCameraDevice for this device. Returning here keeps that call from
            // running a second time.
            if (HasGracePeriodExpired(hardwareInfo, deviceInfo, recorderLicense, licenseSnapshot))
            {
                return;
            }

            // Calvavel integration is using grace camera licenses, therefore these are not permanent like the standard cameras
            AddLicenseForGraceCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
        }

        /// <summary>
        /// Acquires licenses for calvavel cameras that already have licenses.
        /// </summary>      
        /// <param name="hardwareInfo">Hardware to process</param>
        /// <param name="recorderLicense">Recorder license</param>
        /// <param name="licenseSnapshot">The license snapshot to be updated</param>      
        private void AcquireLicensesForAlreadyLicensedCalvavelDevices(
            IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot)
        {
            // Only camera devices are visited. Unlike the acquiring path, the other-server check
            // runs before the enabled test, so disabled cameras can still be marked as licensed
            // elsewhere.
            foreach (IDeviceInfo deviceInfo in hardwareInfo.CameraDevices)
            {
                if (IsDeviceAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo, deviceInfo))
                {
                    continue;
                }

                if (deviceInfo.Enabled && hardwareInfo.Enabled)
                {
                    // A per-device entry in the document gives a permanent license; otherwise the
                    // snapshot's previous expiry decides whether a grace license is renewed.
                    bool isDeviceLicensed = _licenseDocument.IsDeviceLicensed(deviceInfo);
                    if (isDeviceLicensed)
                    {
                        AddLicenseForPermanentCalvavelCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                    }
                    else
                    {
                        ProcessLicenseForPreviouslyLicensedCalvavelDevice(hardwareInfo, deviceInfo, recorderLicense, licenseSnapshot);
                    }
                }
            }
        }

        /// <summary>
        /// Compares calendar dates only, so an expiry earlier today still counts. For example, an
        /// expiry at 10:00 UTC today with the time now 15:00 still gives a grace license. A past
        /// date, or the default date when the snapshot has none, leaves the device untouched.
        /// </summary>
        private void ProcessLicenseForPreviouslyLicensedCalvavelDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            DateTime expireDate = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);
            if (expireDate.Date >= DateTime.UtcNow.Date)
            {
                // Calvavel integration is using grace camera licenses, therefore these are not permanent like the standard cameras
                AddLicenseForGraceCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
            }
        }

        /// <summary>
        /// Adds a permanent license for an Calvavel camera device
        /// </summary>
        /// <param name="hardwareInfo">The hardware info for Calvavel devices</param>
        /// <param name="deviceInfo">Device info of the Calvavel camera</param>
        /// <param name="licenseSnapshot">Snapshot of the license to be updated</param>
        /// <param name="recorderLicense">Recorder license info</param>   
        private void AddLicenseForPermanentCalvavelCameraDevice(
            IHardwareInfo hardwareInfo,
            IDeviceInfo deviceInfo,
            ILicenseSnapshot licenseSnapshot,
            RecorderLicense recorderLicense)
        {
            // Non-camera devices are ignored here; their states come from the hardware-level step.
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                return;
            }

            // The stored temporary device license is dropped because the device now has a
            // permanent, never-expiring license.
            _temporaryLicenseStorage.RemoveDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, CameraBaseLicenseTypeId, DateTime.MaxValue.Ticks);
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.Licensed);

            // The feed is added to the count manager only once per recorder. Its licensed value is
            // then set to the never-expiring ticks, whether the feed was just added or already
            // there.
            if (!_licenseCountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, deviceInfo, recorderLicense.RecorderId))
            {
                IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderLicense.RecorderId);
                _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, DateTime.MaxValue.Ticks, CameraFeedLicenseCount);
            }

            _licenseCountManager.UpdateCameraFeedLicensedValue(hardwareInfo, deviceInfo, DateTime.MaxValue.Ticks);
        }

        #endregion

        #region License Non-Camera Hardware

        /// <summary>
        /// Whitelisted variant of the other-server check. It tests only the MAC on the site and,
        /// the first time (state Unknown), also gives every enabled device a grace entry with the
        /// DoesNotRequireLicence state.
        /// </summary>
        private bool CheckAndUpdateWhitelistedHardwareAlreadyLicensedOnOtherRecordingServer(RecorderLicense recorderLicense, IHardwareInfo hardwareInfo)
        {
            // The count manager's site-wide MAC check is what this method reports as "licensed on
            // another recorder".
            bool hardwareLicensedOnOtherRecorder = _licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress);
            if (hardwareLicensedOnOtherRecorder && hardwareInfo.LicenseState == HardwareLicenseState.Unknown)
            {
                hardwareInfo.LicenseState = HardwareLicenseState.Free;
                recorderLicense.AddHardwareLicense(hardwareInfo.Id, new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty));
                foreach (IDeviceInfo camera in hardwareInfo.EnabledDevices)
                {
                    camera.LicenseState = DeviceInfoLicenseState.DoesNotRequireLicence;
                    recorderLicense.AddDeviceLicense(hardwareInfo.Id, camera.Id, GraceCameraLicenseTypeId, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks);
                }
            }

            // True is returned whenever the site check is true, even if the state was already set.
            // In that case AcquireLicenseForHardwareOnWhitelist returns without further
            // processing.
            return hardwareLicensedOnOtherRecorder;
        }

        /// <summary>
        /// Non-whitelisted variant. Hardware with enabled cameras is checked by MAC on the site,
        /// and hardware without enabled cameras by IsHardwareWithoutEnabledCamerasLicensed. Devices
        /// are not touched here.
        /// </summary>
        private bool CheckAndUpdateNonWhitelistedHardwareAlreadyLicensedOnOtherRecordingServer(RecorderLicense recorderLicense, IHardwareInfo hardwareInfo)
        {
            bool alreadyLicensedOnOtherRecordingServer = false;
            if (hardwareInfo.EnabledCameras.Count > 0)
            {
                alreadyLicensedOnOtherRecordingServer = _licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress);
            }
            else
            {
                alreadyLicensedOnOtherRecordingServer = _licenseCountManager.IsHardwareWithoutEnabledCamerasLicensed(hardwareInfo);
            }

            // Only a hardware state that is still Unknown is rewritten, so a repeated call, or
            // hardware already preset to Free, does not get a second grace license here.
            if (alreadyLicensedOnOtherRecordingServer && hardwareInfo.LicenseState == HardwareLicenseState.Unknown)
            {
                hardwareInfo.LicenseState = HardwareLicenseState.Free;
                recorderLicense.AddHardwareLicense(hardwareInfo.Id, new TemporaryLicense(hardwareInfo.MacAddress, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), string.Empty));
            }

            return alreadyLicensedOnOtherRecordingServer;
        }

        /// <summary>
        /// Device-level check used before any camera is licensed. The state moves to
        /// AlreadyLicensedOnAnotherRecordingServer only from Unknown, and the grace entry is added
        /// only for enabled devices.
        /// </summary>
        private bool IsDeviceAlreadyLicensedOnOtherRecordingServer(RecorderLicense recorderLicense, IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            var alreadyLicensedOnOtherRecordingServer = _licenseCountManager.IsCameraFeedLicensedOnSite(hardwareInfo, deviceInfo);
            if (alreadyLicensedOnOtherRecordingServer && deviceInfo.LicenseState == DeviceInfoLicenseState.Unknown)
            {
                deviceInfo.LicenseState = DeviceInfoLicenseState.AlreadyLicensedOnAnotherRecordingServer;
                if (deviceInfo.Enabled)
                {
                    recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, GraceCameraLicenseTypeId, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks);
                }
            }

            // The site result is returned regardless of the state change, so callers skip the
            // device every time it is licensed elsewhere.
            return alreadyLicensedOnOtherRecordingServer;
        }
        private void AcquireZeroLicenseForHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            // When any argument is null, the method returns without changing the hardware or
            // device states.
            if (hardwareInfo == null || recorderLicense == null || licenseSnapshot == null)
            {
                return;
            }

            // Covers every device, disabled and non-camera included, each getting the base type id
            // with a never-expiring expiry.
            foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
            {
                SetDeviceNoLicenseRequired(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
            }

            hardwareInfo.LicenseState = HardwareLicenseState.DoesNotRequireLicense;
        }

        /// <summary>
        /// Whitelist flow. After the other-server check, enabled hardware is licensed as a unit and
        /// disabled hardware is marked as not requiring a license. Device states then follow from
        /// the final hardware state.
        /// </summary>
        private void AcquireLicenseForHardwareOnWhitelist(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses)
        {
            if (CheckAndUpdateWhitelistedHardwareAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo))
            {
                return;
            }

            if (hardwareInfo.Enabled)
            {
                ProcessEnabledWhiteListedHardware(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
                // When only renewing, ProcessEnabledWhiteListedHardware can do no more than grant
                // a permanent license or mark the hardware unlicensed. Any other outcome falls
                // back to the snapshot's previous expiry.
                if (!acquireNewLicenses)
                {
                    if (hardwareInfo.LicenseState != HardwareLicenseState.Licensed)
                    {
                        ProcessLicenseForPreviouslyLicensedHardwareOnWhitelist(hardwareInfo, recorderLicense, licenseSnapshot);
                    }

                    UpdateDeviceLicenseStateForWhiteListedHardware(hardwareInfo, recorderLicense, licenseSnapshot);
                    return;
                }

                // Only grace and change-without-activation outcomes register the hardware's stored
                // temporary license (or a new one) on the recorder license again.
                if (hardwareInfo.LicenseState == HardwareLicenseState.TemporaryGrace || hardwareInfo.LicenseState == HardwareLicenseState.ChangeWithoutActivation)
                {
                    CreateRecordingLicenseForWhitelistedHardware(hardwareInfo, recorderLicense);
                }

                UpdateDeviceLicenseStateForWhiteListedHardware(hardwareInfo, recorderLicense, licenseSnapshot);
                return;
            }

            // Disabled hardware becomes DoesNotRequireLicense, so the update below gives all of
            // its devices never-expiring no-license-required entries.
            ProcessDisabledHardware(hardwareInfo);
            UpdateDeviceLicenseStateForWhiteListedHardware(hardwareInfo, recorderLicense, licenseSnapshot);
        }

        /// <summary>
        /// Maps the hardware state onto each device. Licensed, grace, change-without-activation and
        /// not-required hardware frees its devices; expired or unlicensed hardware marks them
        /// unlicensed. Any other state, such as Free or NotLicensedUntracked, leaves devices as
        /// they are.
        /// </summary>
        private void UpdateDeviceLicenseStateForWhiteListedHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
            {
                switch (hardwareInfo.LicenseState)
                {
                    case HardwareLicenseState.Licensed:
                    case HardwareLicenseState.TemporaryGrace:
                    case HardwareLicenseState.ChangeWithoutActivation:
                    case HardwareLicenseState.DoesNotRequireLicense:
                        SetDeviceNoLicenseRequired(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                        break;
                    case HardwareLicenseState.LicenseExpired:
                    case HardwareLicenseState.NotLicensed:
                        SetDeviceNotLicensed(deviceInfo, licenseSnapshot);
                        break;
                }
            }
        }

        /// <summary>
        /// Renewal step for cameras of non-whitelisted hardware. The order of choices is: permanent
        /// license from the document, a change-without-activation slot already recorded, or renewal
        /// of the snapshot's previous grace expiry.
        /// </summary>
        private void AcquireLicensesForAlreadyLicensedDevices(
            IHardwareInfo hardwareInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot)
        {
            // Counts ICP cameras given a permanent license during this loop. The count is passed
            // to IsIcpDeviceLicensed, so the first ICP camera is checked with 0 and the next,
            // after a grant, with 1.
            int icpDeviceLicensesUsed = 0;
            foreach (IDeviceInfo deviceInfo in hardwareInfo.CameraDevices)
            {
                if (IsDeviceAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo, deviceInfo))
                {
                    continue;
                }

                if (deviceInfo.Enabled && hardwareInfo.Enabled)
                {
                    // The hardware-level change-without-activation entry is cleared as soon as any
                    // enabled camera is processed; for later cameras the check finds nothing to
                    // remove.
                    if (_licenseCountManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                    {
                        // Remove hardware if added to previous product license to allow allocation of licenses on driver change.
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                    }

                    ChangeWithoutActivationType changesWithoutActivationType = IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo);
                    bool isLicenseAvailable = IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount);
                    // && binds tighter than ||, so this reads (ICP and ICP-licensed) or (not ICP
                    // and device-licensed). ICP hardware is checked only against the ICP entries,
                    // and other hardware only against per-device entries.
                    bool isDeviceLicensed = hardwareInfo.IsInterconnectedProduct && _licenseDocument.IsIcpDeviceLicensed(deviceInfo, icpDeviceLicensesUsed) || !hardwareInfo.IsInterconnectedProduct && _licenseDocument.IsDeviceLicensed(deviceInfo);

                    // Even a document-licensed camera needs free capacity; without it the camera
                    // falls through to the branches below.
                    if (isLicenseAvailable && isDeviceLicensed)
                    {                        
                        AddLicenseForPermanentCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                        if (hardwareInfo.IsInterconnectedProduct)
                        {
                            icpDeviceLicensesUsed++;
                        }
                    }
                    else if (changesWithoutActivationType != ChangeWithoutActivationType.NotSet && isLicenseAvailable && _licenseCountManager.IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo))
                    {
                        // Add to number of changed devices without activation allowed.
                        AddLicenseForChangeWithoutActivationCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense, ref changesWithoutActivationType);
                    }
                    else
                    {
                        // Last resort. The device is renewed from the snapshot only if there is
                        // capacity and its previous expiry is today or later; otherwise its state
                        // is left unchanged.
                        ProcessLicenseForPreviouslyLicensedDevice(
                            hardwareInfo, 
                            deviceInfo, 
                            recorderLicense, 
                            licenseSnapshot, 
                            isLicenseAvailable, 
                            changesWithoutActivationType);
                    }
                }
                else
                {
                    // Add non enabled devices to licensed count if device was added as change without activation.
                    ChangeWithoutActivationType changesWithoutActivationType = IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo);
                    // Disabled devices keep a change-without-activation slot they already hold. A
                    // current-year slot is counted again and its state set; a previous-year slot
                    // only gets a grace entry on the recorder license.
                    if (changesWithoutActivationType != ChangeWithoutActivationType.NotSet)
                    {
                        if (changesWithoutActivationType == ChangeWithoutActivationType.CurrentYear)
                        {
                            _licenseCountManager.AddDeviceToChangesWithoutActivation(hardwareInfo, deviceInfo);
                            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.ChangeWithoutActivation);
                        }

                        recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, GraceCameraLicenseTypeId, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks);
                    }
                }
            }
        }

        /// <summary>
        /// Grants a hardware change without activation. Only a current-year slot is added to the
        /// count manager's set and has its token stamped with the activation date; a previous-year
        /// slot keeps its old token.
        /// </summary>
        private void AddLicenseForChangeWithoutActivationHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, TemporaryLicense tempLicense, ChangeWithoutActivationType changeWithoutActivationType)
        {
            tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);
            if (changeWithoutActivationType == ChangeWithoutActivationType.CurrentYear)
            {
                _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                tempLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
            }

            EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
            recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);

            // The snapshot expiry is set to now + grace period, independent of the expiry of the
            // temporary license that is added to the recorder license.
            licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod));
            hardwareInfo.LicenseState = HardwareLicenseState.ChangeWithoutActivation;
        }

        /// <summary>
        /// Renewal fallback for whitelisted hardware that has no permanent license.
        /// </summary>
        private void ProcessLicenseForPreviouslyLicensedHardwareOnWhitelist(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            DateTime expireDate = licenseSnapshot.GetHardwareLicenseExpireDate(hardwareInfo);
            // Zero ticks means the snapshot holds no previous expiry, so there is nothing to renew
            // and the state stays as ProcessEnabledWhiteListedHardware left it.
            if (expireDate.Ticks == 0)
            {
                return;
            }

            TemporaryLicense temporaryLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            ChangeWithoutActivationType changeWithoutActivationType = IsHardwareInChangesWithoutActivation(hardwareInfo);
            bool availableLicense = IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount);
            // The order matters. Disabled hardware needs no license. A stored license with a
            // change-without-activation token is renewed only while the cap allows it. Otherwise a
            // plain grace license is used if there is capacity.
            if (!hardwareInfo.Enabled)
            {
                hardwareInfo.LicenseState = HardwareLicenseState.DoesNotRequireLicense;
            }
            else if (availableLicense && temporaryLicense != null && changeWithoutActivationType != ChangeWithoutActivationType.NotSet && AllowChangesWithoutActivation(hardwareInfo))
            {
                AddLicenseForChangeWithoutActivationHardware(hardwareInfo, recorderLicense, licenseSnapshot, temporaryLicense, changeWithoutActivationType);
            }
            else if (availableLicense)
            {
                AddLicenseForHardwareOnWhitelist(hardwareInfo, recorderLicense, licenseSnapshot, expireDate, temporaryLicense);
            }
        }

        /// <summary>
        /// changeWithoutActivationType is passed by value here, so the ref update made by
        /// AddLicenseForChangeWithoutActivationCameraDevice is not seen by the caller.
        /// </summary>
        private void ProcessLicenseForPreviouslyLicensedDevice(
            IHardwareInfo hardwareInfo,
            IDeviceInfo deviceInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot,
            bool isLicenseAvailable,
            ChangeWithoutActivationType changeWithoutActivationType)
        {
            DateTime expireDate = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);
            // Same date-only comparison as the Calvavel variant: an expiry earlier today still
            // renews, while a past date or missing capacity leaves the device state as it was.
            if (isLicenseAvailable && expireDate.Date >= DateTime.UtcNow.Date)
            {
                if (AllowChangesWithoutActivation(hardwareInfo))
                {
                    AddLicenseForChangeWithoutActivationCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense, ref changeWithoutActivationType);
                }
                else
                {
                    AddLicenseForGraceCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                }
            }
        }

        /// <summary>
        /// When there is no stored license, one is created from the snapshot's expiry and stored
        /// before clamping. An expired license is therefore kept in storage, but it is not added to
        /// the recorder license.
        /// </summary>
        private void AddLicenseForHardwareOnWhitelist(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, DateTime expireDate, TemporaryLicense temporaryLicense)
        {
            if (temporaryLicense == null)
            {
                temporaryLicense = new TemporaryLicense(hardwareInfo.MacAddress, expireDate, string.Empty);
                _temporaryLicenseStorage.AddLicense(temporaryLicense);
            }

            temporaryLicense.ExpiryDateUtc = EnsureDateDoesNotExceedGracePeriod(temporaryLicense.ExpiryDateUtc);

            if (temporaryLicense.IsExpired())
            {
                hardwareInfo.LicenseState = HardwareLicenseState.LicenseExpired;
                return;
            }

            hardwareInfo.LicenseState = HardwareLicenseState.TemporaryGrace;
            EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
            recorderLicense.AddHardwareLicense(hardwareInfo.Id, temporaryLicense);
            licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, temporaryLicense.ExpiryDateUtc);
        }

        /// <summary>
        /// Acquiring step for non-whitelisted hardware. Only enabled devices still in the Unknown
        /// state and not licensed elsewhere are considered, and capacity is checked again for each
        /// device.
        /// </summary>
        private void AcquireLicensesForDevicesWithoutLicense(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            if (!hardwareInfo.Enabled)
            {
                return;
            }

            foreach (IDeviceInfo deviceInfo in hardwareInfo.Devices)
            {
                if (deviceInfo.LicenseState == DeviceInfoLicenseState.Unknown && deviceInfo.Enabled &&
                    !IsDeviceAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo, deviceInfo))
                {
                    if (_licenseCountManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                    {
                        // Remove hardware if added to previous product license to allow allocation of licenses on driver change.
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                    }

                    bool isCamera = RegisteredDeviceType.IsCamera(deviceInfo.DeviceType);
                    bool isLicenseAvailable = IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount);

                    // Non-camera devices are skipped here and get their states in
                    // AcquireLicensesForHardwareAndNonCameraDevices.
                    if (isCamera)
                    {
                        ProcessEnabledCameraDeviceWithoutLicense(hardwareInfo, deviceInfo, recorderLicense, licenseSnapshot, isLicenseAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// With capacity, a camera gets a change-without-activation slot while the cap allows, or a
        /// grace license otherwise. Without capacity, a snapshot license that has already ended
        /// gives LicenseExpired, and anything else gives an unlicensed state.
        /// </summary>
        private void ProcessEnabledCameraDeviceWithoutLicense(
            IHardwareInfo hardwareInfo,
            IDeviceInfo deviceInfo,
            RecorderLicense recorderLicense,
            ILicenseSnapshot licenseSnapshot,
            bool isLicenseAvailable)
        {
            if (isLicenseAvailable)
            {
                // HasGracePeriodExpired is only asked when a change without activation is not
                // possible. When it returns true it has already handled the device, so nothing
                // more is done.
                if (!AllowChangesWithoutActivation(hardwareInfo) && HasGracePeriodExpired(hardwareInfo, deviceInfo, recorderLicense, licenseSnapshot))
                {
                    return;
                }

                if (AllowChangesWithoutActivation(hardwareInfo))
                {
                    // Add to number of changed devices without activation allowed.
                    ChangeWithoutActivationType changeWithoutActivationType = IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo);
                    AddLicenseForChangeWithoutActivationCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense,ref changeWithoutActivationType);
                }
                else
                {
                    // Any change-without-activation entry the count manager holds for this device
                    // is dropped before the device falls back to a grace license.
                    _licenseCountManager.RemoveDeviceFromChangesWithoutActivation(LicenseFactory.CreateHardwareDeviceItem(hardwareInfo, deviceInfo));
                    AddLicenseForGraceCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                }
            }
            else
            {
                var device = licenseSnapshot.GetDeviceLicense(deviceInfo);
                // A snapshot license that has already ended marks the device LicenseExpired and
                // keeps its snapshot entry. Otherwise SetDeviceNotLicensed records the device as
                // unlicensed and removes the entry.
                if (device != null && device.Expires < DateTime.UtcNow)
                {
                    SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.LicenseExpired);
                    return;
                }
                SetDeviceNotLicensed(deviceInfo, licenseSnapshot);
            }
        }

        /// <summary>
        /// Returns true only when the snapshot holds an expiry (ticks &gt; 0) before the start of
        /// today UTC. For example, yesterday at 23:00 gives true, and today at 01:00 gives false.
        /// In the true case it also runs AddLicenseForGraceCameraDevice for the device.
        /// </summary>
        private bool HasGracePeriodExpired(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            DateTime expireDate = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);

            long ticks = expireDate.Ticks;
            if (ticks > 0 && ticks < DateTime.UtcNow.Date.Ticks)
            {
                AddLicenseForGraceCameraDevice(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hardware-level step for non-whitelisted hardware. It is the counterpart of the Calvavel
        /// variant and also handles disabled hardware through ProcessDisabledHardware.
        /// </summary>
        private void AcquireLicensesForHardwareAndNonCameraDevices(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses)
        {
            if (hardwareInfo.HasCameraDevices)
            {
                // license the hardware
                UpdateHardwareLicenseTypeToValidOrFree(hardwareInfo, recorderLicense);
                if (acquireNewLicenses)
                {
                    SetNonCameraLicenseStatesForHardwareWithEnabledCameras(hardwareInfo, recorderLicense, licenseSnapshot);
                }

                return;
            }

            // hardware does not have enabled cameras
            if (hardwareInfo.Enabled)
            {
                // hardware is enabled
                bool hardwareAcquiredLicense = ProcessEnabledNonWhitelistedHardware(hardwareInfo, recorderLicense, licenseSnapshot, acquireNewLicenses);
                // As in the Calvavel variant, & evaluates both booleans with the same result as
                // &&. Devices are marked only when acquiring and the hardware ended with a
                // license.
                if (acquireNewLicenses & hardwareAcquiredLicense)
                {
                    SetAllDevicesNoLicenseRequiredForHardwareWithoutEnabledCameras(hardwareInfo, recorderLicense, licenseSnapshot);
                }
            }
            else
            {
                // hardware is disabled
                ProcessDisabledHardware(hardwareInfo);
            }
        }

        /// <summary>
        /// All enabled non-camera devices share one outcome, chosen once from HasLicensedCameras:
        /// all are marked as not requiring a license, or all as unlicensed.
        /// </summary>
        private void SetNonCameraLicenseStatesForHardwareWithEnabledCameras(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            bool hardwareHasLicensedCameras = hardwareInfo.HasLicensedCameras;
            foreach (IDeviceInfo nonCameraDeviceInfo in hardwareInfo.EnabledNonCameraDevices)
            {
                if (hardwareHasLicensedCameras)
                {
                    SetDeviceNoLicenseRequired(hardwareInfo, nonCameraDeviceInfo, licenseSnapshot, recorderLicense);
                    continue;
                }

                SetDeviceNotLicensed(nonCameraDeviceInfo, licenseSnapshot);
            }
        }

        /// <summary>
        /// Marks every enabled device as not requiring a license with a never-expiring base-type
        /// entry.
        /// </summary>
        private void SetAllDevicesNoLicenseRequiredForHardwareWithoutEnabledCameras(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot)
        {
            foreach (IDeviceInfo deviceInfo in hardwareInfo.EnabledDevices)
            {
                SetDeviceNoLicenseRequired(hardwareInfo, deviceInfo, licenseSnapshot, recorderLicense);
            }
        }

        /// <summary>
        /// Registers a grace hardware license on the recorder license, reusing the stored one or
        /// creating and storing a new one with now + grace period.
        /// </summary>
        private void CreateRecordingLicenseForWhitelistedHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense)
        {
            TemporaryLicense tempLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            if (tempLicense == null)
            {
                DateTime hardwareLicenseExpiryDate = DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod);
                tempLicense = new TemporaryLicense(hardwareInfo.MacAddress, hardwareLicenseExpiryDate, string.Empty);
                _temporaryLicenseStorage.AddLicense(tempLicense);
            }

            EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
            recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
        }

        /// <summary>
        /// Hardware with cameras is licensed without a capacity check: a permanent license if the
        /// MAC hash is in the document, otherwise Free with a new grace license put into storage.
        /// The site registration is marked as free in both cases.
        /// </summary>
        private void UpdateHardwareLicenseTypeToValidOrFree(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense)
        {
            LicenseBase licenseToAssign;
            bool isLicensed = _licenseDocument.IsMacAddressLicensedHash(hardwareInfo.MacAddressHashed);
            if (isLicensed)
            {
                hardwareInfo.LicenseState = HardwareLicenseState.Licensed;
                licenseToAssign = new PermanentLicense(hardwareInfo.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardwareInfo.MacAddress));
                _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
            }
            else
            {
                hardwareInfo.LicenseState = HardwareLicenseState.Free;
                DateTime hardwareLicenseExpiryDate = DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod);
                licenseToAssign = new TemporaryLicense(hardwareInfo.MacAddress, hardwareLicenseExpiryDate, string.Empty);
                _temporaryLicenseStorage.AddLicense((TemporaryLicense)licenseToAssign);
            }

            EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: true);
            recorderLicense.AddHardwareLicense(hardwareInfo.Id, licenseToAssign);
        }

        /// <summary>
        /// Whitelisted hardware with capacity tries, in order: a permanent license, an existing
        /// change-without-activation slot, a new slot while the cap allows, and a plain grace
        /// license. The last three apply only when acquiring new licenses.
        /// </summary>
        private void ProcessEnabledWhiteListedHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses)
        {
            TemporaryLicense tempLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            bool availableLicense = IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount);
            if (availableLicense)
            {
                ChangeWithoutActivationType changeWithoutActivationType = IsHardwareInChangesWithoutActivation(hardwareInfo);

                _licenseLogger.LogDebug("ProcessEnabledWhiteListedHardware : {HardwareName} : {ChangeWithoutActivationType}", hardwareInfo.Name, changeWithoutActivationType);
                bool hardwareLicensed = _licenseDocument.IsMacAddressLicensedHash(hardwareInfo.MacAddressHashed);
                if (hardwareLicensed)
                {
                    _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
                    if (_licenseCountManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                    {
                        // Remove hardware if added to previous product license to allow allocation of licenses on driver change.
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                    }

                    EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, new PermanentLicense(hardwareInfo.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardwareInfo.MacAddress)));
                    hardwareInfo.LicenseState = HardwareLicenseState.Licensed;
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
                    return;
                }

                // An existing slot is reused without consulting the cap, so hardware that already
                // holds a slot keeps it even when the pool is full.
                if (acquireNewLicenses && changeWithoutActivationType != ChangeWithoutActivationType.NotSet)
                {
                    AddLicenseForChangeWithoutActivationHardware(hardwareInfo, recorderLicense, licenseSnapshot, tempLicense, changeWithoutActivationType);
                    return;
                }

                // A new slot is taken only while the cap allows it (see
                // AllowChangesWithoutActivation); the hardware's MAC is then added to the count
                // manager's set and its license is stamped with the activation date.
                if (acquireNewLicenses && AllowChangesWithoutActivation(hardwareInfo))
                {
                    tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);

                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod));
                    tempLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);

                    hardwareInfo.LicenseState = HardwareLicenseState.ChangeWithoutActivation;
                    return;
                }

                if (acquireNewLicenses)
                {
                    tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);
                    // Same expiry handling as the non-whitelisted paths. An expired stored license
                    // marks the hardware and all devices LicenseExpired and records the old
                    // expiry.
                    if (tempLicense.IsExpired())
                    {
                        hardwareInfo.LicenseState = HardwareLicenseState.LicenseExpired;
                        hardwareInfo.Devices.ForEach(device => SetDeviceStatus(device, DeviceInfoLicenseState.LicenseExpired));
                        licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);
                        return;
                    }

                    tempLicense.ExpiryDateUtc = EnsureDateDoesNotExceedGracePeriod(tempLicense.ExpiryDateUtc);
                    EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);
                    hardwareInfo.LicenseState = HardwareLicenseState.TemporaryGrace;
                }
            }
            else
            {
                // Without capacity, a site registration for the MAC is kept but its licensed value
                // is set to 0.
                if (_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
                {
                    _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, 0L);
                }

                // The boolean returned by AddUnlicensedHardware decides between NotLicensed and
                // NotLicensedUntracked; the snapshot's hardware license is then removed.
                if (licenseSnapshot.AddUnlicensedHardware(hardwareInfo))
                {
                    hardwareInfo.LicenseState = HardwareLicenseState.NotLicensed;
                }
                else
                {
                    hardwareInfo.LicenseState = HardwareLicenseState.NotLicensedUntracked;
                }

                licenseSnapshot.RemoveHardwareLicense(hardwareInfo);
                if (tempLicense != null)
                {
                    // The expiry is reset to tick 0 before the license is removed, so the object,
                    // if still referenced elsewhere, no longer carries a future date.
                    tempLicense.ExpiryDateUtc = new DateTime(0L, DateTimeKind.Utc);
                    _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
                }
            }
        }

        /// <summary>
        /// Returns true when the hardware holds a license after the call: already licensed on
        /// another recorder, permanent, change without activation, or grace. It returns false when
        /// the license has expired, when only renewing without a permanent license, or when there
        /// is no capacity.
        /// </summary>
        private bool ProcessEnabledNonWhitelistedHardware(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses)
        {
            if (CheckAndUpdateNonWhitelistedHardwareAlreadyLicensedOnOtherRecordingServer(recorderLicense, hardwareInfo))
            {
                return true;
            }

            TemporaryLicense tempLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            bool isLicenseAvailable = IsLicenseAvailable(hardwareInfo.IsInterconnectedProduct, CameraFeedLicenseCount);
            if (isLicenseAvailable)
            {
                ChangeWithoutActivationType changeWithoutActivationType = IsHardwareInChangesWithoutActivation(hardwareInfo);
                bool isHardwareLicensed = _licenseDocument.IsMacAddressLicensedHash(hardwareInfo.MacAddressHashed);
                if (isHardwareLicensed)
                {
                    _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
                    if (_licenseCountManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                    {
                        // Remove hardware if added to previous product license to allow allocation of licenses on driver change.
                        _licenseCountManager.RemoveHardwareFromChangesWithoutActivation(hardwareInfo.MacAddress);
                    }

                    // A permanent hardware license releases every device-level
                    // change-without-activation slot: the count manager's entries are removed, and
                    // each camera's stored temporary license is removed with its state reset to
                    // Unknown.
                    _licenseCountManager.RemoveDevicesFromChangesWithoutActivation(hardwareInfo);
                    hardwareInfo.CameraDevices.ForEach(d => RemoveDeviceFromChangesWithoutActivation(d));

                    EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, new PermanentLicense(hardwareInfo.MacAddress, _licenseDocument.GetDeviceLicenseKey(hardwareInfo.MacAddress)));
                    hardwareInfo.LicenseState = HardwareLicenseState.Licensed;
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
                }
                else if (acquireNewLicenses && changeWithoutActivationType != ChangeWithoutActivationType.NotSet)
                {
                    AddLicenseForChangeWithoutActivationHardware(hardwareInfo, recorderLicense, licenseSnapshot, tempLicense, changeWithoutActivationType);
                }
                else if (acquireNewLicenses && AllowChangesWithoutActivation(hardwareInfo))
                {
                    tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);

                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod));
                    tempLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                    hardwareInfo.LicenseState = HardwareLicenseState.ChangeWithoutActivation;
                }
                else if (acquireNewLicenses)
                {
                    tempLicense = EnsureTemporaryHardwareLicenseExists(hardwareInfo, tempLicense, licenseSnapshot);
                    if (tempLicense.IsExpired())
                    {
                        hardwareInfo.LicenseState = HardwareLicenseState.LicenseExpired;
                        hardwareInfo.Devices.ForEach(device => SetDeviceStatus(device, DeviceInfoLicenseState.LicenseExpired));
                        licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);

                        return false;
                    }

                    tempLicense.ExpiryDateUtc = EnsureDateDoesNotExceedGracePeriod(tempLicense.ExpiryDateUtc);
                    EnsureHardwareIsLicensedOnSite(hardwareInfo, recorderLicense, isFreeLicense: false);
                    recorderLicense.AddHardwareLicense(hardwareInfo.Id, tempLicense);
                    licenseSnapshot.SetHardwareLicenseExpire(hardwareInfo, tempLicense.ExpiryDateUtc);
                    hardwareInfo.LicenseState = HardwareLicenseState.TemporaryGrace;
                }
                else
                {
                    // When only renewing, hardware without a permanent license gets nothing here,
                    // and the caller does not mark its devices.
                    return false;
                }

                return true;
            }

            // The no-capacity handling is the same as in the whitelisted variant: the licensed
            // value is set to 0, the hardware is marked unlicensed, and its temporary license is
            // expired and removed.
            if (_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
            {
                _licenseCountManager.UpdateHardwareLicenseValue(hardwareInfo.MacAddress, 0L);
            }

            if (licenseSnapshot.AddUnlicensedHardware(hardwareInfo))
            {
                hardwareInfo.LicenseState = HardwareLicenseState.NotLicensed;
            }
            else
            {
                hardwareInfo.LicenseState = HardwareLicenseState.NotLicensedUntracked;
            }

            licenseSnapshot.RemoveHardwareLicense(hardwareInfo);
            if (tempLicense != null)
            {
                tempLicense.ExpiryDateUtc = new DateTime(0L, DateTimeKind.Utc);
                _temporaryLicenseStorage.RemoveHardwareLicense(hardwareInfo.MacAddress);
            }

            return false;
        }

        /// <summary>
        /// Disabled hardware always ends DoesNotRequireLicense. A stored license with a
        /// current-year change-without-activation token keeps its slot, getting a new stamp and
        /// counted again, while the cap allows.
        /// </summary>
        private void ProcessDisabledHardware(IHardwareInfo hardwareInfo)
        {
            TemporaryLicense temporaryLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            hardwareInfo.LicenseState = HardwareLicenseState.DoesNotRequireLicense;
            if (temporaryLicense != null)
            {
                ChangeWithoutActivationType type = IsHardwareInChangesWithoutActivation(hardwareInfo);
                if (type != ChangeWithoutActivationType.NotSet && type == ChangeWithoutActivationType.CurrentYear && AllowChangesWithoutActivation(hardwareInfo))
                {
                    temporaryLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                    _licenseCountManager.AddHardwareToChangesWithoutActivation(hardwareInfo.MacAddress);
                }
            }
        }

        /// <summary>
        /// Returns the license it was given, or creates one and stores it. The new expiry comes
        /// from the snapshot, or is now + grace period when the snapshot has none. No clamping
        /// happens here; callers clamp afterwards.
        /// </summary>
        private TemporaryLicense EnsureTemporaryHardwareLicenseExists(IHardwareInfo hardwareInfo, TemporaryLicense temporaryLicense, ILicenseSnapshot licenseSnapshot)
        {
            if (temporaryLicense == null)
            {
                DateTime expire = licenseSnapshot.GetHardwareLicenseExpireDate(hardwareInfo);
                if (expire.Ticks == 0)
                {
                    expire = DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod);
                }

                temporaryLicense = new TemporaryLicense(hardwareInfo.MacAddress, expire, null);
                _temporaryLicenseStorage.AddLicense(temporaryLicense);
            }

            return temporaryLicense;
        }

        /// <summary>
        /// A license passed in is returned unchanged and is not stored again. When null, the stored
        /// device license is used, or replaced when missing or never-expiring. When a token is
        /// requested and missing, it is replaced by a fresh now + grace license with the token.
        /// Removing and then adding leaves exactly the returned license in storage.
        /// </summary>
        private TemporaryDeviceLicense EnsureTemporaryDeviceLicenseExists(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, TemporaryDeviceLicense temporaryLicense, long expiryValue, bool setChangesWithoutActivation)
        {
            if (temporaryLicense == null)
            {
                temporaryLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
                if (temporaryLicense == null || temporaryLicense.ExpiryDateUtc.Ticks == DateTime.MaxValue.Ticks)
                {
                    temporaryLicense = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier, new DateTime(expiryValue, DateTimeKind.Utc), null);
                }

                if (!temporaryLicense.IsChangedWithoutActivation() && setChangesWithoutActivation)
                {
                    temporaryLicense = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier, DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod), null);
                    temporaryLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                }

                _temporaryLicenseStorage.RemoveDeviceLicense(temporaryLicense.MacAddress, temporaryLicense.UniqueIdentifier);
                _temporaryLicenseStorage.AddDeviceLicense(temporaryLicense);
            }

            return temporaryLicense;
        }

        /// <summary>
        /// ICP hardware is counted against the ICP camera feed count, other hardware against the
        /// channel count. For example, with 8 channels, 7 used plus 1 required fits, 8 used does
        /// not, and a limit of 0 never fits.
        /// </summary>
        private bool IsLicenseAvailable(bool isInterconnectedProduct, int countRequired)
        {
            int licensesUsed = _licenseCountManager.CountOfLicensesUsed(isInterconnectedProduct);
            int maxLicensesAllowed = isInterconnectedProduct ? _cameraIcpFeeds : _channelLicenseCount;

            return licensesUsed + countRequired <= maxLicensesAllowed;
        }

        /// <summary>
        /// Used for cameras and non-camera devices alike; each gets the base type id with a
        /// never-expiring expiry in both the snapshot and the recorder license.
        /// </summary>
        private void SetDeviceNoLicenseRequired(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense)
        {
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.DoesNotRequireLicence);
            recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, CameraBaseLicenseTypeId, DateTime.MaxValue.Ticks);
        }

        /// <summary>
        /// The boolean returned by AddUnlicensedDevice decides between NotLicensed and
        /// NotLicensedUntracked. The snapshot's device license is removed in both cases.
        /// </summary>
        private void SetDeviceNotLicensed(IDeviceInfo deviceInfo, ILicenseSnapshot licenseSnapshot)
        {
            if (licenseSnapshot.AddUnlicensedDevice(deviceInfo))
            {
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NotLicensed);
            }
            else
            {
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.NotLicensedUntracked);
            }

            licenseSnapshot.RemoveDeviceLicense(deviceInfo);
        }

        /// <summary>
        /// Gives a camera a grace license. The expiry starts from the snapshot and is clamped to
        /// the grace period; when there is none (0), it becomes now + grace. For example, with 30
        /// grace days, a snapshot date 60 days ahead becomes now + 30.
        /// </summary>
        private void AddLicenseForGraceCameraDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense)
        {
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                return;
            }

            DateTime cameraLicenseExpire = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);
            const string cameraFeedNormal = GraceCameraLicenseTypeId;
            
            long newLicenseExpireTicks = EnsureDateDoesNotExceedGracePeriod(cameraLicenseExpire).Ticks;
            if (newLicenseExpireTicks == 0L || newLicenseExpireTicks == DateTime.MaxValue.Ticks)
            {
                var date = DateTime.UtcNow;
                date = date.AddDays(_licenseDocument.HardwareGracePeriod);
                newLicenseExpireTicks = date.Ticks;
            }

            TemporaryDeviceLicense deviceLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            // The stored license found here is returned by EnsureTemporaryDeviceLicenseExists as
            // it is, so an existing expired license marks the device LicenseExpired even though
            // the snapshot expiry was clamped.
            deviceLicense = EnsureTemporaryDeviceLicenseExists(hardwareInfo, deviceInfo, deviceLicense, newLicenseExpireTicks, false);
            if (deviceLicense.IsExpired())
            {
                SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.LicenseExpired);
                return;
            }

            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.TemporaryGrace);
            recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, cameraFeedNormal, newLicenseExpireTicks);
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(newLicenseExpireTicks, DateTimeKind.Utc));
            // Unlike the permanent path, the feed is added when it is not licensed anywhere on the
            // site. The count manager gets the stored license's expiry, which for a license
            // already in storage can differ from the ticks written to the recorder license and
            // snapshot.
            if (!_licenseCountManager.IsCameraFeedLicensedOnSite(hardwareInfo, deviceInfo))
            {
                IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderLicense.RecorderId);
                _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, deviceLicense.ExpiryDateUtc.Ticks, CameraFeedLicenseCount);
            }

            _licenseCountManager.UpdateCameraFeedLicensedValue(hardwareInfo, deviceInfo, deviceLicense.ExpiryDateUtc.Ticks);
        }

        /// <summary>
        /// Gives a camera a change-without-activation slot. A NotSet type is stamped and turned
        /// into CurrentYear through the ref parameter, and only non-previous-year slots are added
        /// to the count manager. Disabled hardware and non-camera devices are skipped.
        /// </summary>
        private void AddLicenseForChangeWithoutActivationCameraDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense, ref ChangeWithoutActivationType changeWithoutActivationType)
        {
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType) || !hardwareInfo.Enabled)
            {
                return;
            }

            DateTime cameraLicenseExpire = licenseSnapshot.GetDeviceLicenseExpireDate(deviceInfo);

            long newLicenseExpireTicks = cameraLicenseExpire.Ticks;
            if (newLicenseExpireTicks == 0 || newLicenseExpireTicks == DateTime.MaxValue.Ticks)
            {
                newLicenseExpireTicks = DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod).Ticks;
            }

            // Passing null makes the helper look the license up in storage and ensure it carries a
            // change-without-activation token, stored with now + grace when it had none.
            TemporaryDeviceLicense deviceLicense = EnsureTemporaryDeviceLicenseExists(hardwareInfo, deviceInfo, null, newLicenseExpireTicks, true);
            if (changeWithoutActivationType == ChangeWithoutActivationType.NotSet)
            {
                deviceLicense.SetChangesWithoutActivationToken(_licenseDocument.ActivatedDate);
                changeWithoutActivationType = ChangeWithoutActivationType.CurrentYear;
            }

            if (changeWithoutActivationType != ChangeWithoutActivationType.PreviousYear &&
                !_licenseCountManager.IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo))
            {
                _licenseCountManager.AddDeviceToChangesWithoutActivation(hardwareInfo, deviceInfo);
            }

            // The recorder license, snapshot and count manager get now + 100 days from this new
            // object, which copies only the token. The license kept in storage keeps its own
            // expiry.
            deviceLicense = new TemporaryDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier, DateTime.UtcNow.AddDays(AutoRenewalPeriod), deviceLicense.ChangesWithoutActivationToken);
            if (deviceInfo.Enabled)
            {
                recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, GraceCameraLicenseTypeId, deviceLicense.ExpiryDateUtc.Ticks);
                licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, deviceLicense.ExpiryDateUtc);
            }

            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.ChangeWithoutActivation);
            if (!_licenseCountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, deviceInfo, recorderLicense.RecorderId))
            {
                IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderLicense.RecorderId);
                _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, deviceLicense.ExpiryDateUtc.Ticks, CameraFeedLicenseCount);
            }

            _licenseCountManager.UpdateCameraFeedLicensedValue(hardwareInfo, deviceInfo, deviceLicense.ExpiryDateUtc.Ticks);
        }

        private void AddLicenseForPermanentCameraDevice(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, ILicenseSnapshot licenseSnapshot, RecorderLicense recorderLicense)
        {
            if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
            {
                return;
            }

            _temporaryLicenseStorage.RemoveDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            recorderLicense.AddDeviceLicense(hardwareInfo.Id, deviceInfo.Id, CameraBaseLicenseTypeId, DateTime.MaxValue.Ticks);
            licenseSnapshot.SetDeviceLicenseExpire(deviceInfo, new DateTime(DateTime.MaxValue.Ticks, DateTimeKind.Utc));
            SetDeviceStatus(deviceInfo, DeviceInfoLicenseState.Licensed);
            if (_licenseCountManager.IsDeviceInChangesWithoutActivation(hardwareInfo, deviceInfo))
            {
                _licenseCountManager.RemoveDeviceFromChangesWithoutActivation(LicenseFactory.CreateHardwareDeviceItem(hardwareInfo, deviceInfo));
            }

            if (!_licenseCountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, deviceInfo, recorderLicense.RecorderId))
            {
                IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderLicense.RecorderId);
                _licenseCountManager.AddLicensedCameraFeed(recorderInfo, hardwareInfo, deviceInfo, DateTime.MaxValue.Ticks, CameraFeedLicenseCount);
            }

            _licenseCountManager.UpdateCameraFeedLicensedValue(hardwareInfo, deviceInfo, DateTime.MaxValue.Ticks);
        }

        /// <summary>
        /// Device states set through this method are also written to the count manager's
        /// DeviceStatus map by device Id. Direct writes to LicenseState elsewhere in this class do
        /// not update that map.
        /// </summary>
        private void SetDeviceStatus(IDeviceInfo deviceInfo, DeviceInfoLicenseState licenseState)
        {
            deviceInfo.LicenseState = licenseState;
            _licenseCountManager.DeviceStatus[deviceInfo.Id] = licenseState;
        }

        private bool AllowChangesWithoutActivation(IHardwareInfo hardwareInfo)
        {
            return AllowChangesWithoutActivation(hardwareInfo, out _);
        }

        /// <summary>
        /// ICP hardware never qualifies. Other hardware qualifies while fewer changes are used than
        /// the cap, or when its MAC is already in the set. For example, with a cap of 5 and 5 used,
        /// only hardware already in the set qualifies; with 4 used, any non-ICP hardware does.
        /// </summary>
        private bool AllowChangesWithoutActivation(IHardwareInfo hardwareInfo, out int usedChangesWithoutActivation)
        {
            usedChangesWithoutActivation = _licenseCountManager.UsedChangesWithoutActivation;
            return !hardwareInfo.IsInterconnectedProduct && (usedChangesWithoutActivation < _totalAllowedChangesWithoutActivation || _licenseCountManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress));
        }

        /// <summary>
        /// Classifies the hardware from its stored temporary license. No license or no token gives
        /// NotSet. A token that HasCurrentYearToken accepts against the document's activation date
        /// gives CurrentYear, and any other token gives PreviousYear.
        /// </summary>
        private ChangeWithoutActivationType IsHardwareInChangesWithoutActivation(IHardwareInfo hardwareInfo)
        {
            TemporaryLicense tempHardwareLicense = _temporaryLicenseStorage.FindLicense(hardwareInfo.MacAddress);
            if (tempHardwareLicense == null || !tempHardwareLicense.IsChangedWithoutActivation())
            {
                return ChangeWithoutActivationType.NotSet;
            }

            if (tempHardwareLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
            {
                return ChangeWithoutActivationType.CurrentYear;
            }

            return ChangeWithoutActivationType.PreviousYear;
        }

        /// <summary>
        /// Same classification as for hardware, applied to the stored temporary license of one
        /// device, looked up by MAC and device identifier.
        /// </summary>
        private ChangeWithoutActivationType IsDeviceInChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            TemporaryDeviceLicense tempDeviceLicense = _temporaryLicenseStorage.FindDeviceLicense(hardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            if (tempDeviceLicense == null || !tempDeviceLicense.IsChangedWithoutActivation())
            {
                return ChangeWithoutActivationType.NotSet;
            }

            if (tempDeviceLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate))
            {
                return ChangeWithoutActivationType.CurrentYear;
            }

            return ChangeWithoutActivationType.PreviousYear;
        }

        /// <summary>
        /// Example with a 30-day grace period: a date 31.5 days ahead becomes now + 30, a date 31
        /// days ahead or less is kept, and past dates and tick 0 are kept as they are.
        /// </summary>
        private DateTime EnsureDateDoesNotExceedGracePeriod(DateTime dateTime)
        {
            // If date is more than grace period + 1 day in the future adjust it to the grace period.
            return dateTime > DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod + 1)
                ? DateTime.UtcNow.AddDays(_licenseDocument.HardwareGracePeriod)
                : dateTime;
        }

        /// <summary>
        /// AggressiveInlining is only a hint to the JIT; the method behaves the same whether or not
        /// it is inlined.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private void EnsureHardwareIsLicensedOnSite(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, bool isFreeLicense)
        {
            // Registers the MAC with the site only once, so the isFreeLicense flag given by the
            // first call that registers it is the one that is kept.
            if (!_licenseCountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress))
            {
                _licenseCountManager.AddLicensedHardware(hardwareInfo, recorderLicense.RecorderId, isFreeLicense);
            }
        }

        /// <summary>
        /// Uses the device's own HardwareInfo for the MAC, then resets the device state to Unknown
        /// without updating the count manager's DeviceStatus map.
        /// </summary>
        private void RemoveDeviceFromChangesWithoutActivation(IDeviceInfo deviceInfo)
        {
            _temporaryLicenseStorage.RemoveDeviceLicense(deviceInfo.HardwareInfo.MacAddress, deviceInfo.UniqueIdentifier);
            deviceInfo.LicenseState = DeviceInfoLicenseState.Unknown;
        }

        #endregion

        /// <summary>
        /// Result of classifying a stored temporary license: NotSet when there is no license or no
        /// token, CurrentYear when the token matches the current activation, PreviousYear for any
        /// older token.
        /// </summary>
        private enum ChangeWithoutActivationType
        {
            NotSet,
            CurrentYear,
            PreviousYear
        }
    }
}
