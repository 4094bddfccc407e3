using System.IO;
using System.Threading.Tasks;

namespace VideoOS.LogViewer.Export
{
    /// <summary>
    /// Handles log export.
    /// </summary>
    public interface IExportHandler
    {
        /// <summary>
        /// Gets the export file's extension.
        /// </summary>
        string FileExtension { get; }

        /// <summary>
        /// Gets a value indicating whether the export process has been started or not.
        /// </summary>
        bool IsExportStarted { get; }

        /// <summary>
        /// Gets a value indicating whether the export process has been completed or not.
        /// </summary>
        bool IsExportCompleted { get; }

        /// <summary>
        /// Gets the export's progress in percent.
        /// </summary>
        /// <value>
        /// The export progress.
        /// </value>
        int ExportProgress { get; }

        /// <summary>
        /// Asynchronously starts the log export.
        /// </summary>
        /// <param name="exportWriter">The text writer.</param>
        /// <returns></returns>
        Task StartExportAsync(StreamWriter exportWriter);

        /// <summary>
        /// Synchronously stops the log export.
        /// </summary>
        void StopExport();
    }
}
