/*
 * Estimates the size of an export without producing it: StartJob builds one task per included
 * format, hands every task the same EstimateSizeCreator, runs them and then takes the size result
 * from that creator. The working folder is an "Estimate" folder under the system temp path.
 * StopJob can run alongside StartJob; it sets the shared cancel flag and cancels each task in
 * _runningTasks, and StartJob checks that flag after creating and after running the tasks.
 * EstimatedSize and HasErrors are read after the run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using System.IO;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.RemoteClient.Application.Common.Plugin;
using IFileMappingExporter = VideoOS.RemoteClient.Application.Common.Plugin.IFileMappingExporter;

namespace VideoOS.RemoteClient.Application.Data.Export.Job
{
  /// <summary>
  /// Estimate Export Job implementation.
  /// </summary>
  public class EstimateExportJob : ExportJobBase
  {
    /// <summary>
    /// Created anew in CreateTasks and shared by every task; StartJob's finally block reads its
    /// result, disposes it and sets it to null.
    /// </summary>
    private ExportTasks.Common.EstimateSizeCreator _exporterFactory;

    /// <summary>
    /// Assigned only in StartJob's finally block, and only if a creator was built; until then it
    /// stays null.
    /// </summary>
    private SizeEstimatorTaskResult _result;

    /// <summary>
    /// Never returns null: while no result exists, each call returns a new, empty
    /// SizeEstimatorTaskResult.
    /// </summary>
    public SizeEstimatorTaskResult EstimatedSize
    {
      get
      {
        if (_result != null)
        {
          return _result;
        }

        return new SizeEstimatorTaskResult();
      }
    }

    /// <summary>
    /// True only when the first level from GetMessageLevel is Error; the second out value is
    /// ignored.
    /// </summary>
    public bool HasErrors
    {
      get
      {
        MessageLevel messageLevel;
        MessageLevel msg;
        GetMessageLevel(out messageLevel, out msg);
        if (messageLevel == MessageLevel.Error)
          return true;
        return false;
      }
    }

    private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

    /// <summary>
    /// Initializes a new instance of the <see cref="EstimateExportJob"/> class.
    /// </summary>
    /// <param name="exportData">The export data.</param>
    /// <param name="controllerManager">The controller manager.</param>
    public EstimateExportJob([NotNull] IExportData exportData, [NotNull] IControllerManager controllerManager)
      : base(exportData, controllerManager)
    {
      _exportJobData.WorkingPath = Path.Combine(Path.GetTempPath(), "Estimate");
      if (_exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable && _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptData)
      {
        _exportJobData.ExportData.SmartClientPlayerFormatData.EncryptionPassword = "123456789";
      }
      _logger.LogInformation("Estimate export job created.");
    }

    /// <summary>
    /// Starts the estimate export job with different tasks.
    /// </summary>
    protected override void StartJob()
    {
      try
      {
        // Cancellation is checked after task creation and again after the run, so a StopJob during
        // either step ends in ExportCanceledException.
        InitializeJob();
        CreateTasks(_exportJobData);
        if (_isCancelled)
          throw new ExportCanceledException();
        RunTasks();
        if (_isCancelled)
          throw new ExportCanceledException();
      }
      catch (Exception exception)
      {
        StopTimer();
        // Any exception that is not an ExportFailedException adds the generic unknown-error
        // message at Error level, which HasErrors then reports.
        if (!(exception is ExportFailedException))
          _exportJobData.DeviceIndependentExportResultCollection.Add(Strings.ExportJobUnknownError, MessageLevel.Error);
        // Logging is skipped for cancellation and when HasAnythingToExport returns false.
        if (!(exception is ExportCanceledException) && HasAnythingToExport())
          _logger.LogError("{Exception}", BuildLogMessageFromException(exception));
      }
      finally
      {
        // The result is read before Dispose so it stays available through EstimatedSize; any
        // exception from reading or disposing is swallowed, so nothing is thrown from the finally
        // block.
        try
        {
          if (_exporterFactory != null)
          {
            _result = _exporterFactory.SizeEstimatorTaskResult;
            _exporterFactory.Dispose();
            _exporterFactory = null;
          }
        }
        catch
        {
        }
      }
    }

    protected override void StopJob()
    {
      _logger.LogInformation("Estimate export job '{ExportName}' has been closed / cancelled.", _exportJobData.ExportData.ExportName);

      StopTimer();

      // Set before the tasks are cancelled, so StartJob's next flag check throws
      // ExportCanceledException even if a task ignores Cancel.
      _isCancelled = true;
      foreach (ExportTaskBase exportTaskBase in _runningTasks)
      {
        exportTaskBase.Cancel();
      }
    }

    protected override void CreateExportDeviceInformation()
    {
      // Each view item whose device setting is present and has a non-empty DeviceId contributes
      // its device entries, each tagged with that item's settings; the foreach casts to
      // ExportSettings, so any other IExportSettings type throws InvalidCastException.
      List<IExportSettings> allViewItems = new List<IExportSettings>();

      allViewItems.AddRange(_exportJobData.ExportData.IncludedViewItemsSettings);

      foreach (ExportSettings cameraBookmarkExportSetting in allViewItems)
      {
        if (cameraBookmarkExportSetting.ExportDeviceSetting != null && cameraBookmarkExportSetting.ExportDeviceSetting.DeviceId != Guid.Empty)
        {
          List<ExportDeviceInformation> exportDeviceInformations = GetExportDeviceInformation(cameraBookmarkExportSetting);
          if (exportDeviceInformations != null)
          {
            foreach (ExportDeviceInformation exportDeviceInformation in exportDeviceInformations)
            {
              exportDeviceInformation.ExportSettings = cameraBookmarkExportSetting;
              _exportJobData.ExportDeviceInformations.Add(exportDeviceInformation);
            }
          }
        }
      }
    }

    #region Private Create tasks :: Methods

    private void CreateTasks(ExportJobData exportJobData)
    {
      var exportDeviceInfos = exportJobData.ExportDeviceInformations;
      // With no device entries, only tasks whose SupportNoVideoData is true are added, so the run
      // may have no tasks at all.
      var hasVideoData = exportDeviceInfos.Count > 0;

      _exporterFactory = new EstimateSizeCreator();

      if (exportJobData.ExportData.VideoClipFormatIncludedAndAvailable)
      {
        VideoClipExportTask videoClipExportTask;
        // AVI output or the audio-only format uses VideoClipExportTask; every other clip choice
        // uses ToolkitVideoClipExportTask.
        if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputTypes.AVI ||
            exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
        {
          videoClipExportTask = new VideoClipExportTask(exportJobData, _controllerManager, _exporterFactory);
        }
        else
        {
          videoClipExportTask = new ToolkitVideoClipExportTask(exportJobData, _controllerManager, _exporterFactory);
        }
        if (hasVideoData || videoClipExportTask.SupportNoVideoData)
          _runningTasks.Add(videoClipExportTask);
      }

      // Checked on its own, so a merged clip task can be added next to the plain clip task from
      // the block above.
      if (exportJobData.ExportData.VideoClipMergedFormatData.IncludeFormat)
      {
        VideoClipExportTask videoClipExportTask = new ToolkitVideoClipExportTask(exportJobData, _controllerManager, _exporterFactory);
        if (hasVideoData || videoClipExportTask.SupportNoVideoData)
          _runningTasks.Add(videoClipExportTask);
      }
      if (exportJobData.ExportData.StillImageFormatIncludedAndAvailable)
      {
        ExportTaskBase stillImageExportTask = new StillImageExportTask(exportJobData, _controllerManager, _exporterFactory);
        if (hasVideoData || stillImageExportTask.SupportNoVideoData)
          _runningTasks.Add(stillImageExportTask);
      }
      if (exportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable)
      {
        // Receives an empty list of file mapping exporters.
        ExportTaskBase smartClientExportTask = new SmartClientPlayerExportTask(exportJobData, _controllerManager, _exporterFactory, new List<IFileMappingExporter>());
        if (hasVideoData || smartClientExportTask.SupportNoVideoData)
          _runningTasks.Add(smartClientExportTask);
      }
    }
    #endregion

    protected override List<ProgressWeight> GetProgress()
    {
      return null; // we do not need progress bar for estimated export
    }

    /// <summary>
    /// Intentionally empty: this job needs no initialization beyond what the constructor sets up.
    /// </summary>
    protected override void DoInitialize()
    {
    }
  }
}
