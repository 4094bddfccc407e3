/*
 * Chooses which exporter or size estimator handles each kind of export (video clip, still image,
 * smart-client-player database) and runs the offline viewer builder. ExportCreator builds real
 * exporters that share one ToolkitFactory; the creator owns that factory and disposes it.
 * EstimateSizeCreator overrides every factory method to return size estimators instead. All of
 * those estimators add into one shared SizeEstimatorTaskResult, and viewer building is replaced by
 * adding the viewer's file size. Callers get exporters first, then call RunViewBuilder and
 * JoinViewerBuilder in that order.
 */
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;
using VideoOS.Toolkit;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    internal class ExportCreator : System.IDisposable
    {
        #region Private fields

        /// <summary>
        /// Protected so the subclass can hand the same factory to its estimators; it is null after
        /// disposal.
        /// </summary>
        protected ToolkitFactory _toolkitFactory;
        private bool _disposed = false;

        #endregion

        #region Internal methods

        public ExportCreator()
        {
            _toolkitFactory = new ToolkitFactory();
        }

        /// <summary>
        /// The finalizer path also reaches the factory, because Dispose(bool) releases it whether
        /// or not disposing is true.
        /// </summary>
        ~ExportCreator()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer no longer runs, so the factory is not
            // released twice.
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag turns every Dispose call after the first into a no-op.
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

        public virtual IFormatExporter GetVideoClipExporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            // AVI output or the audio-only format goes to the non-toolkit exporter; every other
            // combination of output type and format goes through the toolkit and the shared
            // factory.
            if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputType.AVI || exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
            {
                return new VideoClip.Exporter(deviceInformation, exportJobData, controllerManager, exportResult);
            }
            else
            {
                return new VideoClip.ToolkitExporter(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory);
            }
        }

        public virtual IFormatExporter GetStillImageExporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            return new StillImage.Exporter(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory);
        }

        public virtual IFormatExporter GetSmartClientPlayerExporter(ExportJobData exportJobData, SmartClientPlayer.Setting smartClientPlayerSettings, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            return new SmartClientPlayer.Exporter(exportJobData, smartClientPlayerSettings, controllerManager, exportResult, _toolkitFactory);
        }

        /// <summary>
        /// Starts the viewer build without waiting; JoinViewerBuilder must follow to block until
        /// the build finishes.
        /// </summary>
        public virtual void RunViewBuilder(ViewerBuilder viewerBuilder)
        {
            viewerBuilder.StartAsync();
        }

        public virtual void JoinViewerBuilder(ViewerBuilder viewerBuilder)
        {
            viewerBuilder.Join();
        }
        #endregion
    }

    /// <summary>
    /// Returns size estimators in place of exporters, so the same export job flow yields a total
    /// estimated size instead of files.
    /// </summary>
    class EstimateSizeCreator : ExportCreator
    {
        #region Internal methods

        public EstimateSizeCreator()
        {
        }

        public SizeEstimatorTaskResult SizeEstimatorTaskResult
        {
            get { return _sizeResult; }
        }

        /// <summary>
        /// Uses the same AVI or audio-only rule as the base class, so each estimate follows the
        /// path a real export would take.
        /// </summary>
        public override IFormatExporter GetVideoClipExporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            if (exportJobData.ExportData.VideoClipFormatData.SelectedOutputType == VideoClipFormatData.OutputType.AVI || exportJobData.ExportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
            {
                return new VideoClip.SizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _sizeResult);
            }
            else
            {
                return new VideoClip.ToolkitSizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory, _sizeResult);
            }
        }

        public override IFormatExporter GetStillImageExporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            return new StillImage.SizeEstimator(deviceInformation, exportJobData, controllerManager, exportResult, _toolkitFactory, _sizeResult);
        }

        public override IFormatExporter GetSmartClientPlayerExporter(ExportJobData exportJobData, SmartClientPlayer.Setting smartClientPlayerSettings, Controllers.ControllerManager.ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            return new SmartClientPlayer.SizeEstimator(exportJobData, smartClientPlayerSettings, controllerManager, exportResult, _toolkitFactory, _sizeResult);
        }

        /// <summary>
        /// No viewer is built; its total file size is added to the running estimate instead.
        /// </summary>
        public override void RunViewBuilder(ViewerBuilder viewerBuilder)
        {
            _sizeResult.IncreaseSize(viewerBuilder.GetTotalFileSize());
        }

        /// <summary>
        /// Nothing was started in RunViewBuilder, so there is nothing to wait for.
        /// </summary>
        public override void JoinViewerBuilder(ViewerBuilder viewerBuilder)
        {
        }
        #endregion

        /// <summary>
        /// One result per creator, shared by every estimator it creates, so sizes from all devices
        /// and the viewer add up to one total.
        /// </summary>
        public SizeEstimatorTaskResult _sizeResult = new SizeEstimatorTaskResult();
    }
}
