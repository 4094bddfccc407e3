using System;
using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// The hardware info object describes a piece of hardware (not devices) and a points
    /// towards net addresses, and ports count for a piece of hardware
    /// </summary>
    public interface IHardwareInfo
    {
        /// <summary>
        /// RecorderId ties this entry to one recording server;
        /// ILicenseCountManager.GetRelatedRecordingServers can return several servers for one MAC,
        /// so one unit may appear as several entries.
        /// </summary>
        Guid Id { get; }
        Guid RecorderId { get; }
        string Name { get; }

        /// <summary>
        /// If the hardware has more than one NIC, each NIC can have a different MAC address
        /// Then only the first MAC address will be used
        /// Also the same hardware might be reported from more than one recording server - each would have the same MAC address
        /// </summary>
        /// <value>The mac address.</value>
        string MacAddress { get; }
        /// <summary>
        /// The hashed form is what ILicenseDocument.IsMacAddressLicensedHash takes, while
        /// IsMacAddressLicensed takes the plain MacAddress.
        /// </summary>
        string MacAddressHashed { get; }
        string SerialNumber { get; }
        string DriverName { get; }
        string DriverNameUpper { get; }
        string DriverVersion { get; }
        int DriverNumber { get; }
        string DetectedModel { get; }
        string DetectedModelUpper { get; }
        bool IsInterconnectedProduct { get; }
        bool IsCalvavel { get; }
        string LicenseMethod { get; set; }

        /// <summary>
        /// Has this hardware device benn validated to be in the <see cref="ILicenseWhitelist">whitelist</see>, if it is this variable is set
        /// </summary>
        HardwareWhitelistStatus WhitelistStatus { get; set; }

        string VendorProductId { get; }

        /// <summary>
        /// Total number of license units (30 units + number of channels) the recoding server says this hardware currently requires
        /// </summary> 
        int LicenseCount { get; set; }

        /// <summary>
        /// Number of channel license units the hardware currently requires (equials the amount of hardware codecs reported)
        /// </summary>
        int ChannelLicenseCount { get; set; }

        bool Enabled { get; }

        /// <summary>
        /// Both have only getters, but they are dictionaries, so their contents can still be added
        /// to or counted up with IncrementCount.
        /// </summary>
        IFeedDictionary Feeds { get; }
        IPortDictionary Ports { get; }
        /// <summary>
        /// Devices and the four device lists below are List objects, so whoever holds one can add
        /// or remove entries despite the missing setter.
        /// </summary>
        List<IDeviceInfo> Devices { get; }

        /// <summary>
        /// This is used by recording server to pass on information about the state of this hardware. The changes computed by the client must prevail
        /// </summary>
        HardwareLicenseState LicenseState { get; set; }

        List<IDeviceInfo> EnabledCameras { get; }

        List<IDeviceInfo> EnabledDevices { get; }

        List<IDeviceInfo> CameraDevices { get; }

        List<IDeviceInfo> EnabledNonCameraDevices { get; }

        /// <summary>
        /// Gets whether this hardware has any enabled cameras
        /// </summary>
        bool HasEnabledCameras { get; }

        /// <summary>
        /// Gets whether this hardware has any activated cameras
        /// </summary>
        bool HasActivatedCameras { get; }

        /// <summary>
        /// Gets whether this hardware has any camera devices
        /// </summary>
        bool HasCameraDevices { get; }

        /// <summary>
        /// Gets whether this hardware has any final camera device licenses
        /// </summary>
        bool HasLicensedCameras { get; }

        /// <summary>
        /// Gets the indexes of cameras that is enabled.
        /// </summary>
        /// <value>The enabled camera indexes.</value>
        int[] EnabledCameraIndexes { get; }
    }
}
