using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The base class for export management.
    /// </summary>
    public abstract class ExportManager
    {
        /// <summary>
        /// Create the ExportManager
        /// </summary>
        protected ExportManager(ExportParameters exportParameters)
        {
            
        }

        /// <summary>
        /// Called when the export begins.
        /// </summary>
        public abstract void ExportStarting();

        /// <summary>
        /// Called when the export fails.
        /// </summary>
        public abstract void ExportFailed();

        /// <summary>
        /// Called when the export is cancelled.
        /// </summary>
        public abstract void ExportCancelled();

        /// <summary>
        /// Called when the export completes.
        /// </summary>
        public abstract void ExportComplete();

        /// <summary>
        /// Called when the export is complete with result
        /// </summary>
        /// <param name="result">result</param>
        public virtual void ExportComplete(int result)
        {
            // By default the result code is discarded and the parameterless ExportComplete is
            // called.
            ExportComplete();
        }

        /// <summary>
        /// Flag indicating whether files executable by the plugin are included with this export
        /// </summary>
        public virtual bool IncludePluginFilesInExport { get { return true; } }

        /// <summary>
        /// Gets the progress of the export.
        /// </summary>
        public abstract int Progress { get; }

        /// <summary>
        /// Gets the last error message.
        /// </summary>
        public abstract string LastErrorMessage { get; }

        /// <summary>
        /// Estimates the size of the export that will follow
        /// </summary>
        /// <returns>null if a size estimation can't be made</returns>
        public virtual ulong? EstimateSizeOfExport()
        {
            // null means no estimate is available, which is different from an estimate of zero
            // bytes.
            return null;
        }

        /// <summary>
        /// Called if the estimation is cancelled.
        /// </summary>
        public virtual void EstimationCancelled()
        {
        }

        /// <summary>
        /// Flag indicating whether Export was performed during this session or not.
        /// </summary>
        public virtual bool ExportPerformed
        {
            get { return false; }
        }
    }
}
