using System;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.PlatformPlugin
{
    /// <summary>
    /// This exporter takes a exporter from Platform Plugin and is exported
    /// </summary>
    internal class PlatformPluginExporter : IFormatExporter
    {
        #region Methods

        /// <inheritdoc/>
        public void Cancel()
        {
        }

        /// <inheritdoc/>
        public void Dispose()
        {
        }

        /// <inheritdoc/>
        public void DoWork()
        {
        }

        #endregion

        #region Events

        /// <inheritdoc/>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// The plug-in's own exporter decides what it exports.
        /// </summary>
        public bool CanExport => true;

        #endregion
    }
}
