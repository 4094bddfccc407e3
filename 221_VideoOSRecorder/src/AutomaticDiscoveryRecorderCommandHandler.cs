/*
 * Answers an automatic discovery command by collecting the discoveries queued by the recorder's
 * discovery manager. Each one is stamped with this recorder's id and with the number of the
 * installed driver whose DLL name matches, and all are sent back as one response. Discoveries with
 * no matching driver are logged and left out. The time spent is logged whether or not the work
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Diagnostics.Logging;
using VideoOS.IO.Drivers;
using VideoOS.Utilities.Validation;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Recorder command handler for returning automatic discovery information about devices in the local network.
    /// </summary>
    internal sealed class AutomaticDiscoveryRecorderCommandHandler : ICommandHandler
    {
        private readonly ILog _logger;
        private readonly IRecorderEnvironment _recorderEnvironment;

        /// <summary>
        /// <see cref="AutomaticDiscoveryCommand"/> handler
        /// </summary>
        public AutomaticDiscoveryRecorderCommandHandler()
            : this(RecorderEnvironment.Instance, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Recorder.Instance.Logger))
        {
            
        }

        /// <summary>
        /// <see cref="AutomaticDiscoveryCommand"/> handler
        /// </summary>
        /// <param name="recorderEnvironment">Environment state.</param>
        /// <param name="logger">The logger.</param>
        public AutomaticDiscoveryRecorderCommandHandler(IRecorderEnvironment recorderEnvironment, ILog logger)
        {
            recorderEnvironment.NullCheck("");
            logger.NullCheck("");
            _recorderEnvironment = recorderEnvironment;
            _logger = logger;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A shallow copy of this.</returns>
        public ICommandHandler Clone()
        {
            // Returns the same instance rather than a copy, so every clone shares the environment
            // and the logger.
            return this;
        }

        /// <summary>
        /// Executes the specified command AutomaticDiscoveryCommand
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="state">Not used.</param>
        /// <param name="responseSink">Response sink</param>
        /// <remarks>Not threadsafe! <see cref="ICommandHandler.Execute" /></remarks>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Any other command type yields null here through the cast.
            var autoDiscoveryCommand = command as AutomaticDiscoveryCommand;

            autoDiscoveryCommand.NullCheck("Command/Command handler type mismatch");
            responseSink.NullCheck("Argument null");
            
            _logger.LogInfo("Starting automatic discovery get operation on recorder " + _recorderEnvironment.RecorderInfo.RecorderId);
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                var autoScanResults = new List<AutomaticScanResult>();

                // With the queue-backed manager this call empties the queue, so a discovery
                // skipped below is not offered again by a later command.
                foreach (var autoDiscoveredDevice in _recorderEnvironment.AutomaticDeviceDiscoveryManager.QueryDiscoveries())
                {
                    autoDiscoveredDevice.Discovery.RecordingServerId = _recorderEnvironment.RecorderInfo.RecorderId;
                    
                    // If the factory has no driver list, every discovery is dropped without a log
                    // line and the response is empty.
                    if (_recorderEnvironment.DriverFactory.Drivers != null)
                    {
                        // DLL names are compared ignoring case and the first matching reference
                        // wins. For example, a discovery naming its DLL in upper case still
                        // matches a reference that lists it in lower case.
                        IDriverReference dr = _recorderEnvironment.DriverFactory.Drivers.DriverReferences.FirstOrDefault(d =>
                                d.DllName.Equals(autoDiscoveredDevice.Discovery.DllName, StringComparison.OrdinalIgnoreCase));

                        if (dr != null)
                        {
                            autoDiscoveredDevice.Discovery.DriverNumber = dr.Number;
                            autoScanResults.Add(autoDiscoveredDevice);
                        }
                        else
                        {
                            _logger.LogInfo("Automatic discovery: Driver number could not be resolved for " + autoDiscoveredDevice.Discovery.DllName);
                        }
                    }
                }

                // A response is added even when the list is empty.
                AutomaticDiscoveryResponse m = new AutomaticDiscoveryResponse(autoScanResults);
                responseSink.AddResponse(m);
            }
            finally
            {
                // This also runs when an exception escapes, so the elapsed time is still logged
                // although no response was added.
                sw.Stop();

                _logger.LogInfo("Automatic discovery recorder response executed in " + sw.ElapsedMilliseconds + " ms");
            }
        }
    }
}
