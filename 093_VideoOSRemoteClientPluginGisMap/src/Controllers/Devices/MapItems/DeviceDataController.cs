using System;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices.MapItems
{
    /// <summary>
    /// Handles the direct access to the data of device map items.
    /// </summary>
    internal sealed class DeviceDataController : IDeviceDataController
    {
        /// <summary>
        /// Head of the handler chain; every lookup enters at the camera handler.
        /// </summary>
        [NotNull] private IDeviceDataHandler DeviceDataHandler { get; }

        /// <summary>
        /// Creates a new instance of <see cref="DeviceDataController"/>.
        /// </summary>
        /// <param name="gisMapModel">Structured Input Data</param>
        public DeviceDataController(IGisMapModel gisMapModel)
        {
            // Fails early on a null model, since each handler in the chain keeps this same model.
            gisMapModel.NullCheck(nameof(gisMapModel));
            // "Chain of responsibility" design pattern (or a kind of).
            DeviceDataHandler = new CameraDataHandler(gisMapModel,
                new InputDataHandler(gisMapModel,
                    new OutputDataHandler(gisMapModel,
                        new MicrophoneDataHandler(gisMapModel,
                            new NotFoundDeviceDataHandler()))));
        }
        #region IDeviceDataController Members

        /// <summary>
        /// Gets the data for a device given by its kind and id(object id).
        /// </summary>
        /// <param name="kind">Type of the device map item (e.g.: Camera, Input, Output, etc.)</param>
        /// <param name="objectId">Unique Id of the map item</param>
        /// <returns>Wrapper around the device map object containing all the related map data.</returns>
        public IDeviceData GetDeviceData(Guid kind, Guid objectId)
        {
            // The request is passed along in the order camera, input, output, microphone; whatever
            // the last handler in the chain returns covers every kind that no earlier handler
            // takes.
            return DeviceDataHandler.HandleGetDeviceData(kind, objectId);
        }
        #endregion
    }
}
