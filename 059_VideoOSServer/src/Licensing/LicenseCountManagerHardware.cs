/*
 * Keeps in-memory counts of licensed hardware, licensed camera feeds and recorder-hardware
 * relations, plus a set of MAC addresses that count as changes made without activation. Each kind
 * of entry is stored once in a linked list, and the same list node is also registered in a
 * MAC-keyed index and a recorder-keyed index. Lookups go through an index, while site-wide totals
 * scan the list. Adding writes one node to the list and to both indexes, and ClearByRecorder
 * unlinks a recorder's nodes from all three places. ValidateRelatedRecordingServerLicenses
 * compares the used changes without activation with the allowed total and, for the hardware it
 * selects, regenerates the license of each related recording server into the manager's
 * pending-update map.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    internal sealed class LicenseCountManagerHardware : ILicenseCountManager
    {
        /// <summary>
        /// Master list of hardware entries. Every node here is also held by the two indexes below,
        /// so a node must be added to or removed from all three together.
        /// </summary>
        private readonly LinkedList<LicenseHardwareDevice> _licensedHardware;
        private readonly LinkedListIndex<string, LicenseHardwareDevice> _licensedHardwareByMacAddress;
        private readonly LinkedListIndex<Guid, LicenseHardwareDevice> _licensedHardwareByRecorder;

        /// <summary>
        /// MAC addresses counted as changes without activation. The comparer is case-insensitive,
        /// so "aa-bb" and "AA-BB" count as one entry.
        /// </summary>
        private readonly HashSet<string> _replacementHardware;

        private readonly LinkedList<LicenseCameraFeed> _licensedFeeds;
        private readonly LinkedListIndex<string, LicenseCameraFeed> _licensedFeedsByMacAddress;
        private readonly LinkedListIndex<Guid, LicenseCameraFeed> _licensedFeedsByRecorder;

        /// <summary>
        /// Records which recorders each MAC has been registered with. One MAC may relate to several
        /// recorders, with one node per pair.
        /// </summary>
        private readonly LinkedList<RecorderHardwareRelation> _registeredRelations;
        private readonly LinkedListIndex<string, RecorderHardwareRelation> _registeredRelationsByMacAddress;
        private readonly LinkedListIndex<Guid, RecorderHardwareRelation> _registeredRelationsByRecorder;

        private readonly ILogger _licenseLogger;

        internal LicenseCountManagerHardware()
        {
            _licensedHardware = new LinkedList<LicenseHardwareDevice>();
            // MAC keys compare case-insensitively, so a lookup by "AA:BB" finds an entry that was
            // added as "aa:bb".
            _licensedHardwareByMacAddress = new LinkedListIndex<string, LicenseHardwareDevice>(h => h.Mac, StringComparer.OrdinalIgnoreCase);
            _licensedHardwareByRecorder = new LinkedListIndex<Guid, LicenseHardwareDevice>(h => h.RecorderId);

            _replacementHardware = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            _licensedFeeds = new LinkedList<LicenseCameraFeed>();
            _licensedFeedsByMacAddress = new LinkedListIndex<string, LicenseCameraFeed>(f => f.HardwareInfo.MacAddress, StringComparer.OrdinalIgnoreCase);
            _licensedFeedsByRecorder = new LinkedListIndex<Guid, LicenseCameraFeed>(f => f.RecorderId);

            _registeredRelations = new LinkedList<RecorderHardwareRelation>();
            _registeredRelationsByMacAddress = new LinkedListIndex<string, RecorderHardwareRelation>(r => r.Mac, StringComparer.OrdinalIgnoreCase);
            _registeredRelationsByRecorder = new LinkedListIndex<Guid, RecorderHardwareRelation>(r => r.RecorderId);

            DeviceStatus = new Dictionary<Guid, DeviceInfoLicenseState>();

            _licenseLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
        }

        /// <summary>
        /// Counts every hardware entry, ICP and non-ICP alike. Each MAC appears at most once,
        /// because AddLicensedHardware rejects duplicates.
        /// </summary>
        public int CountOfLicensesUsed(bool isInterconnected)
        {
            return _licensedHardware.Count;
        }

        public void AddLicensedHardware(IHardwareInfo hardwareInfo, Guid recorderId, bool isFreeLicense)
        {
            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            // A MAC can be licensed only once across the whole site. A second add for the same MAC
            // throws even when it names a different recorder.
            IEnumerable<LinkedListNode<LicenseHardwareDevice>> existing = _licensedHardwareByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            if(existing.Any())
                throw new ArgumentException("An entry is already registered for the mac address");

            // The single node is shared by the list and both indexes, which lets ClearByRecorder
            // find it by recorder and then unlink it by MAC.
            LinkedListNode<LicenseHardwareDevice> node = _licensedHardware.AddLast(new LicenseHardwareDevice(hardwareInfo.MacAddress, hardwareInfo.IsInterconnectedProduct, recorderId, isFreeLicense));
            _licensedHardwareByMacAddress.AddItem(node);
            _licensedHardwareByRecorder.AddItem(node);
        }

        public void UpdateHardwareLicenseValue(string mac, long licenseValue)
        {
            // Single requires exactly one entry for the MAC and throws if there is none. The list
            // and both indexes share the object, so updating the node's value is seen through all
            // of them.
            LinkedListNode<LicenseHardwareDevice> license = _licensedHardwareByMacAddress.GetItemsByKey(mac).Single();
            license.Value.LicensedValue = licenseValue;
        }

        public long GetHardwareLicenseValue(string mac)
        {
            LicenseHardwareDevice license = _licensedHardwareByMacAddress.GetItemsByKey(mac).Select(e => e.Value).Single();
            return license.LicensedValue;
        }

        public bool IsHardwareLicensedOnSite(string mac)
        {
            IEnumerable<LinkedListNode<LicenseHardwareDevice>> existing = _licensedHardwareByMacAddress.GetItemsByKey(mac);
            return existing.Any();
        }

        /// <summary>
        /// Returns true only if the MAC's entry belongs to recorderId. A MAC licensed on another
        /// recorder gives false here but true from IsHardwareLicensedOnSite.
        /// </summary>
        public bool IsHardwareLicensedOnRecorder(string mac, Guid recorderId)
        {
            IEnumerable<LinkedListNode<LicenseHardwareDevice>> existing = _licensedHardwareByMacAddress.GetItemsByKey(mac);
            return existing.Any(h => (h.Value.RecorderId == recorderId));
        }

        public bool IsHardwareWithoutEnabledCamerasLicensed(IHardwareInfo hardwareInfo)
        {
            throw new InvalidOperationException();
        }

        public int GetHardwareUsedOnSite(bool icp)
        {
            // Scans the whole list. For example, three entries with Icp false and one with Icp
            // true give 3 for icp=false and 1 for icp=true.
            int hardwareCount = _licensedHardware.Where(e => e.Icp == icp).Count();
            return hardwareCount;
        }

        public void AddLicensedCameraFeed(IRecorderInfo recorderInfo, IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue, int feedCount)
        {
            if(recorderInfo == null)
                throw new ArgumentNullException(nameof(recorderInfo));

            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            if(deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            // Feeds are unique per MAC plus OriginalDeviceId, not per MAC alone, so one piece of
            // hardware can hold several feed entries, one per device.
            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            if(existing.Any(f => f.Value.DeviceInfo.OriginalDeviceId == deviceInfo.OriginalDeviceId))
                throw new ArgumentException("An entry is already registered for the mac address and device index.", nameof(deviceInfo));

            // Stores the recorder id, ICP flag, feed count and license value with a shared node,
            // in the same way as for hardware.
            LinkedListNode<LicenseCameraFeed> node = _licensedFeeds.AddLast(new LicenseCameraFeed(hardwareInfo, deviceInfo, recorderInfo.Id, hardwareInfo.IsInterconnectedProduct, feedCount, licenseValue));
            _licensedFeedsByMacAddress.AddItem(node);
            _licensedFeedsByRecorder.AddItem(node);
        }

        public void UpdateCameraFeedLicensedValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, long licenseValue)
        {
            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            if(deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            // Single with a predicate throws unless exactly one feed of this hardware has the
            // device's OriginalDeviceId.
            LicenseCameraFeed license = existing.Select(e => e.Value).Single(f => f.DeviceInfo.OriginalDeviceId == deviceInfo.OriginalDeviceId);
            license.LicensedValue = licenseValue;
        }

        public long GetCameraFeedLicenseValue(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            if(deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            LicenseCameraFeed license = existing.Select(e => e.Value).Single(f => f.DeviceInfo.OriginalDeviceId == deviceInfo.OriginalDeviceId);
            return license.LicensedValue;
        }

        public Guid GetFirstCameraFeedDeviceId(string mac)
        {
            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(mac);
            // First throws when the MAC has no feeds, so callers can check
            // IsAnyCameraFeedLicensedForHardware before calling this.
            LicenseCameraFeed fi = existing.Select(e => e.Value).First();
            return fi.DeviceInfo.OriginalDeviceId;
        }

        public bool IsAnyCameraFeedLicensedForHardware(string mac)
        {
            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(mac);
            return existing.Any();
        }

        public bool IsCameraFeedLicensedOnSite(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            if(deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            return existing.Any(f => f.Value.DeviceInfo.OriginalDeviceId == deviceInfo.OriginalDeviceId);
        }

        public bool IsCameraFeedLicensedOnRecorder(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo, Guid recorderId)
        {
            if(hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));

            if(deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            IEnumerable<LinkedListNode<LicenseCameraFeed>> existing = _licensedFeedsByMacAddress.GetItemsByKey(hardwareInfo.MacAddress);
            // Returns true only when both the device and the recorder match. The same device
            // licensed on another recorder gives false.
            return existing.Any(f => f.Value.DeviceInfo.OriginalDeviceId == deviceInfo.OriginalDeviceId && f.Value.RecorderId == recorderId);
        }

        public int GetCameraFeedsUsedOnSite(bool icp)
        {
            // Sums FeedCount rather than counting entries. For example, two non-ICP feeds with
            // FeedCount 1 and 4 give 5 for icp=false.
            int feedCount = _licensedFeeds.Where(e => e.Icp == icp).Sum(e => e.FeedCount);
            return feedCount;
        }

        public int GetCameraFeedsUsedByRecorder(Guid recorderId, bool icp)
        {
            // Uses the recorder index, so only that recorder's feeds are summed, and then filters
            // them by the ICP flag.
            IEnumerable<LinkedListNode<LicenseCameraFeed>> recorderLicenses = _licensedFeedsByRecorder.GetItemsByKey(recorderId);
            int feedCount = recorderLicenses.Where(e => e.Value.Icp == icp).Sum(e => e.Value.FeedCount);
            return feedCount;
        }

        public int GetCameraFeedsUsedByHardware(string mac)
        {
            IEnumerable<LinkedListNode<LicenseCameraFeed>> hardwareLicenses = _licensedFeedsByMacAddress.GetItemsByKey(mac);
            // Sums ICP and non-ICP feeds alike, because no flag filter is applied here.
            int feedCount = hardwareLicenses.Sum(e => e.Value.FeedCount);
            return feedCount;
        }

        public void RegisterHardwareRecorderRelation(Guid recorderId, string mac)
        {
            // Registration is idempotent for each MAC and recorder pair. The same MAC with a new
            // recorder adds a second relation.
            IEnumerable<LinkedListNode<RecorderHardwareRelation>> existing = _registeredRelationsByMacAddress.GetItemsByKey(mac);
            if(existing.Any(r => r.Value.RecorderId == recorderId))
                return;

            LinkedListNode<RecorderHardwareRelation> node = _registeredRelations.AddLast(new RecorderHardwareRelation(mac, recorderId));
            _registeredRelationsByMacAddress.AddItem(node);
            _registeredRelationsByRecorder.AddItem(node);
        }

        public IEnumerable<Guid> GetRelatedRecordingServers(string mac)
        {
            // ToList copies the recorder ids, so the returned sequence does not change when
            // relations are added or cleared later.
            return _registeredRelationsByMacAddress.GetItemsByKey(mac).Select(e => e.Value.RecorderId).ToList();
        }

        public void ClearByRecorder(Guid recorderId)
        {
            // Nodes are removed one by one from the MAC index and the list, because a MAC key may
            // still hold nodes of other recorders. The recorder key is dropped whole only after
            // the loop has finished reading its items.
            IEnumerable<LinkedListNode<LicenseHardwareDevice>> existingHardware = _licensedHardwareByRecorder.GetItemsByKey(recorderId);
            foreach(LinkedListNode<LicenseHardwareDevice> license in existingHardware)
            {
                _licensedHardwareByMacAddress.RemoveItem(license);
                _licensedHardware.Remove(license);
            }
            _licensedHardwareByRecorder.RemoveKey(recorderId);

            // The same three-step removal follows for feeds and then for relations.
            IEnumerable<LinkedListNode<LicenseCameraFeed>> existingFeeds = _licensedFeedsByRecorder.GetItemsByKey(recorderId);
            foreach(LinkedListNode<LicenseCameraFeed> license in existingFeeds)
            {
                _licensedFeedsByMacAddress.RemoveItem(license);
                _licensedFeeds.Remove(license);
            }
            _licensedFeedsByRecorder.RemoveKey(recorderId);

            IEnumerable<LinkedListNode<RecorderHardwareRelation>> existingRelations = _registeredRelationsByRecorder.GetItemsByKey(recorderId);
            foreach(LinkedListNode<RecorderHardwareRelation> license in existingRelations)
            {
                _registeredRelationsByMacAddress.RemoveItem(license);
                _registeredRelations.Remove(license);
            }
            _registeredRelationsByRecorder.RemoveKey(recorderId);
        }

        /// <summary>
        /// Gives the number of distinct MACs in the set. Repeated adds of the same MAC, in any
        /// letter case, count once.
        /// </summary>
        public int UsedChangesWithoutActivation
        {
            get { return _replacementHardware.Count; }
        }

        public bool IsHardwareInChangesWithoutActivation(string mac)
        {
            return _replacementHardware.Contains(mac);
        }

        public void AddHardwareToChangesWithoutActivation(string mac)
        {
            // HashSet.Add ignores a MAC that is already present, so adding it twice does not raise
            // UsedChangesWithoutActivation.
            _replacementHardware.Add(mac);
        }

        public void RemoveHardwareFromChangesWithoutActivation(Collection<string> macAddresses)
        {
            if(macAddresses == null)
                throw new ArgumentNullException(nameof(macAddresses));

            // Each MAC goes through the single-MAC overload, so a null item throws after the MACs
            // before it have already been removed.
            foreach(string macAddress in macAddresses)
            {
                RemoveHardwareFromChangesWithoutActivation(macAddress);
            }
        }

        public void RemoveHardwareFromChangesWithoutActivation(string macAddress)
        {
            if(macAddress == null)
                throw new ArgumentNullException(nameof(macAddress));

            // Removing a MAC that is not in the set changes nothing.
            _replacementHardware.Remove(macAddress);
        }

        public bool IsDeviceInChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            throw new InvalidOperationException();
        }

        public void RemoveDeviceFromChangesWithoutActivation(IHardwareDeviceItem hardwareDeviceItem)
        {
            throw new InvalidOperationException();
        }

        public void RemoveDevicesFromChangesWithoutActivation(Collection<IHardwareDeviceItem> hardwareDeviceItems)
        {
            throw new InvalidOperationException();
        }

        public void RemoveDevicesFromChangesWithoutActivation(IHardwareInfo hardwareInfo)
        {
            throw new InvalidOperationException();
        }

        public void AddDeviceToChangesWithoutActivation(IHardwareInfo hardwareInfo, IDeviceInfo deviceInfo)
        {
            throw new InvalidOperationException();
        }

        public void ClearChangesWithoutActivation(ITemporaryChangesWithoutActivation temporaryChangesWithoutActivation, DateTime licensedActivatedDate)
        {
            if(temporaryChangesWithoutActivation == null)
                throw new ArgumentNullException(nameof(temporaryChangesWithoutActivation));

            // The set is emptied before loading, so afterwards it holds exactly the MACs the
            // loader returned for licensedActivatedDate. If loading throws, the set is left empty.
            _replacementHardware.Clear();

            // Load any hardware added outside the license
            HashSet<string> customBlacklist = temporaryChangesWithoutActivation.LoadTemporaryHardwareChangesWithoutActivationIdentifiers(licensedActivatedDate);

            foreach(string mac in customBlacklist)
            {
                _replacementHardware.Add(mac);
            }
        }

        public Collection<string> FindNonIcpHardwareInGrace(Guid recorderId)
        {
            // Selects non-ICP hardware on other recorders whose LicensedValue is below
            // DateTime.MaxValue.Ticks, minus MACs already in the change set. For example, called
            // for R2 with A (R1, value 100), B (R1, value MaxValue.Ticks) and C (R1, value 100, in
            // the set), it returns just A. Except also drops duplicate MACs.
            IEnumerable<string> macsNotRelatedToSet =
                _licensedHardware
                    .Where(h => h.LicensedValue < DateTime.MaxValue.Ticks && h.RecorderId != recorderId && !h.Icp).Select(h => h.Mac)
                    .Except(_replacementHardware);

            return new Collection<string>(macsNotRelatedToSet.ToList());
        }

        public Collection<string> FindActiveHardwareInChangesWithoutActivation(Guid recorderId)
        {
            // Works as the reverse selection: MACs that are in the change set and also licensed as
            // non-ICP hardware on a recorder other than recorderId. No LicensedValue test is
            // applied here.
            IEnumerable<string> macsRelatedToSet = _replacementHardware
                .Intersect(_licensedHardware
                    .Where(h => h.RecorderId != recorderId && !h.Icp).Select(h => h.Mac));

            return new Collection<string>(macsRelatedToSet.ToList());
        }

        public Dictionary<Guid, DeviceInfoLicenseState> DeviceStatus { get; private set; }

        public void ValidateRelatedRecordingServerLicenses(ILicenseManager licenseManager, ILicenseSnapshot licenseSnapshot, Guid currentRecorderId)
        {
            if(licenseManager == null)
                throw new ArgumentNullException(nameof(licenseManager));

            if(licenseSnapshot == null)
                throw new ArgumentNullException(nameof(licenseSnapshot));

            // first, check if the hardware added needs to be revoked because too much hardware was added outside the license
            // second, check if more hardware can be added because things were deleted from outside the license

            bool runLoop = true;
            // Each pass reads the used count again and handles one MAC. The loop ends only when a
            // pass collects no hardware, which includes the case where the used count equals the
            // allowed total.
            do
            {
                Collection<string> hardwareNeedingReevaluation = new Collection<string>();

                int usedAfter = licenseManager.CountManager.UsedChangesWithoutActivation;

                _licenseLogger.LogDebug("LicenseManager hardwareneedingreevaluation usedChangesWithoutActivation: {UsedChangesWithoutActivation}", usedAfter);
                _licenseLogger.LogDebug("LicenseManager hardwareneedingreevaluation _totalAllowedChangesWithoutActivation: {TotalAllowedChangesWithoutActivation}", licenseManager.TotalAllowedChangesWithoutActivation);

                // Over the allowance, for example 5 used against 3 allowed, in-use changed
                // hardware on other recorders is picked. Under it, for example 2 against 3,
                // non-ICP hardware outside the change set is picked instead. At 3 against 3
                // neither branch runs.
                if(usedAfter > licenseManager.TotalAllowedChangesWithoutActivation)
                {
                    Collection<string> hardware = licenseManager.CountManager.FindActiveHardwareInChangesWithoutActivation(currentRecorderId);
                    if(hardware.Count > 0)
                    {
                        hardwareNeedingReevaluation.AddRange(hardware);
                    }
                }
                else if(licenseManager.TotalAllowedChangesWithoutActivation > usedAfter)
                {
                    Collection<string> hardware = licenseManager.CountManager.FindNonIcpHardwareInGrace(currentRecorderId);
                    if(hardware.Count > 0)
                    {
                        hardwareNeedingReevaluation.AddRange(hardware);
                    }
                }

                if(hardwareNeedingReevaluation.Count != 0)
                {
                    _licenseLogger.LogDebug("LicenseManager hardwareneedingreevaluation start, count: {HardwareNeedingReevaluation}", hardwareNeedingReevaluation.Count);
                    // Only the first MAC of the list is handled per pass. The others are handled
                    // only if a later pass selects them again.
                    string mac = hardwareNeedingReevaluation[0];

                    // A MAC can relate to several recorders, and each of them gets a license
                    // generated from the snapshot.
                    foreach(Guid recordingServerId in licenseManager.CountManager.GetRelatedRecordingServers(mac))
                    {
                        IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recordingServerId);
                        // Recorders missing from the snapshot are skipped and get no pending
                        // license.
                        if(recorderInfo == null)
                            continue;

                        byte[] recorderLicense = licenseManager.GetRecorderLicense(recorderInfo.Id, licenseSnapshot, true);

                        //Indicate the recorder required a repeated attempt to update
                        if(licenseManager.RecordersRequiringUpdate.ContainsKey(recordingServerId))
                        {
                            // Overwriting keeps one pending license per recorder, the latest
                            // generated, when a recorder is reached again in a later pass or
                            // through another MAC.
                            licenseManager.RecordersRequiringUpdate[recordingServerId] = recorderLicense;
                        }
                        else
                        {
                            licenseManager.RecordersRequiringUpdate.Add(recordingServerId, recorderLicense);
                        }
                    }
                    _licenseLogger.LogDebug("LicenseManager hardwareneedingreevaluation stop");
                }
                else
                    runLoop = false;
            } while(runLoop);
        }
    }
}
