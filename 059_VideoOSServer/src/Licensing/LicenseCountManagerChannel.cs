using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    internal sealed class LicenseCountManagerChannel : ILicenseCountManager
    {
        #region Private properties

        private int _licensedHardwareNonFree;
        private int _licensedIcpFeedsSum;
        private int _licensedNonIcpFeedsSum;

        private readonly ILogger _licenseLogger;

        /// <summary>
        /// Key is Recorder Id; Value is a collection of hardware devices licensed to use on a recorder
        /// </summary>
        private readonly Dictionary<Guid, List<LicenseHardwareDevice>> _recorderHardware =
            new Dictionary<Guid, List<LicenseHardwareDevice>>();

        /// <summary>
        /// Key is hardware mac address
        /// </summary>
        private readonly Dictionary<string, LicenseHardwareDevice> _hardwareByMacAddress =
            new Dictionary<string, LicenseHardwareDevice>();

        /// <summary>
        /// Key is Recorder Id; Value is a collection of hardware Mac Addresses that are licensed to use on the recorder
        /// </summary>
        private readonly Dictionary<Guid, HashSet<string>> _macByRecorder = new Dictionary<Guid, HashSet<string>>();

        /// <summary>
        /// Key is hardware mac address; Value is collection of licensed feeds for mac address
        /// </summary>
        private readonly Dictionary<string, List<LicenseCameraFeed>> _feedsByMacAddress =
            new Dictionary<string, List<LicenseCameraFeed>>();

        /// <summary>
        /// Key is recorder Id; Value is collection of licensed feeds for recorder
        /// </summary>
        private readonly Dictionary<Guid, List<LicenseCameraFeed>> _feedsByRecorder =
            new Dictionary<Guid, List<LicenseCameraFeed>>();

        /// <summary>
        /// List of hardware mac's that have not reported any enabled cameras yet.  This is a non-ICP concept.
        /// </summary>
        private readonly HashSet<string> _licensedHardwareWithoutEnabledCameras =
            new HashSet<string>();

        /// <summary>
        /// List of hardware mac's that have had a replacement capability. The mac's must not be licensed with a speciifed grace.
        /// </summary>
        private readonly HashSet<string> _changesWithoutActivation =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Interconnected Hardware with no Devices connected. This is ICP only
        /// </summary>
        private readonly HashSet<string> _licensedIcpHardwareWithoutDevices =
            new HashSet<string>();

        private readonly object _lockObject = new object();

        #endregion

        #region Constructors

        internal LicenseCountManagerChannel()
        {
            DeviceStatus = new Dictionary<Guid, DeviceInfoLicenseState>();

            _licenseLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
        }

        #endregion

        #region ILicenseCountManager Implementation

        /// <summary>
        /// Used to count all of the licensed feeds on this site
        /// </summary>
        /// <param name="isInterconnected">ICP or not ICP</param>
        public int CountOfLicensesUsed(bool isInterconnected)
        {
            // Every public member takes this one lock, and the public helpers call each other
            // while holding it. Monitor locks are re-entrant on the same thread, so those nested
            // calls do not deadlock.
            lock (_lockObject)
            {
                // For ICP the count is the feed sum plus ICP hardware that has no devices yet. For
                // non-ICP it is the feed sum plus every non-free hardware entry. For example, 10
                // non-ICP feeds on 3 paid units give 13.
                return isInterconnected ? GetCameraFeedsUsedOnSite(isInterconnected) + _licensedIcpHardwareWithoutDevices.Count : GetCameraFeedsUsedOnSite(isInterconnected) + _licensedHardwareNonFree;
            }
        }

        /// <summary>
        /// Adds a new Hardware license to the licensed hardware collections
        /// </summary>
        /// <param name="hardwareInfo">The licensed hardeware.</param>
        /// <param name="recorderId">The licensed Recording Server Id</param>
        /// <param name="isFreeLicense">True if the hardware is licensed with a free (zero cost) license</param>
        public void AddLicensedHardware(IHardwareInfo hardwareInfo, Guid recorderId, bool isFreeLicense)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            if (recorderId == Guid.Empty)
            {
                throw new ArgumentNullException("recorderId");
            }

            lock (_lockObject)
            {
                EnsureRecordingServerRegistered(recorderId);

                if (isFreeLicense)
                {
                    // A free license means the hardware no longer needs a replacement slot, so its
                    // entry is released.
                    EnsureHardwareRemovedFromChangesWithoutActivation(hardwareInfo.MacAddress);
                }
                else if (hardwareInfo.HasEnabledCameras == false)
                {
                    // Only non-free hardware is tracked as having no enabled cameras.
                    // ClearByRecorder relies on this when it removes macs only for non-free
                    // entries.
                    _licensedHardwareWithoutEnabledCameras.Add(hardwareInfo.MacAddress);
                }

                // This duplicate check comes after the sets above have already been changed. If it
                // throws, those changes stay in place.
                if (_hardwareByMacAddress.ContainsKey(hardwareInfo.MacAddress))
                {
                    throw new ArgumentException("An entry is already registered for the mac address");
                }

                LicenseHardwareDevice newHardwareDevice = new LicenseHardwareDevice(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderId, isFreeLicense);

                _hardwareByMacAddress[hardwareInfo.MacAddress] = newHardwareDevice;
                _recorderHardware[recorderId].Add(newHardwareDevice);

                // The ICP no-device entry is removed again once AddLicensedCameraFeed records a
                // feed for this mac.
                if (hardwareInfo.IsInterconnectedProduct && isFreeLicense == false && hardwareInfo.HasEnabledCameras == false)
                {
                    _licensedIcpHardwareWithoutDevices.Add(hardwareInfo.MacAddress);
                }

                if (isFreeLicense == false)
                {
                    // This counter must stay equal to the number of non-free entries in
                    // _hardwareByMacAddress. ClearByRecorder decrements it per removed non-free
                    // device.
                    _licensedHardwareNonFree++;
                }
            }
        }

        /// <summary>
        /// Update the hardware license 
        /// </summary>
        /// <param name="mac">The mac.</param>
        /// <param name="licenseValue">The license value to apply</param>
        public void UpdateHardwareLicenseValue(string mac, long licenseValue)
        {
            lock (_lockObject)
            {
                // The indexer throws KeyNotFoundException for a mac that was never added. Keys
                // match exactly as given, because _hardwareByMacAddress uses the default comparer.
                _hardwareByMacAddress[mac].LicensedValue = licenseValue;
            }
        }

        /// <summary>
        /// Get the current hardware license value
        /// </summary>
        /// <param name="mac">The mac address to query against</param>
        /// <returns>The licensed value</returns>
        public long GetHardwareLicenseValue(string mac)
        {
            lock (_lockObject)
            {
                return _hardwareByMacAddress[mac].LicensedValue;
            }
        }

        /// <summary>
        /// Check with the guid is licensed to use on the recording server, OR? Any recording server
        /// </summary>
        /// <param name="mac">The mac address to query agains</param>
        /// <returns>True if the mac address is licensed on the site</returns>
        public bool IsHardwareLicensedOnSite(string mac)
        {
            lock (_lockObject)
            {
                return _hardwareByMacAddress.ContainsKey(mac);
            }
        }

        /// <summary>
        /// Check with the guid is licensed to use on the recording server
        /// </summary>
        /// <param name="mac">The mac address to query agains</param>
        /// <param name="recorderId">The recording server Id</param>
        /// <returns>True if the mac address is licensed on specific recorder</returns>
        public bool IsHardwareLicensedOnRecorder(string mac, Guid recorderId)
        {
            lock (_lockObject)
            {
                // Unlike the dictionary lookups, this comparison ignores case.
                return _recorderHardware.TryGetValue(recorderId, out List<LicenseHardwareDevice> hardwareForRecorder) && hardwareForRecorder.Any(h => h.Mac.Equals(mac, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Verify the hardware without cameras is in the licensed hardware list.  Hardware without cameras are licensed on the RS
        /// </summary>
        /// <param name="hardwareInfo">The hardware to diagnose</param>
        /// <returns>True if there are licensed</returns>
        public bool IsHardwareWithoutEnabledCamerasLicensed(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }
            // Callers may pass only hardware that has no enabled cameras; anything else throws.
            if (hardwareInfo.EnabledCameras.Count > 0)
            {
                throw new InvalidOperationException(FormattableString.Invariant($"Hardware cannot have enabled cameras - {hardwareInfo.Name}"));
            }

            lock (_lockObject)
            {
                return _licensedHardwareWithoutEnabledCameras.Contains(hardwareInfo.MacAddress);
            }
        }

        /// <summary>
        /// Calculate the hardware used on site
        /// </summary>
        /// <param name="icp"></param>
        /// <returns></returns>
        public int GetHardwareUsedOnSite(bool icp)
        {
            lock (_lockObject)
            {
                return _hardwareByMacAddress.Values.Count(h => h.Icp == icp);
            }
        }

        /// <summary>
        /// Maps a mac address to a recorder id, useful to find all related recording servers a hardware device has 
        /// (mainly used for cross-rs integration, for example we need to know about psia plugins on other rs) 
        /// </summary>
        /// <param name="recorderId">The recorder id</param>
        /// <param name="mac">The mac address the recording server has a relationship to</param>
        public void RegisterHardwareRecorderRelation(Guid recorderId, string mac)
        {
            if (string.IsNullOrEmpty(mac))
            {
                throw new ArgumentNullException("mac");
            }

            lock (_lockObject)
            {
                EnsureRecordingServerRegistered(recorderId);
                // Macs are stored uppercase using the invariant culture.
                // GetRelatedRecordingServers uppercases its input the same way before looking up.
                _macByRecorder[recorderId].Add(mac.ToUpper(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets a list of recording servers that are related to a mac address
        /// </summary>
        /// <param name="mac">The mac address.</param>
        public IEnumerable<Guid> GetRelatedRecordingServers(string mac)
        {
            if (string.IsNullOrEmpty(mac))
            {
                throw new ArgumentNullException("mac");
            }

            List<Guid> recorderIds = new List<Guid>();
            // The input is uppercased to match the keys stored by
            // RegisterHardwareRecorderRelation.
            mac = mac.ToUpper(CultureInfo.InvariantCulture);

            lock (_lockObject)
            {
                foreach (var submap in _macByRecorder)
                {
                    if (submap.Value.Contains(mac))
                    {
                        recorderIds.Add(submap.Key);
                    }
                }
            }

            // A copy is returned, so callers can enumerate it outside the lock.
            return recorderIds;
        }

        /// <summary>
        /// Add a camera feed to the licensed camera feeds collections
        /// </summary>
        /// <param name="recorderInfo">the recorder info object</param>
        /// <param name="hardwareInfo">The hardware info object</param>
        /// <param name="deviceInfo">The device info object</param>
        /// <param name="licenseValue">License Value</param>
        /// <param name="feedCount">Number of Feeds</param>
        public void AddLicensedCameraFeed(IRecorderInfo recorderInfo, IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue, int feedCount)
        {
            if (recorderInfo == null)
            {
                throw new ArgumentNullException("recorderInfo");
            }

            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                EnsureRecordingServerRegistered(recorderInfo.Id);
                EnsureMacAddressFeedRegistered(hardwareInfo.MacAddress);
                // A licensed feed means the hardware is no longer in a replacement state. Only the
                // plain mac entry is removed, not the "mac-device" entries.
                EnsureHardwareRemovedFromChangesWithoutActivation(hardwareInfo.MacAddress);

                // Duplicates are found by the device unique identifier, compared case-sensitively.
                if (_feedsByMacAddress[hardwareInfo.MacAddress].Any(f => f.UniqueId.Equals(deviceInfo.UniqueIdentifier, StringComparison.Ordinal)))
                {
                    throw new ArgumentException("An entry is already registered for the mac address and device index.", "deviceInfo");
                }

                if (hardwareInfo.IsCalvavel)
                {
                    // Calvavel hardware is stored as a feed but adds zero to the feed counts.
                    feedCount = 0;
                }

                LicenseCameraFeed licenseCameraFeed = new LicenseCameraFeed(hardwareInfo, deviceInfo, recorderInfo.Id, hardwareInfo.IsInterconnectedProduct, feedCount, licenseValue);

                if (hardwareInfo.IsInterconnectedProduct)
                {
                    _licensedIcpFeedsSum += licenseCameraFeed.FeedCount;
                    // Once an ICP unit has a feed, it is counted through the feed sum, so it
                    // leaves the no-device set to avoid being counted twice.
                    _licensedIcpHardwareWithoutDevices.Remove(hardwareInfo.MacAddress);
                }
                else
                {
                    _licensedNonIcpFeedsSum += licenseCameraFeed.FeedCount;
                }

                _feedsByMacAddress[hardwareInfo.MacAddress].Add(licenseCameraFeed);
                _feedsByRecorder[recorderInfo.Id].Add(licenseCameraFeed);
            }
        }

        /// <summary>
        /// Update the license value on the camera feed
        /// </summary>
        /// <param name="hardwareInfo">The hardware info object</param>
        /// <param name="deviceInfo">The device info object</param>
        /// <param name="licenseValue">New license value</param>
        public void UpdateCameraFeedLicensedValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                // The indexer throws if the mac has no feed list. A missing device under a known
                // mac is silently ignored.
                LicenseCameraFeed licenseCameraFeed = _feedsByMacAddress[hardwareInfo.MacAddress].FirstOrDefault(lcf => lcf.UniqueId.Equals(deviceInfo.UniqueIdentifier, StringComparison.Ordinal));
                if (licenseCameraFeed != null)
                {
                    licenseCameraFeed.LicensedValue = licenseValue;
                }
            }
        }

        /// <summary>
        /// Get the license value for the camera feed
        /// </summary>
        /// <param name="hardwareInfo">The hardware</param>
        /// <param name="deviceInfo">The camera feed device</param>
        /// <returns>the license value</returns>
        public long GetCameraFeedLicenseValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                if (_feedsByMacAddress.TryGetValue(hardwareInfo.MacAddress, out List<LicenseCameraFeed> hardwareList))
                {
                    LicenseCameraFeed licenseCameraFeed = hardwareList.FirstOrDefault(lcf => lcf.UniqueId.Equals(deviceInfo.UniqueIdentifier, StringComparison.Ordinal));
                    if (licenseCameraFeed != null)
                    {
                        return licenseCameraFeed.LicensedValue;
                    }
                }
            }

            // This point is reached only when no matching feed was found; a found feed returns
            // inside the lock.
            throw new InvalidOperationException(FormattableString.Invariant($"Camera feed not found.  Hardware: {hardwareInfo.Name}; Device: {deviceInfo.Id}"));
        }

        /// <summary>
        /// Gets the device id of the first camera feed license.  This is intended for hardware that do not have cameras available in the drarivel compliance framework
        /// </summary>
        /// <param name="mac">the mac address</param>
        /// <returns>the device id of a camera feed</returns>
        public Guid GetFirstCameraFeedDeviceId(string mac)
        {
            lock (_lockObject)
            {
                if (_feedsByMacAddress.TryGetValue(mac, out List<LicenseCameraFeed> feeds))
                {
                    // The lists in _feedsByMacAddress are removed by ClearByRecorder once they
                    // empty. A list created by EnsureMacAddressFeedRegistered is only left empty
                    // if the duplicate check in AddLicensedCameraFeed throws, and then this index
                    // throws ArgumentOutOfRangeException.
                    return feeds[0].DeviceInfo.OriginalDeviceId;
                }
            }

            throw new InvalidOperationException(FormattableString.Invariant($"Camera feed not found.  Hardware: {mac}"));
        }

        /// <summary>
        /// Checks to see if any camera feed is licensed for hardware
        /// </summary>
        /// <param name="mac">The mac address of the hardware</param>
        /// <returns>True if there is any camera feed.  False otherwise</returns>
        public bool IsAnyCameraFeedLicensedForHardware(string mac)
        {
            lock (_lockObject)
            {
                return _feedsByMacAddress.TryGetValue(mac, out List<LicenseCameraFeed> feeds) && feeds.Any();
            }
        }

        /// <summary>
        /// Checks to see if a camera is licensed on site
        /// </summary>
        /// <param name="hardwareInfo">hardware info</param>
        /// <param name="deviceInfo">camere device info</param>
        /// <returns>True if the camera is licensed on site</returns>
        public bool IsCameraFeedLicensedOnSite(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                return _feedsByMacAddress.TryGetValue(hardwareInfo.MacAddress, out List<LicenseCameraFeed> feeds) && feeds.Any(lcf => lcf.UniqueId.Equals(deviceInfo.UniqueIdentifier, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Checks to see if a camera is licensed on the recorder
        /// </summary>
        /// <param name="hardwareInfo">hardware info</param>
        /// <param name="deviceInfo">camera device info</param>
        /// <param name="recorderId">the recorder id</param>
        /// <returns>True if the camera is licensed on the recorder</returns>
        public bool IsCameraFeedLicensedOnRecorder(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, Guid recorderId)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                return _feedsByMacAddress.TryGetValue(hardwareInfo.MacAddress, out List<LicenseCameraFeed> feeds) && feeds.Any(lcf => lcf.RecorderId.Equals(recorderId) && lcf.UniqueId.Equals(deviceInfo.UniqueIdentifier, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Get the sum of camera feeds on site
        /// </summary>
        /// <param name="icp">True for ICP, False for non-ICP</param>
        /// <returns>The sum of all camera feeds on the site if that installation</returns>
        public int GetCameraFeedsUsedOnSite(bool icp)
        {
            lock (_lockObject)
            {
                return icp ? _licensedIcpFeedsSum : _licensedNonIcpFeedsSum;
            }
        }

        /// <summary>
        /// Gets the sum of camera feeds on a recorder
        /// </summary>
        /// <param name="recorderId">The recorder id the camera feeds are installed on</param>
        /// <param name="icp">True for ICP, False for non-ICP</param>
        /// <returns>The sum of all camera feeds on the recorder if that installation type (ICP/non-ICP)</returns>
        public int GetCameraFeedsUsedByRecorder(Guid recorderId, bool icp)
        {
            lock (_lockObject)
            {
                if (_feedsByRecorder.TryGetValue(recorderId, out List<LicenseCameraFeed> feeds))
                {
                    // The sum is taken on demand here. The site totals, by contrast, are running
                    // counters.
                    return feeds.Where(rh => rh.Icp == icp).Sum(rh => rh.FeedCount);
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the camera feeds used by a specific hardware
        /// </summary>
        /// <param name="mac">the mac address</param>
        /// <returns>The sum of camera feeds</returns>
        public int GetCameraFeedsUsedByHardware(string mac)
        {
            lock (_lockObject)
            {
                if (_feedsByMacAddress.TryGetValue(mac, out List<LicenseCameraFeed> feeds))
                {
                    return feeds.Sum(fbm => fbm.FeedCount);
                }
            }

            return 0;
        }

        /// <summary>
        /// Clears all camera and hardware license collections by recorder
        /// </summary>
        /// <param name="recorderId">the recorder</param>
        public void ClearByRecorder(Guid recorderId)
        {
            lock (_lockObject)
            {
                // All four actions run on pool threads while this thread holds the lock, so they
                // do not take the lock themselves. The first action writes _hardwareByMacAddress,
                // the counters and the two "without" sets. The second writes _feedsByRecorder and
                // the feed sums. The third writes _feedsByMacAddress and the fourth writes
                // _macByRecorder. Any new step must keep each collection and counter inside a
                // single action.
                Parallel.Invoke(
                    () =>
                    {
                        if (_recorderHardware.TryGetValue(recorderId, out List<LicenseHardwareDevice> hardware))
                        {
                            foreach (LicenseHardwareDevice h in hardware)
                            {
                                _hardwareByMacAddress.Remove(h.Mac);
                                if (h.IsFreeLicense == false)
                                {
                                    _licensedHardwareNonFree--;
                                    _licensedHardwareWithoutEnabledCameras.Remove(h.Mac);
                                }
                                _licensedIcpHardwareWithoutDevices.Remove(h.Mac);
                            }

                            _recorderHardware.Remove(recorderId);
                        }
                    },
                    () =>
                    {
                        if (_feedsByRecorder.TryGetValue(recorderId, out List<LicenseCameraFeed> feeds))
                        {
                            foreach (LicenseCameraFeed feed in feeds)
                            {
                                if (feed.Icp)
                                {
                                    _licensedIcpFeedsSum -= feed.FeedCount;
                                }
                                else
                                {
                                    _licensedNonIcpFeedsSum -= feed.FeedCount;
                                }
                            }

                            _feedsByRecorder.Remove(recorderId);
                        }
                    },
                    () =>
                    {
                        List<string> toBeRemoved = new List<string>();

                        foreach (var submap in _feedsByMacAddress)
                        {
                            // The loop walks backwards so RemoveAt does not shift the entries
                            // still to be visited.
                            for (int i = submap.Value.Count - 1; i >= 0; i--)
                            {
                                if (submap.Value[i].RecorderId.Equals(recorderId))
                                {
                                    submap.Value.RemoveAt(i);
                                }

                                // This check sits inside the loop, so a list that empties can add
                                // the same key more than once. Dictionary.Remove on a key that is
                                // already gone just returns false, so duplicates do no harm.
                                if (submap.Value.Count == 0)
                                {
                                    toBeRemoved.Add(submap.Key);
                                }
                            }
                        }

                        // Keys are removed after the foreach has finished, because changing a
                        // Dictionary while enumerating it throws.
                        toBeRemoved.ForEach(m => _feedsByMacAddress.Remove(m));
                    },
                    () =>
                    {
                        _macByRecorder.Remove(recorderId);
                    });
            }
        }

        /// <summary>
        /// Defaulted to 0
        /// </summary>
        public int UsedChangesWithoutActivation
        {
            get
            {
                lock (_lockObject)
                {
                    return _changesWithoutActivation.Count;
                }
            }
        }

        /// <summary>
        /// Device status
        /// </summary>
        public Dictionary<Guid, DeviceInfoLicenseState> DeviceStatus { get; private set; }

        /// <summary>
        /// Checks to see if the mac address is a member of the changes without activation
        /// </summary>
        /// <param name="mac">the mac address</param>
        /// <returns>True if it is a member, False otherwise</returns>
        public bool IsHardwareInChangesWithoutActivation(string mac)
        {
            lock (_lockObject)
            {
                return _changesWithoutActivation.Contains(mac);
            }
        }

        /// <summary>
        /// Add mac address to the changes without activation collection
        /// </summary>
        /// <param name="mac">the mac address</param>
        public void AddHardwareToChangesWithoutActivation(string mac)
        {
            lock (_lockObject)
            {
                // Device entries are stored as "mac-deviceId". Once any device of this hardware is
                // tracked, the hardware itself is not added, so one unit never counts twice toward
                // the replacement allowance.
                if (_changesWithoutActivation.Any(rc => rc.StartsWith($"{mac}-", StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }

                _licenseLogger.LogDebug(
                    "Adding MAC to changes without activation: {MacAddress}",
                    mac);
                _changesWithoutActivation.Add(mac);
            }
        }

        /// <summary>
        /// Removes the mac address from the changes without activation collection
        /// </summary>
        /// <param name="macAddresses">collection of mac addresses of the hardware to be removed from changes without activation</param>
        public void RemoveHardwareFromChangesWithoutActivation(Collection<string> macAddresses)
        {
            if (macAddresses == null)
            {
                throw new ArgumentNullException("macAddresses");
            }

            lock (_lockObject)
            {
                foreach (string mac in macAddresses)
                {
                    RemoveHardwareFromChangesWithoutActivation(mac);
                }
            }
        }

        /// <summary>
        /// Removes the mac address from the changes without activation collection
        /// </summary>
        /// <param name="macAddress">The hardware's mac address to be removed from changes without activation</param>
        public void RemoveHardwareFromChangesWithoutActivation(string macAddress)
        {
            lock (_lockObject)
            {
                _licenseLogger.LogDebug(
                    "Removing MAC from changes without activation: {MacAddress}",
                    macAddress);
                _changesWithoutActivation.Remove(macAddress);
            }
        }

        /// <summary>
        /// Check to see if the device for the mac address is licensed
        /// </summary>
        /// <param name="hardwareInfo">hardware</param>
        /// <param name="deviceInfo">device to check to see if it is already licensed</param>
        /// <returns>True if the device itself is a member of the changes without activation collection</returns>
        public bool IsDeviceInChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                // The key must match the "mac-uniqueId" form written in
                // AddDeviceToChangesWithoutActivation. The set ignores case, but the separator and
                // order must stay the same.
                return _changesWithoutActivation.Contains($"{hardwareInfo.MacAddress}-{deviceInfo.UniqueIdentifier}");
            }
        }

        /// <summary>
        /// Removes a device from the changes without activation
        /// </summary>
        /// <param name="hardwareDeviceItems">collection of hardware items to be removed from changes without activation</param>
        public void RemoveDevicesFromChangesWithoutActivation(Collection<IHardwareDeviceItem> hardwareDeviceItems)
        {
            if (hardwareDeviceItems == null)
            {
                throw new ArgumentNullException("hardwareDeviceItems");
            }

            lock (_lockObject)
            {
                foreach (var hardwareDeviceItem in hardwareDeviceItems)
                {
                    RemoveDeviceFromChangesWithoutActivation(hardwareDeviceItem);
                }
            }
        }

        /// <summary>
        /// Removes devices from the changes without activation
        /// </summary>
        /// <param name="hardwareInfo">which devices to be removed</param>
        public void RemoveDevicesFromChangesWithoutActivation(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            lock (_lockObject)
            {
                foreach (var deviceInfo in hardwareInfo.CameraDevices)
                {
                    // The device entry is cleared only for devices that had a DeviceStatus entry.
                    // Devices without status keep their entry.
                    if (DeviceStatus.Remove(deviceInfo.Id))
                    {
                        _changesWithoutActivation.Remove($"{hardwareInfo.MacAddress}-{deviceInfo.UniqueIdentifier}");
                    }
                }
            }
        }

        /// <summary>
        /// Removes the device from the changes without activation collection
        /// </summary>
        /// <param name="hardwareDeviceItem">what device to remove</param>
        public void RemoveDeviceFromChangesWithoutActivation(IHardwareDeviceItem hardwareDeviceItem)
        {
            if (hardwareDeviceItem == null)
            {
                throw new ArgumentNullException("hardwareDeviceItem");
            }

            lock (_lockObject)
            {
                _changesWithoutActivation.Remove($"{hardwareDeviceItem.MacAddress}-{hardwareDeviceItem.DeviceId}");
            }
        }

        /// <summary>
        /// Adds a device to the changes without activation
        /// </summary>
        /// <param name="hardwareInfo">hardware</param>
        /// <param name="deviceInfo">device</param>
        public void AddDeviceToChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            lock (_lockObject)
            {
                // Adding a device entry drops the whole-hardware entry first, so hardware and its
                // devices are never tracked side by side.
                EnsureHardwareRemovedFromChangesWithoutActivation(hardwareInfo.MacAddress);
                _changesWithoutActivation.Add($"{hardwareInfo.MacAddress}-{deviceInfo.UniqueIdentifier}");
            }
        }

        /// <summary>
        /// Removes all of the white listed devices
        /// </summary>
        /// <param name="temporaryChangesWithoutActivation">changes without activation snapshot</param>
        /// <param name="licensedActivatedDate">activation date of the license file</param>
        public void ClearChangesWithoutActivation(ITemporaryChangesWithoutActivation temporaryChangesWithoutActivation, DateTime licensedActivatedDate)
        {
            if (temporaryChangesWithoutActivation == null)
            {
                throw new ArgumentNullException("temporaryChangesWithoutActivation");
            }

            lock (_lockObject)
            {
                _licenseLogger.LogDebug("Clearing all replacement limits");
                _changesWithoutActivation.Clear();
                // The set is rebuilt from scratch from the persisted temporary hardware and device
                // identifiers for the given activation date. Any entry added since is lost unless
                // the loaders return it.
                HashSet<string> temporaryLicensedHardware = temporaryChangesWithoutActivation.LoadTemporaryHardwareChangesWithoutActivationIdentifiers(licensedActivatedDate);
                foreach (string temporaryLicensedHardwareId in temporaryLicensedHardware)
                {
                    _changesWithoutActivation.Add(temporaryLicensedHardwareId);
                }

                temporaryLicensedHardware = temporaryChangesWithoutActivation.LoadTemporaryDeviceChangesWithoutActivationIdentifiers(licensedActivatedDate);
                foreach (string temporaryLicensedHardwareId in temporaryLicensedHardware)
                {
                    _changesWithoutActivation.Add(temporaryLicensedHardwareId);
                }
            }
        }

        /// <summary>
        /// Non-interconnected, non-free hardware on the other recording servers whose licence is in
        /// grace (a licence value below the permanent one), leaving out the changes without activation.
        /// </summary>
        /// <param name="recorderId">the recorder id to be excluded, because it is the initiator</param>
        public Collection<string> FindNonIcpHardwareInGrace(Guid recorderId)
        {
            lock (_lockObject)
            {
                IEnumerable<string> macsNotRelatedToSet = _hardwareByMacAddress.Values
                    .Where(h => h.LicensedValue < DateTime.MaxValue.Ticks && h.RecorderId != recorderId && h.Icp == false && h.IsFreeLicense == false).Select(h => h.Mac)
                    .Except(_changesWithoutActivation);
                return new Collection<string>(macsNotRelatedToSet.ToList());
            }
        }

        /// <summary>
        /// Only applies to old license/btwom replace model.
        /// </summary>
        /// <param name="recorderId">the recorder id to be excluded in the count, because the license only applies to site level</param>
        /// <returns>If the license manager detects more replaced hardware than allowed by the LPR file, then each Enforcer server involved will be updated with a collection of mac addresses not in the Changes without activation collection on the license manager</returns>
        public Collection<string> FindActiveHardwareInChangesWithoutActivation(Guid recorderId)
        {
            lock (_lockObject)
            {
                //Use LINQ to return collection of non-free hardware from a recorder id.
                //(to avoid counting them twice on the license manager)
                IEnumerable<string> remainingNonIcpHardware = _changesWithoutActivation.Intersect(_hardwareByMacAddress.Values.Where(h => h.RecorderId != recorderId && h.Icp == false && h.IsFreeLicense == false).Select(h => h.Mac));
                return new Collection<string>(remainingNonIcpHardware.ToList());
            }
        }

        /// <summary>
        /// Validates that the Recording Servers in the lpr file have updated license.  Needs to be invoked on the License Manager
        /// </summary>
        /// <param name="licenseManager">License Manager</param>
        /// <param name="licenseSnapshot">License Snapshot</param>
        /// <param name="currentRecorderId">Specify the known recording server to be excluded, because this is the initiator.  Set to Guid.Empty if the license manager works interactively with an update</param>
        public void ValidateRelatedRecordingServerLicenses(ILicenseManager licenseManager, ILicenseSnapshot licenseSnapshot, Guid currentRecorderId)
        {
            if (licenseManager == null)
            {
                throw new ArgumentNullException(nameof(licenseManager));
            }

            if (licenseSnapshot == null)
            {
                throw new ArgumentNullException(nameof(licenseSnapshot));
            }

            lock (_lockObject)
            {
                // The counts come from licenseManager.CountManager, not from this instance's own
                // fields. The two may be different objects.
                int usedChangesWithoutActivation = licenseManager.CountManager.UsedChangesWithoutActivation;
                _licenseLogger.LogDebug(
                    "LicenseManager hardwareneedingreevaluation usedChangesWithoutActivation: {UsedChangesWithoutActivation}",
                    usedChangesWithoutActivation);
                _licenseLogger.LogDebug(
                    "LicenseManager hardwareneedingreevaluation _totalAllowedChangesWithoutActivation: {TotalAllowedChangesWithoutActivation}",
                    licenseManager.TotalAllowedChangesWithoutActivation);
                Collection<string> hardwareNeedingReevaluation = new Collection<string>();
                // If the allowance is exceeded, tracked non-free hardware is re-evaluated. If
                // there is spare room, hardware still in grace is re-evaluated instead. When used
                // equals allowed, nothing is done.
                if (usedChangesWithoutActivation > licenseManager.TotalAllowedChangesWithoutActivation)
                {
                    Collection<string> changesWithoutActivation = licenseManager.CountManager.FindActiveHardwareInChangesWithoutActivation(currentRecorderId);
                    if (changesWithoutActivation.Count > 0)
                    {
                        hardwareNeedingReevaluation.AddRange(changesWithoutActivation);
                    }
                }
                else if (licenseManager.TotalAllowedChangesWithoutActivation > usedChangesWithoutActivation)
                {
                    var graceHardwareList = licenseSnapshot.FindHardwareInGrace(currentRecorderId, false).ToList();
                    graceHardwareList.ForEach(h => hardwareNeedingReevaluation.Add(h.MacAddress));
                }

                if (hardwareNeedingReevaluation.Count > 0)
                {
                    _licenseLogger.LogDebug(
                        "LicenseManager hardwareneedingreevaluation start, count: {HardwareNeedingReevaluation}",
                        hardwareNeedingReevaluation.Count);
                    foreach (string macNeedingReevaluation in hardwareNeedingReevaluation)
                    {
                        foreach (Guid recorderId in licenseManager.CountManager.GetRelatedRecordingServers(macNeedingReevaluation))
                        {
                            // A recorder already queued is skipped, so each recorder's license is
                            // built at most once even when many macs point to it.
                            if (licenseManager.RecordersRequiringUpdate.ContainsKey(recorderId) == false)
                            {
                                IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderId);
                                // A recorder that is not in the snapshot is skipped rather than
                                // treated as an error.
                                if (recorderInfo != null)
                                {
                                    byte[] updatedRecorderLicense = licenseManager.GetRecorderLicense(recorderInfo.Id, licenseSnapshot, true);
                                    licenseManager.RecordersRequiringUpdate[recorderId] = updatedRecorderLicense;
                                }
                            }
                        }
                    }

                    _licenseLogger.LogDebug("LicenseManager hardwareneedingreevaluation stop");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Wrapper method to invoke RemoveHardwareFromChangesWithoutActivation if the mac address exists in the changes without activation collection
        /// </summary>
        /// <param name="macAddress">The hardware's mac address to be removed from changes without activation</param>
        private void EnsureHardwareRemovedFromChangesWithoutActivation(string macAddress)
        {
            // This calls public members that lock again. That is fine because every caller already
            // holds the lock on the same thread.
            if (IsHardwareInChangesWithoutActivation(macAddress))
            {
                RemoveHardwareFromChangesWithoutActivation(macAddress);
            }
        }

        /// <summary>
        /// Ensures the recording server is registered in the proper collections
        /// </summary>
        /// <param name="recorderId">The recording server to ensure the collections are initialized</param>
        private void EnsureRecordingServerRegistered(Guid recorderId)
        {
            // All three per-recorder collections are created together, so later code can index
            // them directly.
            if (_recorderHardware.ContainsKey(recorderId) == false)
            {
                _recorderHardware.Add(recorderId, new List<LicenseHardwareDevice>());
            }

            if (_feedsByRecorder.ContainsKey(recorderId) == false)
            {
                _feedsByRecorder.Add(recorderId, new List<LicenseCameraFeed>());
            }

            if (_macByRecorder.ContainsKey(recorderId) == false)
            {
                _macByRecorder.Add(recorderId, new HashSet<string>());
            }
        }

        /// <summary>
        /// Ensures that a mac address feed collection exists for the camera feeds
        /// </summary>
        /// <param name="macAddress">The mac address to register for feeds</param>
        private void EnsureMacAddressFeedRegistered(string macAddress)
        {
            if (_feedsByMacAddress.ContainsKey(macAddress) == false)
            {
                _feedsByMacAddress.Add(macAddress, new List<LicenseCameraFeed>());
            }
        }

        #endregion
    }
}
