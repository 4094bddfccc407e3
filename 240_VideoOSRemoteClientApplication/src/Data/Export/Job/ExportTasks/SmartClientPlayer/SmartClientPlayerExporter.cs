/*
 * Exports one device's recorded media into its own folder under the job's export directory,
 * running one toolkit export per track, and adds a single combined outcome for the device to the
 * shared result collection. DoWork first resolves the device and builds the export configuration.
 * For each track it then creates a toolkit from an XML description, runs the export, and records
 * successful tracks in the job's data-path map. The field holding the current toolkit is guarded
 * by a lock, because Cancel, the progress getter and the login-token handler may touch it while
 * DoWork runs. Dispose undoes the token-event subscription made in the constructor. When an
 * exception other than a stream error escapes the track loop, the device's path entry and export
 * folder are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ServerCommand;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Helper;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer;

internal class SmartClientPlayerExporter : IFormatExporter, IDisposable
{
    /// <summary>
    /// Only an authorization failure of this toolkit error type is reported as SecurityDenied, as in the video clip
    /// exporter.
    /// </summary>
    private const int AuthorizationErrorType = 3;

    private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
    /// <summary>
    /// Percentage credited for finished tracks only, from 0 to 100. It is volatile so that reads of
    /// CurrentProgress from other threads see the values DoWork writes.
    /// </summary>
    private volatile int _currentProgress;
    /// <summary>
    /// Number of tracks being exported, set once before the track loop; both progress calculations
    /// divide by it.
    /// </summary>
    private volatile int _trackCount;

    [NotNull]
    private readonly ExportJobData _exportJobData;
    /// <summary>
    /// Set by Cancel. DoWork checks it before the track loop and again after each toolkit is
    /// created.
    /// </summary>
    private volatile bool _isCancelled;

    [NotNull]
    private readonly SmartClientPlayerSetting _smartClientPlayerSettings;
    [NotNull]
    private readonly IControllerManager _controllerManager;
    [NotNull]
    private readonly ExportResultCollection _exportResult;
    [NotNull]
    private readonly ToolkitFactory _toolkitFactory;

    /// <summary>
    /// Assigned at the start of DoWork. Until then the token handler ignores events.
    /// </summary>
    private MediaDevice _device;
    /// <summary>
    /// Toolkit for the track being exported, null between tracks. Reads and writes go through
    /// _toolkitLock.
    /// </summary>
    protected IExportToolkit _exportToolkit;
    private readonly object _toolkitLock = new();

    public event EventHandler<ProgressEventArgs> ProgressChanged;

    /// <summary>
    /// The export task creates this exporter only for devices whose database export it has permitted (CanExportDevice).
    /// </summary>
    public bool CanExport => true;

    /// <summary>
    /// Adds the running track's share to the finished-track percentage, then truncates. Example:
    /// with 4 tracks and 1 done, _currentProgress is 25; if the toolkit reports 60, the result is
    /// 25 + 60/4 = 40.
    /// </summary>
    public int CurrentProgress
    {
        get
        {
            lock (_toolkitLock)
            {
                if (_exportToolkit != null)
                {
                    return (int)(_currentProgress + 1.0 * _exportToolkit.GetPercentageCompleted() / _trackCount);
                }
            }
            return _currentProgress;
        }
    }

    public SmartClientPlayerExporter(
        [NotNull] ExportJobData exportJobData,
        [NotNull] SmartClientPlayerSetting smartClientPlayerSettings,
        [NotNull] IControllerManager controllerManager,
        [NotNull] ExportResultCollection exportResult,
        [NotNull] ToolkitFactory toolkitFactory)
    {
        exportJobData.NullCheck();
        smartClientPlayerSettings.NullCheck();
        controllerManager.NullCheck();
        exportResult.NullCheck();
        toolkitFactory.NullCheck();

        this._exportJobData = exportJobData;
        this._smartClientPlayerSettings = smartClientPlayerSettings;
        this._controllerManager = controllerManager;
        this._exportResult = exportResult;
        this._toolkitFactory = toolkitFactory;

        // Lets refreshed login tokens reach a running toolkit. Dispose is needed to remove this
        // handler.
        _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent +=
            ServerCommandController_LoginTokenChangedWithServerIdEvent;
    }

    public void Dispose()
    {
        _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -=
            ServerCommandController_LoginTokenChangedWithServerIdEvent;
    }

    public void DoWork()
    {
        // Runs outside the try below, so an exception here leaves DoWork before any result entry
        // is added.
        _device =
            (MediaDevice)
            _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(
                _smartClientPlayerSettings.ExportSettings.ExportDeviceSetting.DeviceId);

        // ReExportEnabled is the inverse of LockForReExport. The device comment is looked up by
        // the export settings' Id.
        var dataConfig = new SmartClientPlayerExportConfiguration()
        {
            Encrypt = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData,
            EncryptionStrength = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionStrength,
            EncryptPassword = _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionPassword,
            ReExportEnabled = !_exportJobData.ExportData.SmartClientPlayerFormatData.LockForReExport,
            SignData = _exportJobData.ExportData.SmartClientPlayerFormatData.SignData,
            DeviceComment = _exportJobData.ExportData.SmartClientPlayerFormatData.FindCommentById(_smartClientPlayerSettings.ExportSettings.Id),
        };

        // Per-device folder <ExportDataDirectory>/Mediadata/<DeviceId>. It becomes the data path
        // registered for the device, and CleanUpOnError deletes it.
        var path = Path.Combine(_exportJobData.ExportDataDirectory, "Mediadata", _device.DeviceId.ToString());
        dataConfig.ExportPath = path;
        dataConfig.BeginTime = _smartClientPlayerSettings.StartTime;
        dataConfig.EndTime = _smartClientPlayerSettings.EndTime;

        // A privacy mask is set in the configuration only when the job holds one for this device.
        var privacyMask = _exportJobData.GetPrivacyMask(_device.DeviceId);
        if (privacyMask != null)
        {
            dataConfig.PrivacyMask = privacyMask.GetPrivacyMask(true, 0);
        }

        // Returning here adds no result and leaves progress where it was, because the final
        // assignment to 100 is skipped.
        if (_isCancelled)
        {
            return;
        }

        try
        {
            IEnumerable<string> trackIds;
            // Offline devices take their track ids from the offline source's table names. Online
            // devices use the ids of their own tracks.
            if (_device is IOfflineDevice offlineDevice)
            {
                var offlineSourceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                trackIds = offlineSourceInfo.TableNames;
            }
            else
            {
                trackIds = _device.Tracks.Select(t => t.TrackId.ToString());
            }
            _trackCount = trackIds.Count();

            var currentTrack = 0;
            // The device result starts as Succeeded at Info level, so an empty track list reports
            // success.
            string finalResultText = Strings.Succeeded;
            MessageLevel finalResultLevel = MessageLevel.Info;
            foreach (var trackId in trackIds)
            {
                currentTrack++;
                // The per-track default is UnknownError. It stays when no toolkit is created or
                // when the export returns something other than Success or Stopped.
                string trackResult = Strings.UnknownError;
                MessageLevel trackResultLevel = MessageLevel.Error;
                IToolkit toolKit = null;
                IData propertyData = null;
                try
                {
                    // The XML is rebuilt for every track with the login token current at that
                    // moment.
                    var xml = _controllerManager.ApplicationController.SystemInformation.BuildDeviceExportXmlString(
                        _device,
                        trackId,
                        _controllerManager.ServerCommandController.GetLoginToken(_device.ServerId),
                        dataConfig,
                        _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted);

                    toolKit = _toolkitFactory.CreateInstance(xml);

                    if (toolKit != null)
                    {
                        // The toolkit is published under the lock so that Cancel, CurrentProgress
                        // and the token handler see it.
                        lock (_toolkitLock)
                        {
                            _exportToolkit = toolKit as IExportToolkit;
                        }
                        // A cancel that arrives after the toolkit exists still runs the finally
                        // below, which deletes the toolkit and updates progress, before DoWork
                        // returns without a result.
                        if (_isCancelled)
                        {
                            return;
                        }
                        var exportResult = DoTask(
                            path,
                            _device.DeviceId,
                            _exportToolkit,
                            out propertyData);

                        if (exportResult == IExportToolkit.ExportResult.Success)
                        {
                            // The first successful track creates the device's entry with a new
                            // SourceId. Later tracks only add their ids to that entry.
                            if (!_exportJobData.SmartClientPlayerDataPaths.ContainsKey(_device.DeviceId))
                            {
                                var _augDataPath = new OfflineDatabaseInfo()
                                {
                                    DeviceId = _device.DeviceId,
                                    Path = dataConfig.ExportPath,
                                    SourceId = Guid.NewGuid()
                                };
                                _exportJobData.SmartClientPlayerDataPaths.Add(_device.DeviceId, _augDataPath);
                            }
                            var trackIdsLocal = _exportJobData.SmartClientPlayerDataPaths[_device.DeviceId].TrackIds;
                            // Track ids are de-duplicated without regard to case.
                            if (!trackIdsLocal.Contains(trackId, StringComparer.OrdinalIgnoreCase))
                            {
                                trackIdsLocal.Add(trackId);
                            }
                            // Fully removed signatures take precedence over signatures removed
                            // only from the prebuffer. Either one lowers the track's message to
                            // ImportantInfo.
                            var signInRemoved = ReadExportProperty(propertyData, "Signatures_Removed", false);
                            var signInPrebufferRemoved = ReadExportProperty(propertyData, "Signatures_From_Prebuffer", false);
                            if (signInRemoved)
                            {
                                trackResult = SmartClientPlayerStrings.ExportCompletedSignatureRemoved;
                                trackResultLevel = MessageLevel.ImportantInfo;
                            }
                            else if (signInPrebufferRemoved)
                            {
                                trackResult = SmartClientPlayerStrings.ExportCompletedSignaturePartiallyRemoved;
                                trackResultLevel = MessageLevel.ImportantInfo;
                            }
                            else
                            {
                                trackResult = Strings.Succeeded;
                                trackResultLevel = MessageLevel.Info;
                            }
                        }
                        else if (exportResult == IExportToolkit.ExportResult.Stopped)
                        {
                            trackResult = Strings.Succeeded;
                            trackResultLevel = MessageLevel.Info;
                        }
                    }
                }
                catch(StreamException e)
                {
                    trackResult = Strings.StreamError;
                    trackResultLevel = MessageLevel.Error;
                    _logger.LogError(e, "SmartClientPlayer - Could not export device '{DeviceName}'. A StreamException was thrown. ErrorType: {ExcptionType} Exception: {ExcptionMessage}", _device.Name, e.ErrorType, e.CompleteErrorMessage);
                }
                finally
                {
                    lock (_toolkitLock)
                    {
                        // Example: after track 3 of 4 this is 75. The update and the toolkit
                        // deletion share the lock, so CurrentProgress never reads a toolkit that
                        // has already been deleted.
                        _currentProgress = (int)(100.0 * currentTrack / _trackCount);
                        propertyData?.Dispose();
                        if (toolKit != null)
                        {
                            _toolkitFactory.DeleteInstance(toolKit);
                            _exportToolkit = null;
                        }
                    }
                }

                // The track with the greatest MessageLevel decides the device's result, and the
                // first such track wins on ties.
                if(trackResultLevel > finalResultLevel)
                {
                    finalResultText = trackResult;
                    finalResultLevel = trackResultLevel;
                }
            }
            // Exactly one result entry is added per device, however many tracks it has.
            _exportResult.Add(_smartClientPlayerSettings.ExportDeviceInformation, finalResultText, finalResultLevel);
        }
        catch (SigningException e)
        {
            _exportResult.Add(_smartClientPlayerSettings.ExportDeviceInformation, SmartClientPlayerStrings.SignatureVerificationFailed, MessageLevel.Error);
            _logger.LogError(e, "SmartClientPlayer - Could not export device '{DeviceName}' because of signature verification error. Message: {ExceptionMessage}", _device.Name, e.Message);
            CleanUpOnError(_device.DeviceId, path);
        }
        catch (AuthorizationException e) when (e.ErrorType == AuthorizationErrorType)
        {
            _exportResult.Add(_smartClientPlayerSettings.ExportDeviceInformation, Strings.SecurityDenied, MessageLevel.Error);
            _logger.LogError(e, "SmartClientPlayer - Could not export device '{DeviceName}' because export is not allowed. Message: {ExceptionMessage}", _device.Name, e.CompleteErrorMessage);
            CleanUpOnError(_device.DeviceId, path);
        }
        catch (Exception e)
        {
            _exportResult.Add(_smartClientPlayerSettings.ExportDeviceInformation, Strings.UnknownError, MessageLevel.Error);
            _logger.LogError(e, "SmartClientPlayer - Could not export device '{DeviceName}'. Message: {ExceptionMessage}", _device.Name, e.Message);
            CleanUpOnError(_device.DeviceId, path);
        }

        // Reached after normal completion or a caught error, but not after the early returns on
        // cancellation.
        _currentProgress = 100;
    }

    public void Cancel()
    {
        // The flag is set before taking the lock, so DoWork's checks see it even while the lock is
        // held elsewhere.
        _isCancelled = true;
        lock (_toolkitLock)
        {
            // Called under the lock so the toolkit cannot be deleted while it is being cancelled.
            DoCancel();
        }
    }

    /// <summary>
    /// Pushes the new token into the running toolkit under the "istoken" key, for events from the
    /// device's own server only. The event has no effect between tracks, when no toolkit is set.
    /// </summary>
    private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
    {
        if (_device != null)
        {
            if (e.ServerId.Equals(_device.ServerId))
            {
                lock (_toolkitLock)
                {
                    _exportToolkit?.UpdateConfiguration("istoken", _controllerManager.ServerCommandController.GetLoginToken(_device.ServerId));
                }
            }
        }
    }

    /// <summary>
    /// Creates the export folder and runs the export. The finally writes the folder's display name
    /// and swallows any error from that step, so naming never replaces the export's result or
    /// exception.
    /// </summary>
    protected virtual IExportToolkit.ExportResult DoTask(string exportPath, Guid deviceId, IExportToolkit exportToolkit, out IData exportPropertyData)
    {
        try
        {
            Directory.CreateDirectory(exportPath);
            return exportToolkit.Export(out exportPropertyData);
        }
        finally
        {
            try
            {
                CreateFolderDisplayName(exportPath, _device.Name);
            }
            catch { }
        }
    }

    protected virtual void DoCancel()
    {
        _exportToolkit?.CancelExport(true);
    }

    /// <summary>
    /// Returns true only when the property exists, is boolean and is true; otherwise it returns
    /// defaultValue. With a default of true, a false property still yields true, but every call
    /// here passes false.
    /// </summary>
    private bool ReadExportProperty(IData exportPropertyData, string propertyName, bool defaultValue)
    {
        var value = defaultValue;
        if (exportPropertyData != null)
        {
            IProperty temp = exportPropertyData.GetProperty(propertyName);
            if (temp != null)
            {
                if (temp is IBooleanProperty bp)
                {
                    if (bp.Value)
                    {
                        value = true;
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Any exception during cleanup is swallowed, so the error result already recorded stands.
    /// </summary>
    private void CleanUpOnError(Guid deviceId, string path)
    {
        try
        {
            _exportJobData.SmartClientPlayerDataPaths.Remove(deviceId);
            if (!string.IsNullOrWhiteSpace(path))
            {
                TryDeleteDirectory(path);
            }
        }
        catch { }
    }

    /// <summary>
    ///  Try to delete the directory and all contents (files and folders)
    /// </summary>
    private void TryDeleteDirectory(string path)
    {
        // Best effort and depth first. A file that cannot be deleted stays, and the Delete of its
        // non-empty parent then fails silently.
        if (!string.IsNullOrWhiteSpace(path))
        {
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }
                foreach (string directory in Directory.GetDirectories(path))
                {
                    TryDeleteDirectory(directory);
                }
                try
                {
                // The non-recursive Delete succeeds only once the directory is empty.
                Directory.Delete(path);
            }
                catch (Exception _) { }
        }
        }
    }

    /// <summary>
    /// Gives the folder a display name in Windows Explorer through desktop.ini, which Explorer
    /// reads only when the folder carries the System attribute. An existing desktop.ini is left as
    /// it is, and a missing folder is skipped.
    /// </summary>
    private static void CreateFolderDisplayName(string path, string displayName)
    {
        if (!Directory.Exists(path))
            return;

        var folder = new DirectoryInfo(path);
        folder.Attributes |= FileAttributes.System;

        var desktopIniPath = Path.Combine(path, "desktop.ini");
        if (File.Exists(desktopIniPath) == false)
        {
            // Written as UTF-16 (Encoding.Unicode) so that non-ASCII device names survive.
            StreamWriter sw = new StreamWriter(desktopIniPath, false, Encoding.Unicode);
            sw.WriteLine("[.ShellClassInfo]");
            sw.WriteLine("ConfirmFileOp=0");
            sw.WriteLine("LocalizedResourceName=" + displayName);
            sw.WriteLine("");
            sw.Flush();
            sw.Close();
            sw.Dispose();

            var desktopIni = new FileInfo(desktopIniPath);
            // Marks desktop.ini as System and Hidden so it does not show as an ordinary file in
            // the exported folder.
            desktopIni.Attributes |= FileAttributes.System;
            desktopIni.Attributes |= FileAttributes.Hidden;
        }
    }
}
