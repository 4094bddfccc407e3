using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    /// <summary>
    /// Helper class containing methods for adding Cameras to the Map.
    /// </summary>
    internal class AddCamerasHelper
    {
        /// <summary>
        /// The DeviceIds of the Cameras added to the Map by the User.
        /// </summary>
        private static HashSet<Guid> _camerasCreatedByUser = new HashSet<Guid>();

        /// <summary>
        /// Removes the Id of a Camera from the Set of <see cref="_camerasCreatedByUser"/> if it is contained. Otherwise nothing is changed.
        /// </summary>
        /// <param name="deviceId">The DeviceId of the Camera.</param>
        /// <returns>true, if the Camera Id did exist in the Set; false, otherwise</returns>
        internal static bool TryRemoveIdOfCameraAddedByUser(Guid deviceId)
        {
            // Only the Contains result decides the return value; Remove alone would change the set
            // the same way.
            if (_camerasCreatedByUser.Contains(deviceId))
            {
                _camerasCreatedByUser.Remove(deviceId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds cameras and their view zones at a point or on a level, and shows one warning if any
        /// of them could not be added.
        /// </summary>
        internal static async Task AddCameras(IGisMapModel model, IEnumerable<Guid> cameraDeviceIds, GisMapData.Common.MapPoint gisPoint, MapLevel toLevel, MapItemConstructorActions constructorAction)
        {
            // An empty request does nothing, so no ids are stored and no dialog appears.
            if (!cameraDeviceIds.Any())
            {
                return;
            }

            // Ids are recorded only for a full construction, and they stay in the set until
            // TryRemoveIdOfCameraAddedByUser takes them out.
            if (constructorAction == MapItemConstructorActions.All)
            {
                // lets backup the Ids of the Cameras to be added, so our MapLayers can correctly handle them during the creation of the MapItems
                cameraDeviceIds.ForEach(id => _camerasCreatedByUser.Add(id));
            }

            var addedCameras = await model.ModelController.AddCameraAndViewZoneMapItems(cameraDeviceIds, gisPoint, toLevel, model.LoadTokenFactory(), constructorAction);

            // The count gap alone decides whether the warning appears; ids that come back but were
            // not asked for would hide a failure.
            if (cameraDeviceIds.Count() > addedCameras.Count())
            {
                string text;
                // A single camera gets a short message; several get a count plus their names.
                if (cameraDeviceIds.Count() > 1)
                {
                    var failedCameras = string.Empty;
                    var index = 0;
                    foreach (var fail in cameraDeviceIds.Where(x => !addedCameras.Contains(x)))
                    {
                        // A camera missing from the server configuration is listed by its Guid
                        // instead.
                        var cam = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(fail);
                        failedCameras += Environment.NewLine + (cam != null ? cam.Name : fail.ToString());
                        index++;
                        // At most 20 names are listed, followed by "...", so a large failed batch
                        // keeps the dialog a usable size.
                        if (index >= 20)
                        {
                            failedCameras += Environment.NewLine + "...";
                            break;
                        }
                    }
                    // Format arguments are failed count, requested count and the name list, for
                    // example 3 of 10 with three names.
                    text = string.Format(Strings.CannotAddCamerasMessageBoxText, cameraDeviceIds.Count() - addedCameras.Count(), cameraDeviceIds.Count(), failedCameras);
                }
                else
                {
                    text = Strings.CannotAddCameraMessageBoxText;
                }
                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, text, Strings.CannotAddCameraMessageBoxTitle, WpfMessageBoxButton.OK, global::VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
            }
        }
    }
}
