/*
 * Defines temporary storage for license session data, loaded and persisted through a data
 * component factory. It holds hardware licenses keyed by MAC address, and device licenses keyed by
 * MAC address plus unique device id.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Interface for class used for temporally storage of license session data.
    /// </summary>
    internal interface ITemporaryLicenseStorage : ITemporaryChangesWithoutActivation
    {
        Guid Id { get; }
        Guid HomeSiteId { get; }
        string RSA { get; }

        void LoadData(IDataComponentFactory dataComponentFactory);
        bool PersistData(IDataComponentFactory dataComponentFactory);

        void Verify();

        void AddLicense(TemporaryLicense temporaryLicense);
        TemporaryLicense FindLicense(string macAddress);
        void RemoveHardwareLicense(string macAddress);

        /// <summary>
        /// Device licenses need both the MAC address and the unique device id to be found or
        /// removed, while hardware licenses need only the MAC address.
        /// </summary>
        void AddDeviceLicense(TemporaryDeviceLicense temporaryDevLicense);
        TemporaryDeviceLicense FindDeviceLicense(string macAddress, string uniqueDeviceId);
        void RemoveDeviceLicense(string macAddress, string uniqueDeviceId);

        void ClearChangesWithoutActivationTokens();
        /// <summary>
        /// Both previous-year lookups take an activation time. One returns MAC address strings and
        /// the other returns hardware device items.
        /// </summary>
        Collection<string> FindHardwareWithPreviousYearTokens(DateTime activated);
        Collection<IHardwareDeviceItem> FindHardwareDevicesWithPreviousYearTokens(DateTime activated);
    }
}
