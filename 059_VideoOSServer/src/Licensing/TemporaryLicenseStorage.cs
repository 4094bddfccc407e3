/*
 * Keeps temporary hardware and device licences in memory only. Hardware licences sit in a
 * dictionary keyed by MAC address with case ignored, and device licences in a list matched by MAC
 * address and unique device id. Adding replaces any licence with the same key, so each MAC
 * address, and each MAC address and device pair, holds at most one entry. The queries filter on
 * IsChangedWithoutActivation and on HasCurrentYearToken for a given activation date, and return
 * MAC addresses or device identifiers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// The temporary licences of hardware and devices changed without activation. The data component
    /// factory holds no component for stored temporary licences (their table and signature format
    /// stand nowhere in the tree), so nothing is loaded or persisted: the storage starts as one with
    /// no data and holds what the allocator adds while the server runs.
    /// </summary>
    internal sealed class TemporaryLicenseStorage : ITemporaryLicenseStorage
    {
        private readonly Dictionary<string, TemporaryLicense> _licenses = new Dictionary<string, TemporaryLicense>(StringComparer.OrdinalIgnoreCase);
        private readonly List<TemporaryDeviceLicense> _deviceLicenses = new List<TemporaryDeviceLicense>();

        /// <summary>
        /// Constant values that no member changes.
        /// </summary>
        public Guid Id => Guid.Empty;

        public Guid HomeSiteId => Guid.Empty;

        public string RSA => null;

        public void LoadData(IDataComponentFactory dataComponentFactory)
        {
        }

        public bool PersistData(IDataComponentFactory dataComponentFactory) => false;

        /// <summary>
        /// Nothing stored, so nothing to verify.
        /// </summary>
        public void Verify()
        {
        }

        /// <summary>
        /// The indexer replaces a licence stored under the same MAC address in any casing; a null
        /// MacAddress throws from the dictionary.
        /// </summary>
        public void AddLicense(TemporaryLicense temporaryLicense) => _licenses[temporaryLicense.MacAddress] = temporaryLicense;

        /// <summary>
        /// Null when no licence has the address.
        /// </summary>
        public TemporaryLicense FindLicense(string macAddress) => _licenses.TryGetValue(macAddress, out var license) ? license : null;

        /// <summary>
        /// Removing an unknown address does nothing.
        /// </summary>
        public void RemoveHardwareLicense(string macAddress) => _licenses.Remove(macAddress);

        public void AddDeviceLicense(TemporaryDeviceLicense temporaryDevLicense)
        {
            // Removing first keeps one entry per pair. The MAC address is compared without case,
            // but the unique id is compared with ==, so it must match exactly.
            RemoveDeviceLicense(temporaryDevLicense.MacAddress, temporaryDevLicense.UniqueIdentifier);
            _deviceLicenses.Add(temporaryDevLicense);
        }

        /// <summary>
        /// Returns the first match or null, with the same comparison rules as RemoveDeviceLicense.
        /// </summary>
        public TemporaryDeviceLicense FindDeviceLicense(string macAddress, string uniqueDeviceId) =>
            _deviceLicenses.FirstOrDefault(l => string.Equals(l.MacAddress, macAddress, StringComparison.OrdinalIgnoreCase) && l.UniqueIdentifier == uniqueDeviceId);

        public void RemoveDeviceLicense(string macAddress, string uniqueDeviceId) =>
            _deviceLicenses.RemoveAll(l => string.Equals(l.MacAddress, macAddress, StringComparison.OrdinalIgnoreCase) && l.UniqueIdentifier == uniqueDeviceId);

        /// <summary>
        /// Applied to every hardware and device licence; no entry is removed from either
        /// collection.
        /// </summary>
        public void ClearChangesWithoutActivationTokens()
        {
            foreach (var license in _licenses.Values)
                license.ClearChangesWithoutActivationToken();
            foreach (var license in _deviceLicenses)
                license.ClearChangesWithoutActivationToken();
        }

        /// <summary>
        /// Lists licences changed without activation that have no token for the given date, as
        /// their MAC addresses; a new collection is built on every call.
        /// </summary>
        public Collection<string> FindHardwareWithPreviousYearTokens(DateTime activated) =>
            new Collection<string>(_licenses.Values.Where(l => l.IsChangedWithoutActivation() && !l.HasCurrentYearToken(activated)).Select(l => l.MacAddress).ToList());

        public Collection<IHardwareDeviceItem> FindHardwareDevicesWithPreviousYearTokens(DateTime activated) =>
            new Collection<IHardwareDeviceItem>(_deviceLicenses.Where(l => l.IsChangedWithoutActivation() && !l.HasCurrentYearToken(activated))
                .Select(l => LicenseFactory.CreateHardwareDeviceItem(l.MacAddress, l.UniqueIdentifier)).ToList());

        /// <summary>
        /// Unlike the two queries above, this does not test IsChangedWithoutActivation: every
        /// hardware licence with a token for the date counts.
        /// </summary>
        public HashSet<string> LoadTemporaryHardwareChangesWithoutActivationIdentifiers(DateTime licenseActivatedDate) =>
            new HashSet<string>(_licenses.Values.Where(l => l.HasCurrentYearToken(licenseActivatedDate)).Select(l => l.MacAddress));

        /// <summary>
        /// Only the unique identifiers are kept, without the MAC address, so the same identifier on
        /// two hardware collapses into one entry.
        /// </summary>
        public HashSet<string> LoadTemporaryDeviceChangesWithoutActivationIdentifiers(DateTime licenseActivatedDate) =>
            new HashSet<string>(_deviceLicenses.Where(l => l.HasCurrentYearToken(licenseActivatedDate)).Select(l => l.UniqueIdentifier));
    }
}
