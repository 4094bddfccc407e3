namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer;

using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ContentTypes.AudioContentType;
using ContentTypes.CameraContentType;
using Controllers.ControllerManager;
using Managers.FileManagers;
using VideoOS.UI.Common.WPF.Annotations;
using Utilities.Validation;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Common.Plugin;
using Configuration = Data.Configuration;

/// <summary>
/// This class is responsible for create the project files for smart client player
/// </summary>
internal static class ProjectFileCreator
{
    /// <summary>
    /// Creates the project file.
    /// </summary>
    /// <param name="exportJobData">
    /// The export job data.
    /// </param>
    /// <param name="exportProperties">
    /// The export properties.
    /// </param>
    /// <param name="user">
    /// The user.
    /// </param>
    /// <param name="global">
    /// The global.
    /// </param>
    /// <param name="controllerManager">
    /// The controller manager.
    /// </param>
    public static void CreateProjectFile(
        [NotNull] ExportJobData exportJobData,
        [NotNull] Dictionary<System.Guid, ExportProperties> exportProperties,
        [NotNull] Dictionary<System.Guid, CustomSettingData> user,
        [NotNull] Dictionary<System.Guid, CustomSettingData> global,
        [NotNull] IControllerManager controllerManager)
    {
        exportJobData.NullCheck();
        exportProperties.NullCheck();
        user.NullCheck();
        global.NullCheck();
        controllerManager.NullCheck();

        var fileManager = new FileManagerOffline(exportJobData.ExportProjectFullFilename, controllerManager);

        // Build initial project file with offline artifacts, work by visiting each item

        // Setting Offline Initial Fields
        if (exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData)
        {
            // Strength and password are set only when encryption is requested; otherwise the file
            // manager keeps its defaults.
            fileManager.ProjectEncryptionStrength = exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionStrength;
            fileManager.ProjectPassword = exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionPassword;
        }

        // Set up project comments if any
        var projectComment = exportJobData.ExportData.SmartClientPlayerFormatData.FindFirstComment(CommentDataType.ProjectComment);
        // Only the first project comment is used; with none, the project comment is left unset.
        if (projectComment != null)
        {
            fileManager.ProjectComment = projectComment.Text;
        }

        var viewItems = new List<Configuration.ViewItemBase>();
        var metadataDevices = new List<MetadataDevice>();
        // View items are added in the order of the included settings; an entry with neither a
        // device setting nor offline view item XML adds nothing.
        foreach (var exportSettings in exportJobData.ExportData.IncludedViewItemsSettings)
        {
            // Need to obtain the view item from the already exported data so that all necessary offline files are included in the project.
            if (exportSettings.ExportDeviceSetting != null && exportJobData.SmartClientPlayerDataPaths.Count > 0)
            {
                var deviceId = exportSettings.ExportDeviceSetting.DeviceId;

                // A device with a data path has its own exported files; the else branch handles
                // devices without one that may still be related to exported audio.
                if (exportJobData.SmartClientPlayerDataPaths.ContainsKey(deviceId))
                {
                    // Found the device
                    if (exportSettings.ExportViewItemSetting != null && exportSettings.ExportViewItemSetting.IsIOfflineViewItem)
                    {
                        // And there is view item xml that need to be restored
                        var xmlDocument = new XmlDocument();
                        // LoadXml throws on empty or malformed XML, which aborts the whole project
                        // build rather than skipping this item.
                        xmlDocument.LoadXml(exportSettings.ExportViewItemSetting.ViewItemXml);
                        // Only the document's first child is passed on, so the saved XML must have
                        // the view item element as its first node; a leading declaration or
                        // comment would be handed over instead.
                        var viewItemBase = Configuration.ViewItemBase.GenerateViewItem(xmlDocument.FirstChild);
                        viewItems.Add(viewItemBase);

                        // Fix up camera content type id from source camera id to target camera id
                        if (viewItemBase is CameraViewItem cameraViewItem && exportSettings.ExportDeviceSetting != null)
                        {
                            // The restored XML still refers to the source camera, so the id is
                            // overwritten with the exported device id; DefaultCameraId keeps
                            // whatever the XML held.
                            cameraViewItem.CameraId = exportSettings.ExportDeviceSetting.DeviceId;
                        }
                    }
                    else
                    {
                        // There is no view item xml that need to be restored so we need to determine the type of the device in order to create a new view item
                        // Need to obtain MC to check
                        var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                        if (device != null)
                        {
                            // Create the correct type of view item
                            Configuration.ViewItemBase? newViewItem = null;
                            // Camera is tested before the audio and metadata types, so a device
                            // matching several of these types becomes a camera view item.
                            if (device is Camera)
                            {
                                newViewItem = new CameraViewItem
                                {
                                    DefaultCameraId = device.DeviceId,
                                    CameraId = device.DeviceId,
                                };
                            }
                            else if (device is Microphone)
                            {
                                newViewItem = new AudioViewItem
                                {
                                    Id = device.DeviceId,
                                    DeviceId = device.DeviceId,
                                    DeviceType = AudioViewItem.AudioDeviceType.Microphone,
                                };
                            }
                            else if (device is Speaker)
                            {
                                newViewItem = new AudioViewItem
                                {
                                    Id = device.DeviceId,
                                    DeviceId = device.DeviceId,
                                    DeviceType = AudioViewItem.AudioDeviceType.Speaker,
                                };
                            }
                            else if (device is MetadataDevice metadataDevice)
                            {
                                // Metadata devices get no view item of their own; they are
                                // collected and handed to Export separately.
                                metadataDevices.Add(metadataDevice);
                            }

                            // Device types other than camera, microphone, speaker or metadata
                            // leave this null and add nothing.
                            if (newViewItem != null)
                            {
                                viewItems.Add(newViewItem);
                            }
                        }
                    }
                }
                else
                {
                    // Did not find the device in paths.  So it is possibly associated, within the same camera view item, check views to find a sibling with data
                    var exportDeviceInformations = exportJobData.ExportDeviceInformations.Where(x => x.Device.DeviceId == deviceId).ToList();
                    // Only related devices that hold exported data get a view item, so a sibling
                    // with no recorded audio is left out of the project.
                    var hasContainedData = exportDeviceInformations.Any(x => x.RelatedDeviceInformations.Any(y => y.ContainsData));
                    if (hasContainedData)
                    {
                        // Found the others
                        foreach (var relatedDeviceInformation in exportDeviceInformations.First().RelatedDeviceInformations)
                        {
                            if (relatedDeviceInformation.ContainsData)
                            {
                                if (relatedDeviceInformation.Device is Microphone)
                                {
                                    // Create a new view item as a microphone with the device id of the device.
                                    var viewItem = new AudioViewItem
                                    {
                                        Id = relatedDeviceInformation.Device.DeviceId,
                                        DeviceId = relatedDeviceInformation.Device.DeviceId,
                                        DeviceType = AudioViewItem.AudioDeviceType.Microphone,
                                    };
                                    viewItems.Add(viewItem);
                                }
                                else if (relatedDeviceInformation.Device is Speaker)
                                {
                                    // Create a new view item as a speaker with the device id of the device.
                                    var viewItem = new AudioViewItem
                                    {
                                        Id = relatedDeviceInformation.Device.DeviceId,
                                        DeviceId = relatedDeviceInformation.Device.DeviceId,
                                        DeviceType = AudioViewItem.AudioDeviceType.Speaker,
                                    };
                                    viewItems.Add(viewItem);
                                }
                            }
                        }
                    }
                }
            }

            // There is no any device id, but view item xml is there then try to restore that view item
            else if (exportSettings.ExportViewItemSetting != null && exportSettings.ExportViewItemSetting.IsIOfflineViewItem)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(exportSettings.ExportViewItemSetting.ViewItemXml);
                var viewItemBase = Configuration.ViewItemBase.GenerateViewItem(xmlDocument.FirstChild);
                // A layout-only item with no device is restored as saved, with no id fix-up.
                viewItems.Add(viewItemBase);
            }
        }

        // We now have the complete set of view items that we need to build.  We can create the project file with the one call.
        fileManager.Export(viewItems.ToArray(), metadataDevices.ToArray(), exportJobData.SmartClientPlayerDataPaths, exportProperties, exportJobData.ExportDataDirectory, true, true, true, user, global);
    }
}
