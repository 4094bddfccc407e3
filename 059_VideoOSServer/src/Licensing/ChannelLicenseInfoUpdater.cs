/*
 * Tallies license usage for one piece of hardware into a shared LicenseInformation object.
 * UpdateLicenseInformation first handles hardware with no enabled cameras, or whose count
 * evaluator reports a change: it resolves a hardware-level state from the license snapshot and
 * adds ChannelLicenseCount to the matching total. Otherwise it fills in an Unknown hardware state
 * from activation data, then counts per device. Driver CalvavelDriverNumber goes to
 * CalvavelHardwareLicenses, other non-interconnected hardware to HardwareLicenses, and
 * interconnected products to per-type ICPFeedLicenses entries. Changes to the shared object only
 * add to counters, append feed entries or lower an earliest grace expiry date, so totals build up
 * across successive calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// This class is responsible for updating hardware license information.
    /// Licensed per massaging channel - Means licenses are maintained for no of channel used out of the hardware device
    /// This class maintains that for ICP.
    /// </summary>
    internal sealed class ChannelLicenseInfoUpdater : ILicenseInfoUpdater
    {
        /// <summary>
        /// Driver number whose hardware is tallied in CalvavelHardwareLicenses instead of
        /// HardwareLicenses, both for hardware-level and per-camera counts.
        /// </summary>
        private const int CalvavelDriverNumber = 30005;

        /// <summary>
        /// Supplies activation checks and the CountManager queries that decide whether hardware or
        /// a camera feed is licensed on this recorder, elsewhere on the site, or not at all.
        /// </summary>
        private ILicenseManager _licenseManager;
        /// <summary>
        /// Shared accumulator written by every counting method; nothing here resets it, so each
        /// call adds on top of earlier results.
        /// </summary>
        private LicenseInformation _licenseInfo;
        private readonly ILogger _licenseLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelLicenseInfoUpdater"/> class.
        /// </summary>
        internal ChannelLicenseInfoUpdater(ILicenseManager licenseManager, LicenseInformation licenseInfo)
        {
            _licenseManager = licenseManager;
            _licenseInfo = licenseInfo;
            _licenseLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
        }

        /// <summary>
        /// Throws ArgumentNullException when licenseSnapshot or hardwareInfo is null; a null
        /// hardwareLicenseCountEvaluator is allowed and simply skips that check.
        /// </summary>
        public void UpdateLicenseInformation(Guid recorderId, IHardwareLicenseCountEvaluator hardwareLicenseCountEvaluator, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            if (licenseSnapshot == null)
            {
                throw new ArgumentNullException("licenseSnapshot");
            }

            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            // True when the hardware has no enabled cameras; such hardware is then counted as
            // exactly one channel.
            bool hadEnabledCameras = hardwareInfo.EnabledCameras.Count() == 0;
            if (hadEnabledCameras)
            {
                hardwareInfo.ChannelLicenseCount = 1;
            }

            // && binds tighter than ||, so the evaluator's UpdateLicenseCount runs first (with its
            // side effects) whenever it exists, and the hardware-level path is taken if it returns
            // true or if there are no enabled cameras.
            if (hardwareLicenseCountEvaluator != null && hardwareLicenseCountEvaluator.UpdateLicenseCount(hardwareInfo) || hadEnabledCameras)
            {
                IHardwareLicenseInfo licenseHardwareInfo = licenseSnapshot.GetHardwareLicense(hardwareInfo);
                hardwareInfo.LicenseState = ResolveLicenseState(licenseHardwareInfo, hardwareInfo, recorderId);

                // The hardware-level path adds ChannelLicenseCount once for the whole hardware and
                // returns, so no per-device counting happens for it.
                UpdateHardwareLicenseCount(hardwareInfo);
                return;
            }

            // This hardware state is set for callers only; the per-device counting below uses each
            // device's own LicenseState, not this value.
            if (hardwareInfo.LicenseState == HardwareLicenseState.Unknown)
            {
                _licenseLogger.LogDebug("UpdateLicenseInformation  - {HardwareName} as Unknown License", hardwareInfo.Name);
                // Activation of the hardware itself or of any of its cameras is enough to mark it
                // Valid.
                if (_licenseManager.IsHardwareActivated(hardwareInfo) || hardwareInfo.HasActivatedCameras)
                {
                    hardwareInfo.LicenseState = HardwareLicenseState.Valid;
                    _licenseLogger.LogDebug("UpdateLicenseInformation  - {HardwareName} as Valid License", hardwareInfo.Name);
                }
                else
                {
                    hardwareInfo.LicenseState = HardwareLicenseState.Free;
                    _licenseLogger.LogDebug("UpdateLicenseInformation  - {HardwareName} as Free License", hardwareInfo.Name);
                }
            }

            // Interconnected products are counted per feed type; other hardware is counted per
            // camera, with driver CalvavelDriverNumber going to its own totals.
            if (!hardwareInfo.IsInterconnectedProduct)
            {
                if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                {
                    _licenseLogger.LogDebug("UpdateLicenseInformation  - for {HardwareName} hardware", hardwareInfo.Name);
                    UpdateCalvavelHardwareLicenseCountBasedOnDeviceLicenseState(recorderId, licenseSnapshot, hardwareInfo);
                }
                else
                {
                    _licenseLogger.LogDebug("UpdateLicenseInformation  - {HardwareName} not IsInterconnectedProduct", hardwareInfo.Name);
                    UpdateHardwareLicenseCountBasedOnDeviceLicenseState(recorderId, licenseSnapshot, hardwareInfo);
                }
                return;
            }

            _licenseLogger.LogDebug("UpdateLicenseInformation  - {HardwareName} is IsInterconnectedProduct", hardwareInfo.Name);
            UpdateICPFeedsLicenseInformation(recorderId, licenseSnapshot, hardwareInfo);
        }

        /// <summary>
        /// Same counting as UpdateHardwareLicenseCountBasedOnDeviceLicenseState but into
        /// CalvavelHardwareLicenses. Devices are filtered by camera type only, so disabled cameras
        /// are counted too.
        /// </summary>
        private void UpdateCalvavelHardwareLicenseCountBasedOnDeviceLicenseState(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            foreach (var device in hardwareInfo.Devices.Where(d => RegisteredDeviceType.IsCamera(d.DeviceType)))
            {
                bool isExpired = false;

                // If Camera is enabled and licensed but belongs to different servers which are part of same site
                if (_licenseManager.CountManager.IsCameraFeedLicensedOnSite(hardwareInfo, device) && !_licenseManager.CountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, device, recorderId))
                {
                    device.LicenseState = DeviceInfoLicenseState.CameraLicensedButAssociatedToAnotherServer;
                }
                else
                {
                    _licenseLogger.LogDebug("{HardwareName} is {LicenseState}", device.HardwareInfo.Name, device.LicenseState);
                    // One counter per camera. GraceUnlicensed and unlisted states add nothing, and
                    // only TemporaryValid and GraceExpired take part in the earliest-expiry
                    // tracking.
                    switch (device.LicenseState)
                    {
                        case DeviceInfoLicenseState.Valid:
                            _licenseInfo.CalvavelHardwareLicenses.Used++;
                            break;
                        case DeviceInfoLicenseState.TemporaryValid:
                            _licenseInfo.CalvavelHardwareLicenses.Temporary++;
                            isExpired = true;
                            break;
                        case DeviceInfoLicenseState.GraceExpired:
                            _licenseInfo.CalvavelHardwareLicenses.Expired++;
                            isExpired = true;
                            break;
                        case DeviceInfoLicenseState.Missing:
                            _licenseInfo.CalvavelHardwareLicenses.Missing++;
                            break;
                        case DeviceInfoLicenseState.Replaced:
                            _licenseInfo.CalvavelHardwareLicenses.Replaced++;
                            break;
                        case DeviceInfoLicenseState.GraceUnlicensed:
                        default:
                            break;
                    }

                    // The expiry date is fetched for every counted camera but only used for the
                    // two grace states; the earliest such date is kept, e.g. 10 March replaces 20
                    // March but not the reverse.
                    DateTime dateTime = licenseSnapshot.GetDeviceLicenseExpireDate(device);
                    if (isExpired)
                    {
                        if (dateTime.Ticks < _licenseInfo.CalvavelHardwareLicenses.FirstGraceExpirationDate.Ticks)
                        {
                            _licenseInfo.CalvavelHardwareLicenses.FirstGraceExpirationDate = dateTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the whole ChannelLicenseCount, not 1, to the counter named by the hardware state.
        /// For example, Valid hardware with a count of 4 adds 4 to Used. Unknown and Free add
        /// nothing.
        /// </summary>
        private void UpdateHardwareLicenseCount(IHardwareInfo hardwareInfo)
        {
            switch (hardwareInfo.LicenseState)
            {
                case HardwareLicenseState.Valid:
                    if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                    {
                        _licenseInfo.CalvavelHardwareLicenses.Used += hardwareInfo.ChannelLicenseCount;
                    }
                    else
                    {
                        _licenseInfo.HardwareLicenses.Used += hardwareInfo.ChannelLicenseCount;
                    }

                    break;
                case HardwareLicenseState.Temporary:
                    if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                    {
                        _licenseInfo.CalvavelHardwareLicenses.Temporary += hardwareInfo.ChannelLicenseCount;
                    }
                    else
                    {
                        _licenseInfo.HardwareLicenses.Temporary += hardwareInfo.ChannelLicenseCount;
                    }

                    break;
                case HardwareLicenseState.Expired:
                    if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                    {
                        _licenseInfo.CalvavelHardwareLicenses.Expired += hardwareInfo.ChannelLicenseCount;
                    }
                    else
                    {
                        _licenseInfo.HardwareLicenses.Expired += hardwareInfo.ChannelLicenseCount;
                    }

                    break;
                case HardwareLicenseState.Missing:
                    if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                    {
                        _licenseInfo.CalvavelHardwareLicenses.Missing += hardwareInfo.ChannelLicenseCount;
                    }
                    else
                    {
                        _licenseInfo.HardwareLicenses.Missing += hardwareInfo.ChannelLicenseCount;
                    }

                    break;
                case HardwareLicenseState.Replaced:
                    if (hardwareInfo.DriverNumber.Equals(CalvavelDriverNumber))
                    {
                        _licenseInfo.CalvavelHardwareLicenses.Replaced += hardwareInfo.ChannelLicenseCount;
                    }
                    else
                    {
                        _licenseInfo.HardwareLicenses.Replaced += hardwareInfo.ChannelLicenseCount;
                    }

                    break;
                case HardwareLicenseState.Unknown:
                case HardwareLicenseState.Free:
                default:
                    break;
            }

            // Only the general hardware totals are logged, even when the CalvavelDriverNumber
            // totals were the ones changed.
            _licenseLogger.LogDebug("Used count is licensed as      {Used}", _licenseInfo.HardwareLicenses.Used);
            _licenseLogger.LogDebug("Temporary count is licensed as {Temporary}", _licenseInfo.HardwareLicenses.Temporary);
            _licenseLogger.LogDebug("Expired count is licensed as   {Expired}", _licenseInfo.HardwareLicenses.Expired);
            _licenseLogger.LogDebug("Missing count is licensed as   {Missing}", _licenseInfo.HardwareLicenses.Missing);
            _licenseLogger.LogDebug("Replaced count is licensed as  {Replaced}", _licenseInfo.HardwareLicenses.Replaced);
        }

        /// <summary>
        /// Per-camera counting into HardwareLicenses for non-interconnected hardware other than
        /// CalvavelDriverNumber. Each camera-type device adds 1 to the counter matching its state,
        /// with disabled cameras included.
        /// </summary>
        private void UpdateHardwareLicenseCountBasedOnDeviceLicenseState(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            foreach (var device in hardwareInfo.Devices.Where(d => RegisteredDeviceType.IsCamera(d.DeviceType)))
            {
                bool isExpired = false;

                // If Camera is enabled and licensed but belongs to different servers which are part of same site
                if (_licenseManager.CountManager.IsCameraFeedLicensedOnSite(hardwareInfo, device) && !_licenseManager.CountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, device, recorderId))
                {
                    device.LicenseState = DeviceInfoLicenseState.CameraLicensedButAssociatedToAnotherServer;
                }
                else
                {
                    _licenseLogger.LogDebug("{HardwareName} is {LicenseState}", device.HardwareInfo.Name, device.LicenseState);
                    switch (device.LicenseState)
                    {
                        case DeviceInfoLicenseState.Valid:
                            _licenseInfo.HardwareLicenses.Used++;
                            break;
                        case DeviceInfoLicenseState.TemporaryValid:
                            _licenseInfo.HardwareLicenses.Temporary++;
                            isExpired = true;
                            break;
                        case DeviceInfoLicenseState.GraceExpired:
                            _licenseInfo.HardwareLicenses.Expired++;
                            isExpired = true;
                            break;
                        case DeviceInfoLicenseState.Missing:
                            _licenseInfo.HardwareLicenses.Missing++;
                            break;
                        case DeviceInfoLicenseState.Replaced:
                            _licenseInfo.HardwareLicenses.Replaced++;
                            break;
                        case DeviceInfoLicenseState.GraceUnlicensed:
                        default:
                            break;
                    }

                    // Only TemporaryValid and GraceExpired dates can lower
                    // FirstGraceExpirationDate; the value is fetched for other states but ignored.
                    DateTime dateTime = licenseSnapshot.GetDeviceLicenseExpireDate(device);

                    if (isExpired)
                    {
                        if (dateTime.Ticks < _licenseInfo.HardwareLicenses.FirstGraceExpirationDate.Ticks)
                        {
                            _licenseInfo.HardwareLicenses.FirstGraceExpirationDate = dateTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DeviceFeedLicenseInfo per device type for this hardware. Disabled devices are
        /// skipped before an entry is created, so a type whose devices are all disabled does not
        /// appear in the result.
        /// </summary>
        private Dictionary<string, DeviceFeedLicenseInfo> CalculateFeedLicenseCount(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            var result = new Dictionary<string, DeviceFeedLicenseInfo>();
            foreach (var device in hardwareInfo.Devices)
            {
                if (device.Enabled == false)
                {
                    continue;
                }

                DeviceFeedLicenseInfo feedInfo;
                if (!result.TryGetValue(device.DeviceType, out feedInfo))
                {
                    result[device.DeviceType] = feedInfo = new DeviceFeedLicenseInfo(device.DeviceType);
                }

                // Non-camera feeds need no date check and always count as one licensed feed each.
                if (!RegisteredDeviceType.IsCamera(device.DeviceType))
                {
                    feedInfo.Licensed += 1;
                    continue;
                }

                DateTime dateTime = licenseSnapshot.GetDeviceLicenseExpireDate(device);
                // A zero-tick date (the default DateTime) counts as unlicensed unless the camera
                // is licensed on another site. It adds the hardware's LicenseCount rather than 1,
                // so a LicenseCount of 2 adds 2 to Unlicensed.
                if (device.LicenseState != DeviceInfoLicenseState.CameraLicensedOnAnotherSite && dateTime.Ticks == 0)
                {
                    feedInfo.Unlicensed += hardwareInfo.LicenseCount;
                    continue;
                }

                if (!_licenseManager.CountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, device, recorderId))
                {
                    // A device should not be counted if it is associated with another server or out of grace periods.
                    continue;
                }

                // A DateTime.MaxValue expiry marks a permanent license, which is counted as
                // licensed without touching the earliest-expiry date.
                if (dateTime.Ticks == DateTime.MaxValue.Ticks)
                {
                    feedInfo.Licensed += 1;
                    continue;
                }

                // Uses the current UTC instant, not just the date, so a camera expiring later
                // today is still Temporary until that exact tick.
                if (DateTime.UtcNow.Ticks < dateTime.Ticks)
                {
                    // These devices are still in grace period.
                    feedInfo.Temporary += 1;
                }
                else
                {
                    // These devices are already out of grace period.
                    feedInfo.Expired += 1;
                }

                // Both temporary and expired cameras can lower the earliest expiry, which starts
                // at DateTime.MaxValue for each type.
                if (dateTime.Ticks < feedInfo.FirstGraceExpiryUtc.Ticks)
                {
                    feedInfo.FirstGraceExpiryUtc = dateTime;
                }
            }

            return result;
        }

        /// <summary>
        /// Merges the per-type tallies into ICPFeedLicenses, matching entries by exact ordinal type
        /// name and appending a new entry when none matches. Unlicensed feeds are added to Missing.
        /// </summary>
        private void UpdateICPFeedsLicenseInformation(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            var feedInfos = CalculateFeedLicenseCount(recorderId, licenseSnapshot, hardwareInfo);

            foreach (var feedInfo in feedInfos.Values)
            {
                var licenseInfos = _licenseInfo.ICPFeedLicenses;

                FeedLicenseInformation info = licenseInfos.FirstOrDefault(f => string.Equals(f.TypeName, feedInfo.FeedType, StringComparison.Ordinal));
                if (info == null)
                {
                    info = new FeedLicenseInformation(feedInfo.FeedType);
                    licenseInfos.Add(info);
                }

                info.Used += feedInfo.Licensed;
                info.Temporary += feedInfo.Temporary;
                info.Expired += feedInfo.Expired;
                info.Missing += feedInfo.Unlicensed;

                // A type with no temporary or expired cameras keeps FirstGraceExpiryUtc at
                // DateTime.MaxValue, so it cannot lower the date. Feed dates go into
                // HardwareLicenses.FirstGraceExpirationDate, not into the feed entry.
                if (feedInfo.FirstGraceExpiryUtc.Ticks < _licenseInfo.HardwareLicenses.FirstGraceExpirationDate.Ticks)
                {
                    _licenseInfo.HardwareLicenses.FirstGraceExpirationDate = new DateTime(feedInfo.FirstGraceExpiryUtc.Ticks, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Recomputes the state only when the current state is Unknown; any other state is returned
        /// unchanged. Even then, the license value may still lower the earliest grace expiry date
        /// below.
        /// </summary>
        private HardwareLicenseState ResolveLicenseState(IHardwareLicenseInfo licenseHardwareInfo, IHardwareInfo hardwareInfo, Guid recorderId)
        {
            HardwareLicenseState resultingState = hardwareInfo.LicenseState;

            // The license value is read as a tick count. A null licenseHardwareInfo gives a null
            // argument, which Convert.ToInt64 turns into 0.
            long expiredDate = Convert.ToInt64(licenseHardwareInfo?.License, CultureInfo.InvariantCulture);
            // Order decides ties. Being licensed elsewhere on the site makes the hardware Free
            // before a missing license is checked, and a current-year replacement wins over
            // Temporary or Expired even when the grace date has not passed.
            if (hardwareInfo.LicenseState == HardwareLicenseState.Unknown)
            {
                bool hasEnabledCameras = hardwareInfo.EnabledCameras.Count > 0;
                if (!hasEnabledCameras && _licenseManager.CountManager.IsHardwareWithoutEnabledCamerasLicensed(hardwareInfo) &&
                    !_licenseManager.CountManager.IsHardwareLicensedOnRecorder(hardwareInfo.MacAddress, recorderId))
                {
                    resultingState = HardwareLicenseState.Free;
                }
                else if (hasEnabledCameras && _licenseManager.CountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress) &&
                    !_licenseManager.CountManager.IsHardwareLicensedOnRecorder(hardwareInfo.MacAddress, recorderId))
                {
                    resultingState = HardwareLicenseState.Free;
                }
                else if (licenseHardwareInfo == null || licenseHardwareInfo.License == 0)
                {
                    resultingState = HardwareLicenseState.Missing;
                }
                else if (expiredDate == DateTime.MaxValue.Ticks)
                {
                    resultingState = HardwareLicenseState.Valid;
                }
                else if (_licenseManager.IsHardwareInCurrentYearChangesWithoutActivation(hardwareInfo.MacAddress))
                {
                    resultingState = HardwareLicenseState.Replaced;
                }
                else if (_licenseManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                {
                    resultingState = HardwareLicenseState.Free;
                }
                else if (DateTime.UtcNow.Date.Ticks <= expiredDate)
                {
                    resultingState = HardwareLicenseState.Temporary;
                }
                else
                {
                    resultingState = HardwareLicenseState.Expired;
                }
            }

            // Replaced hardware never sets the earliest grace date. The second check ignores
            // values up to the start of year 2001 (MinValue plus 2000 years), so 0 from a missing
            // license cannot become the earliest date.
            if (resultingState != HardwareLicenseState.Replaced && expiredDate < _licenseInfo.HardwareLicenses.FirstGraceExpirationDate.Ticks)
            {
                if (expiredDate > DateTime.MinValue.AddYears(2000).Ticks)
                {
                    _licenseInfo.HardwareLicenses.FirstGraceExpirationDate = new DateTime(expiredDate, DateTimeKind.Utc);
                }
            }

            return resultingState;
        }
    }

    /// <summary>
    /// Per-device-type tallies for a single piece of hardware, filled by CalculateFeedLicenseCount
    /// and merged into ICPFeedLicenses. FirstGraceExpiryUtc starts at DateTime.MaxValue so the
    /// first real expiry always replaces it.
    /// </summary>
    internal sealed class DeviceFeedLicenseInfo
    {
        public string FeedType { get; private set; }

        public int Licensed { get; set; }

        public int Temporary { get; set; }

        public int Expired { get; set; }

        public int Unlicensed { get; set; }

        public DateTime FirstGraceExpiryUtc { get; set; }

        public DeviceFeedLicenseInfo(string feedType)
        {
            FeedType = feedType;
            FirstGraceExpiryUtc = DateTime.MaxValue;
        }
    }
}
