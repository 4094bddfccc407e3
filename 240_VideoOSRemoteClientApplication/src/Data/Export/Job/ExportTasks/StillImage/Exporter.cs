/*
 * Exports still images for one camera over its time span through a toolkit instance created from
 * an XML configuration. The constructor decides CanExport via Analyze and subscribes to
 * login-token changes, and Dispose removes that subscription. DoWork creates a unique output
 * folder, builds the configuration and creates the toolkit. It then runs the virtual DoTask, which
 * SizeEstimator overrides to estimate instead of export, and records the outcome. _toolkitLock
 * guards the live toolkit shared by DoWork, Cancel, CurrentProgress and the token handler.
 */
using System;
using System.IO;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;

using VideoOS.Toolkit;

using VideoOS.Shared.ServerAPI;
using VideoOS.Common.CommandApi;

using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;


namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    internal class Exporter : IFormatExporter, IDisposable
    {
        #region Public event(s)
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        #endregion Public event(s)

        #region Public properties

        /// <summary>
        /// While a toolkit exists, its own percentage is reported. Otherwise the stored value is
        /// returned, which is 0 before DoWork and 100 once DoWork's finally has run, even when
        /// nothing was exported.
        /// </summary>
        internal int CurrentProgress
        {
            get 
            {
                lock (_toolkitLock)
                {
                    if (_exportToolkit != null)
                        return _exportToolkit.GetPercentageCompleted();
                }

                return _currentProgress;
            }
        }

        public bool CanExport
        {
            get { return _canExport; }
        }

        #endregion Public properties

        #region Private fields
        /// <summary>
        /// Set once, by Analyze in the constructor.
        /// </summary>
        private bool _canExport;
        /// <summary>
        /// Set by Cancel and read by DoWork after the toolkit is published.
        /// </summary>
        private bool _isCancelled;
        private int _currentProgress;
        private VideoOS.Toolkit.ToolkitFactory _toolkitFactory;
        private object _toolkitLock = new object();
        private ExportJobData _exportJobData;
        private StillImageFormatData _stillImageData;
        private ControllerManager _controllerManager;
        private Camera _currentCamera;
        #endregion Private fields


        #region Protected fields
        protected ExportDeviceInformation _deviceInformation;
        protected ExportResultCollection _exportResult;
        /// <summary>
        /// Live toolkit for the running export; it is assigned and cleared only under _toolkitLock.
        /// </summary>
        protected IExportToolkit _exportToolkit;
        #endregion Protected fields


        #region Internal constructor

        public Exporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, ControllerManager controllerManager, 
            ExportResultCollection exportResult, VideoOS.Toolkit.ToolkitFactory toolkitFactory)
            : base()
        {
            _deviceInformation = deviceInformation;
            _exportJobData = exportJobData;
            _stillImageData = exportJobData.ExportData.StillImageFormatData;
            _controllerManager = controllerManager;
            _exportResult = exportResult;

            // Null when the device is not a camera, which Analyze turns into CanExport being
            // false.
            _currentCamera = deviceInformation.Device as Camera;
            _toolkitFactory = toolkitFactory;
            // Analyze runs in the constructor, so a missing ExportJpeg right is reported before
            // DoWork is called; this also applies to SizeEstimator.
            Analyze();

            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += new System.EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
        }
        #endregion Internal constructor

        #region IDisposable implementation
        public void Dispose()
        {
            // A new delegate with the same target and method removes the subscription added in the
            // constructor.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= new System.EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
        }
        #endregion IDisposable implementation

        #region IFormatExporter implementation

        public void DoWork()
        {
            VideoOS.Toolkit.IToolkit toolkit = null;
            VideoOS.Toolkit.IData exportedDataInformation = null;

            try
            {
                // Returning here still runs the finally block, so progress becomes 100.
                if (!CanExport)
                    return;

                // Output goes to a folder under the working path named after the JPEG title and
                // the sanitised device name, made unique so repeated exports of one device get
                // separate folders.
                string path = UniquePathCreator.CreateUniqueDirectory(Path.Combine(_exportJobData.WorkingPath, VideoOS.RemoteClient.Application.UI.Export.Formats.resources.Strings.JPEGTitle, FilePathValidator.ConvertToValidFileName(_deviceInformation.Device.Name)));

                StillImageExportConfiguration stillImageExportConfiguration = new StillImageExportConfiguration();
                stillImageExportConfiguration.AddTimeStamp = _stillImageData.AddTimeStamp;
                stillImageExportConfiguration.ExportPath = path;
                stillImageExportConfiguration.BeginTime = _deviceInformation.StartTime;
                stillImageExportConfiguration.EndTime = _deviceInformation.EndTime;
                stillImageExportConfiguration.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone.Id;

                // A privacy mask is applied only when the job holds one for this device.
                VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask privacyMask = _exportJobData.GetPrivacyMask(_deviceInformation.Device.DeviceId);
                if (privacyMask != null)
                    stillImageExportConfiguration.PrivacyMask = privacyMask.GetPrivacyMask(true, 0);

                // The configuration carries the camera server's current login token; later token
                // changes reach the toolkit through the event handler.
                string xmlString = _controllerManager.ApplicationController.SystemInformation.BuildDeviceStillImageExportXmlString(_currentCamera,
                    _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId), stillImageExportConfiguration);
                toolkit = _toolkitFactory.CreateInstance(xmlString);
                if (toolkit != null)
                {
                    lock (_toolkitLock)
                    {
                        // Published under the lock, so Cancel and the token handler see either
                        // null or the live instance.
                        _exportToolkit = toolkit as IExportToolkit;
                    }
                    // Catches a Cancel that arrived before publication, when DoCancel found no
                    // toolkit to stop.
                    if (_isCancelled)
                        return;

                    IExportToolkit.ExportResult result = this.DoTask(_exportToolkit, out exportedDataInformation);
                    // Only Success and EmptyData are reported; any other result adds no entry
                    // here.
                    if (result == IExportToolkit.ExportResult.Success)
                    {
                        _exportResult.Add(_deviceInformation, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.Succeeded, MessageLevel.Info);
                    }
                    else if (result == IExportToolkit.ExportResult.EmptyData)
                    {
                        _exportResult.Add(_deviceInformation, Strings.NoVideo, MessageLevel.Error);

                        ILog log = LogManager.GetLogger("ClientLogger");
                        if (log != null)
                            log.LogDebug("StillImage - Could not export device '" + _currentCamera.Name + "'. The created export was empty");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception becomes an UnknownError result and a debug log entry instead of
                // propagating to the caller.
                _exportResult.Add(_deviceInformation, Strings.UnknownError, MessageLevel.Error);

                ILog log = LogManager.GetLogger("ClientLogger");
                if (log != null)
                    log.LogDebug("StillImage - Could not export device '" + _deviceInformation.Device.Name + "'. Message: " + e.Message);
            }
            finally
            {
                lock (_toolkitLock)
                {
                    // Under the lock, the instance is deleted and the field cleared together, so
                    // Cancel and token updates never touch a deleted toolkit.
                    _currentProgress = 100;

                    if (exportedDataInformation != null)
                        exportedDataInformation.Dispose();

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
            _isCancelled = true;

            lock (_toolkitLock)
            {
                // DoCancel runs with the lock held, so the toolkit cannot be deleted in the middle
                // of the call.
                DoCancel();
            }
        }
        #endregion IFormatExporter implementation

        #region Private methods

        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, LoginTokenEventArgs e)
        {
            if (_currentCamera != null)
            {
                // Only a token change for this camera's server is forwarded to a running toolkit,
                // under the "istoken" key.
                if (e.ServerId.Equals(_currentCamera.ServerId))
                {
                    lock (_toolkitLock)
                    {
                        if (_exportToolkit != null)
                           _exportToolkit.UpdateConfiguration("istoken", _controllerManager.ServerCommandController.GetLoginToken(_currentCamera.ServerId));
                    }
                }
            }
        }

        /// <summary>
        /// Runs the real export; the data object it returns is disposed in DoWork's finally.
        /// </summary>
        protected virtual IExportToolkit.ExportResult DoTask(IExportToolkit exportToolkit, out VideoOS.Toolkit.IData exportPropertyData)
        {
            return exportToolkit.Export(out exportPropertyData);
        }

        /// <summary>
        /// Called from Cancel, with _toolkitLock held.
        /// </summary>
        protected virtual void DoCancel()
        {
            if (_exportToolkit != null)
                _exportToolkit.CancelExport(true);
        }

        /// <summary>
        /// A device without data or a non-camera device gives no result entry; only a missing
        /// ExportJpeg right adds a SecurityDenied result.
        /// </summary>
        private void Analyze()
        {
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
                _exportResult.Add(_deviceInformation, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.SecurityDenied, MessageLevel.Error);
                _canExport = false;
                return;
            }
            _canExport = true;
        }
        #endregion Private methods
    }
}
