using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface used for all concrete driver implementations. 
    /// </summary>
    [DriverInterface("B7C9786D-99A5-47b1-BCF8-930747BFED91")]
    public interface IDriver
    {
        /// <summary>
        /// Returns the driver ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Returns the devices that exist in the driver.       
        /// The devices could be camera, audio, output, input.
        /// </summary>
        IDevice[] Devices { get; }

        /// <summary>
        /// Returns a device by the given DeviceID.
        /// </summary>
        /// <param name="DeviceID">Id of the device in the tree</param>
        /// <returns>Device associated with the given DeviceId</returns>
        IDevice GetDevice(Guid DeviceID);

        /// <summary>
        /// Returns a device by the given DeviceType (see IDevice and the different part interfaces).
        /// </summary>
        /// <param name="deviceType">See the _CLSID interfaces - camera, input, output, audio</param>
        /// <returns>Device associated with the given input</returns>
        IDevice[] GetDevicesByType(string deviceType);

        /// <summary>
        /// Gets the URI of the device.
        /// </summary>
        Uri Uri { get; }      

        /// <summary>
        /// Gets the username of the device.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// Gets the password of the device.
        /// </summary>
        string Password { get; }

        /// <summary>
        /// Gets the Vendor ID and Product ID of the device.
        /// </summary>
        string VendorProductID { get; }

        /// <summary>
        /// This method is called whenever new settings applied to the device
        /// </summary>
        void ApplyActiveSettings();

        /// <summary>
        /// Update driver with new driver settings (XML format according to 'driver_ChangeableSettings.xsd')
        /// Called when Management Client makes the settings change
        /// </summary>
        /// <param name="Xml">Driver Settings XML</param>
        void UpdateSettings(string Xml);

        /// <summary>
        /// Gets the driver settings XML.
        /// </summary>
        string SettingsAsXml { get; }

        /// <summary>
        /// Gets the definition XML.
        /// Returns the Definition XML, which defines the device capabilities of the driver. 
        /// </summary>
        string DefinitionAsXml { get; }

        /// <summary>
        /// Gets the hardware information XML.
        /// </summary>
        string HardwareInformationAsXml { get; }

        /// <summary>
        /// Start the Driver
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the Driver, and the devices it has.
        /// </summary>
        void Stop();

        /// <summary>
        /// Apply new event configuration from ManagementClient.
        /// </summary>
        /// <returns>Flag indicating whether the event configuration was applied</returns>
        bool ApplyEventConfiguration();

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
