/*
 * Creates the format exporters that export tasks run, plus a variant that estimates size.
 * ExportCreator picks a concrete exporter for each output kind. It owns one ToolkitFactory, hands
 * it to every toolkit-based exporter it creates, and disposes it when the creator itself is
 * disposed. EstimateSizeCreator overrides the same factory methods to return estimators that add
 * to one shared SizeEstimatorTaskResult instead of writing files. Swapping the creator therefore
 * switches a caller between exporting and measuring, with no other change. Disposing a creator
 * also disposes the toolkit factory that its exporters were given.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;
    using System.Collections.Generic;

    using Controllers.ControllerManager;

    using Managers.Offline.ViewerBuilder;

    using PlatformPlugin;

    using SmartClientPlayer;

    using StillImage;

    using Toolkit;

    using VideoOS.UI.Common.WPF.Annotations;

    using VideoClip;

    using VideoOS.Platform.Client;
    using VideoOS.Utilities.Validation;
    using VideoOS.UI.Common.WPF.Annotations;

    public class ExportCreator : IDisposable {
        /// <summary>
        /// Shared by every toolkit-based exporter and estimator created here, including those from
        /// EstimateSizeCreator. Dispose(bool) disposes it and sets it to null.
        /// </summary>
        protected ToolkitFactory _toolkitFactory;

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _disposed;

        public ExportCreator() {
            _toolkitFactory = new ToolkitFactory();
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~ExportCreator() {
            Dispose(false);
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // Keeps the finalizer from running the cleanup a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="disposing">Set to True to free all managed and unmanaged resources. False to free only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing) {
            // The _disposed flag turns repeated calls into no-ops, so the toolkit factory is
            // disposed only once.
            if (!_disposed)
            {
                if (_toolkitFactory != null)
                {
					_toolkitFactory.Dispose();
					_toolkitFactory = null;
                }

                _disposed = true;
            }
        }

        public virtual IFormatExporter GetVideoClipExporter([NotNull] ExportDeviceInformation deviceInformation,
                                                            [NotNull] ExportJobData exportJobData,
                                                            [NotNull] IControllerManager controllerManager,
                                                            [NotNull] ExportResultCollection exportResult) {
            exportJobData.NullCheck(nameof(exportJobData));

            // AVI output or an audio-only format goes to the binary VideoClipExporter. Every other
            // combination uses the toolkit exporter with the shared factory. For example, output
            // type AVI with any format, or AudioOnly with any output type, gives
            // VideoClipExporter.
            if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputTypes.AVI ||
                exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly) {
                // Use binary exporter 
                return new VideoClipExporter(deviceInformation, exportJobData, controllerManager, exportResult);
            } else {
                return new ToolkitVideoClipExporter(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory);
            }
        }

        public virtual IFormatExporter GetMergedVideoClipExporter([NotNull] ExportDeviceInformation deviceInformation,
                                                                  [NotNull] ExportJobData exportJobData,
                                                                  [NotNull] IControllerManager controllerManager,
                                                                  [NotNull] ExportResultCollection exportResult) {
            exportJobData.NullCheck(nameof(exportJobData));

            // Merged clips always use the toolkit, with no AVI or audio-only branch.
            return new ToolkitVideoClipMergedExporter(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory);
        }

        public virtual IFormatExporter GetStillImageExporter([NotNull] ExportDeviceInformation deviceInformation,
                                                             [NotNull] ExportJobData exportJobData,
                                                             [NotNull] IControllerManager controllerManager,
                                                             [NotNull] ExportResultCollection exportResult,
                                                             [NotNull] List<string> exportPaths) {
            // exportPaths is passed on unchanged to the still image exporter, together with the
            // shared toolkit factory.
            return new StillImageExporter(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory, exportPaths);
        }

        public virtual IFormatExporter GetSmartClientPlayerExporter([NotNull] ExportJobData exportJobData,
                                                                    [NotNull] SmartClientPlayerSetting smartClientPlayerSettings,
                                                                    [NotNull] IControllerManager controllerManager,
                                                                    [NotNull] ExportResultCollection exportResult) {
            // Takes no device information. This exporter is built from the job data and the player
            // settings.
            return new SmartClientPlayerExporter(exportJobData,
                                                 smartClientPlayerSettings,
                                                 controllerManager,
                                                 exportResult,
                                                 _toolkitFactory);
        }

        public virtual IFormatExporter GetPlatformPluginExporter(ExportManager exportManager) {
            // The export manager argument is not used here. Only the size-estimating override
            // passes it on.
            return new PlatformPluginExporter();
        }

        public virtual void RunViewBuilder(ViewerBuilder viewerBuilder) {
            // Starts the viewer builder without waiting for it. JoinViewerBuilder is the call that
            // waits for it to finish.
            viewerBuilder.StartAsync();
        }

        public virtual void JoinViewerBuilder(ViewerBuilder viewerBuilder) {
            viewerBuilder.Join();
        }
    }

    /// <summary>
    /// Replaces exporters with size estimators that add their estimates to _sizeResult. Running a
    /// task with this creator therefore measures the export instead of writing it.
    /// GetMergedVideoClipExporter is not overridden, so merged clips still get the real toolkit
    /// exporter from the base class.
    /// </summary>
    internal class EstimateSizeCreator : ExportCreator {
        /// <summary>
        /// Accumulator shared by every estimator this creator returns. The total is read through
        /// SizeEstimatorTaskResult once the task has run.
        /// </summary>
        public SizeEstimatorTaskResult _sizeResult = new();

		public SizeEstimatorTaskResult SizeEstimatorTaskResult => _sizeResult;

		public override IFormatExporter GetVideoClipExporter([NotNull] ExportDeviceInformation deviceInformation,
                                                             [NotNull] ExportJobData exportJobData,
                                                             [NotNull] IControllerManager controllerManager,
                                                             [NotNull] ExportResultCollection exportResult) {
            exportJobData.NullCheck(nameof(exportJobData));

            // Same split as the base class: AVI output or audio-only clips use the binary
            // estimator, and everything else uses the toolkit estimator.
            if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputTypes.AVI ||
                exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly) {
                // Use binary estimator
                return new VideoClipSizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _sizeResult);
            } else {
                return new ToolkitVideoClipSizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory,
                                                         _sizeResult);
            }
        }

        public override IFormatExporter GetStillImageExporter([NotNull] ExportDeviceInformation deviceInformation,
                                                              [NotNull] ExportJobData exportJobData,
                                                              [NotNull] IControllerManager controllerManager,
                                                              [NotNull] ExportResultCollection exportResult,
                                                              [NotNull] List<string> exportPaths) {
            return new StillImageSizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory,
                                               _sizeResult, exportPaths);
        }

        public override IFormatExporter GetSmartClientPlayerExporter([NotNull] ExportJobData exportJobData,
                                                                     [NotNull] SmartClientPlayerSetting smartClientPlayerSettings,
                                                                     [NotNull] IControllerManager controllerManager,
                                                                     [NotNull] ExportResultCollection exportResult) {
            return new SmartClientPlayerSizeEstimator(exportJobData,
                                                      smartClientPlayerSettings,
                                                      controllerManager,
                                                      exportResult,
                                                      _toolkitFactory,
                                                      _sizeResult);
        }

        public override IFormatExporter GetPlatformPluginExporter(ExportManager exportManager) {
            // Unlike the base class, this passes the export manager on to the estimator, together
            // with the shared result.
            return new PlatformPluginSizeEstimator(exportManager, _sizeResult);
        }

        public override void RunViewBuilder(ViewerBuilder viewerBuilder) {
            // Adds the builder's total file size straight to the result instead of starting it, so
            // no viewer is built while estimating.
            _sizeResult.IncreaseSize(viewerBuilder.GetTotalFileSize());
        }

        /// <summary>
        /// RunViewBuilder started nothing here, so there is nothing to wait for.
        /// </summary>
        public override void JoinViewerBuilder(ViewerBuilder viewerBuilder) {
            // Do nothing when estimating size 
        }
    }
}
