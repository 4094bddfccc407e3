using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration;

namespace VideoOS.Server.Licensing
{
	/// <summary>
	/// Stores per-recorder license cache data in a manner optimized for lookup, and provides methods
	/// for cached data lookup and manipulation.
	/// </summary>
	/// <remarks><para>Cached data is stored in linked lists. One list stores all registered hardware,
	/// considering all recorders, another stores all registered camera feeds, and a third stores
	/// hardware-recorder relations. Each list has lookup indexes by mac address and by recorder id.</para></remarks>
	internal class LicenseCountManager : ILicenseCountManager
	{
		/// <summary>
		/// Stores a flat collection of all registered hardware. Every item in the collection is unique by
		/// mac address.
		/// </summary>
		private readonly LinkedList<HardwareDevice> _licensedHardware;

		/// <summary>
		/// Stores a keyed bucket index of licensed hardware with a mac address key. The bucket collection
		/// is a subset of the main hardware collection.
		/// </summary>
		private readonly LinkedListIndex<string, HardwareDevice> _licensedHardwareByMacAddress;

		/// <summary>
		/// Stores a keyed bucket index of licensed hardware with a recorder id key. The bucket collection
		/// is a subset of the main hardware collection.
		/// </summary>
		private readonly LinkedListIndex<Guid, HardwareDevice> _licensedHardwareByRecorder;

		/// <summary>
		/// Stores a collection of hardware macs, registered with changes without activation.
		/// </summary>
		private readonly HashSet<string> _replacementHardware;

		/// <summary>
		/// Stores a flat collection of all registered camera feeds. The collection is allowed to contain
		/// duplicate hardware macs, but not duplicate mac-device pairs.
		/// </summary>
		private readonly LinkedList<CameraFeed> _licensedFeeds;

		/// <summary>
		/// Stores a keyed bucket index of licensed camera feeds with a mac address key. The bucket
		/// collection is a subset of the main camera feed collection.
		/// </summary>
		private readonly LinkedListIndex<string, CameraFeed> _licensedFeedsByMacAddress;

		/// <summary>
		/// Stores a keyed bucket index of licensed camera feeds with a recorder id key. The bucket
		/// collection is a subset of the main camera feed collection.
		/// </summary>
		private readonly LinkedListIndex<Guid, CameraFeed> _licensedFeedsByRecorder;

		/// <summary>
		/// Stores a flat collection of relations between hardware macs and recorders. Every item in the
		/// collection is unique by mac-recorder pairs.
		/// </summary>
		private readonly LinkedList<RecorderHardwareRelation> _registeredRelations;

		/// <summary>
		/// Stores a keyed bucket index of hardware-recorder relations with a mac address key. The bucket
		/// collection is a subset of the main relations collection.
		/// </summary>
		private readonly LinkedListIndex<string, RecorderHardwareRelation> _registeredRelationsByMacAddress;

		/// <summary>
		/// Stores a keyed bucket index of registered hardware-recorder relations with a recorder id key.
		/// The bucket collection is a subset of the main relations collection.
		/// </summary>
		private readonly LinkedListIndex<Guid, RecorderHardwareRelation> _registeredRelationsByRecorder;

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseCountManager"/> class.
		/// </summary>
		/// <remarks><para>Initializes all indexed license storages. Initializes collections that store replacement
		/// hardware, and hardware-recorder relations.</para></remarks>
		public LicenseCountManager()
		{
			// Every mac index and the replacement set compare macs ordinal and case-insensitively,
			// so "AA-01" and "aa-01" are the same key. The recorder indexes key by Guid equality.
			_licensedHardware = new LinkedList<HardwareDevice>();
			_licensedHardwareByMacAddress = new LinkedListIndex<string, HardwareDevice>(h => h.Mac, StringComparer.OrdinalIgnoreCase);
			_licensedHardwareByRecorder = new LinkedListIndex<Guid, HardwareDevice>(h => h.RecorderId);
			_replacementHardware = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			_licensedFeeds = new LinkedList<CameraFeed>();
			_licensedFeedsByMacAddress = new LinkedListIndex<string, CameraFeed>(f => f.Mac, StringComparer.OrdinalIgnoreCase);
			_licensedFeedsByRecorder = new LinkedListIndex<Guid, CameraFeed>(f => f.RecorderId);
			_registeredRelations = new LinkedList<RecorderHardwareRelation>();
			_registeredRelationsByMacAddress = new LinkedListIndex<string, RecorderHardwareRelation>(r => r.Mac, StringComparer.OrdinalIgnoreCase);
			_registeredRelationsByRecorder = new LinkedListIndex<Guid, RecorderHardwareRelation>(r => r.RecorderId);
		}

		/// <summary>
		/// Registers licensed hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="icp">True if hardware is from ICP, false otherwise.</param>
		/// <param name="recorderId">Recorder id of the recorder that registered hardware license.</param>
		/// <exception cref="ArgumentException">Mac address is already registered.</exception>
		public void AddLicensedHardware(string mac, bool icp, Guid recorderId)
		{
			// The duplicate check runs before anything is added, so a rejected call leaves the
			// list and both indexes unchanged. A mac is unique site-wide, not per recorder.
			var hardwareNodes = _licensedHardwareByMacAddress.GetItemsByKey(mac);
			if (hardwareNodes.Any())
				throw new ArgumentException("An entry is already registered for the mac address.", nameof(mac));

			// The node is added to the main list first, because both indexes store this same node
			// rather than a copy of the value.
			var hardwareNode = _licensedHardware.AddLast(new HardwareDevice(mac, icp, recorderId));
			_licensedHardwareByMacAddress.AddItem(hardwareNode);
			_licensedHardwareByRecorder.AddItem(hardwareNode);
		}

		/// <summary>
		/// Updates the license value of registered hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="licenseValue">License value (or license expiry date).</param>
		/// <exception cref="InvalidOperationException">Mac address is not registered.</exception>
		public void UpdateHardwareLicenseValue(string mac, long licenseValue)
		{
			// Single throws InvalidOperationException when the mac is not registered, and also if
			// the index ever held two entries for it.
			var node = _licensedHardwareByMacAddress.GetItemsByKey(mac).Select(e => e.Value).Single();
			node.LicensedValue = licenseValue;
		}

		/// <summary>
		/// Gets the license value of registered hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>License value (or license expiry date).</returns>
		/// <exception cref="InvalidOperationException">Mac address is not registered.</exception>
		public long GetHardwareLicenseValue(string mac)
		{
			var node = _licensedHardwareByMacAddress.GetItemsByKey(mac).Select(e => e.Value).Single();
			return node.LicensedValue;
		}

		/// <summary>
		/// Checks whether hardware is licensed on any recorder.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>True if hardware is licensed on any recorder</returns>
		public bool IsHardwareLicensedOnSite(string mac)
		{
			var hardwareNodes = _licensedHardwareByMacAddress.GetItemsByKey(mac);
			return hardwareNodes.Any();
		}

		/// <summary>
		/// Checks whether hardware is licensed on the given recorder.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="recorderId">Recorder id of the recorder to check in.</param>
		/// <returns>True if hardware is licensed on the given recorder</returns>
		public bool IsHardwareLicensedOnRecorder(string mac, Guid recorderId)
		{
			var hardwareNodes = _licensedHardwareByMacAddress.GetItemsByKey(mac);
			return hardwareNodes.Any(h => h.Value.RecorderId == recorderId);
		}

		/// <summary>
		/// Counts licensed hardware on the given site layer.
		/// </summary>
		/// <param name="icp">True if hardware is from ICP, false otherwise.</param>
		/// <returns>A count of licensed hardware on the given site layer.</returns>
		public int GetHardwareUsedOnSite(bool icp)
		{
			// This scans the whole list on every call. It counts devices, not feeds.
			var cameraDeviceCount = _licensedHardware.Where(e => e.Icp == icp).Count();
			return cameraDeviceCount;
		}

		/// <summary>
		/// Registers a licensed camera feed.
		/// </summary>
		/// <param name="recorderId">Recorder id of the recorder that registered camera feed license.</param>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="deviceIndex">Out of hardware device index.</param>
		/// <param name="icp">True if camera feed is from ICP, false otherwise.</param>
		/// <param name="licensedValue">Licensed pixel count for hardware device, higher 32 bits, and
		/// stream count for hardware device, lower 32 bits.</param>
		/// <param name="feedCount">A pre-calculated camera feed count.</param>
		/// <exception cref="ArgumentException">Mac address and device index are already registered.</exception>
		public void AddLicensedCameraFeed(Guid recorderId, string mac, int deviceIndex, bool icp, long licensedValue, int feedCount)
		{
			// Only the (mac, device index) pair must be unique. The same mac may have several
			// feeds, and they may sit on different recorders.
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			if (feedNodes.Any(f => f.Value.DeviceIndex == deviceIndex))
				throw new ArgumentException("An entry is already registered for the mac address and device index.", nameof(deviceIndex));

			// For example, with a pixel count of 2073600 and 2 streams, licensedValue is (2073600L
			// << 32) | 2.
			var feedNode = _licensedFeeds.AddLast(new CameraFeed(mac, deviceIndex, recorderId, icp, feedCount, licensedValue));
			_licensedFeedsByMacAddress.AddItem(feedNode);
			_licensedFeedsByRecorder.AddItem(feedNode);
		}

		/// <summary>
		/// Updates the license value of a registered camera feed.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="deviceIndex">Out of hardware device index.</param>
		/// <param name="licenseValue">Licensed pixel count for hardware device, higher 32 bits, and
		/// stream count for hardware device, lower 32 bits.</param>
		/// <exception cref="InvalidOperationException">Hardware and device are not registered.</exception>
		public void UpdateCameraFeedLicensedValue(string mac, int deviceIndex, long licenseValue)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			// Single throws when no feed of this mac has the device index. That includes the case
			// where the mac has no feeds at all.
			var feedNode = feedNodes.Select(e => e.Value).Single(f => f.DeviceIndex == deviceIndex);
			feedNode.LicensedValue = licenseValue;
		}

		/// <summary>
		/// Gets the license value of a registered camera feed.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="deviceIndex">Out of hardware device index.</param>
		/// <returns>License value (or license pixel count).</returns>
		/// <exception cref="InvalidOperationException">Hardware and device are not registered.</exception>
		public long GetCameraFeedLicenseValue(string mac, int deviceIndex)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			var feedNode = feedNodes.Select(e => e.Value).Single(f => f.DeviceIndex == deviceIndex);
			return feedNode.LicensedValue;
		}

		/// <summary>
		/// Gets the device index of the first registered camera feed of the hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>Out of hardware device index of the first found camera.</returns>
		/// <exception cref="InvalidOperationException">No camera feed is registered for the hardware.</exception>
		public int GetFirstCameraFeedDeviceIndex(string mac)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			// First throws InvalidOperationException when the mac has no registered feeds.
			var feedNode = feedNodes.Select(e => e.Value).First();
			return feedNode.DeviceIndex;
		}

		/// <summary>
		/// Checks whether any camera feed of the hardware is licensed.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>True if any camera feed is licensed on some recording server.</returns>
		public bool IsAnyCameraFeedLicensedForHardware(string mac)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			return feedNodes.Any();
		}

		/// <summary>
		/// Checks whether a camera feed is licensed on any recorder.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="deviceIndex">Out of hardware device index.</param>
		/// <returns>True if camera feed is licensed on any recorder</returns>
		public bool IsCameraFeedLicensedOnSite(string mac, int deviceIndex)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			return feedNodes.Any(f => f.Value.DeviceIndex == deviceIndex);
		}

		/// <summary>
		/// Checks whether a camera feed is licensed on the given recorder.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <param name="deviceIndex">Out of hardware device index.</param>
		/// <param name="recorderId">Recorder id of the recorder to check in.</param>
		/// <returns>True if camera feed is licensed on the given recorder</returns>
		public bool IsCameraFeedLicensedOnRecorder(string mac, int deviceIndex, Guid recorderId)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			return feedNodes.Any(f => (f.Value.DeviceIndex == deviceIndex) && (f.Value.RecorderId == recorderId));
		}

		/// <summary>
		/// Counts camera feeds on the given site layer.
		/// </summary>
		/// <param name="icp">True if camera feed is from ICP, false otherwise.</param>
		/// <returns>A total count of camera feeds on the given site layer.</returns>
		public int GetCameraFeedsUsedOnSite(bool icp)
		{
			// This sums FeedCount rather than counting entries: feeds with counts 2 and 3 give 5.
			// Enumerable.Sum on int is checked and throws OverflowException if the total exceeds
			// int.MaxValue.
			var feedCount = _licensedFeeds.Where(e => e.Icp == icp).Sum(e => e.FeedCount);
			return feedCount;
		}

		/// <summary>
		/// Counts camera feeds on the given recorder and site layer.
		/// </summary>
		/// <param name="recorderId">Recorder id of the recorder to count the camera feeds.</param>
		/// <param name="icp">True if camera feed is from ICP, false otherwise.</param>
		/// <returns>A total count of camera feeds on the given recorder and site layer.</returns>
		public int GetCameraFeedsUsedByRecorder(Guid recorderId, bool icp)
		{
			var feedNodes = _licensedFeedsByRecorder.GetItemsByKey(recorderId);
			// Only feeds in this recorder's bucket are summed. An unknown recorder id gives 0.
			var feedCount = feedNodes.Where(e => e.Value.Icp == icp).Sum(e => e.Value.FeedCount);
			return feedCount;
		}

		/// <summary>
		/// Counts camera feeds of the given hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>A total count of camera feeds for the given mac address.</returns>
		public int GetCameraFeedsUsedByHardware(string mac)
		{
			var feedNodes = _licensedFeedsByMacAddress.GetItemsByKey(mac);
			// This sums across all recorders holding feeds of this mac. An unregistered mac gives
			// 0.
			var feedCount = feedNodes.Sum(e => e.Value.FeedCount);
			return feedCount;
		}

		/// <summary>
		/// Registers a relation between hardware and a recorder.
		/// </summary>
		/// <remarks><para>Creates a relation between the given mac address and recorder id, if it
		/// does not exist yet.</para></remarks>
		/// <param name="recorderId">Recorder id of the recorder that was logged in.</param>
		/// <param name="mac">Normalized hardware mac address.</param>
		public void RegisterHardwareRecorderRelation(Guid recorderId, string mac)
		{
			// The call is idempotent. A repeated mac-recorder pair returns early, so relations
			// stay unique per pair.
			var relationNodes = _registeredRelationsByMacAddress.GetItemsByKey(mac);
			if (relationNodes.Any(r => r.Value.RecorderId == recorderId))
				return;

			var relationNode = _registeredRelations.AddLast(new RecorderHardwareRelation(mac, recorderId));
			_registeredRelationsByMacAddress.AddItem(relationNode);
			_registeredRelationsByRecorder.AddItem(relationNode);
		}

		/// <summary>
		/// Gets the recorders related to the given hardware.
		/// </summary>
		/// <param name="mac">Normalized hardware mac address.</param>
		/// <returns>A collection of recorder ids that are referencing the given mac address.</returns>
		public IEnumerable<Guid> GetRelatedRecordingServers(string mac)
		{
			var relationNodes = _registeredRelationsByMacAddress.GetItemsByKey(mac);
			// ToList takes a snapshot, so later clears do not change the collection already
			// returned.
			return relationNodes.Select(e => e.Value.RecorderId).ToList();
		}

		/// <summary>
		/// Removes all hardware, camera feeds and relations registered by the given recorder.
		/// </summary>
		/// <param name="recorderId">Recorder id that was removed or is switching primary server.</param>
		public void ClearByRecorder(Guid recorderId)
		{
			// Each node is unlinked from the mac index and the main list first, and the recorder
			// bucket is dropped only after the loop. The bucket being enumerated is never changed
			// inside the loop. Hardware, feeds and relations are cleared the same way in three
			// independent passes, so their order among themselves does not matter. A recorder with
			// no entries passes through each loop with nothing to remove.
			var hardwareToClear = _licensedHardwareByRecorder.GetItemsByKey(recorderId);
			foreach (var hardwareNode in hardwareToClear)
			{
				_licensedHardwareByMacAddress.RemoveItem(hardwareNode);
				_licensedHardware.Remove(hardwareNode);
			}

			_licensedHardwareByRecorder.RemoveKey(recorderId); // prevents empty index buckets

			var feedsToClear = _licensedFeedsByRecorder.GetItemsByKey(recorderId);
			foreach (var feedNode in feedsToClear)
			{
				_licensedFeedsByMacAddress.RemoveItem(feedNode);
				_licensedFeeds.Remove(feedNode);
			}

			_licensedFeedsByRecorder.RemoveKey(recorderId); // prevents empty index buckets

			// Entries in _replacementHardware are not touched here. A mac counted towards 'Changes
			// without Activation' stays counted after its recorder is cleared, until it is removed
			// or ClearReplacementLimit runs.
			var relatedRelations = _registeredRelationsByRecorder.GetItemsByKey(recorderId);
			foreach (var relation in relatedRelations)
			{
				_registeredRelationsByMacAddress.RemoveItem(relation);
				_registeredRelations.Remove(relation);
			}

			_registeredRelationsByRecorder.RemoveKey(recorderId); // prevents empty index buckets
		}

		/// <summary>
		/// Gets the number of hardware counted towards the 'Changes without Activation' limit.
		/// </summary>
		/// <returns>Changes without activation limit at the moment.</returns>
		public int GetUsedChangesWithoutActivation()
		{
			// This counts distinct macs, case-insensitively, whether or not they are still
			// registered as licensed hardware.
			return _replacementHardware.Count;
		}

		/// <summary>
		/// Checks whether hardware is counted towards the 'Changes without Activation' limit.
		/// </summary>
		/// <param name="mac">Mac address of the hardware for which to check 'changes without activation' limit.</param>
		/// <returns>True, if hardware had already been replaced.</returns>
		public bool IsHardwareReplaced(string mac)
		{
			return _replacementHardware.Contains(mac);
		}

		/// <summary>
		/// Adds hardware to the 'Changes without Activation' limit.
		/// </summary>
		/// <param name="mac">Mac address of the hardware that should be counted in 'changes without
		/// activation' limit.</param>
		public void AddHardwareToChangesWithoutActivation(string mac)
		{
			// Adding a mac that is already present is ignored, so the count does not grow.
			_replacementHardware.Add(mac);
		}

		/// <summary>
		/// Removes hardware from the 'Changes without Activation' limit.
		/// </summary>
		/// <param name="mac">Mac address of the hardware that should be removed from the 'changed without
		/// activation' limit hardware collection.</param>
		public void RemoveHardwareFromChangesWithoutActivation(string mac)
		{
			// Removing a mac that is not present does nothing.
			_replacementHardware.Remove(mac);
		}

		/// <summary>
		/// Clear the 'Changes without Activation' count related collections.
		/// </summary>
		public void ClearReplacementLimit()
		{
			_replacementHardware.Clear();
		}

		/// <summary>
		/// Finds non-ICP hardware on other recorders that has no permanent license and is not yet
		/// counted towards the 'Changes without Activation' limit.
		/// </summary>
		/// <param name="recorderId">Recorder id to find hardware that has not active license registered
		/// with it, in all other layers.</param>
		/// <returns>Collection of hardware mac addresses, that can be replaced with 'Changes without
		/// Activation' feature.</returns>
		public Collection<string> FindNonIcpHardwareInGrace(Guid recorderId)
		{
			// A value below DateTime.MaxValue.Ticks counts as not permanently licensed. Newly
			// added hardware starts at 0 and stays in grace until UpdateHardwareLicenseValue
			// raises it to DateTime.MaxValue.Ticks. ICP hardware and hardware on the given
			// recorder are never returned.
			var licensedHardwareNotOnThisRecorder = _licensedHardware
				.Where(h => h.LicensedValue < DateTime.MaxValue.Ticks && h.RecorderId != recorderId && !h.Icp)
				.Select(h => h.Mac);
			// Except also removes duplicate macs from the result. It compares with the default
			// string comparer, not the set's case-insensitive one.
			var enabledReplacements = licensedHardwareNotOnThisRecorder.Except(_replacementHardware);
			return new Collection<string>(enabledReplacements.ToList());
		}

		/// <summary>
		/// Finds non-ICP hardware on other recorders that is counted towards the 'Changes without
		/// Activation' limit.
		/// </summary>
		/// <param name="recorderId">Recorder id to find active licensed hardware that is counting towards
		/// the 'Changes without Activation' limit.</param>
		/// <returns>Collection of hardware mac addresses, that are counting towards 'Changes without
		/// Activation' limit.</returns>
		public Collection<string> FindActiveHardwareInChangesWithoutActivation(Guid recorderId)
		{
			// Unlike FindNonIcpHardwareInGrace, this does not filter on the license value, so
			// permanently licensed hardware still appears if it is in the replacement set.
			var licensedHardwareNotOnThisRecorder = _licensedHardware
				.Where(h => h.RecorderId != recorderId && !h.Icp)
				.Select(h => h.Mac);
			// The result holds only macs that are both in the replacement set and registered on
			// another recorder, each at most once.
			var enabledReplacements = _replacementHardware.Intersect(licensedHardwareNotOnThisRecorder);
			return new Collection<string>(enabledReplacements.ToList());
		}

		[DebuggerDisplay("{Mac}; {RecorderId}; {LicensedValue}")]
		private class HardwareDevice
		{
			public string Mac { get; private set; }
			public bool Icp { get; private set; }
			public Guid RecorderId { get; private set; }
			/// <summary>
			/// This stays 0 until set through UpdateHardwareLicenseValue. FindNonIcpHardwareInGrace
			/// treats DateTime.MaxValue.Ticks as a permanent license.
			/// </summary>
			public long LicensedValue { get; set; }

			public HardwareDevice(string mac, bool icp, Guid recorderId)
			{
				Mac = mac;
				Icp = icp;
				RecorderId = recorderId;
				LicensedValue = 0;
			}
		}

		[DebuggerDisplay("{Mac}; {DeviceIndex}; {Icp}; {RecorderId}; {LicensedValue}")]
		private class CameraFeed
		{
			public string Mac { get; private set; }
			public int DeviceIndex { get; private set; }
			public Guid RecorderId { get; private set; }
			public bool Icp { get; private set; }
			public int FeedCount { get; set; }
			/// <summary>
			/// The high 32 bits hold the pixel count and the low 32 bits hold the stream count, as
			/// passed to AddLicensedCameraFeed.
			/// </summary>
			public long LicensedValue { get; set; }

			public CameraFeed(string mac, int deviceIndex, Guid recorderId, bool icp, int feedCount, long licensedValue)
			{
				Mac = mac;
				DeviceIndex = deviceIndex;
				RecorderId = recorderId;
				Icp = icp;
				FeedCount = feedCount;
				LicensedValue = licensedValue;
			}
		}

		private class RecorderHardwareRelation
		{
			public string Mac { get; private set; }
			public Guid RecorderId { get; private set; }

			public RecorderHardwareRelation(string mac, Guid recorderId)
			{
				Mac = mac;
				RecorderId = recorderId;
			}
		}
	}
}
