/*
 * Builds a standalone viewer on one background thread: it gathers file mappings, copies the files,
 * optionally writes an autorun file, and optionally zips the result. Other threads read the
 * volatile State and Result fields. StartAsync may run once, Cancel moves an active build to
 * Cancelled and passes the request to the copier and the compressor, and Join waits for the
 * worker. Progress runs from 0 to 100: copying takes the whole range, or 0 to 50 when a zip
 * follows, and compression fills 50 to 100. The worker sets Done when it finishes, whatever the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder.resources;

using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    public class ViewerBuilder
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private bool _createZip;
        private bool _includeAutorunInf;
        private string _destinationBasePath;
        private string _relativeMainFolderPath;
        private int _totalFileCount;
        private ViewerFilesCopier _viewerFilesCopier;
        private ViewerCompressor _viewerCompressor;

        /// <summary>
        /// Written both by caller threads (StartAsync, Cancel) and by the worker, so volatile keeps
        /// each side's writes visible to the other.
        /// </summary>
        private volatile ViewerBuilderState _state;
        internal ViewerBuilderState State { get { return _state; } }

        private volatile ViewerBuilderResult _result;
        internal ViewerBuilderResult Result { get { return _result; } }

        internal int Progress { get; private set; }
        internal delegate void UpdateProgressCallback(int filesCopied);

        private IEnumerable<IFileMappingExporter> _mappingExporters;

        /// <summary>
        /// Created once in the constructor and a Thread can only be started once, so each builder
        /// instance runs a single build.
        /// </summary>
        private Thread _createViewerThread;

        private bool _isCommandLineUse;

        internal enum ViewerBuilderState
        {
            NotStarted = 0,
            Active = 1,
            Cancelled = 2,
            Done = 3
        }

        internal enum ViewerBuilderResult
        {
            Unknown = 0,
            Succeeded = 1,
            Failed = 2
        }

        internal ViewerBuilder(
            string destinationBasePath,
            string relativeMainFolderPath,
            IEnumerable<IFileMappingExporter> mappingExporters,
            bool createZipFile,
            bool includeAutorunInf,
            bool isCommandLineUse = false)
        {
            this._destinationBasePath = destinationBasePath;
            this._relativeMainFolderPath = relativeMainFolderPath;
            _totalFileCount = 0;
            _viewerFilesCopier = new ViewerFilesCopier();
            _state = ViewerBuilderState.NotStarted;
            _result = ViewerBuilderResult.Unknown;
            _mappingExporters = mappingExporters;
            _createZip = createZipFile;
            _includeAutorunInf = includeAutorunInf;
            _viewerCompressor = new ViewerCompressor();
            _createViewerThread = new Thread(PrepareViewer);
            _createViewerThread.Name = "ViewerBuilder";
            // The worker uses the selected UI culture, so resource text such as the autorun action
            // comes in that language.
            _createViewerThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            // A background thread does not keep the process alive if the application exits during
            // a build.
            _createViewerThread.IsBackground = true;

            _isCommandLineUse = isCommandLineUse;
        }

        /// <summary>
        /// Returns false when the builder is already active, cancelled or done, so a second call
        /// does not try to start the thread again.
        /// </summary>
        internal bool StartAsync()
        {
            if (State != ViewerBuilderState.NotStarted)
            {
                return false;
            }

            _createViewerThread.Start();
            _state = ViewerBuilderState.Active;
            return true;
        }

        internal void Cancel()
        {
            // Does nothing before start or after finishing; only an active build can be cancelled.
            if (_state != ViewerBuilderState.Active)
            {
                return;
            }
            _state = ViewerBuilderState.Cancelled;
            _viewerFilesCopier.Cancel();
            _viewerCompressor.Cancel();
        }

        internal void Join()
        {
            _createViewerThread.Join();
        }

        /// <summary>
        /// Builds the mappings again on the calling thread to add up source sizes; it does not
        /// depend on a build having run.
        /// </summary>
        internal ulong GetTotalFileSize()
        {
            List<ViewerFileMapping> fileMappings = GetFileMappings();
            ulong fileSize = GetTotalFileSize(fileMappings);
            return fileSize;
        }

        private void UpdateCreateViewerProgress(int filesCopied)
        {
            // Whole-number percent of files copied, e.g. 30 of 120 gives 25, halved to 12 when a
            // zip follows; no files gives 0.
            int progress = 0;
            if (_totalFileCount != 0)
            {
                progress = 100 * filesCopied / _totalFileCount;
            }
            if (_createZip)
            {
                progress /= 2;
            }
            Progress = progress;
        }

        private void PrepareViewer()
        {
            CreateViewer();
            // Zipping runs only after a copy that did not throw and was not cancelled.
            if (_createZip &&
                _result == ViewerBuilderResult.Succeeded &&
                _state != ViewerBuilderState.Cancelled)
            {
                CreateViewerZip();
            }
            // Done replaces Cancelled here, so after the thread ends, State no longer shows that a
            // cancel happened.
            _state = ViewerBuilderState.Done;
        }

        private void CreateViewerZip()
        {
            // Subscribed only for this compression; the catch does not rethrow, so the handler is
            // always removed below.
            _viewerCompressor.ProgressChanged += ClientCompression_ProgressChanged;
            try
            {
                // The compressor is given the main folder and adds the client folder name itself
                // to find what to zip.
                string compressSource = Path.Combine(_destinationBasePath, _relativeMainFolderPath);
                if (!_viewerCompressor.Compress(compressSource))
                {
                    _result = ViewerBuilderResult.Failed;
                }
            }

            catch (Exception ex)
            {
                _result = ViewerBuilderResult.Failed;
                _logger.LogError(ex, "Exception occurred while compressing Player files: {ExceptionType} - {ExceptionMessage}", ex.GetType().Name, ex.Message);
            }
            _viewerCompressor.ProgressChanged -= ClientCompression_ProgressChanged;
        }

        private void ClientCompression_ProgressChanged(object sender, ProgressEventArgs e)
        {
            // Maps compressor progress 0 to 100 onto 50 to 100, e.g. 40 becomes 70.
            Progress = 50 + e.Progress / 2;
        }

        private void CreateViewer()
        {
            try
            {
                List<ViewerFileMapping> fileMappings = null;
                // Cancellation is checked between phases; a cancel during copying is also passed
                // to the copier directly.
                if (_state != ViewerBuilderState.Cancelled)
                {
                    fileMappings = GetFileMappings();
                    // The total is kept for UpdateCreateViewerProgress to turn copied counts into
                    // a percent.
                    _totalFileCount = fileMappings.Count;
                }

                if (_state != ViewerBuilderState.Cancelled)
                {
                    ViewerBuilder.UpdateProgressCallback copierCallback = new ViewerBuilder.UpdateProgressCallback(UpdateCreateViewerProgress);
                    _viewerFilesCopier.CopyFiles(fileMappings, copierCallback);
                }

                if (_state != ViewerBuilderState.Cancelled)
                {
                    if (_includeAutorunInf)
                    {
                        AutorunFileBuilder autorunFileBuilder = new AutorunFileBuilder();
                        string actionText = ViewerBuilderResources.AutoRunAction;
                        autorunFileBuilder.Create(_destinationBasePath, ViewerMappingDefaults.Destination.RelativeViewerAppPath, actionText);
                    }
                }

                // Also reached when later steps were skipped by cancellation, so Succeeded here
                // means only that nothing threw.
                _result = ViewerBuilderResult.Succeeded;
            }

            catch (Exception ex)
            {
                _result = ViewerBuilderResult.Failed;
                _logger.LogError(ex, "Exception occurred while copying Player files: {ExceptionType} - {ExceptionMessage}", ex.GetType().Name, ex.Message);
            }
        }

        private List<ViewerFileMapping> GetFileMappings()
        {
            ViewerFilesMappingBuilder builder = new ViewerFilesMappingBuilder();
            List<ViewerFileMapping> fileMappings = builder.GetFileMappings(_destinationBasePath, _relativeMainFolderPath, _mappingExporters, _isCommandLineUse);
            return fileMappings;
        }

        /// <summary>
        /// Adds up source file sizes; a file that cannot be read is logged at debug level and
        /// counted as zero, so the total can be lower than the real one.
        /// </summary>
        private ulong GetTotalFileSize(List<ViewerFileMapping> fileMappings)
        {
            ulong fileSize = 0;
            foreach (ViewerFileMapping fileMapping in fileMappings)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(fileMapping.SourcePath);
                    fileSize += (ulong)fileInfo.Length;
                }
                catch
                {
                    _logger.LogDebug("ViewerBuilder: Could not get file size for [{SourcePath}]", fileMapping.SourcePath);
                }
            }
            return fileSize;
        }
    }
}
