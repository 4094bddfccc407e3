using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab to manage a Recording Server (Devices, IPHardware, Recorders and DeviceGroups).
    /// </summary>
    public interface ITabPluginUserControlRecorder : ITabPluginUserControl, IPersistable
    {
        /// <summary>
        /// Gets the unique plugin id. To be used with DRARIVELTabPlugin for specific types of devices and objects.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Called by the client application to control if a plugin can switch to display controls to manage a new recorder object.
        /// </summary>
        /// <param name="devices">The device list.</param>
        /// <param name="hardware">The IPHardware list.</param>
        /// <param name="recorders">The recorder list.</param>
        /// <param name="deviceGroups">The device group list.</param>
        /// <returns>True if control can be switched.</returns>
        bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups);
    }
}
