/*
 * Declares the contract between the recorder and a hardware driver, plus two services that a
 * driver is handed. A driver has an Id and exposes its devices, which callers find by device Guid,
 * by a device type string or by DeviceHwid. Configuration crosses the interface as XML strings:
 * Load receives the definition, hardware settings and event settings XML together with connection
 * data and device setup info. The AsXml properties and GetHardwareDefinitionXml return XML the
 * same way. Driver occurrences reach subscribers through HardwareDriverEvent, and IDisposable lets
 * the owner release a driver with using or Dispose.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// A hardware driver as the recorder loads and runs it (VideoOS.IO.Drivers.HardwareDriverBase
    /// implements it).
    /// </summary>
    public interface IDriver : IDisposable
    {
        Guid Id { get; }

        IDriverDevice[] Devices { get; }

        /// <summary>
        /// GetDevice and GetDeviceByHwid return a single device, while GetDevicesByType returns an
        /// array because several devices can share a type.
        /// </summary>
        IDriverDevice GetDevice(Guid deviceId);

        IDriverDevice[] GetDevicesByType(string deviceType);

        IDriverDevice GetDeviceByHwid(DeviceHwid deviceHwid);

        /// <summary>
        /// Connection address and credentials as the driver exposes them; SetCredentials takes a
        /// replacement user name and password pair.
        /// </summary>
        Uri Uri { get; }

        string UserName { get; }

        string Password { get; }

        string ProductId { get; }

        int DriverNumber { get; }

        string HardwareInformation { get; }

        string DefinitionAsXml { get; }

        string SettingsAsXml { get; }

        string EventConfigurationSettingsAsXml { get; }

        bool InitializeHardwareAndDeviceSettingsSupported { get; }

        /// <summary>
        /// Both services have setters, so they reach the driver by assignment rather than through
        /// Load's parameters.
        /// </summary>
        IDeviceMetaDataLookup MetaDataLookup { get; set; }

        IDriverProxyInstanceManager DriverProxyInstanceManager { get; set; }

        event EventHandler<DriverEventArgs> HardwareDriverEvent;

        /// <summary>
        /// Load takes everything as plain values: the proxy name and custom driver data as strings,
        /// all configuration as XML, and a sequence of IDeviceSetupInfo for the devices.
        /// </summary>
        void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName,
            string customDriverData, string productId, string definitionXml, string hardwareSettingsXml,
            string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection);

        string GetHardwareDefinitionXml();

        bool ApplyAllHardwareAndDeviceSettings(string settingsXml);

        bool InitializeHardwareAndDeviceSettings(string settingsXml);

        bool SetXmlCache(string key, string propertiesXml, string definitionXml);

        void UpdateSettings(string settingsXml);

        bool ApplyEventConfigurationSettings(string xml);

        void SetCredentials(string userName, string password);

        void Start();

        void Stop();

        void EnableSettingsUpdates();

        void DisableSettingsUpdates();

        void ChangePasswordOnSpecificUser(string newPassword, string targetUserName);

        void CreateUser(string newUserName, string newPassword, HardwareUserLevel newUserLevel);

        void DeleteUser(string deleteUserName);

        string GetUserList();

        string GetNetworkConfiguration();

        void SetNetworkConfiguration(string newIPAddress, string newMask, string newGateway);

        /// <summary>
        /// securePort is int?, so a caller can leave the port out by passing null.
        /// </summary>
        void SetupOperationalState(string newUserName, string newPassword, int? securePort);

        string StartFirmwareUpgrade(string firmwareFileName);

        /// <summary>
        /// Takes a session id string that selects the upgrade whose status is wanted;
        /// StartFirmwareUpgrade also returns a string.
        /// </summary>
        FirmwareUpgradeStatus GetFirmwareUpgradeStatus(string sessionId);

        bool CheckExternalRecorderRegistration(string externalRecorderAddress);
    }

    /// <summary>
    /// Looks up the display name (the name configured in the Management Client) of a device.
    /// </summary>
    public interface IDeviceMetaDataLookup
    {
        string DeviceDisplayName(Guid deviceID);
    }

    /// <summary>
    /// Assigns hardware to the instances of a driver proxy, so that no instance serves more
    /// streams than its limit.
    /// </summary>
    public interface IDriverProxyInstanceManager
    {
        /// <returns>The proxy name with the instance number appended.</returns>
        string AddHardwareToProxy(Guid hardwareId, int streamCount, string proxyName);

        void RemoveHardwareFromProxy(Guid hardwareId, string proxyName);
    }
}
