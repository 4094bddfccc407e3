/*
 * Exports one device's recordings into the smart-client-player database format through a toolkit
 * instance. DoWork builds a configuration from the job data and the settings, including an XML
 * description that carries the current login token. It then creates a toolkit from the shared
 * factory, runs DoTask, reports the outcome to the result collection and registers the output path
 * in the job's SmartClientPlayerDataPaths. Failures remove that registration and delete the output
 * folder. _toolkitLock guards the live toolkit, which DoWork, progress reads, Cancel and the
 * login-token event may touch from other threads. Subclasses swap DoTask and DoCancel, and Dispose
 * must be called to unsubscribe from the token event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Managers.ApplicationState;
using VideoOS.RemoteClient.Application.Utility.ExtensionMethods;
using VideoOS.Toolkit;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    internal class Exporter : IFormatExporter, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Returned when no toolkit is live: 0 before work starts and 100 once DoWork has finished.
        /// </summary>
        private int _currentProgress = 0;
        private ExportJobData _exportJobData = null;
        /// <summary>
        /// Volatile so a Cancel on another thread is seen by DoWork's checks without taking the
        /// lock.
        /// </summary>
        private volatile bool _isCancelled;
        private Setting _smartClientPlayerSettings = null;
        private Controllers.ControllerManager.ControllerManager _controllerManager = null;
        private ExportResultCollection _exportResult;
        private ToolkitFactory _toolkitFactory = null;
        private VideoOS.Shared.ServerAPI.Device _device;
        private object _toolkitLock = new object();

        #endregion

        #region Protected fields

        /// <summary>
        /// Protected so subclass DoCancel overrides can reach the running toolkit; it is non-null
        /// only while DoWork runs an export.
        /// </summary>
        protected IExportToolkit _exportToolkit;

        #endregion

        #region Events

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// While a toolkit runs, this returns its live percentage; otherwise it returns the stored
        /// value. The lock keeps reads off a toolkit that DoWork's finally block is releasing.
        /// </summary>
        public int CurrentProgress
        {
            get
            {
                lock (_toolkitLock)
                {
                    if (_exportToolkit != null)
                    {
                        return _exportToolkit.GetPercentageCompleted();
                    }
                    else
                    {
                        return _currentProgress;
                    }
                }
            }
        }
        #endregion

        #region Internal methods

        public Exporter(ExportJobData exportJobData, Setting smartClientPlayerSettings, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult, ToolkitFactory toolkitFactory)
        {
            _exportJobData = exportJobData;
            _smartClientPlayerSettings = smartClientPlayerSettings;
            _controllerManager = controllerManager;
            this._exportResult = exportResult;
            _toolkitFactory = toolkitFactory;
            // When the login token changes, the new token is pushed into a running toolkit. The
            // subscription holds this exporter alive until Dispose removes it.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += new EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
        }

        public void Dispose()
        {
            // Removal works with a new delegate because delegates compare equal by target and
            // method.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= new EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
        }

        public void DoWork()
        {
            SmartClientPlayerExportConfiguration exportConfig = new SmartClientPlayerExportConfiguration();
            exportConfig.Encrypt = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData;
            exportConfig.EncryptionStrength = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionStrength;
            exportConfig.EncryptPassword = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionPassword;
            // Re-export is allowed exactly when the job does not lock the data for re-export.
            exportConfig.ReExportEnabled = !(_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport);
            exportConfig.SignData = _exportJobData.ExportData.SmartClientPlayerFormatData.SignData;

            ExportSettings exportSettings = _smartClientPlayerSettings.ExportSettings;
            ExportDeviceSetting exportDeviceSettings = exportSettings.ExportDeviceSetting;
            // Setting _device here also lets the token handler start matching this device's
            // server.
            _device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(exportDeviceSettings.DeviceId);

            Guid deviceId = _device.DeviceId;

            // First cancel check, before any toolkit is created.
            if (_isCancelled)
            {
                return;
            }

            IToolkit iToolkit = null;
            IData exportPropertyData = null;
            // The path starts empty, so a failure before it is computed makes CleanUpOnError skip
            // folder deletion.
            string exportPath = "";

            try
            {
                // Each device gets its own folder, for example
                // ExportDataDirectory\Mediadata\<device id guid>.
                exportPath = Path.Combine(_exportJobData.ExportDataDirectory, "Mediadata", _device.DeviceId.ToString());
                exportConfig.ExportPath = exportPath;
                exportConfig.DeviceComment = _exportJobData.ExportData.SmartClientPlayerFormatData.FindCommentById(exportSettings.Id);
                exportConfig.BeginTime = _smartClientPlayerSettings.StartTime;
                exportConfig.EndTime = _smartClientPlayerSettings.EndTime;

                // The privacy mask is added only when the job holds one for this device.
                PrivacyMask privacyMask = _exportJobData.GetPrivacyMask(deviceId);
                if (privacyMask != null)
                {
                    exportConfig.PrivacyMask = privacyMask.GetPrivacyMask(true, 0);
                }

                // The XML embeds the current login token for the device's server; later token
                // changes reach the toolkit through the event handler.
                string xml = _controllerManager.ApplicationController.SystemInformation.BuildDeviceExportXmlString(_device, _controllerManager.ServerCommandController.GetLoginToken(_device.ServerId), exportConfig);
                iToolkit = _toolkitFactory.CreateInstance(xml);

                // If the factory returns null, nothing is exported and no result message is added,
                // but the finally block still sets progress to 100.
                if (iToolkit != null)
                {
                    // The toolkit is published under the lock so Cancel, progress reads and token
                    // updates can see it.
                    lock (_toolkitLock)
                    {
                        _exportToolkit = iToolkit as IExportToolkit;
                    }

                    // A Cancel that arrived before the toolkit was published found no toolkit to
                    // stop, so this second check catches it before the export starts.
                    if (_isCancelled)
                    {
                        return;
                    }

                    IExportToolkit.ExportResult exportResult = DoTask(exportPath, deviceId, _exportToolkit, out exportPropertyData);

                    if (exportResult == IExportToolkit.ExportResult.OK)
                    {
                        // A device exported more than once in one job keeps one entry, and each
                        // export path is appended to it. A new entry gets a fresh SourceId.
                        if (_exportJobData.SmartClientPlayerDataPaths.ContainsKey(_device.DeviceId))
                        {
                            _exportJobData.SmartClientPlayerDataPaths[_device.DeviceId].Paths.Add(exportConfig.ExportPath);
                        }
                        else
                        {
                            OfflineDatabaseInfo offlineDatabaseInfo = new OfflineDatabaseInfo();
                            offlineDatabaseInfo.DeviceId = _device.DeviceId;
                            offlineDatabaseInfo.Paths = new List<string>();
                            offlineDatabaseInfo.Paths.Add(exportConfig.ExportPath);
                            offlineDatabaseInfo.SourceId = System.Guid.NewGuid();
                            _exportJobData.SmartClientPlayerDataPaths.Add(_device.DeviceId, offlineDatabaseInfo);
                        }

                        bool signatureRemoved = false;
                        bool partialSignatureRemoved = false;

                        // Property data may carry flags saying signatures were dropped; flags that
                        // are missing or not boolean count as false.
                        if (exportPropertyData != null)
                        {
                            var signatures_Removed_Property = exportPropertyData.GetProperty("Signatures_Removed");
                            if (signatures_Removed_Property != null)
                            {
                                var signatures_Removed_BoolProperty = signatures_Removed_Property as IBooleanProperty;
                                if (signatures_Removed_BoolProperty != null && signatures_Removed_BoolProperty.Value)
                                {
                                    signatureRemoved = true;
                                }
                            }

                            var signatures_Partially_Removed_Property = exportPropertyData.GetProperty("Signatures_From_Prebuffer");
                            if (signatures_Partially_Removed_Property != null)
                            {
                                var signatures_Partially_Removed_BoolProperty = signatures_Partially_Removed_Property as IBooleanProperty;
                                if (signatures_Partially_Removed_BoolProperty != null && signatures_Partially_Removed_BoolProperty.Value)
                                {
                                    partialSignatureRemoved = true;
                                }
                            }
                        }

                        // Full signature removal takes precedence over partial removal in the
                        // message shown.
                        if (signatureRemoved)
                        {
                            _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, SmartClientPlayerStrings.ExportCompletedSignatureRemoved, MessageLevel.ImportantInfo);
                        }
                        else if (partialSignatureRemoved)
                        {
                            _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, SmartClientPlayerStrings.ExportCompletedSignaturePartiallyRemoved, MessageLevel.ImportantInfo);
                        }
                        else
                        {
                            _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, Strings.Succeeded, MessageLevel.Info);
                        }
                    }
                    else if (exportResult == IExportToolkit.ExportResult.Error)
                    {
                        _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, Strings.UnknownError, MessageLevel.Error);

                        ILog logClient = LogManager.GetLogger("ClientLogger");
                        if (logClient != null)
                        {
                            logClient.LogDebug("SmartClientPlayer - Could not export device '" + _device.Name + "'. The created database was empty");
                        }

                        CleanUpOnError(deviceId, exportPath);
                    }
                }
            }
            catch (SigningException ex)
            {
                _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, SmartClientPlayerStrings.SignatureVerificationFailed, MessageLevel.Error);

                ILog logClient = LogManager.GetLogger("ClientLogger");
                if (logClient != null)
                {
                    logClient.LogDebug("SmartClientPlayer - Could not export device '" + _device.Name + "' because of signature verification error. Message: " + ex.Message);
                }

                CleanUpOnError(deviceId, exportPath);
            }
            catch (StreamException ex)
            {
                _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, Strings.StreamError, MessageLevel.Error);

                ILog logClient = LogManager.GetLogger("ClientLogger");
                if (logClient != null)
                {
                    logClient.LogDebug("SmartClientPlayer - Could not export device '" + _device.Name + "'. A StreamException was thrown. ErrorType: " + ex.ErrorType.ToString(CultureInfo.InvariantCulture) + " Exception: " + ex.ToString());
                }

                CleanUpOnError(deviceId, exportPath);
            }
            catch (System.Exception ex)
            {
                _exportResult.Add(this._smartClientPlayerSettings.ExportDeviceInformation, Strings.UnknownError, MessageLevel.Error);

                ILog logClient = LogManager.GetLogger("ClientLogger");
                if (logClient != null)
                {
                    logClient.LogDebug("SmartClientPlayer - Could not export device '" + _device.Name + "'. Message: " + ex.Message);
                }

                CleanUpOnError(deviceId, exportPath);
            }
            finally
            {
                // The lock ensures no progress read or cancel call reaches the toolkit while it is
                // being deleted. Clearing the fields makes later events and cancels do nothing.
                lock (_toolkitLock)
                {
                    _currentProgress = 100;

                    if (exportPropertyData != null)
                    {
                        exportPropertyData.Dispose();
                    }
                    
                    if (iToolkit != null)
                    {
                        this._toolkitFactory.DeleteInstance(iToolkit);
                        iToolkit = null;
                        _exportToolkit = null;
                    }
                }
            }
        }

        /// <summary>
        /// The flag is set first, so DoWork stops at its next check even when no toolkit exists yet
        /// to cancel.
        /// </summary>
        public void Cancel()
        {
            _isCancelled = true;
            lock (_toolkitLock)
            {
                DoCancel();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only token changes for the device's own server are forwarded; events that come before
        /// DoWork sets _device are ignored.
        /// </summary>
        void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, LoginTokenEventArgs e)
        {
            if (_device != null)
            {
                if (e.ServerId.Equals(_device.ServerId))
                {
                    lock (_toolkitLock)
                    {
                        if (_exportToolkit != null)
                        {
                            _exportToolkit.UpdateConfiguration("istoken", _controllerManager.ServerCommandController.GetLoginToken(_device.ServerId));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The finally block names the output folder after the device, whether the export
        /// succeeded, failed or threw. Its own errors are swallowed so they cannot replace the
        /// export's exception.
        /// </summary>
        protected virtual IExportToolkit.ExportResult DoTask(string exportPath, Guid deviceId, IExportToolkit exportToolkit, out IData exportPropertyData)
        {
            try
            {
                return exportToolkit.Export(out exportPropertyData);
            }
            finally
            {
                try
                {
                    VideoOS.Shared.ServerAPI.Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
                    if (device != null)
                    {
                        CreateFolderDisplayName(exportPath, device.Name);
                    }
                }
                catch
                {
                }
            }
        }

        protected virtual void DoCancel()
        {
            if (_exportToolkit != null)
            {
                _exportToolkit.CancelExport(true);
            }
        }

        /// <summary>
        /// This removes the device's whole entry, including paths that an earlier export of the
        /// same device added in this job. All errors are ignored so cleanup never masks the
        /// original failure.
        /// </summary>
        private void CleanUpOnError(Guid deviceId, string path)
        {
            try
            {
                _exportJobData.SmartClientPlayerDataPaths.Remove(deviceId);

                if(!string.IsNullOrWhiteSpace(path))
                {
                    TryDeleteDirectory(path);
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Deletes files first, then recurses into subfolders, then removes the folder itself. Each
        /// failure is skipped, so the final delete quietly fails if anything remains.
        /// </summary>
        private void TryDeleteDirectory(string path)
        {
            if(!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
            {
                foreach (string filePath in Directory.GetFiles(path))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch 
                    {
                        //out of luck - not all files will be deleted
                    }
                }

                foreach (string directoryPath in Directory.GetDirectories(path))
                {
                    TryDeleteDirectory(directoryPath);
                }

                try
                {
                    Directory.Delete(path);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Windows Explorer reads desktop.ini only in folders marked System. LocalizedResourceName
        /// makes the GUID-named folder display as the device name. The ini file itself is made
        /// hidden and system so it does not show.
        /// </summary>
        private static void CreateFolderDisplayName(string path, string displayName)
        {
            if (Directory.Exists(path))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                directoryInfo.Attributes = directoryInfo.Attributes | FileAttributes.System;

                string iniPath = Path.Combine(path, "desktop.ini");
                StreamWriter iniWriter = new StreamWriter(iniPath, false, System.Text.Encoding.Unicode);
                iniWriter.WriteLine("[.ShellClassInfo]");
                iniWriter.WriteLine("ConfirmFileOp=0");
                iniWriter.WriteLine("LocalizedResourceName=" + displayName);
                iniWriter.WriteLine(""); // Blank line
                iniWriter.Flush();
                iniWriter.Close();
                iniWriter.Dispose();

                FileInfo desktopInfo = new FileInfo(iniPath);
                desktopInfo.Attributes = desktopInfo.Attributes | FileAttributes.System;
                desktopInfo.Attributes = desktopInfo.Attributes | FileAttributes.Hidden;
            }
        }	    

        #endregion
    }
}
