/*
 * Classifies one piece of hardware and its device feeds against a license snapshot, then adds the
 * results to the shared LicenseInformation totals. UpdateLicenseInformation first lets the
 * optional evaluator set the hardware's license count. It then resolves the hardware state, stores
 * that state on the hardware and bumps the hardware counters. Last, it tallies the feeds per
 * device type. The feed tallies read the stored hardware state, so the state must be resolved
 * first. The LicenseInformation given to the constructor is changed on every call, so updating the
 * same hardware twice adds to its totals twice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Adds into the LicenseInformation passed at construction. The license manager's CountManager
    /// decides whether hardware and camera feeds are licensed on this recorder or elsewhere on the
    /// site.
    /// </summary>
    internal sealed class HardwareLicenseInfoUpdater : ILicenseInfoUpdater
    {
        private ILicenseManager _licenseManager;
        private LicenseInformation _licenseInfo;


        public HardwareLicenseInfoUpdater(
            ILicenseManager licenseManager,
            LicenseInformation licenseInfo)
        {
            _licenseManager = licenseManager;
            _licenseInfo = licenseInfo;
        }

        /// <summary>
        /// Throws ArgumentNullException when the snapshot or the hardware is null. A null evaluator
        /// is allowed and only skips the count update, so the hardware's existing LicenseCount is
        /// then used for unlicensed camera feeds.
        /// </summary>
        public void UpdateLicenseInformation(
            Guid recorderId,
            IHardwareLicenseCountEvaluator hardwareLicenseCountEvaluator,
            ILicenseSnapshot licenseSnapshot,
            IHardwareInfo hardwareInfo)
        {
            if (licenseSnapshot == null)
            {
                throw new ArgumentNullException(nameof(licenseSnapshot));
            }
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException(nameof(hardwareInfo));
            }

            // Runs before anything reads hardwareInfo.LicenseCount, which
            // CalculateFeedLicenseCount adds once per unlicensed camera feed.
            hardwareLicenseCountEvaluator?.UpdateLicenseCount(hardwareInfo);
            var hwLicenseInfo = licenseSnapshot.GetHardwareLicense(hardwareInfo);
            // The state is written back to hardwareInfo because IncrementLicenseCount and
            // UpdateFeedsLicenseInformation both read it from there.
            hardwareInfo.LicenseState = ResolveLicenseState(hwLicenseInfo, hardwareInfo, recorderId);
            IncrementLicenseCount(hardwareInfo);

            UpdateFeedsLicenseInformation(recorderId, licenseSnapshot, hardwareInfo);
        }

        /// <summary>
        /// Buckets the enabled devices by DeviceType into licensed, temporary, expired and
        /// unlicensed counts; disabled devices are skipped. A camera feed with a license that is
        /// not on this recorder lands in no bucket, though an entry for its type is still created.
        /// Example: on hardware whose LicenseCount is 4, two cameras with permanent licenses on
        /// this recorder and one camera with no license give that type Licensed 2 and Unlicensed 4.
        /// </summary>
        private Dictionary<string, DeviceFeedLicenseInfo> CalculateFeedLicenseCount(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            var feedLicenseInfo = new Dictionary<string, DeviceFeedLicenseInfo>();

            foreach (var deviceInfo in hardwareInfo.Devices)
            {
                if (deviceInfo.Enabled)
                {
                    if (!feedLicenseInfo.TryGetValue(deviceInfo.DeviceType, out DeviceFeedLicenseInfo feedInfo))
                    {
                        // Creates the bucket the first time a type appears, so later devices of
                        // the same type add to it.
                        feedLicenseInfo[deviceInfo.DeviceType] = feedInfo = new DeviceFeedLicenseInfo(deviceInfo.DeviceType);
                    }

                    if (!RegisteredDeviceType.IsCamera(deviceInfo.DeviceType))
                    {
                        // count all non camera feeds as licensed
                        feedInfo.Licensed++;
                    }
                    else
                    {
                        // process camera feeds
                        var deviceLicenseInfo = licenseSnapshot.GetDeviceLicense(deviceInfo);
                        if (deviceLicenseInfo == null || deviceLicenseInfo.License == 0)
                        {
                            // Adds the hardware's whole LicenseCount rather than one per feed.
                            feedInfo.Unlicensed += hardwareInfo.LicenseCount;
                        }
                        else if (_licenseManager.CountManager.IsCameraFeedLicensedOnRecorder(hardwareInfo, deviceInfo, recorderId))
                        {
                            // A non-zero license value is read as UTC ticks.
                            // DateTime.MaxValue.Ticks marks a permanent license; any other value
                            // is an expiry instant.
                            var licenseState = Convert.ToInt64(deviceLicenseInfo.License, CultureInfo.InvariantCulture);

                            // The check is against the exact current instant, so a value equal to
                            // now counts as expired.
                            if (licenseState == DateTime.MaxValue.Ticks)
                            {
                                feedInfo.Licensed++;
                            }
                            else if (DateTime.UtcNow.Ticks < licenseState)
                            {
                                feedInfo.Temporary++;
                            }
                            else
                            {
                                feedInfo.Expired++;
                            }

                            // Tracks the earliest expiry among this type's counted feeds. A
                            // permanent value equals DateTime.MaxValue.Ticks and so can never
                            // lower it.
                            if (licenseState < feedInfo.FirstGraceExpiryUtc.Ticks)
                            {
                                feedInfo.FirstGraceExpiryUtc = new DateTime(licenseState, DateTimeKind.Utc);
                            }
                        }
                    }
                }
            }

            return feedLicenseInfo;
        }

        /// <summary>
        /// Feeds the hardware-level counters from the state already resolved. Interconnected
        /// hardware is left out of these counters. NotLicensedOnSite, and any state not listed, is
        /// counted nowhere.
        /// </summary>
        private void IncrementLicenseCount(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo.IsInterconnectedProduct)
                return;

            switch (hardwareInfo.LicenseState)
            {
                case HardwareLicenseState.Active:
                    _licenseInfo.HardwareLicenses.Used++;
                    break;
                case HardwareLicenseState.Temporary:
                    _licenseInfo.HardwareLicenses.Temporary++;
                    break;
                case HardwareLicenseState.Expired:
                    _licenseInfo.HardwareLicenses.Expired++;
                    break;
                case HardwareLicenseState.Replaced:
                    _licenseInfo.HardwareLicenses.Replaced++;
                    break;
                case HardwareLicenseState.NotLicensed:
                    _licenseInfo.HardwareLicenses.Missing++;
                    break;
                case HardwareLicenseState.NotLicensedOnSite:
                    break;
            }
        }

        /// <summary>
        /// The order of checks matters. A missing or zero license gives NotLicensed, and a license
        /// held on the site but not by this recorder gives NotLicensedOnSite. Otherwise the license
        /// value decides: permanent is checked before the two changes-without-activation lookups,
        /// and only the remaining values are tested for expiry.
        /// </summary>
        private HardwareLicenseState ResolveLicenseState(IHardwareLicenseInfo hardwareLicenseInfo, IHardwareInfo hardwareInfo, Guid recorderId)
        {
            HardwareLicenseState licenseState;

            if (hardwareLicenseInfo == null || hardwareLicenseInfo.License == 0)
            {
                licenseState = HardwareLicenseState.NotLicensed;
            }
            else if (_licenseManager.CountManager.IsHardwareLicensedOnSite(hardwareInfo.MacAddress) &&
                !_licenseManager.CountManager.IsHardwareLicensedOnRecorder(hardwareInfo.MacAddress, recorderId))
            {
                licenseState = HardwareLicenseState.NotLicensedOnSite;
            }
            else
            {
                // Read as UTC ticks, where DateTime.MaxValue.Ticks means permanent.
                var licenseValue = Convert.ToInt64(hardwareLicenseInfo.License, CultureInfo.InvariantCulture);

                if (licenseValue == DateTime.MaxValue.Ticks)
                {
                    licenseState = HardwareLicenseState.Active;
                }
                else if (_licenseManager.IsHardwareInCurrentYearChangesWithoutActivation(hardwareInfo.MacAddress))
                {
                    licenseState = HardwareLicenseState.Replaced;
                }
                else if (_licenseManager.IsHardwareInChangesWithoutActivation(hardwareInfo.MacAddress))
                {
                    licenseState = HardwareLicenseState.NotLicensedOnSite;
                }
                else
                {
                    // Compared against the start of today in UTC, so a license expiring at or
                    // after today's midnight stays Temporary for the whole day. Example: a value
                    // equal to today's midnight ticks passes the <= test and stays Temporary.
                    DateTime utcNowDate = DateTime.UtcNow.Date;
                    licenseState = utcNowDate.Ticks <= licenseValue ? HardwareLicenseState.Temporary : HardwareLicenseState.Expired;
                }

                // Replaced hardware is kept out of the earliest grace date. A permanent value can
                // never be lower than the stored date, so only the Temporary, Expired and
                // NotLicensedOnSite outcomes of this branch can move it.
                if (licenseState != HardwareLicenseState.Replaced && licenseValue < _licenseInfo.HardwareLicenses.FirstGraceExpirationDate.Ticks)
                {
                    _licenseInfo.HardwareLicenses.FirstGraceExpirationDate = new DateTime(licenseValue, DateTimeKind.Utc);
                }
            }

            return licenseState;
        }

        /// <summary>
        /// Merges the per-type feed buckets into FeedLicenses, or into ICPFeedLicenses for
        /// interconnected hardware. Each bucket is first adjusted by the hardware's own state, so a
        /// feed is not reported as better licensed than its hardware. Any state outside the handled
        /// cases throws NotImplementedException.
        /// </summary>
        private void UpdateFeedsLicenseInformation(Guid recorderId, ILicenseSnapshot licenseSnapshot, IHardwareInfo hardwareInfo)
        {
            var feedLicenseInfo = CalculateFeedLicenseCount(recorderId, licenseSnapshot, hardwareInfo);

            foreach (var feedInfo in feedLicenseInfo.Values)
            {
                var feedLicenseInformationList = hardwareInfo.IsInterconnectedProduct ? _licenseInfo.ICPFeedLicenses : _licenseInfo.FeedLicenses;

                FeedLicenseInformation feedLicenseInfoTemp =
                    feedLicenseInformationList.FirstOrDefault(
                        f => string.Equals(f.TypeName, feedInfo.FeedType, StringComparison.Ordinal));

                // Entries are matched by exact ordinal type name, and a type seen for the first
                // time gets a new entry in the chosen list.
                if (feedLicenseInfoTemp == null)
                {
                    feedLicenseInfoTemp = new FeedLicenseInformation(feedInfo.FeedType);
                    feedLicenseInformationList.Add(feedLicenseInfoTemp);
                }

                switch (hardwareInfo.LicenseState)
                {
                    // For hardware licensed elsewhere on the site, the site-wide license value
                    // picks which branch the feeds follow. Unlike ResolveLicenseState, this
                    // compares with the current instant rather than today's date, so a value equal
                    // to now counts as expired.
                    case HardwareLicenseState.NotLicensedOnSite:
                        var licenseValue = _licenseManager.CountManager.GetHardwareLicenseValue(hardwareInfo.MacAddress);

                        if (licenseValue == DateTime.MaxValue.Ticks)
                        {
                            goto case HardwareLicenseState.Active;
                        }
                        if (licenseValue == 0)
                        {
                            goto case HardwareLicenseState.NotLicensed;
                        }
                        if (licenseValue <= DateTime.UtcNow.Ticks)
                        {
                            goto case HardwareLicenseState.Expired;
                        }
                        goto case HardwareLicenseState.Temporary;

                    // Feeds keep the category they earned on their own.
                    case HardwareLicenseState.Active:
                    case HardwareLicenseState.Replaced:
                        feedLicenseInfoTemp.Used += feedInfo.Licensed;
                        feedLicenseInfoTemp.Temporary += feedInfo.Temporary;
                        feedLicenseInfoTemp.Expired += feedInfo.Expired;
                        feedLicenseInfoTemp.Missing += feedInfo.Unlicensed;
                        break;

                    // Feeds licensed on their own are downgraded to temporary. Example: Licensed
                    // 2, Temporary 1, Expired 0 and Unlicensed 3 add 3 to Temporary and 3 to
                    // Missing.
                    case HardwareLicenseState.Temporary:
                        feedLicenseInfoTemp.Temporary += feedInfo.Licensed;
                        feedLicenseInfoTemp.Temporary += feedInfo.Temporary;
                        feedLicenseInfoTemp.Expired += feedInfo.Expired;
                        feedLicenseInfoTemp.Missing += feedInfo.Unlicensed;
                        break;

                    // Every feed that had any license is reported as expired, while unlicensed
                    // feeds stay missing.
                    case HardwareLicenseState.Expired:
                        feedLicenseInfoTemp.Expired += feedInfo.Licensed;
                        feedLicenseInfoTemp.Expired += feedInfo.Temporary;
                        feedLicenseInfoTemp.Expired += feedInfo.Expired;
                        feedLicenseInfoTemp.Missing += feedInfo.Unlicensed;
                        break;

                    // All feeds count as missing, whatever their own license.
                    case HardwareLicenseState.NotLicensed:
                        feedLicenseInfoTemp.Missing += feedInfo.Licensed;
                        feedLicenseInfoTemp.Missing += feedInfo.Temporary;
                        feedLicenseInfoTemp.Missing += feedInfo.Expired;
                        feedLicenseInfoTemp.Missing += feedInfo.Unlicensed;
                        break;
                        
                    default:
                        throw new NotImplementedException("Missing support for hardware license state. State: " + hardwareInfo.LicenseState);
                }

                // Each bucket's earliest feed expiry can also move the shared earliest grace date,
                // whatever the hardware state.
                if (feedInfo.FirstGraceExpiryUtc.Ticks < _licenseInfo.HardwareLicenses.FirstGraceExpirationDate.Ticks)
                {
                    _licenseInfo.HardwareLicenses.FirstGraceExpirationDate = new DateTime(feedInfo.FirstGraceExpiryUtc.Ticks, DateTimeKind.Utc);
                }
            }
        }
    }
}
