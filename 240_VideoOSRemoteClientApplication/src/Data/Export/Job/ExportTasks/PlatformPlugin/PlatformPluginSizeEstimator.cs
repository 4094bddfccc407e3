using System;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.PlatformPlugin
{
    /// <summary>
    /// This class wraps the estimation of evidence locks storage size to use it as a IFormatExporter instance
    /// </summary>
    internal partial class PlatformPluginSizeEstimator : IFormatExporter
    {
        /// <summary>
        /// The export manager does the estimation and cancellation; this class only adapts it to
        /// the exporter interface.
        /// </summary>
        private readonly ExportManager _exportManager;
        private readonly SizeEstimatorTaskResult _sizeResult;

        public PlatformPluginSizeEstimator(ExportManager exportManager, SizeEstimatorTaskResult sizeResult)
        {
            _exportManager = exportManager;
            _sizeResult = sizeResult;
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// The plug-in's own exporter decides what it exports; the estimate covers whatever it hands in.
        /// </summary>
        public bool CanExport => true;

        /// <summary>
        /// Cancellation goes to the export manager, since this class keeps no running state of its
        /// own.
        /// </summary>
        public void Cancel()
        {
            _exportManager.EstimationCancelled();
        }

        public void Dispose()
        {
        }

        public void DoWork()
        {
            // A null estimate adds nothing, so the shared size result keeps its previous value.
            var estimationResult = _exportManager.EstimateSizeOfExport();
            if (estimationResult != null)
                _sizeResult.IncreaseSize(estimationResult.Value);
        }
    }
}
