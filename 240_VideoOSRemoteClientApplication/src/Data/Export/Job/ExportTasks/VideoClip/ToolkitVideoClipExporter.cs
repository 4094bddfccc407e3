/*
 * Exports one device's recorded span as a single clip file. On construction it picks the audio
 * devices to include for the selected format and drops any the user may not export. The base class
 * then uses those choices when DoWork builds the toolkit configuration. The file is named after
 * the camera and the span's start time in the selected time zone, and no file is produced when the
 * device has no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Common.Data;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using VideoOS.RemoteClient.Application.Common.Proxy;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;
using VideoOS.Common.CommandApi;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>Class controlling the Toolkit to generate AVI-files. Used by either a primary requester or a secondary requester.</summary>
    internal class ToolkitVideoClipExporter : ToolkitVideoClipExporterBase
    {
#region Protected

        /// <summary>
        /// FindDevices must run before ValidatePermissions. ValidatePermissions first touches
        /// PermissionsValidator, which is created only once and keeps the microphone and speaker it
        /// sees at that moment.
        /// </summary>
        public ToolkitVideoClipExporter([NotNull] ExportDeviceInformation deviceInformation, [NotNull] ExportJobData exportJobData, [NotNull] IControllerManager controllerManager,
                                        [NotNull] ExportResultCollection exportResult, [NotNull] ToolkitFactory toolkitFactory) : base(deviceInformation, exportJobData, controllerManager, exportResult, toolkitFactory)
        {
            FindDevices();
            ValidatePermissions();
        }

        #endregion

        #region Private

        protected void FindDevices()
        {
            // Only VideoAudio looks for audio devices attached to the camera; other formats take a
            // microphone only when the exported device is itself one.
            if (_exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.VideoAudio)
            {
                if (_currentCamera != null)
                {
                    Microphone microphone = null;
                    Speaker speaker = null;
                    // When the format data is not a VideoClipFormatDataDRARIVEL, no settings are
                    // read and the related-device fallback below decides.
                    var videoClipDataDRARIVEL = _exportJobData.ExportData.VideoClipFormatData as VideoClipFormatDataDRARIVEL;
                    if (videoClipDataDRARIVEL != null)
                    {
                        foreach (ExportSettings audioDevice in videoClipDataDRARIVEL.AudioDevices)
                        {
                            // Settings with no device or an empty id are skipped. A later matching
                            // microphone replaces an earlier one, and a lookup that finds nothing
                            // leaves the previously stored speaker in place.
                            if (audioDevice.ExportDeviceSetting != null && audioDevice.ExportDeviceSetting.DeviceId != Guid.Empty)
                            {
                                Microphone foundMicrophone = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(audioDevice.ExportDeviceSetting.DeviceId);
                                if (foundMicrophone != null)
                                {
                                    microphone = foundMicrophone;
                                    _currentMicrophone = microphone;
                                }
                                else
                                {
                                    speaker = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(audioDevice.ExportDeviceSetting.DeviceId);
                                    if (speaker != null)
                                    {
                                        _currentSpeaker = speaker;
                                    }
                                    if (speaker != null && microphone != null)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Falls back to the camera's related devices when no setting
                    // gave a microphone. This can replace the speaker chosen above.
                    if (microphone == null)
                    {
                        FindDeviceRelatedMicrophoneAndSpeaker();
                    }
                }
            }
            else
            {
                FindDeviceMicrophone();
            }
        }

        public override bool CanExport
        {
            // A false answer also records a SecurityDenied result through the permissions
            // provider.
            get { return PermissionsValidator.CanExport(_exportJobData.ExportData.VideoClipFormatData.SelectedFormat); }
        }

        private static string GetFileName(DateTime beginTime)
        {
            bool handOverMode = false;
            // The general date/time text is rendered in the user's selected time zone and can
            // contain characters, such as the time separator, that are not allowed in file names.
            string name = DateTimeFormatter.ConvertAndFormat("G", Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, beginTime, handOverMode, true);
            return name;
        }

        protected override string GetValidFileName(DateTime beginTime)
        {
            // Returns a relative path made of a camera-named folder and a time-named file: for a
            // camera "Lobby" it gives Lobby\ followed by the cleaned start time. DoWork adds the
            // .mkv extension and the working folder.
            string exportDeviceName = FilePathValidator.ConvertToValidFileName(_currentCamera.Name);
            string fileName = GetFileName(beginTime);
            string exportFileName = FilePathValidator.ConvertToValidFileName(fileName);
            string archiveExportPath = System.IO.Path.Combine(exportDeviceName, exportFileName);
            return archiveExportPath;
        }

        protected override IEnumerable<ExportFileDetail> GetExportFileDetails()
        {
            // With no data the list is empty, so DoWork exports nothing and adds no result message
            // for this device.
            if (!_deviceInformation.ContainsData)
            {
                return Enumerable.Empty<ExportFileDetail>();
            }

            // Exactly one file covers the whole span found for the device.
            ExportFileDetail exportDetail = new ExportFileDetail()
            {
                Owner = ExportFileOwner.VideoClipExport,
                FileName = GetValidFileName(_deviceInformation.StartTime),
                StartTime = _deviceInformation.StartTime,
                EndTime = _deviceInformation.EndTime
            };

            return new List<ExportFileDetail>() { exportDetail };
        }

        #endregion

    }


}
