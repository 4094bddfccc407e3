using System;
namespace VideoOS.Management.Server
{

    /// <summary>
    /// Driver settings per hardware and per device. Both update methods treat DateTime.MinValue as
    /// "use the current date", so passing default(DateTime) stamps the current time instead of the
    /// minimum value.
    /// </summary>
    public interface IDriverSettingsComponent : System.IDisposable

    {

        /// <summary>
        /// Query all driver settings belonging to specified hardware.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>Array of settings objects.</returns>
        string[] QueryAllSettingsByHardware(string hardwareId);


        /// <summary>
        /// Query the info regarding a hardware's driver settings.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns>The driver settings info.</returns>
        HardwareDriverSettingsInfo QueryHardwareDriverSettingsInfo(string hardwareId);


        /// <summary>
        /// Update hardware driver specific settings information.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="dateTime">The date time to set, if DateTime.MinValue current date will be used.</param>
        /// <param name="settingsXml">The settings xml.</param>
        void UpdateHardwareSettings(string hardwareId, DateTime dateTime, string settingsXml);

        /// <summary>
        /// Query the info regarding a device's driver settings.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>The driver settings info.</returns>
        DeviceDriverSettingsInfo QueryDeviceDriverSettingsInfo(string deviceId);


        /// <summary>
        /// Update device driver specific settings information.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="dateTime">The date time to set, if DateTime.MinValue current date will be used.</param>
        /// <param name="settingsXml">The settings xml.</param>
        /// <param name="sessionId">The session id.</param>
        void UpdateDeviceSettings(string deviceId, DateTime dateTime, string settingsXml, Guid sessionId);

    }

}
