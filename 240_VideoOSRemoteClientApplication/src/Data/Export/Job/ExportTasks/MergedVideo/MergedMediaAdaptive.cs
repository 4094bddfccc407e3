/*
 * Wraps one adaptive merge job from the merge tool. The constructor points the tool at this
 * assembly's folder, builds H.264 options from the export's merged-format settings, creates the
 * job only when source files exist, and hooks its state and progress events. DoWork runs the job
 * and turns its result code into per-device or export-wide messages in the result collection.
 * Meanwhile the event handlers forward mapped states and total progress to the two UI callbacks.
 * Cancel forwards to a created job, and Dispose detaches the handlers before disposing the job.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.MergeTool;
using VideoOS.MergeTool.Adaptive;
using VideoOS.MergeTool.Overlay;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport;
using IJob = VideoOS.MergeTool.IJob;
using JobState = VideoOS.MergeTool.JobState;
using StateChangedEventArgs = VideoOS.MergeTool.StateChangedEventArgs;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo
{
    /// <summary>
    /// Wrapper to call the merge tool to get merged video footage using the adaptive pipeline.
    /// </summary>
    internal class MergedMediaAdaptive : IDisposable, IMediaMerger
    {
        /// <summary>
        /// Supplies the working path, the merged-format settings, the per-device export entries and
        /// the result collection that messages are written to.
        /// </summary>
        [NotNull]
        private readonly ExportJobData _exportJobData;
        /// <summary>
        /// Kept for DoWork, which reports these files as failed when no job was created; with an
        /// empty sequence that report reaches no device.
        /// </summary>
        [NotNull]
        private readonly IEnumerable<SourceFile> _sourceFiles;

        /// <summary>
        /// Receives each job state change after ConvertState maps it to a MergeState; when null,
        /// changes are only logged.
        /// </summary>
        private Action<MergeState> uiProgressBarState;
        /// <summary>
        /// Receives the job's total transcode progress from each progress event; may be null.
        /// </summary>
        private Action<int> uiProgressUpdated;

        /// <summary>
        /// Stays null when there are no source files, which is why DoWork, Cancel, Subscribe,
        /// Unsubscribe and Dispose each check it.
        /// </summary>
        private IJob _adaptiveJob;

        public ILogger _logger;

        /// <summary>
        /// The FFmpeg folder is set before any job is created, and handlers are attached only after
        /// the job exists.
        /// </summary>
        public MergedMediaAdaptive([NotNull]ExportJobData exportJobData, ILogger logger, Action<MergeState> uiProgressBarState, Action<int> uiProgressUpdated, IEnumerable<SourceFile> sourcefiles, IEnumerable<IOverlay> overlays, string MergeWorkingFolder)
        {
            _exportJobData = exportJobData;
            _logger = logger;
            SetFFmpegInstallFolder();

            this.uiProgressBarState = uiProgressBarState;
            this.uiProgressUpdated = uiProgressUpdated;
            _sourceFiles = sourcefiles;

            // With no source files nothing is built, leaving _adaptiveJob null.
            if (_sourceFiles.Any())
            {
                // The output is WorkingPath\AVITitle\ExportName.ext, where ext is the string form
                // of SelectedOutputType; an export named Lobby with a type printing as mp4 targets
                // ...\Lobby.mp4.
                var aviFile = new TargetFile(new FileInfo(Path.Combine(_exportJobData.WorkingPath, Strings.AVITitle, _exportJobData.ExportData.ExportName + "." + exportJobData.ExportData.VideoClipMergedFormatData.SelectedOutputType)));
                // Temporary merge files go in the named subfolder next to the output file, which
                // BuildOptions asks the tool to delete on cleanup.
                var workingFolderInfo = new DirectoryInfo(Path.Combine(_exportJobData.WorkingPath, Strings.AVITitle, MergeWorkingFolder));

                var options = BuildOptions();

                //Manager.CreateJob has overloaded methods for whether or not to include Timestamps. No need to set that using ternary operator if
                //MergeTool evolves and adds more overloads for this method and the options.
                if (_exportJobData.ExportData.VideoClipMergedFormatData.IncludeTimestamps)
                    _adaptiveJob = Manager.CreateAdaptiveJob(_sourceFiles, aviFile, workingFolderInfo, overlays, options, _logger);
                else
                    _adaptiveJob = Manager.CreateAdaptiveJob(_sourceFiles, aviFile, workingFolderInfo, options, _logger);

                // Subscribing here lets progress and state events reach the UI callbacks once
                // DoWork runs the job.
                SubscribeEventUpdates();
            }
        }

        /// <summary>
        /// If the user account calling this function does not have write access to inside the Program Files folder,
        /// the serialization accessor that MergeTool uses will fail to fetch the serialized data from a cache in its own folder (because MergeTool is in Program Files folder).
        ///
        /// This function sets the accessor up to fetch the serialized data from the RemoteManager folder instead (which we know that we have write access to).
        /// </summary>
        private void SetFFmpegInstallFolder()
        {
            // Location is the assembly's file path, so Parent yields the folder that contains this
            // assembly.
            var ffmpegAccessDirectory = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent;
            // Assigned through the type name, so this static setting is shared by every merge job
            // in the process.
            GlobalConfiguration.FFmpegInstallFolder = ffmpegAccessDirectory;
        }

        private VideoOS.MergeTool.Options.IOptions BuildOptions()
        {
            // H.264 options are requested here; the constant rate factor below is applied only if
            // the returned object also implements the H.264 option interface.
            var options = VideoOS.MergeTool.Options.Adaptive.Factory.CreateOptions(VideoOS.MergeTool.Options.Codec.H264);
            options.Resolution.SetResolution(MergeOptions.ConvertOption(_exportJobData.ExportData.VideoClipMergedFormatData.SelectedResolution));
            options.FramesPerSecond = MergeOptions.ConvertOption(_exportJobData.ExportData.VideoClipMergedFormatData.SelectedFps);
            // Asks the merge tool to delete the source files and its temp folder during cleanup.
            options.DeleteSourceFilesOnCleanup = true;
            options.DeleteTempFolderOnCleanup = true;
            options.MediaFormat = MergeOptions.ConvertOption(_exportJobData.ExportData.VideoClipMergedFormatData.SelectedOutputType);
            options.PreventUpscale = _exportJobData.ExportData.VideoClipMergedFormatData.PreventUpscaling;
            options.UsePadding = _exportJobData.ExportData.VideoClipMergedFormatData.AddPadding;
            // Audio is dropped only for the VideoOnly format; every other format keeps it.
            options.DisableAudio = _exportJobData.ExportData.VideoClipMergedFormatData.SelectedFormat == MergedMediaFormat.VideoOnly;
            if (options is VideoOS.MergeTool.Options.H264.IOptions h264Options)
            {
                h264Options.ConstantRateFactor = MergeOptions.ConvertH264Option(_exportJobData.ExportData.VideoClipMergedFormatData.SelectedCRFPreset);
            }
            return options;
        }

        private void SubscribeEventUpdates()
        {
            if (_adaptiveJob != null)
            {
                // These handlers are removed in Dispose before the job itself is disposed.
                _adaptiveJob.StateChanged += MergeJob_StateChanged;
                _adaptiveJob.TranscodeProgress += MergeJob_TranseCodeProgress;
            }
        }

        private void UnsubscribeEventUpdates()
        {
            if (_adaptiveJob != null)
            {
                _adaptiveJob.StateChanged -= MergeJob_StateChanged;
                _adaptiveJob.TranscodeProgress -= MergeJob_TranseCodeProgress;
            }
        }

        private void MergeJob_TranseCodeProgress(object sender, TranscodeProgressEventArgs e)
        {
            _logger?.LogInformation("MergeTool transcode progress. File: {0}/{1}, File progress: {2}%, Total progress: {3}%",
                e.CurrentIndex, e.TotalCount, e.CurrentProgress, e.TotalProgress);
            // Only total progress reaches the UI; the per-file index and progress are just logged.
            uiProgressUpdated?.Invoke(e.TotalProgress);
        }

        private void MergeJob_StateChanged(object sender, StateChangedEventArgs e)
        {
            _logger?.LogInformation("MergeTool state changed: {0} -> {1}",
                e.PreState, e.PostState);
            // Only the new state is forwarded, after mapping to the UI's coarser MergeState.
            uiProgressBarState?.Invoke(ConvertState(e.PostState));
        }

        public void DoWork()
        {
            if (_adaptiveJob != null)
            {
                // Run hands back a Result only when the job ends, so DoWork blocks for the whole
                // merge.
                var mergeResult = _adaptiveJob.Run();
                ReportMergeJobResult(mergeResult);
            }
            else
            {
                // No job to do, so report as failed.
                ReportMergeJobResult(new Result(_sourceFiles, ResultCode.Failed));
            }
        }

        private void ReportMergeJobResult(Result result)
        {
            // Failed and Cancel produce per-device messages from each file's status,
            // UnrecoverableError marks every entry as failed merging, and Success, CriticalError
            // or any other code records nothing here.
            switch (result.ResultCode)
            {
                case ResultCode.Failed:
                case ResultCode.Cancel:
                    UpdateDevicesStatus(result.SourceFiles);
                    break;
                case ResultCode.UnrecoverableError:
                    _exportJobData.VideoClipMergedExportResultCollection.UpdateAll(
                                    resources.MergeMediaStrings.MergeMediaErrorFailedMerging, MessageLevel.Error);
                    break;
                case ResultCode.Success:
                case ResultCode.CriticalError:
                default:
                    break;
            }
        }

        private void UpdateDevicesStatus(IEnumerable<SourceFile> sourceFiles)
        {
            // Each Tag must hold a boxed Guid device id or the unboxing cast throws; Distinct
            // leaves one entry per device.
            IEnumerable<Guid> deviceIDs = sourceFiles.Select(sourceFile => (Guid)sourceFile.Tag).Distinct().ToList();

            foreach (var deviceId in deviceIDs)
            {
                // Devices with no matching export entry get no message.
                var exportInfo = _exportJobData.ExportDeviceInformations.FirstOrDefault(device => deviceId == device.Device.DeviceId);
                if (exportInfo != null)
                {
                    bool error = false;
                    // all starts true and any Exported file clears it, so it stays true only when
                    // none of the device's files was exported.
                    bool all = true;
                    IEnumerable<SourceFile> sourceFilesFromSameDevice = sourceFiles.Where(sourceFile => (Guid)sourceFile.Tag == deviceId).ToList();
                    foreach (var sourceFile in sourceFilesFromSameDevice)
                    {
                        switch (sourceFile.FileStatus)
                        {
                            case FileStatus.Exported:
                                all = false;
                                break;
                            case FileStatus.Pending:
                            case FileStatus.TranscodeFailed:
                            case FileStatus.TranscodeCancelled:
                            case FileStatus.NotConsidered:
                                error = true;
                                _logger?.LogError("MergeTool Failed - Failed to export device sequence: {0}. FileStatus: {1}", deviceId, sourceFile.FileStatus);
                                break;
                            default:
                                break;
                        }
                    }
                    // Example: files Exported, Exported, TranscodeFailed give all false and error
                    // true, a partly-failed warning; three TranscodeFailed files give all true, a
                    // failed error; files whose statuses match no listed case also leave all true.
                    if (all)
                        _exportJobData.VideoClipMergedExportResultCollection.Update(exportInfo,
                                resources.MergeMediaStrings.MergeMediaErrorDeviceExportFailed,
                                MessageLevel.Error);
                    else if (error)
                        _exportJobData.VideoClipMergedExportResultCollection.Update(exportInfo,
                                resources.MergeMediaStrings.MergeMediaErrorDeviceExportPartlyFailed,
                                MessageLevel.Warning);
                }
            }
        }

        public void Cancel()
        {
            // Does nothing when no job was created.
            _adaptiveJob?.Cancel();
        }

        private MergeState ConvertState(JobState state)
        {
            // Loading and Ready report Started; transcoding and Merging report EncodingStarted;
            // CleaningUp reports EncodingCompleted; Done reports Finished; any other state maps to
            // Error.
            switch (state)
            {
                case JobState.Loading: return MergeState.Started;
                case JobState.Ready: return MergeState.Started;
                case JobState.TranscodingVideo: return MergeState.EncodingStarted;
                case JobState.TranscodingAudio: return MergeState.EncodingStarted;
                case JobState.Merging: return MergeState.EncodingStarted;
                case JobState.CleaningUp: return MergeState.EncodingCompleted;
                case JobState.Done: return MergeState.Finished;
                default: return MergeState.Error;
            }
        }

        public void Dispose()
        {
            // Handlers are detached first so the job's events no longer reference this object once
            // it is disposed.
            UnsubscribeEventUpdates();
            _adaptiveJob?.Dispose();
        }
    }
}
