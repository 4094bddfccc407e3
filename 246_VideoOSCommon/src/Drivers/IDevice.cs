using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface used for all driver devices.
    /// </summary>
    [DeviceInterface("4226989E-3F33-45ba-8126-E857B6108BB8")]
    public interface IDevice
    {
        /// <summary>
        /// Will be raised by the driver when events actions or hardware status occur in the driver.
        /// </summary>
        event EventHandler<DriverEventArgs> DeviceDriverEvent;

        /// <summary>
        /// Returns the device ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Start the device.
        /// </summary>
        /// <param name="applyEventConfiguration">flag indicating whether the event configuration shall be destributed to the driver</param>
        void Start(bool applyEventConfiguration);

        /// <summary>
        /// Stops the device.
        /// </summary>
        void Stop();

        /// <summary>
        /// This method is called to start any frame feeds in the device.
        /// </summary>
        void StartFeed();

        /// <summary>
        /// This method is called to stop any frame feeds in the device.
        /// </summary>
        void StopFeed();

        /// <summary>
        /// Gets or sets the device type name.
        /// This is only used in the driver.
        /// </summary>
        string DeviceType { get; }

        /// <summary>
        /// This mehod is called whenever a new settings is applied to the device
        /// This is called after LoadXml has been called with the new settings.
        /// </summary>
        void ApplyActiveSettings();

        /// <summary>
        /// Update device with new configuration (XML format according to device DTD).
        /// This method is called whenever a new settings is applied to the device
        /// This method is called befor ApplyActiveSettings has been called with the new settings.
        /// </summary>
        /// <param name="XML">Device Settings XML</param>
        void UpdateSettings(string XML);

        /// <summary>
        /// Gets or sets the device settings XML.
        /// </summary>
        string SettingsAsXml { get; }

        /// <summary>
        /// Gets or sets an object for looking up device names. The object is injected by the hosting application
        /// No null checking is assumed to be done by the driver/device
        /// </summary>
        /// <remarks>
        /// This object should not be overridden by the driver.
        /// </remarks>
        IDeviceMetaDataLookup MetaDataLookup { get; set; }
    }

}
