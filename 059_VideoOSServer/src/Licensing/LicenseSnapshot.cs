/*
 * Builds a working copy of the licence state for the licence engine. The constructor copies the
 * store's three licence dictionaries under the store's lock and projects the configured recorders,
 * hardware and devices into info objects. After that, licences are added, changed and removed only
 * in the copies, each marked with an UpdateType of Insert, Update, Delete or None. Lookups treat
 * Delete entries as absent. SaveChanges applies the marked entries to the shared store under the
 * same lock and resets every mark to None, so the snapshot keeps working after a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// The licence view of the configuration: its recording servers with their hardware and devices
    /// (MAC address, serial number and detected model from the hardware's settings, driver name and
    /// version from its definition), and the recorder, hardware and device licences of the licence
    /// store, changed here and written back by SaveChanges. The store (LicenseStore) holds what the
    /// licence engine allocated while the server runs: the licence tables stand nowhere, so it starts
    /// with no licences, and nothing is licensed until the engine allocates it.
    /// </summary>
    internal sealed class LicenseSnapshot : ILicenseSnapshot
    {
        private readonly LicenseStore _store;
        /// <summary>
        /// Recorder id to its info, filled only by the constructor.
        /// </summary>
        private readonly Dictionary<Guid, IRecorderInfo> _recorders = new Dictionary<Guid, IRecorderInfo>();
        /// <summary>
        /// The dictionaries are new, but the licence objects in them are the store's own
        /// references, so setting UpdateType on one is also visible through the store. Entries
        /// marked Delete stay here until SaveChanges removes them.
        /// </summary>
        private readonly Dictionary<Guid, IRecorderLicenseInfo> _recorderLicenses;
        private readonly Dictionary<string, IHardwareLicenseInfo> _hardwareLicenses;
        private readonly Dictionary<string, IDeviceLicenseInfo> _deviceLicenses;

        public LicenseSnapshot(ConfigurationManager configurationManager, LicenseStore store, bool? enabled)
        {
            _store = store;
            // Both the constructor and SaveChanges lock the store instance itself around access to
            // its three dictionaries.
            lock (store)
            {
                _recorderLicenses = new Dictionary<Guid, IRecorderLicenseInfo>(store.RecorderLicenses);
                // The comparer is passed explicitly, so a MAC address in any casing finds the same
                // licence here as in the store.
                _hardwareLicenses = new Dictionary<string, IHardwareLicenseInfo>(store.HardwareLicenses, StringComparer.OrdinalIgnoreCase);
                _deviceLicenses = new Dictionary<string, IDeviceLicenseInfo>(store.DeviceLicenses, StringComparer.OrdinalIgnoreCase);
            }

            foreach (VideoOS.Common.Integration.Configuration.Recorder recorder in configurationManager.Recorders.Values)
            {
                // A null filter takes every recorder. True or false keeps only recorders whose
                // Enabled equals it, so a snapshot built with false sees only disabled ones.
                if (enabled.HasValue && recorder.Enabled != enabled.Value)
                    continue;
                IRecorderInfo recorderInfo = LicenseFactory.CreateRecorder(recorder.ID, recorder.Enabled, string.Empty);
                foreach (IPHardware hardware in recorder.Hardware)
                {
                    // The MAC address is upper-cased, so '00:1a' becomes '00:1A'; a missing MAC
                    // address gives an empty string, and a missing serial number, definition name,
                    // version or detected model gives 'Unknown'.
                    var hardwareInfo = LicenseFactory.CreateNewHardwareInfo(hardware.ID, recorder.ID, hardware.Name, hardware.Enabled,
                        (hardware.SettingUtilities.MacAddress ?? string.Empty).ToUpperInvariant(), hardware.SettingUtilities.SerialNumber ?? "Unknown",
                        hardware.Definition?.Name ?? "Unknown", hardware.Definition?.Version ?? "Unknown", hardware.DriverNumber,
                        hardware.Settings.GetValueByTypeId("hardware", TypeReferenceIds.DetectedModelName.ToString()) ?? "Unknown",
                        hardware.ProductId, hardware.IsInterconnectedProduct, new List<IDeviceInfo>());
                    foreach (Device device in hardware.Devices)
                    {
                        // Each device info is given the hardware info it belongs to as its last
                        // argument.
                        hardwareInfo.Devices.Add(LicenseFactory.CreateNewDeviceInfo(device.ID, device.ID, device.DeviceType, device.Index, device.Enabled, hardwareInfo));
                    }
                    recorderInfo.AddHardware(hardwareInfo);
                }
                // Indexer assignment means a recorder id met twice keeps its last info.
                _recorders[recorder.ID] = recorderInfo;
            }
        }

        public IEnumerable<IRecorderInfo> Recorders => _recorders.Values;

        public IRecorderInfo GetRecorder(Guid recorderId) => _recorders.TryGetValue(recorderId, out var recorder) ? recorder : null;

        /// <summary>
        /// Recomputed from the recorder infos on every use.
        /// </summary>
        private IEnumerable<IHardwareInfo> AllHardware => _recorders.Values.SelectMany(r => r.Hardware);

        /// <summary>
        /// Returns the first match in recorder order, or null. Case is ignored, so any casing finds
        /// the upper-cased address stored by the constructor.
        /// </summary>
        public IHardwareInfo FindHardwareByMacAddress(string macAddress) =>
            AllHardware.FirstOrDefault(h => string.Equals(h.MacAddress, macAddress, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Hardware whose licence runs out (a licence short of the permanent one) on the other
        /// recording servers.
        /// </summary>
        public IEnumerable<IHardwareInfo> FindHardwareInGrace(Guid excludedRecorderId, bool isIcp) =>
            AllHardware.Where(h => h.RecorderId != excludedRecorderId && h.IsInterconnectedProduct == isIcp
                                   && GetHardwareLicense(h) is IHardwareLicenseInfo license && license.License < DateTime.MaxValue.Ticks).ToList();

        /// <summary>
        /// ToList fixes the result, so marks changed later do not alter a list already returned.
        /// </summary>
        public IEnumerable<IRecorderLicenseInfo> RecorderLicensesWithAnyChange => _recorderLicenses.Values.Where(Changed).ToList();

        /// <summary>
        /// Exact match on the mark, so asking for None lists the licences unchanged since the last
        /// save or reset.
        /// </summary>
        public IEnumerable<IRecorderLicenseInfo> RecorderLicensesByState(LicenseUpdateAction state) => _recorderLicenses.Values.Where(l => l.UpdateType == state).ToList();

        public IEnumerable<IHardwareLicenseInfo> HardwareLicensesWithAnyChange => _hardwareLicenses.Values.Where(l => Changed(l.UpdateType)).ToList();

        public IEnumerable<IHardwareLicenseInfo> HardwareLicensesByState(LicenseUpdateAction state) => _hardwareLicenses.Values.Where(l => l.UpdateType == state).ToList();

        public IEnumerable<IDeviceLicenseInfo> DeviceLicensesWithAnyChange => _deviceLicenses.Values.Where(l => Changed(l.UpdateType)).ToList();

        public IEnumerable<IDeviceLicenseInfo> DeviceLicensesByState(LicenseUpdateAction state) => _deviceLicenses.Values.Where(l => l.UpdateType == state).ToList();

        /// <summary>
        /// Recorder licences go through the same rule as the other kinds.
        /// </summary>
        private static bool Changed(IRecorderLicenseInfo license) => Changed(license.UpdateType);

        /// <summary>
        /// Only these three marks count as changed; None or any other value does not.
        /// </summary>
        private static bool Changed(LicenseUpdateAction action) => action == LicenseUpdateAction.Insert || action == LicenseUpdateAction.Update || action == LicenseUpdateAction.Delete;

        /// <summary>
        /// Stays true until SaveChanges or ResetUpdateStatuses sets every mark back to None.
        /// </summary>
        public bool LicenseUpdated => RecorderLicensesWithAnyChange.Any() || HardwareLicensesWithAnyChange.Any() || DeviceLicensesWithAnyChange.Any();

        /// <summary>
        /// Counts inserts that are not yet saved, and leaves out licences marked for removal.
        /// </summary>
        public int HardwareLicenseCount => _hardwareLicenses.Values.Count(l => l.UpdateType != LicenseUpdateAction.Delete);

        /// <summary>
        /// Writes the changed licences to the store (deleted ones leave it) and marks them unchanged.
        /// </summary>
        public void SaveChanges()
        {
            lock (_store)
            {
                Save(_recorderLicenses, _store.RecorderLicenses, l => l.UpdateType);
                Save(_hardwareLicenses, _store.HardwareLicenses, l => l.UpdateType);
                Save(_deviceLicenses, _store.DeviceLicenses, l => l.UpdateType);
            }
            ResetUpdateStatuses();
        }

        private static void Save<TKey, TLicense>(Dictionary<TKey, TLicense> licenses, Dictionary<TKey, TLicense> store, Func<TLicense, LicenseUpdateAction> updateType)
        {
            // ToList walks a copy of the pairs, because deleted entries are removed from the
            // dictionary being iterated.
            foreach (var pair in licenses.ToList())
            {
                if (updateType(pair.Value) == LicenseUpdateAction.Delete)
                {
                    // Removing a key the store lacks, such as a licence inserted and removed
                    // before any save, does nothing.
                    store.Remove(pair.Key);
                    licenses.Remove(pair.Key);
                }
                else if (Changed(updateType(pair.Value)))
                {
                    // Insert and Update both overwrite by key, so an insert over an existing store
                    // entry replaces it.
                    store[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Every unlicensed hardware and device is tracked (the store has no limit), so they show
        /// as not licensed rather than untracked.
        /// </summary>
        public bool AddUnlicensedHardware(IHardwareInfo hardwareInfo) => true;

        public bool AddUnlicensedDevice(IDeviceInfo deviceInfo) => true;

        public void AddRecorderLicense(IRecorderLicenseInfo recorderLicenseInfo)
        {
            // Marked Insert even when a licence with that id already exists, in which case the
            // indexer replaces it here and the next save replaces it in the store.
            recorderLicenseInfo.UpdateType = LicenseUpdateAction.Insert;
            _recorderLicenses[recorderLicenseInfo.Id] = recorderLicenseInfo;
        }

        /// <summary>
        /// A licence marked Delete reads as null, so removals take effect for readers before
        /// SaveChanges.
        /// </summary>
        public IRecorderLicenseInfo GetRecorderLicense(Guid recorderId) =>
            _recorderLicenses.TryGetValue(recorderId, out var license) && license.UpdateType != LicenseUpdateAction.Delete ? license : null;

        public void RemoveRecorderLicense(Guid recorderId)
        {
            // Only marks the licence; an unknown id is ignored and the entry stays until
            // SaveChanges.
            if (_recorderLicenses.TryGetValue(recorderId, out var license))
                license.UpdateType = LicenseUpdateAction.Delete;
        }

        public int RecorderLicenseCount() => _recorderLicenses.Values.Count(l => l.UpdateType != LicenseUpdateAction.Delete);

        public void AddHardwareLicense(IHardwareLicenseInfo hardwareLicenseInfo)
        {
            hardwareLicenseInfo.UpdateType = LicenseUpdateAction.Insert;
            // Stored under the licence's UniqueIdentifier, while the hardware lookups below use
            // the hardware's MAC address, so the licence is found only when the two values are
            // equal ignoring case.
            _hardwareLicenses[hardwareLicenseInfo.UniqueIdentifier] = hardwareLicenseInfo;
        }

        public IHardwareLicenseInfo GetHardwareLicense(IHardwareInfo hardwareInfo) =>
            _hardwareLicenses.TryGetValue(hardwareInfo.MacAddress, out var license) && license.UpdateType != LicenseUpdateAction.Delete ? license : null;

        /// <summary>
        /// A licence that runs out at the date; the hardware gets one when it has none.
        /// </summary>
        public void SetHardwareLicenseExpire(IHardwareInfo hardwareInfo, DateTime expireDate)
        {
            // A licence marked Delete reads as none here, so a fresh licence is created and
            // replaces it under Insert.
            var license = GetHardwareLicense(hardwareInfo);
            // The licence is issued now and carries the expiry as ticks. An existing licence is
            // marked Update only when UpdateExpireDate returns true, and one still marked Insert
            // keeps Insert so the save treats it as new.
            if (license == null)
                AddHardwareLicense(LicenseFactory.CreateHardwareLicenseInfo(hardwareInfo, DateTime.UtcNow, expireDate.Ticks));
            else if (license.UpdateExpireDate(expireDate) && license.UpdateType != LicenseUpdateAction.Insert)
                license.UpdateType = LicenseUpdateAction.Update;
        }

        public void RemoveHardwareLicense(IHardwareInfo hardwareInfo)
        {
            if (_hardwareLicenses.TryGetValue(hardwareInfo.MacAddress, out var license))
                license.UpdateType = LicenseUpdateAction.Delete;
        }

        /// <summary>
        /// DateTime.MinValue when the hardware has no licence.
        /// </summary>
        public DateTime GetHardwareLicenseExpireDate(IHardwareInfo hardwareInfo) => GetHardwareLicense(hardwareInfo)?.ExpireDate ?? DateTime.MinValue;

        public void AddDeviceLicense(IDeviceLicenseInfo deviceLicenseInfo)
        {
            deviceLicenseInfo.UpdateType = LicenseUpdateAction.Insert;
            // Device licences are stored and looked up by the same UniqueIdentifier, unlike
            // hardware.
            _deviceLicenses[deviceLicenseInfo.UniqueIdentifier] = deviceLicenseInfo;
        }

        public IDeviceLicenseInfo GetDeviceLicense(IDeviceInfo deviceInfo) =>
            _deviceLicenses.TryGetValue(deviceInfo.UniqueIdentifier, out var license) && license.UpdateType != LicenseUpdateAction.Delete ? license : null;

        /// <summary>
        /// DateTime.MinValue when the device has no licence or its licence is marked Delete.
        /// </summary>
        public DateTime GetDeviceLicenseExpireDate(IDeviceInfo deviceInfo) => GetDeviceLicense(deviceInfo)?.Expires ?? DateTime.MinValue;

        public void SetDeviceLicenseExpire(IDeviceInfo deviceInfo, DateTime expireDate)
        {
            var license = GetDeviceLicense(deviceInfo);
            // Same rule as for hardware: a new licence when there is none, otherwise Update only
            // on a true result, keeping Insert.
            if (license == null)
                AddDeviceLicense(LicenseFactory.CreateDeviceLicenseInfo(deviceInfo, DateTime.UtcNow, expireDate.Ticks));
            else if (license.UpdateExpireDate(expireDate) && license.UpdateType != LicenseUpdateAction.Insert)
                license.UpdateType = LicenseUpdateAction.Update;
        }

        public void RemoveDeviceLicense(IDeviceInfo deviceInfo)
        {
            if (_deviceLicenses.TryGetValue(deviceInfo.UniqueIdentifier, out var license))
                license.UpdateType = LicenseUpdateAction.Delete;
        }

        public void ResetUpdateStatuses()
        {
            // Besides its use by SaveChanges, calling this alone drops pending changes without
            // saving them. Licences marked Delete then become visible again, and unsaved inserts
            // stay in the snapshot but not in the store.
            foreach (var license in _recorderLicenses.Values)
                license.UpdateType = LicenseUpdateAction.None;
            foreach (var license in _hardwareLicenses.Values)
                license.UpdateType = LicenseUpdateAction.None;
            foreach (var license in _deviceLicenses.Values)
                license.UpdateType = LicenseUpdateAction.None;
        }
    }

    /// <summary>
    /// The licences the licence engine allocated, kept while the server runs (see LicenseSnapshot).
    /// </summary>
    internal sealed class LicenseStore
    {
        /// <summary>
        /// Shared by every snapshot; access is made while holding the lock on the store instance,
        /// as LicenseSnapshot does.
        /// </summary>
        public Dictionary<Guid, IRecorderLicenseInfo> RecorderLicenses { get; } = new Dictionary<Guid, IRecorderLicenseInfo>();
        public Dictionary<string, IHardwareLicenseInfo> HardwareLicenses { get; } = new Dictionary<string, IHardwareLicenseInfo>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, IDeviceLicenseInfo> DeviceLicenses { get; } = new Dictionary<string, IDeviceLicenseInfo>(StringComparer.OrdinalIgnoreCase);
    }
}
