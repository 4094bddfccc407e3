using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems
{
    /// <summary>
    /// Extends interface <see cref="IDeviceDataHandler"/> with supported device data utilities
    /// to handle the localization of data for specific device type.
    /// </summary>
    internal interface ISupportedDeviceDataHandler : IDeviceDataHandler
    {
        /// <summary>
        /// Model of data for the Gis Map.
        /// </summary>
        [NotNull] IGisMapModel GisMapModel { get; }
    }
}
