namespace VideoOS.IO.Drivers.Utility
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.ServiceModel;
    using System.Threading;

    /// <summary>
    /// This class purpose is to provide a simple way to start a process and communicate with it when the process is ready to recieve commands.
    /// </summary>
    public class ProcessStarterService : IProcessStarterService
    {
        /// <summary>
        /// Time allowed after each process start for communication to succeed before the loop gives
        /// up.
        /// </summary>
        private readonly TimeSpan _timeout;
        private readonly int _processStartAttempts;
        private readonly string _processPath;
        private readonly string _arguments;
        private readonly Action _communicateAction;
        /// <summary>
        /// Pause between a restart check and the next communication attempt.
        /// </summary>
        private readonly TimeSpan QueryInterval = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessStarterService"/> class.
        /// </summary>
        /// <param name="processPath">Path to the exe that should be started.</param>
        /// <param name="arguments">Arguments to be passed to the process.</param>
        /// <param name="timeout">Timeout after which the process should be restartet.</param>
        /// <param name="processStartAttempts">Number of consecutive process start attempts before giving up. Note that timeout is reset after a succsefull process start.
        /// A value less or equal to 0 indicates an unlimited number of restarts</param>
        /// <param name="communicateAction"> <see cref="Action"/> that represents a 'check availabillity' action.</param>
        public ProcessStarterService(string processPath, string arguments, TimeSpan timeout, int processStartAttempts, Action communicateAction)
        {
            if (!File.Exists(processPath))
            {
                throw new FileNotFoundException("File not found: " + processPath);
            }

            _processPath = processPath;
            _arguments = arguments;
            _timeout = timeout;
            // Zero or negative means unlimited, which is stored as int.MaxValue so the start test
            // stays a simple comparison.
            _processStartAttempts = (processStartAttempts > 0) ? processStartAttempts : int.MaxValue;
            _communicateAction = communicateAction;
        }

        /// <summary>
        /// Starts the process and maintains the state of that process until a successfull communication has occured. Once the process is alive and communication has succeeded the process handle is returned.
        /// </summary>
        /// <returns>A <see cref="Process"/> object representing the started process.</returns>
        public Process Start()
        {
            Trace.WriteLine("ProcessStarterService.Start called");

            // The deadline starts unbounded and is only set once a process has been started.
            var processStartEnd = DateTime.MaxValue; // Max value will hopefully never timeout. See processStartEnd assignment below.

            Process process = null;
            var processStartAttemptsCount = 0;

            // Ends on the deadline set after the last start; no start is made once the allowed
            // number of starts has been used.
            while (DateTime.UtcNow < processStartEnd)
            {
                // A new process is started only when there is none or the previous one has exited;
                // every start resets the deadline and counts as one attempt.
                if (processStartAttemptsCount < _processStartAttempts && TryRestart(ref process))
                {
                    processStartEnd = DateTime.UtcNow + _timeout;
                    ++processStartAttemptsCount;
                }

                Thread.Sleep(QueryInterval);

                // A successful check hands the live process to the caller, who then owns and must
                // dispose it.
                if (TryCommunicate())
                {
                    return process;
                }
            }

            // This will be executed only if there is an timeout (the communication does not succeeded during the restart time limit after the last allowed start).
            TryDispose(process);
            // Null means the process never answered in time; its handle has already been disposed,
            // though the process itself may still be running.
            return null;
        }

        /// <summary>
        /// Resets state (Process handle).
        /// </summary>
        /// <param name="process">Object representing the process. Null representing lack of an process handle.</param>
        /// <returns>True if restart has been initiated.</returns>
        bool TryRestart(ref Process process)
        {
            // A process that is still running is left alone.
            if (process != null && !process.HasExited)
            {
                return false;
            }

            TryDispose(process);
            process = StartProcess();
            return true;
        }

        /// <summary>
        /// Disposes handle to process object.
        /// </summary>
        /// <param name="process">Object representing the process. Null representing lack of an process handle.</param>
        static void TryDispose(Process process)
        {
            if (process != null)
            {
                process.Dispose();
            }
        }

        /// <summary>
        /// Executes a 'check availabillity' action provided.
        /// </summary>
        /// <returns>True if this action succeeded, otherwise false.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The only function being passed here is for testing that the service is responding, so all that we need to know is that it is not responding.")]
        bool TryCommunicate()
        {
            // Only CommunicationException means "not ready yet"; any other exception from the
            // action leaves Start.
            try
            {
                _communicateAction.Invoke();
                return true;
            }
            catch (CommunicationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the process and returns its handle.
        /// </summary>
        /// <returns>A <see cref="Process"/> object representing the started process.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "It is disposed by the caller.")]
        Process StartProcess()
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Starting process {0} with arguments {1}", _processPath, _arguments));
            // Process.Start may return null if no new process was started.
            return Process.Start(new ProcessStartInfo { FileName = _processPath, Arguments = _arguments });
        }
    }
}
