/*
 * Starts, stops and checks the recording server when it runs as a plain executable, through the
 * same controller interface as the Windows-service controller. Every public method holds
 * _stateSync and relies on TryFindProcess. That method reuses the cached Process while it is
 * alive, and otherwise searches running processes by name and main window title and caches the
 * match. Starting launches the executable only when no match is found. Stopping closes its main
 * window and waits. The RecorderWatcher given on start is kept until a stop or a failed start, and
 * GetWatcherForRunningService returns it only while the process is found.
 */
using System;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// A recorder service controller.
    /// </summary>
    internal sealed class RecorderFileController : IRecorderServiceController
    {
        /// <summary>
        /// Static logger used in each catch block before the exception is rethrown; this class
        /// never assigns it.
        /// </summary>
        internal static ILog Logger;
        RecorderWatcher _recorderWatcher;
        /// <summary>
        /// Process name given to GetProcessesByName, which takes the name without its ".exe"
        /// extension. The window title below singles out the recorder among processes with this
        /// name.
        /// </summary>
        const string _nameOfProgram = "VideoOS.Recorder.Service";
        const string _windowTitle = "Recording Server";

        /// <summary>
        /// Cached handle to the recorder process, owned by this class and disposed once it has
        /// exited or after a stop.
        /// </summary>
        Process _process = null;

        /// <summary>
        /// Guards _process and _recorderWatcher; every public method takes it, and Monitor re-entry
        /// lets GetWatcherForRunningService call IsServiceRunning while holding it.
        /// </summary>
        object _stateSync = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderFileController"/> class.
        /// </summary>
        public RecorderFileController()
        {
        }

        /// <summary>
        /// Returns the live recorder process or null, updating the _process cache, so it must only
        /// run under _stateSync.
        /// </summary>
        Process TryFindProcess()
        {
            if (_process != null)
            {
                try
                {
                    // Refresh drops cached process data so HasExited reflects the current state
                    // rather than the state at the last query.
                    _process.Refresh();
                    if (_process.HasExited == false)
                        return _process;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("TryFindProcess, ex: {0}", ex);
                    // A failure on the cached handle propagates to the caller with _process left
                    // as it was.
                    throw;
                }
                // The cached process has exited, so its handle is released before a fresh search.
                _process.Dispose();
                _process = null;
            }
            var processes = Process.GetProcessesByName(_nameOfProgram);

            // Only a process whose main window title equals "Recording Server", ignoring case,
            // matches; one without a main window has an empty title and is skipped. If two
            // processes match, SingleOrDefault throws.
            _process = processes.SingleOrDefault(p => StringComparer.OrdinalIgnoreCase.Equals(p.MainWindowTitle, _windowTitle));
            // Each Process object from the search holds its own handle, so every one except the
            // kept match is disposed.
            foreach (var p in processes)
            {
                if (!ReferenceEquals(p, _process))
                    p.Dispose();
            }
            return _process;
        }

        public bool TryStartService(
            RecorderWatcher recorderWatcher)
        {
            lock (_stateSync)
            {
                _recorderWatcher = recorderWatcher;
                try
                {
                    var process = TryFindProcess();
                    if (process == null)
                    {
                        // The relative executable name is paired with the recorder base directory
                        // as working directory, and the arguments are passed unchanged.
                        var processStartInfo = new ProcessStartInfo(@"VideoOS.Recorder.Service.exe", "-x -pd");
                        processStartInfo.WorkingDirectory = RecorderConfig.Instance.Files.BaseDirectory;

                        process = Process.Start(processStartInfo);
                        // Caches the new process so later calls find it through the cached handle
                        // instead of searching by name.
                        _process = process;
                    }
                    // Blocks until the process, found or newly started, has an idle message loop.
                    // Any exception here reaches the catch below.
                    process.WaitForInputIdle();
                    return true;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("StartExe, ex: {0}", ex);
                    // A failed start forgets the watcher, so GetWatcherForRunningService cannot
                    // hand out one for a recorder that never came up.
                    _recorderWatcher = null;
                    throw;
                }
            }
        }

        public bool TryStopService()
        {
            lock (_stateSync)
            {
                try
                {
                    var process = TryFindProcess();
                    if (process != null)
                    {
                        // Asks the recorder to exit by closing its main window; WaitForExit then
                        // blocks with no timeout until it has ended.
                        process.CloseMainWindow();
                        process.WaitForExit();
                        process.Dispose();
                        _process = null;
                    }

                    // Cleared even when no process was found, so a stop always leaves no watcher
                    // behind.
                    _recorderWatcher = null;

                    return true;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("StopExe, ex: {0}", ex);
                    throw;
                }
            }

        }

        public bool IsServiceRunning()
        {
            lock (_stateSync)
            {
                try
                {
                    return TryFindProcess() != null;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("IsRunningExe, ex: {0}", ex);
                    throw;
                }
            }
        }

        public bool IsServiceStopped()
        {
            lock (_stateSync)
            {
                try
                {
                    return TryFindProcess() == null;
                }
                catch (Exception ex)
                {
                    // Need to return error to user
                    Logger.LogError("IsStoppedExe, ex: {0}", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true only when the process is found and a watcher was stored by a successful
        /// start. A running process with no stored watcher yields false and a null watcher.
        /// </summary>
        public bool GetWatcherForRunningService(
            out RecorderWatcher activeRecorderWatcher)
        {
            lock (_stateSync)
            {
                if (IsServiceRunning())
                {
                    activeRecorderWatcher = _recorderWatcher;
                    return (activeRecorderWatcher != null);
                }
            }

            activeRecorderWatcher = null;
            return false;
        }
    }
}
