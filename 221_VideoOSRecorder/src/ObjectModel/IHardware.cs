/*
 * Describes one piece of connected hardware driven by a driver. It covers identity and status
 * flags, credentials and connection details, and XML settings and definitions. It also holds its
 * device collection and administrative operations such as user, network and firmware management.
 * The driver is set up through LoadDriver or ReloadDriver with a HardwareConfiguration and run
 * with Start and Stop. The interface extends IDisposable, so whoever owns an implementation must
 * dispose it.
 */
using System;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IHardware : IDisposable
    {
        HardwareState RetrieveState();

        void SetCredentials(string userName, string password);

        Guid Id { get; }

        string Name { get; set; }

        Guid IdHardwareDriver { get; }

        bool Enabled { get; set; }

        bool Blocked { get; }

        bool IsStarted { get; set; }

        bool IsInError { get; }

        bool IsLicensed { get; set; }

        bool IsReadOnly { get; }

        bool IsConnectionBroken { get; set; }

        bool IsMacAddressUpdating { get; set; }

        Subtypes Subtype { get; set; }

        bool IsInterconnected { get; }

        bool IsDrarivelDriver { get; }

        void AddBlock(int hardwareBlockId);

        void RemoveBlock(int hardwareBlockId);

        /// <summary>
        /// One XML string carries both hardware and device settings, and the bool result reports
        /// the outcome of applying them together.
        /// </summary>
        bool ApplyAllHardwareAndDeviceSettings(string settingsXml);

        void EnableSettingsUpdates();

        void DisableSettingsUpdates();

        string RetrieveActualMacAddress();

        string ProductId { get; }

        string SettingsAsXml { get; }

        object StateSync { get; }

        string DefinitionAsXml { get; }

        string EventConfigurationSettingsAsXml { get; }

        string HardwareInformation { get; }

        Uri Uri { get; }

        string Username { get; }

        string Password { get; }

        DeviceCollection Devices { get; }

        void RemoveDevices();

        /// <summary>
        /// LoadDriver and ReloadDriver take the same HardwareConfiguration and both return a bool.
        /// </summary>
        bool LoadDriver(HardwareConfiguration settings);

        bool ReloadDriver(HardwareConfiguration settings);

        string RetrieveDefinitionMacAddress();

        void Start();

        void Stop();

        /// <summary>
        /// Cache entries are addressed by a string key and hold a definition XML and a properties
        /// XML together.
        /// </summary>
        bool SetXmlCache(string key, string definitionXml, string propertiesXml);

        bool DriverApplyEventConfigurationSettings(string xml);

        IDriverDevice GetDevice(Guid deviceId);

        IDriverDevice[] GetDevicesByType(string deviceType);

        string RetrieveHardwareDefinitionXml();

        void DriverUpdateSettings(string settingsXml);

        void ChangeCredentials(string newPassword, string targetUserName);

        string GetUserList();

        void DeleteUser(string deleteUserName);

        string GetNetworkConfiguration();

        void SetNetworkConfiguration(string newIPAddress, string newMask, string newGateway);

        void CreateUser(string newUserName, string newPassword, HardwareUserLevel userLevel);

        /// <summary>
        /// securePort is a nullable int, so the operational state can be set up without giving a
        /// port.
        /// </summary>
        void SetupOperationalState(string newUserName, string newPassword, int? securePort);

        /// <summary>
        /// The string returned here has the same type as the sessionId that
        /// GetFirmwareUpgradeStatus takes.
        /// </summary>
        string StartFirmwareUpgrade(string firmwareFileName);

        FirmwareUpgradeStatus GetFirmwareUpgradeStatus(string sessionId);

        bool CheckExternalRecorderRegistration(string externalRecorderAddress);
    }
}
