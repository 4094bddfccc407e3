/*
 * Base for exporters that write a device's recordings to MKV files through the toolkit. A subclass
 * constructor chooses the camera's microphone and speaker, and the subclass also supplies file
 * names and the list of files. DoWork then checks permission, builds an export configuration for
 * each file, runs the toolkit and adds result messages to the shared collection. The toolkit in
 * use is also reached by Cancel, CurrentProgress and the login-token handler, which take
 * _toolkitLock; every assignment of _exportToolkit is made under that lock too. The constructor
 * subscribes to login-token changes, and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using System.Security.Permissions;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Data.Caches;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>Class controlling the Toolkit to generate AVI-files. Used by either a primary requester or a secondary requester.</summary>
    internal abstract class ToolkitVideoClipExporterBase : IFormatExporter, IDisposable
    {
        /// <summary>
        /// Only an AuthorizationException carrying this error type is reported as SecurityDenied;
        /// other exceptions go to the later handlers in DoWork.
        /// </summary>
        private const int AuthorizationErrorType = 3;

        [NotNull]
        private VideoOS.Toolkit.ToolkitFactory _toolkitFactory;
        
        /// <summary>
        /// Progress reported when no toolkit is running: 0 before DoWork, and 100 once DoWork has
        /// finished, whatever the outcome.
        /// </summary>
        private int _currentProgress;
        /// <summary>
        /// Created on first use of PermissionsValidator and kept from then on.
        /// </summary>
        private PermissionsProvider _permissionsValidator;
        [NotNull]
        protected readonly VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager _controllerManager; 
        [NotNull]
        protected readonly ExportJobData _exportJobData;
        [NotNull]
        protected VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportDeviceInformation _deviceInformation;
        [NotNull]
        protected VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResultCollection _exportResult;
        /// <summary>
        /// Null when the exported device is not a camera.
        /// </summary>
        protected VideoOS.Shared.ServerAPI.Camera _currentCamera;
        protected VideoOS.Shared.ServerAPI.Microphone _currentMicrophone;
        protected VideoOS.Shared.ServerAPI.Speaker _currentSpeaker;
        /// <summary>
        /// Set by Cancel; DoWork checks it after publishing each new toolkit and before exporting.
        /// </summary>
        protected bool _isCancelled;
        /// <summary>
        /// The running export, or null between files and after DoWork; it is written only under
        /// _toolkitLock.
        /// </summary>
        protected VideoOS.Toolkit.IExportToolkit _exportToolkit;
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        public abstract bool CanExport { get; }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        private object _toolkitLock = new object();

        protected abstract string GetValidFileName(DateTime beginTime);
        protected abstract IEnumerable<ExportFileDetail> GetExportFileDetails();

        /// <summary>
        /// All five arguments are required. The login-token subscription keeps this exporter
        /// referenced by the server command controller until Dispose is called.
        /// </summary>
        protected ToolkitVideoClipExporterBase([NotNull] ExportDeviceInformation deviceInformation, [NotNull] ExportJobData exportJobData, [NotNull] VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager controllerManager,
            [NotNull] ExportResultCollection exportResult, [NotNull] VideoOS.Toolkit.ToolkitFactory toolkitFactory)
        {
            ValidationExtensions.NullCheck(deviceInformation);
            ValidationExtensions.NullCheck(exportJobData);
            ValidationExtensions.NullCheck(controllerManager);
            ValidationExtensions.NullCheck(exportResult);
            ValidationExtensions.NullCheck(toolkitFactory);

            _deviceInformation = deviceInformation;
            _exportJobData = exportJobData;
            _controllerManager = controllerManager;
            _exportResult = exportResult;
            _toolkitFactory = toolkitFactory;
            _currentCamera = deviceInformation.Device as VideoOS.Shared.ServerAPI.Camera;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        public void Dispose()
        {
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        /// <summary>
        /// Built on first access with the current microphone and speaker; devices chosen or cleared
        /// later are not seen by it.
        /// </summary>
        protected PermissionsProvider PermissionsValidator
        {
            get
            {
                if (_permissionsValidator == null)
                {
                    _permissionsValidator = new PermissionsProvider(_exportResult, _deviceInformation, _currentCamera, _currentMicrophone, _currentSpeaker);
                }

                return _permissionsValidator;
            }
        }

        /// <summary>
        /// While a toolkit is running, its own percentage is returned; the lock keeps DoWork from
        /// deleting the toolkit during the call.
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
                }

                return _currentProgress;
            }
        }

        /// <summary>
        /// Does nothing without a camera. Each related microphone or speaker overwrites the one
        /// stored before it, so the last of each kind in RelatedDevices is kept; devices of other
        /// kinds are ignored.
        /// </summary>
        protected virtual void FindDeviceRelatedMicrophoneAndSpeaker()
        {
            if (_currentCamera != null)
            {
                Microphone microphone = null;
                Speaker speaker = null;
                foreach (Device relatedDevice in _currentCamera.RelatedDevices)
                {
                    microphone = relatedDevice as Microphone;
                    if (microphone != null)
                    {
                        _currentMicrophone = microphone;
                    }
                    else
                    {
                        speaker = relatedDevice as Speaker;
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

        /// <summary>
        /// Stores a microphone only when the exported device is itself one; otherwise the current
        /// microphone is left unchanged.
        /// </summary>
        protected virtual void FindDeviceMicrophone()
        {
            Microphone microphone = _deviceInformation.Device as Microphone;
            if (microphone != null)
            {
                _currentMicrophone = microphone;
            }
        }

        /// <summary>
        /// Clears any microphone or speaker the user may not export, so it is left out of the
        /// export configuration; a speaker also needs two-way audio support. This is the call that
        /// creates the permissions provider if it doesn't exist yet.
        /// </summary>
        protected void ValidatePermissions()
        {
            if (!PermissionsValidator.CanExportMicrophone(_currentMicrophone))
            {
                _currentMicrophone = null;
            }

            if (!PermissionsValidator.CanExportSpeaker(_currentSpeaker))
            {
                _currentSpeaker = null;
            }
        }

        /// <summary>
        /// The target folder is created first because the file path can include a new camera-named
        /// subfolder; Directory.Create also makes any missing parent folders.
        /// </summary>
        protected virtual IExportToolkit.ExportResult DoTask(string fullPath, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            FileInfo fileInfo = new FileInfo(fullPath);
            if (!fileInfo.Directory.Exists)
                fileInfo.Directory.Create();
            return exportToolkit.Export(out exportPropertyData);
        }

        /// <summary>
        /// Called by Cancel while it holds _toolkitLock; does nothing when no toolkit is running.
        /// </summary>
        protected virtual void DoCancel()
        {
            if (_exportToolkit != null)
            {
                _exportToolkit.CancelExport(true);
            }
        }

        public void DoWork()
        {
            IToolkit toolkit = null;
            IData exportPropertyData = null;

            try
            {
                // Returning here still runs the finally block, which sets progress to 100.
                if (!CanExport)
                {
                    return;
                }

                // The file details are recorded on the device information before any export runs,
                // so they stay listed even if an export fails.
                var exportFileDetails = GetExportFileDetails();
                _deviceInformation.ExportFileDetails.AddRange(exportFileDetails);

                foreach (var exportDetail in exportFileDetails)
                {
                    string fileName = exportDetail.FileName + ".mkv";
                    // Files go under the working path in the AVITitle folder, at the path
                    // UniquePathCreator returns for the combined name.
                    string videoFilePath = UniquePathCreator.CreateUniquePath(Path.Combine(_exportJobData.WorkingPath, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.AVITitle, fileName));

                    // Adding PrivacyMask to the video export source.
                    string privacyMaskData = null;
                    // Privacy masks are looked up by device id; when there is none, null is passed
                    // on in the configuration.
                    Data.ContentTypes.CameraContentType.PrivacyMask privacyMask = _exportJobData.GetPrivacyMask(_deviceInformation.Device.DeviceId);
                    if (privacyMask != null)
                    {
                        privacyMaskData = privacyMask.GetPrivacyMask(true, privacyMask.GridSize);
                    }
                    // The configuration includes the microphone and speaker left after
                    // ValidatePermissions, either of which may be null, and the login token of the
                    // camera's server.
                    string videoConfig = _controllerManager.ApplicationController.SystemInformation.BuildDeviceMKVExportXmlString(
                        _currentCamera, _currentMicrophone, _currentSpeaker,
                        _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId), videoFilePath,
                        exportDetail.StartTime, exportDetail.EndTime, privacyMaskData, _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted);


                    // The previous file's toolkit is released before the next one is created.
                    // Doing this under the lock stops Cancel, CurrentProgress or the token handler
                    // from using a deleted instance.
                    if (toolkit != null)
                    {
                        lock (_toolkitLock)
                        {
                            if (exportPropertyData != null)
                            {
                                exportPropertyData.Dispose();
                                exportPropertyData = null;
                            }

                            _toolkitFactory.DeleteInstance(toolkit);

                            toolkit = null;

                            _exportToolkit = null;
                        }
                    }

                    // Creation happens outside the lock; if it returns null, this file is skipped
                    // with no result message.
                    toolkit = _toolkitFactory.CreateInstance(videoConfig);
                    if (toolkit != null)
                    {
                        lock (_toolkitLock)
                        {
                            _exportToolkit = toolkit as IExportToolkit;
                        }

                        // A Cancel that ran before _exportToolkit was set found nothing to cancel;
                        // this flag check catches that case, and the return leaves cleanup to the
                        // finally block.
                        if (_isCancelled)
                        {
                            return;
                        }

                        // Ok adds Succeeded, and NoData adds a NoVideo error plus a log entry; any
                        // other result adds no message.
                        IExportToolkit.ExportResult result = DoTask(videoFilePath, _exportToolkit, out exportPropertyData);
                        if (result == IExportToolkit.ExportResult.Ok)
                        {
                            _exportResult.Add(_deviceInformation, Strings.Succeeded, MessageLevel.Info);
                        }
                        else if (result == IExportToolkit.ExportResult.NoData)
                        {

                            _exportResult.Add(_deviceInformation, Strings.NoVideo, MessageLevel.Error);

                            _logger.LogError("MKV VideoClip - Could not export device '{Camera.Name}'. The created export was empty"
                                , _currentCamera.Name);
                        }
                    }
                }
            }
            catch (VideoOS.Toolkit.AuthorizationException aEx) when (aEx.ErrorType == AuthorizationErrorType)
            {
                // An exception from any file ends the loop, so later files are not exported; each
                // handler adds one error result and logs it.
                _exportResult.Add(_deviceInformation, Strings.SecurityDenied, MessageLevel.Error);

                _logger.LogError(aEx, "MKV VideoClip - Could not export device '{DeviceName}' because export is not allowed. Message: {ExceptionMessage}"
                    , _deviceInformation.Device.Name
                    , aEx.CompleteErrorMessage);
            }
            catch (VideoOS.Toolkit.ToolkitException tEx)
            {
                // Toolkit failures are reported as UnknownError, with the toolkit's full error
                // message written to the log.
                _exportResult.Add(_deviceInformation, Strings.UnknownError, MessageLevel.Error);

                _logger.LogError(tEx, "MKV VideoClip - Could not export device '{DeviceName}'. Message: {ExceptionMessage}"
                    , _deviceInformation.Device.Name
                    , tEx.CompleteErrorMessage);
            }
            catch (Exception ex)
            {
                _exportResult.Add(_deviceInformation, Strings.UnknownError, MessageLevel.Error);

                _logger.LogError(ex, "MKV VideoClip - Could not export device '{DeviceName}'. Message: {ExceptionMessage}"
                    , _deviceInformation.Device.Name
                    , ex.Message);
            }
            finally
            {
                // Cleanup under the lock sets the shared toolkit back to null, so CurrentProgress
                // then reports the stored 100.
                lock (_toolkitLock)
                {
                    _currentProgress = 100;
                    if (exportPropertyData != null)
                        exportPropertyData.Dispose();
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
            // The flag is set before taking the lock, so a DoWork that has not yet published its
            // toolkit still sees the cancel.
            _isCancelled = true;

            lock (_toolkitLock)
            {
                DoCancel();
            }
        }

        void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
        {
            // Only token changes for the camera's server matter; with no camera or no running
            // export the event is ignored. The running toolkit receives the new token through its
            // istoken setting.
            if (_currentCamera != null)
            {
                if (e.ServerId.Equals(_currentCamera.ServerId))
                {
                    lock (_toolkitLock)
                    {
                        if (_exportToolkit != null)
                        {
                            _exportToolkit.UpdateConfiguration("istoken",
                                _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId));
                        }
                    }
                }
            }
        }
    }
}
