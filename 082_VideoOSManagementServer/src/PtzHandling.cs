using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// PTZ functionality in the ServerCommandService.
    /// </summary>
    public sealed class PtzHandling
    {
        /// <summary>
        /// All members are static; the private constructor keeps the class from being instantiated.
        /// </summary>
        private PtzHandling()
        {
        }

        #region Web service API

        /// <summary>
        /// Gets the presets.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="deviceId">The deices id.</param>
        /// <returns></returns>
        internal static PresetInfo[] GetPresets(IGeminiRequestContext requestContext, Guid deviceId)
        {
            try
            {
                // The device id is passed on as a string.
                var presets = DevicePtzPresets.QueryPtzPresets(requestContext, deviceId.ToString());
                List<PresetInfo> presetInfos = new List<PresetInfo>();

                foreach (var preset in presets)
                {
                    var presetInfo = new PresetInfo();
                    presetInfo.Id = preset.Id;
                    presetInfo.Locked = preset.Locked;
                    presetInfo.Name = preset.Name;
                    presetInfo.Position = new PositionInfo();
                    presetInfo.Position.Pan = preset.PtzArgs.Pan;
                    presetInfo.Position.Tilt = preset.PtzArgs.Tilt;
                    presetInfo.Position.Zoom = preset.PtzArgs.Zoom;
                    presetInfos.Add(presetInfo);
                }

                // A device with no presets gives an empty array, not null.
                return presetInfos.ToArray();
            }
            catch (Exception e)
            {
                // Failures go through the shared handler and are rethrown with their original
                // stack trace.
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }


        /// <summary>
        /// Deletes a preset.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="presetId">The preset id.</param>
        /// <param name="deviceId">The device id.</param>
        internal static void DeletePresets(IGeminiRequestContext requestContext, Guid presetId, Guid deviceId)
        {
            try
            {
                // RemovePtzPreset takes the device id first, the reverse of this method's
                // parameter order.
                DevicePtzPresets.RemovePtzPreset(requestContext, deviceId.ToString(), presetId.ToString());
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Creates a preset at a device.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="name">The preset name.</param>
        /// <returns>The created preset id.</returns>
        internal static Guid CreatePreset(IGeminiRequestContext requestContext, Guid deviceId, string name)
        {
            try
            {
                // The id is generated here, not by the device. It is returned only when
                // AddPtzPreset returns without throwing.
                var presetId = Guid.NewGuid();
                DevicePtzPresets.AddPtzPreset(requestContext, deviceId.ToString(), presetId.ToString(), name, string.Empty, false, false);
                return presetId;
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Updates a preset name.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="id">The preset id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="newName">The new name.</param>
        internal static void UpdatePresetName(IGeminiRequestContext requestContext, Guid id, Guid deviceId, string newName)
        {
            try
            {
                // Only the name is supplied; all other arguments are passed as null.
                DevicePtzPresets.UpdatePtzPreset(requestContext, deviceId.ToString(), id.ToString(), newName, null, null, null, null, null, null);
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Updates the position at a preset.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="id">The preset id.</param>
        /// <param name="deviceId">The device id.</param>
        internal static void UpdatePresetPosition(IGeminiRequestContext requestContext, Guid id, Guid deviceId)
        {
            try
            {
                // Here the preset id comes first, the reverse of RemovePtzPreset and
                // UpdatePtzPreset.
                DevicePtzPresets.UpdatePresetPosition(requestContext, id.ToString(), deviceId.ToString());
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Updates the preset order.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="presetIds">The preset ids.</param>
        internal static void UpdatePresetOrder(IGeminiRequestContext requestContext, Guid deviceId, Guid[] presetIds)
        {
            try
            {
                // A null presetIds array throws in Select and is reported through the handler
                // below.
                string[] ptzPresetList = presetIds.Select(f => f.ToString()).ToArray();
                // An empty list is accepted and makes no call, so the stored order is left as it
                // was.
                if (ptzPresetList?.Length == 0) //legacy - ignore
                {
                    return;
                }
                else
                {
                    DevicePtzPresets.UpdatePtzPresetOrder(requestContext, deviceId.ToString(), ptzPresetList);
                }
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        #endregion
    }
}
