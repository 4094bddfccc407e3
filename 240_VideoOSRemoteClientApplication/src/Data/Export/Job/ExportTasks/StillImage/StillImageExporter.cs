using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Data;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    /// <summary>
    /// This is the Exporter used to export Still Image. This is being used by the Export Task.
    /// </summary>
    internal class StillImageExporter : IFormatExporter, IDisposable
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        private int _currentProgress;
        [NotNull]
        private readonly ToolkitFactory _toolkitFactory;
        [NotNull]
        private readonly ExportJobData _exportJobData;
        [NotNull]
        private readonly StillImageFormatData _stillImageData;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        private Camera _currentCamera;
        /// <summary>
        /// Guards _exportToolkit and _currentProgress, which the export thread, progress readers,
        /// Cancel and the login token handler all touch.
        /// </summary>
        private object _toolkitLock = new object();
        private bool _canExport;
        private bool _isCancelled;
        [NotNull]
        private readonly List<string> _exportPaths;

        protected ExportDeviceInformation _deviceInformation;
        protected ExportResultCollection _exportResult;
        /// <summary>
        /// The toolkit that performer the Export.
        /// Has to be protected since it's being used by the SizeEstimator which is a inherited class.
        /// </summary>
        protected IExportToolkit _exportToolkit;

        /// <summary>
        /// This is related to Export with a Toolkit. This event is been raised when the export has progress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// This is related to Export with a Toolkit. This returns the current progress value.
        /// </summary>
        internal int CurrentProgress
        {
            // While a toolkit exists, progress comes from it. Otherwise the stored value is used:
            // 0 before work starts and 100 once DoWork has finished, whatever the outcome.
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

        public bool CanExport => _canExport;

        /// <summary>
        /// This is the constructor of the Exporter specialized for Still Image Export
        /// </summary>
        /// <param name="deviceInformation">The device in which should be exported</param>
        /// <param name="exportJobData">The settings data for the export</param>
        /// <param name="controllerManager"></param>
        /// <param name="exportResult">This has all the export results to display for the client user</param>
        /// <param name="toolkitFactory"></param>
        /// <param name="exportPaths">This contains the full paths of the exports already done</param>
        public StillImageExporter(
            [NotNull] ExportDeviceInformation deviceInformation,
            [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportResultCollection exportResult,
            [NotNull] ToolkitFactory toolkitFactory,
            [NotNull] List<string> exportPaths)
        {
            deviceInformation.NullCheck();
            exportJobData.NullCheck();
            controllerManager.NullCheck();
            exportResult.NullCheck();
            toolkitFactory.NullCheck();
            exportPaths.NullCheck();

            _deviceInformation = deviceInformation;
            _exportJobData = exportJobData;
            _stillImageData = exportJobData.ExportData.StillImageFormatData;
            _controllerManager = controllerManager;
            _exportResult = exportResult;
            _currentCamera = deviceInformation.Device as Camera;
            _toolkitFactory = toolkitFactory;
            _exportPaths = exportPaths;

            // Runs in the constructor, so CanExport is known and any permission denial is already
            // recorded before DoWork is called.
            Analyze();

            // Keeps the running toolkit's login token current. Dispose must be called to remove
            // this handler again.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
        }

        #endregion

        /// <see cref="IFormatExporter.DoWork"/>
        public void DoWork()
        {
            IToolkit exportToolkit = null;
            IData exportPropertyData = null;
            try
            {
                // No result entry is added here. Analyze has already recorded a denial where one
                // applies, and the finally block still sets progress to 100.
                if (!CanExport)
                {
                    return;
                }
                //Export Toolkit Preparations
                string exportRootPath = UniquePathCreator.CreateUniqueDirectory(Path.Combine(_exportJobData.WorkingPath, Data.Export.resources.Strings.JPEGTitle, FilePathValidator.ConvertToValidFileName(_deviceInformation.Device.Name)), _exportPaths);
                // The folder name comes from the device name converted to a valid file name. The
                // paths of earlier successful exports from this task are passed in when picking a
                // unique folder.
                StillImageExportConfiguration photoConfig = new StillImageExportConfiguration();
                photoConfig.AddTimeStamp = _stillImageData.AddTimeStamp;
                photoConfig.ExportPath = exportRootPath;
                photoConfig.BeginTime = _deviceInformation.StartTime;
                photoConfig.EndTime = _deviceInformation.EndTime;
                // Time stamps use the time zone currently selected in the client.
                photoConfig.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone.Id;

                PrivacyMask privacyMask = _exportJobData.GetPrivacyMask(_deviceInformation.Device.DeviceId);
                // A privacy mask is applied only when the job defines one for this device.
                if (privacyMask != null)
                {
                    photoConfig.PrivacyMask = privacyMask.GetPrivacyMask(true, privacyMask.GridSize);
                }

                // The login token is read here. If it changes during the export, the token handler
                // pushes the new one into the toolkit.
                string propertyString = _controllerManager.ApplicationController.SystemInformation.BuildDeviceStillImageExportXmlString(
                    _currentCamera,
                    _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId),
                    photoConfig,
                    _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted);
                //Export.
                exportToolkit = _toolkitFactory.CreateInstance(propertyString);
                if (exportToolkit != null)
                {
                    // The toolkit is published under the lock so that CurrentProgress, Cancel and
                    // the token handler can see it.
                    lock (_toolkitLock)
                    {
                        _exportToolkit = exportToolkit as IExportToolkit;
                    }
                    // If Cancel came before the toolkit was published, DoCancel had nothing to
                    // cancel, so the flag is checked here. If it comes after, DoCancel reaches the
                    // toolkit.
                    if (_isCancelled)
                    {
                        return;
                    }
                    IExportToolkit.ExportResult result = DoTask(_exportToolkit, out exportPropertyData);
                    if (result == IExportToolkit.ExportResult.Successful)
                    {
                        _exportResult.Add(_deviceInformation, Data.Export.Job.ExportTasks.resources.Strings.Succeeded, MessageLevel.Info);
                        // Only the folders of successful exports are recorded for later uniqueness
                        // checks.
                        _exportPaths.Add(exportRootPath);
                    }
                    else if (result == IExportToolkit.ExportResult.EmptyExport)
                    {
                        _exportResult.Add(_deviceInformation, Data.Export.Job.ExportTasks.resources.Strings.NoVideo, MessageLevel.Error);
                        _logger.LogDebug("StillImage - Could not export device '{CameraName}'. The created export was empty", _currentCamera.Name);
                    }
                }
            }
            catch (AuthorizationException ae) when (ae.ErrorType == 3 /*Authorization error type*/)
            {
                // Only this authorization error type is reported as a permission denial. Any other
                // exception, including other AuthorizationException types, is reported as an
                // unknown error.
                _exportResult.Add(_deviceInformation, Strings.SecurityDenied, MessageLevel.Error);
                _logger.LogError(ae, "StillImage - Could not export device '{DeviceName}' because export is not allowed. Message: {ExceptionMessage}", _deviceInformation.Device.Name, ae.CompleteErrorMessage);
            }
            catch (Exception ex)
            {
                _exportResult.Add(_deviceInformation, Strings.UnknownError, MessageLevel.Error);
                _logger.LogDebug(ex, "StillImage - Could not export device '{DeviceName}'. Message: {ExceptionMessage}", _deviceInformation.Device.Name, ex.Message);
            }
            finally
            {
                //Cleaning up Toolkit.
                lock (_toolkitLock)
                {
                    // Set to 100 on every outcome, so the task counts this device as finished even
                    // after a failure or a cancel. It is set under the same lock that clears the
                    // toolkit.
                    _currentProgress = 100;
                    exportPropertyData?.Dispose();
                    if (exportToolkit != null)
                    {
                        // The instance goes back to the factory for deletion. Clearing both
                        // references turns later Cancel calls and token events into no-ops.
                        _toolkitFactory.DeleteInstance(exportToolkit);
                        exportToolkit = null;
                        _exportToolkit = null;
                    }
                }
            }
        }

        /// <seealso cref="IExporter.Cancel()"/>
        public void Cancel()
        {
            // The flag is set before the lock is taken, so a cancel that arrives before the
            // toolkit exists is caught by DoWork's check.
            _isCancelled = true;

            lock (_toolkitLock)
            {
                DoCancel();
            }
        }

        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
        {
            if (_currentCamera != null)
            {
                // Only tokens for the server the camera belongs to are forwarded.
                if (e.ServerId.Equals(_currentCamera.ServerId))
                {
                    lock (_toolkitLock)
                    {
                        _exportToolkit?.UpdateConfiguration("istoken", _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId));
                    }
                }
            }
        }

        /// <summary>
        /// Performing the export operation. This method is virtual so that it can be overriden by a inherited class as well.
        /// </summary>
        /// <param name="exportToolkit"></param>
        /// <param name="exportPropertyData">outputs the data related to the export. Disposal of this object is required</param>
        /// <returns></returns>
        protected virtual IExportToolkit.ExportResult DoTask(IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            // The caller disposes exportPropertyData in DoWork's finally block.
            return exportToolkit.Export(out exportPropertyData);
        }

        /// <summary>
        /// This method is called when the user cancel the job.
        /// </summary>
        protected virtual void DoCancel()
        {
            // Called by Cancel while holding _toolkitLock. It does nothing when no toolkit is
            // live.
            _exportToolkit?.CancelExport(true);
        }

        /// <summary>
        /// Checks if the conditions for export are true.
        /// </summary>
        private void Analyze()
        {
            // Order matters: a device with no data or one that is not a camera is skipped
            // silently, and only a missing JPEG export right adds a result entry.
            if (!_deviceInformation.ContainsData)
            {
                _canExport = false;
                return;
            }

            if (_currentCamera == null)
            {
                _canExport = false;
                return;
            }

            if (!_currentCamera.CameraAccess.ExportJpeg)
            {
                _exportResult.Add(_deviceInformation, Strings.SecurityDenied,MessageLevel.Error);
                _canExport = false;
                return;
            }

            _canExport = true;
            return;
        }
    }
}
