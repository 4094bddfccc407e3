using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of hardware device information for device discovery and filtering operations.
    /// </summary>
    /// <remarks>
    /// This collection manages multiple <see cref="HardwareInfo"/> instances that represent
    /// specific hardware models during the device discovery process. When configured, the
    /// collection filters device discovery to only include devices that match the specified
    /// hardware models. This is particularly useful for targeting specific camera models or
    /// devices with known capabilities and communication protocols during ONVIF-based discovery.
    /// </remarks>
    public class HardwareInfoCollection : Collection<HardwareInfo>
    {
        /// <summary>
        /// Adds a new hardware device model to the collection for discovery filtering.
        /// </summary>
        /// <param name="id">
        /// The manufacturer ID from the ONVIF vendor database that uniquely identifies
        /// the hardware model to be discovered.
        /// </param>
        /// <returns>
        /// The newly created and added <see cref="HardwareInfo"/> instance, which can be
        /// further configured with authentication credentials if needed.
        /// </returns>
        /// <remarks>
        /// This method creates a hardware model entry without authentication credentials.
        /// If the target device requires authentication, use the
        /// <see cref="Add(string, string, string)"/> method with credentials, or set the
        /// credentials directly on the returned <see cref="HardwareInfo"/> instance.
        /// </remarks>
        public HardwareInfo Add(string id)
        {
            // The returned instance is the one stored, so setting credentials on it afterwards
            // changes the collection entry.
            HardwareInfo hardwareInfo = new HardwareInfo(id);
            // Duplicate manufacturer ids are allowed; no lookup is done before adding.
            Add(hardwareInfo);
            return hardwareInfo;
        }

        /// <summary>
        /// Adds a new hardware device model with authentication credentials to the collection
        /// for discovery filtering.
        /// </summary>
        /// <param name="id">
        /// The manufacturer ID from the ONVIF vendor database that uniquely identifies
        /// the hardware model to be discovered.
        /// </param>
        /// <param name="userName">
        /// The username required to authenticate with devices of this model. Use
        /// <see cref="Server.NoUser"/> if these devices do not require authentication.
        /// </param>
        /// <param name="password">
        /// The password required to authenticate with devices of this model. Use
        /// <see cref="Server.NoPassword"/> if these devices do not require authentication.
        /// </param>
        /// <returns>
        /// The newly created and added <see cref="HardwareInfo"/> instance with the
        /// specified authentication credentials.
        /// </returns>
        /// <remarks>
        /// This method creates a hardware model entry with the specified authentication
        /// credentials that will be used during the discovery process when attempting
        /// to connect to devices matching this hardware model.
        /// </remarks>
        public HardwareInfo Add(string id, string userName, string password)
        {
            // Credentials are stored per hardware entry and appear as attributes under the
            // server's HardwareCollection.
            HardwareInfo hardwareInfo = new HardwareInfo(id, userName, password);
            // No dedupe here either; a repeated id just adds another entry with its own
            // credentials.
            Add(hardwareInfo);
            return hardwareInfo;
        }
    }
}
