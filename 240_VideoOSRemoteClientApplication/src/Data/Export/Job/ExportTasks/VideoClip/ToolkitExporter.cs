/*
 * Exports one device's recording as an MKV file through a toolkit instance; subclasses can run
 * another toolkit operation on the same setup by overriding DoTask and DoCancel. DoWork checks
 * rights, builds a target path under the job's working folder and gathers the privacy mask and
 * login token into an XML settings string. It then creates the toolkit, runs DoTask and records
 * the outcome in the shared result collection. _toolkitLock guards the live toolkit reference
 * shared by DoWork, Cancel, CurrentProgress and the login token handler. Dispose drops the token
 * event subscription that the constructor makes.
 */
using System;
using System.IO;
using VideoOS.Common.SharedComponent.Privacy;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.DeviceContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    class ToolkitExporter : IFormatExporter
    {
        public event EventHandler<ProgressEventArgs> ProgressChanged;
     
        /// <summary>
        /// Guards _exportToolkit and _currentProgress across the working thread, Cancel,
        /// CurrentProgress and the token event handler.
        /// </summary>
        private object _toolkitLock = new object();
        private int _currentProgress;
        private ToolkitFactory _toolkitFactory;
        private ExportJobData _exportJobData;
        private ControllerManager _controllerManager;
        /// <summary>
        /// Devices to export; the microphone is resolved only in the combined video and audio
        /// format.
        /// </summary>
        private VideoOS.Shared.ServerAPI.Camera _currentCamera;
        private VideoOS.Shared.ServerAPI.Microphone _currentMicrophone;
        private bool _isCancelled;

        protected ExportDeviceInformation _deviceInformation;
        protected ExportResultCollection _exportResult;
        protected IExportToolkit _exportToolkit;

        /// <summary>
        /// Reports the toolkit's live percentage while a toolkit exists, otherwise the stored
        /// value, which is 0 before DoWork and 100 once DoWork's cleanup has run.
        /// </summary>
        internal int CurrentProgress
        {
            get
            {
                lock (_toolkitLock)
                {
                    if (_exportToolkit != null)
                    {
                        return _exportToolkit.GetPercentageCompleted();
                    }

                    return _currentProgress;
                }
            }
        }

        /// <summary>
        /// Checks rights for the selected format. Each false result also adds a SecurityDenied
        /// entry to the result collection, so every failing call adds another entry. A format value
        /// outside the three cases gives false.
        /// </summary>
        public bool CanExport
        {
            get
            {
                bool result = false;

                switch (_exportJobData.ExportData.VideoClipFormatData.SelectedFormat)
                {
                    case VideoClipFormatData.Format.AudioOnly:
                        result = CanExportAudio;
                        break;
                    case VideoClipFormatData.Format.VideoOnly:
                        result = CanExportVideo;
                        break;
                    case VideoClipFormatData.Format.VideoAudio:
                        // The combined mode always exports the camera, so it needs the video right.
                        result = CanExportVideo;
                        break;
                }

                if (result == false)
                {
                    _exportResult.Add(_deviceInformation, Strings.SecurityDenied, MessageLevel.Error);
                }

                return result;
            }
        }

        private bool CanExportAudio
        {
            get
            {
                if (CanExportMicrophone(_currentMicrophone))
                {
                    return true;
                }
                return false;
            }
        }

        private bool CanExportVideo
        {
            get
            {
                // Requires recorded data for the device as well as the camera's ExportAvi access
                // right.
                if (_deviceInformation.ContainsData == false)
                {
                    return false;
                }

                if (_currentCamera.CameraAccess.ExportAvi == false)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Resolves the devices to export. The device is taken as a camera. In VideoAudio format
        /// the microphone is taken from the camera's related devices, where the last microphone
        /// found wins, or from the device itself when it is not a camera. It then subscribes to
        /// login token changes, which Dispose undoes.
        /// </summary>
        public ToolkitExporter(
            ExportDeviceInformation deviceInformation, 
            ExportJobData exportJobData,
            ControllerManager controllerManager, 
            ExportResultCollection exportResult,
            ToolkitFactory toolkitFactory)
        {
            _deviceInformation = deviceInformation;
            _exportJobData = exportJobData;
            _controllerManager = controllerManager;
            _exportResult = exportResult;
            _toolkitFactory = toolkitFactory;

            _currentCamera = deviceInformation.Device as VideoOS.Shared.ServerAPI.Camera;
            if (exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.VideoAudio)
            {
                if (_currentCamera != null)
                {
                    foreach (Device device in _currentCamera.RelatedDevices)
                    {
                        VideoOS.Shared.ServerAPI.Microphone relatedMicrophone = device as VideoOS.Shared.ServerAPI.Microphone;
                        if (relatedMicrophone != null)
                        {
                            _currentMicrophone = relatedMicrophone;
                        }
                    }
                }
                else
                {
                    VideoOS.Shared.ServerAPI.Microphone microphone = deviceInformation.Device as VideoOS.Shared.ServerAPI.Microphone;
                    if (microphone != null)
                    {
                        _currentMicrophone = microphone;
                    }
                }
            }

            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        public void Dispose()
        {
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        public void DoWork()
        {
            IToolkit toolkit = null;
            IData exportPropertyData = null;

            try
            {
                if ((CanExport == false))
                {
                    return;
                }

                // The relative name is the camera name as a folder plus the formatted start time;
                // it is placed under WorkingPath and the AVITitle folder and passed through
                // UniquePathCreator.CreateUniquePath.
                string fileName = GetValidFileName(_deviceInformation.StartTime);
                fileName += ".mkv";
                String fullPath = UniquePathCreator.CreateUniquePath(Path.Combine(_exportJobData.WorkingPath, VideoOS.RemoteClient.Application.UI.Export.Formats.resources.Strings.AVITitle, fileName));

                String privacyMaskConfigurationData = null;
                // The privacy mask is optional; without one, null goes into the settings string.
                CameraContentType.PrivacyMask privacyMask = _exportJobData.GetPrivacyMask(_deviceInformation.Device.DeviceId);
                if (privacyMask != null)
                {
                    privacyMaskConfigurationData = privacyMask.GetPrivacyMask(true, 0);
                }

                // The login token of the camera's server goes into the settings; later token
                // changes reach the running toolkit through the token event handler.
                string toolkitXmlSettings = _controllerManager.ApplicationController.SystemInformation.BuildDeviceMKVExportXmlString(_currentCamera, _currentMicrophone, _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId), fullPath, _deviceInformation.StartTime, _deviceInformation.EndTime, privacyMaskConfigurationData);
                toolkit = _toolkitFactory.CreateInstance(toolkitXmlSettings);
                if (toolkit != null)
                {
                    // The toolkit is published under the lock so Cancel, CurrentProgress and the
                    // token handler can reach it.
                    lock (_toolkitLock)
                    {
                        _exportToolkit = toolkit as IExportToolkit;
                    }

                    // A Cancel that arrived before the toolkit existed had nothing to cancel, so
                    // the flag is checked again here before the long task starts.
                    if (_isCancelled)
                    {
                        return;
                    }

                    IExportToolkit.ExportResult result = DoTask(fullPath, _exportToolkit, out exportPropertyData);

                    // Only Success and Empty add an entry here; any other result leaves the
                    // collection unchanged for this device.
                    if (result == IExportToolkit.ExportResult.Success)
                    {
                        _exportResult.Add(_deviceInformation, Strings.Succeeded, MessageLevel.Info);
                    }
                    else if (result == IExportToolkit.ExportResult.Empty)
                    {
                        _exportResult.Add(_deviceInformation, Strings.NoVideo, MessageLevel.Error);
                        ILog logger = LogManager.GetLogger("ClientLogger");
                        if (logger != null)
                        {
                            logger.LogDebug("MKV VideoClip - Could not export device '" + _currentCamera.Name + "'. The created export was empty");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception becomes one UnknownError entry and a debug log line, so a failing
                // device does not stop the caller's device loop.
                _exportResult.Add(_deviceInformation, Strings.UnknownError, MessageLevel.Error);
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null)
                {
                    logger.LogDebug("MKV VideoClip - Could not export device '" + _deviceInformation.Device.Name + "'. Message: " + exception.Message);
                }
            }
            finally
            {
                // Cleanup runs on every path, including early returns. Progress is pinned to 100,
                // property data from the export is disposed, and the toolkit is returned to the
                // factory and cleared under the lock so no other thread touches it after deletion.
                lock (_toolkitLock)
                {
                    _currentProgress = 100;

                    if (exportPropertyData != null)
                    {
                        exportPropertyData.Dispose();
                    }

                    if (toolkit != null)
                    {
                        _toolkitFactory.DeleteInstance(toolkit);
                        toolkit = null;
                        _exportToolkit = null;
                    }
                }
            }
        }

        public void Cancel()
        {
            // The flag is set before taking the lock so DoWork sees it even if the toolkit is not
            // yet published; DoCancel then runs under the lock against the current toolkit, or
            // does nothing.
            _isCancelled = true;
            lock (_toolkitLock)
            {
                DoCancel();
            }
        }

        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, VideoOS.Common.CommandApi.LoginTokenEventArgs e)
        {
            // Only tokens for the camera's own server matter; the new token is sent to the live
            // toolkit under the 'istoken' key.
            if (_currentCamera != null)
            {
                if (e.ServerId.Equals(_currentCamera.ServerId))
                {
                    lock (_toolkitLock)
                    {
                        if (_exportToolkit != null)
                        {
                            _exportToolkit.UpdateConfiguration("istoken", _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId));
                        }
                    }
                }
            }
        }

        protected virtual IExportToolkit.ExportResult DoTask(String fullPath, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // The directory is created first because the file name includes a camera-name
            // subfolder that may not exist yet; the property data from Export is disposed by
            // DoWork's cleanup.
            FileInfo fileInfo = new FileInfo(fullPath);
            if (fileInfo.Directory.Exists == false)
            {
                fileInfo.Directory.Create();
            }

            return exportToolkit.Export(out exportPropertyData);
        }

        protected virtual void DoCancel()
        {
            if (_exportToolkit != null)
            {
                _exportToolkit.CancelExport(true);
            }
        }

        /// <summary>
        /// Formats the start time with the general 'G' pattern in the selected time zone;
        /// GetValidFileName then passes the result through ConvertToValidFileName.
        /// </summary>
        private static String GetFileName(DateTime beginTime)
        {
            return DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G",
                Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, beginTime, false, true);
        }

        private String GetValidFileName(DateTime beginTime)
        {
            // Camera name and formatted time become folder and file name, each made valid
            // separately before they are combined.
            String cameraName = FilePathValidator.ConvertToValidFileName(_currentCamera.Name);
            String fileName = GetFileName(beginTime);
            String exportName = FilePathValidator.ConvertToValidFileName(fileName);
            String validFileName = Path.Combine(cameraName, exportName);

            return validFileName;
        }

        private static bool CanExportMicrophone(VideoOS.Shared.ServerAPI.Microphone microphone)
        {
            // A missing microphone, or one without Browse access, cannot be exported.
            if (microphone != null && microphone.MicrophoneAccess.Browse)
            {
                return true;
            }
            return false;
        }
    }
}
