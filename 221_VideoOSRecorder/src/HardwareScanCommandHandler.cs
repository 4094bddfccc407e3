using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.Recorder.HardwareScanning;
using VideoOS.Utilities.Network;

using VideoOS.Management.Configuration;

namespace VideoOS.Recorder
{
    class HardwareScanCommandHandler : CommandHandlerBase
    {
        private IRecorderEnvironment environment;
        private IConfigurationLookupProvider ConfigurationLookupProvider { get { return environment.ConfigurationLookupProvider;} }
        private IDriverFactory DriverFactory { get { return environment.DriverFactory; } }

        #region Command handling

        #region Constructor

        public HardwareScanCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            environment = recorderEnvironment;
        }

        #endregion

        #region Command execution

        public override void Execute(CommandBase command, Object state, IResponseSink responseSink)
        {
            HardwareScanCommand cmd = command as HardwareScanCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            switch (cmd.Operation)
            {
                case HardwareScanOperation.ExpressScan:
                    ExecuteExpressScan(cmd, responseSink);
                    break;

                case HardwareScanOperation.RangeScan:
                    ExecuteRangeScan(cmd, responseSink);
                    break;

                case HardwareScanOperation.ManualScan:
                    ExecuteManualScan(cmd, responseSink);
                    break;

                case HardwareScanOperation.HostedScan:
                    ExecuteHostedScan(cmd, responseSink);
                    break;
                case HardwareScanOperation.CancelScan:
                    ExecuteCancelScan(cmd, responseSink);
                    break;

                default:
                    throw new NotSupportedException("The operation of the scan command is unknown/not supported.");
            }
        }

        private void ExecuteExpressScan(HardwareScanCommand cmd, IResponseSink responseSink)
        {
            HardwareScanManager.Logger.LogInformation("Starting express scan session.");

            AwaitNoSessionRegistered();

            lock (HardwareScanManager.Instance)
            {
                if (HardwareScanManager.Instance.IsSessionRegistered)
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. Another scan session is already registered.");
                    responseSink.AddResponse(new RegisterSessionFailedResponse());
                    return;
                }

                DeviceDiscovery discovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory);
                discovery.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(HardwareScanManager.Logger);

                try
                {
                    discovery.Initialize();
                }
                catch (DiscoveryProxyServerUnavailableException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (DiscoveryProxyUnknownException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (GetScannerException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }

                if (cmd.UseSecurePort && !discovery.QuerySecureAddingSupported())
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. The discovery component does not support secure scan.");
                    responseSink.AddResponse(new DiscoveryComponentSecureScanUnsupportedResponse());
                    return;
                }

                Credentials credentials = Credentials.FromXml(cmd.CredentialsXml);
                ScanPriorities prioritizedDrivers = ScanPriorities.FromXml(cmd.PrioritizedDriversXml);
                Excludes excludes = CreateExcludesFromConfiguration();

                HardwareScanSession session = HardwareScanSession.CreateExpressScanSession(
                    cmd.SessionId,
                    discovery,
                    credentials, cmd.UseDefaultCredentials,
                    cmd.UseSecurePort,
                    prioritizedDrivers,
                    excludes,
                    DriverFactory.Drivers);
                RegisterAndStartSession(responseSink, session);
            }
        }

        private void ExecuteRangeScan(HardwareScanCommand cmd, IResponseSink responseSink)
        {
            HardwareScanManager.Logger.LogInformation("Starting range scan session.");

            AwaitNoSessionRegistered();

            lock (HardwareScanManager.Instance)
            {
                if (HardwareScanManager.Instance.IsSessionRegistered)
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. Another scan session is already registered.");
                    responseSink.AddResponse(new RegisterSessionFailedResponse());
                    return;
                }

                DeviceDiscovery discovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory);
                discovery.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(HardwareScanManager.Logger);

                try
                {
                    discovery.Initialize();
                }
                catch (DiscoveryProxyServerUnavailableException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (DiscoveryProxyUnknownException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (GetScannerException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }

                Credentials credentials = Credentials.FromXml(cmd.CredentialsXml);
                ScanPriorities prioritizedDrivers = ScanPriorities.FromXml(cmd.PrioritizedDriversXml);
                ScanPriorities selectedDrivers = ScanPriorities.FromXml(cmd.SelectedDriversXml);
                AddressIntervals addressIntervals = AddressIntervals.FromXml(cmd.AddressIntervalsXml);

                if (addressIntervals.Items.Any(ai => ai.UseSecurePort) && !discovery.QuerySecureAddingSupported())
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. The discovery component does not support secure scan.");
                    responseSink.AddResponse(new DiscoveryComponentSecureScanUnsupportedResponse());
                    return;
                }

                Excludes excludes = CreateExcludesFromConfiguration();

                HardwareScanSession session = HardwareScanSession.CreateRangeScanSession(
                    cmd.SessionId,
                    discovery,
                    credentials, cmd.UseDefaultCredentials,
                    prioritizedDrivers,
                    selectedDrivers,
                    addressIntervals,
                    excludes,
                    DriverFactory.Drivers);
                RegisterAndStartSession(responseSink, session);
            }
        }

        private void ExecuteManualScan(HardwareScanCommand cmd, IResponseSink responseSink)
        {
            HardwareScanManager.Logger.LogInformation("Starting manual scan session.");

            AwaitNoSessionRegistered();

            lock (HardwareScanManager.Instance)
            {
                if (HardwareScanManager.Instance.IsSessionRegistered)
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. Another scan session is already registered.");
                    responseSink.AddResponse(new RegisterSessionFailedResponse());
                    return;
                }

                DeviceDiscovery discovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory);
                discovery.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(HardwareScanManager.Logger);

                Credentials credentials = Credentials.FromXml(cmd.CredentialsXml);
                ScanPriorities prioritizedDrivers = ScanPriorities.FromXml(cmd.PrioritizedDriversXml);
                ScanPriorities selectedDrivers = ScanPriorities.FromXml(cmd.SelectedDriversXml);
                AddressDriverPairs addressDriverPairs = AddressDriverPairs.FromXml(cmd.AddressDriverPairsXml);

                HardwareScanSession session;
                try
                {
                    session = HardwareScanSession.CreateManualScanSession(
                       cmd.SessionId,
                       discovery,
                       credentials, cmd.UseDefaultCredentials,
                       prioritizedDrivers,
                       selectedDrivers,
                       addressDriverPairs,
                       DriverFactory.Drivers);
                }
                catch (DiscoveryProxyServerUnavailableException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (DiscoveryProxyUnknownException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (GetScannerException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (DiscoverySecureScanNotSupportedException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. The discovery component does not support secure scan. Exception: {0}", e);
                    responseSink.AddResponse(new DiscoveryComponentSecureScanUnsupportedResponse());
                    return;
                }

                RegisterAndStartSession(responseSink, session);
            }
        }

        private void ExecuteHostedScan(HardwareScanCommand cmd, IResponseSink responseSink)
        {
            HardwareScanManager.Logger.LogInformation("Starting hosted scan session.");

            AwaitNoSessionRegistered();

            lock (HardwareScanManager.Instance)
            {
                if (HardwareScanManager.Instance.IsSessionRegistered)
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. Another scan session is already registered.");
                    responseSink.AddResponse(new RegisterSessionFailedResponse());
                    return;
                }

                DeviceDiscovery discovery = new DeviceDiscovery(RecorderConfig.Instance.Files.DeviceDiscoveryCacheDirectory);
                discovery.Logger = new VideoOS.Utilities.Telemetry.LegacyILogAdapter(HardwareScanManager.Logger);

                try
                {
                    discovery.Initialize();
                }
                catch (DiscoveryProxyServerUnavailableException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (DiscoveryProxyUnknownException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }
                catch (GetScannerException e)
                {
                    HardwareScanManager.Logger.LogError("Failed to initialize the device discovery component. Exception: {0}", e);
                    responseSink.AddResponse(new InitializeDiscoveryComponentFailedResponse());
                    return;
                }

                HostedScanParameters parameters = HostedScanParameters.FromXml(cmd.HostedScanParametersXml);

                HardwareScanSession session = HardwareScanSession.CreateHostingScanSession(cmd.SessionId, discovery, parameters, DriverFactory.Drivers);
                RegisterAndStartSession(responseSink, session);
            }
        }

        private static void ExecuteCancelScan(HardwareScanCommand cmd, IResponseSink responseSink)
        {
            AwaitSessionRegistered(cmd.SessionId);

            HardwareScanSession session;
            lock (HardwareScanManager.Instance)
            {
                session = HardwareScanManager.Instance.CurrentSession;
                if (session == null || HardwareScanManager.Instance.CurrentSession.Id != cmd.SessionId)
                {
                    HardwareScanManager.Logger.LogWarning("Cancel scan session. Session {0} is not the current session", cmd.SessionId);
                    responseSink.AddResponse(new ErrorResponse(0, "The session is not the current session in the recording server"));
                    return;
                }
            }

            try
            {
                TimeSpan ts = TimeSpan.FromSeconds(60);
                HardwareScanManager.Logger.LogInformation("Cancel scan session. Session id: {0}", cmd.SessionId);
                bool succeeded = session.Stop(ts);
                if (succeeded)
                {
                    HardwareScanManager.Logger.LogInformation("Cancel scan session succeeded. Session id: {0}", cmd.SessionId);
                    responseSink.AddResponse(new SuccessResponse());
                }
                else
                {
                    HardwareScanManager.Logger.LogWarning("Cancel scan session failed. Session did not stop within {1} seconds. Session id: {0}", cmd.SessionId, (int)ts.TotalSeconds);
                    responseSink.AddResponse(new FailResponse());
                }
            }
            catch (InvalidOperationException)
            {
                HardwareScanManager.Logger.LogWarning("Cancel scan session failed. Session was not started. Session id: {0}", cmd.SessionId);
                responseSink.AddResponse(new ErrorResponse(1, "The session was not started."));
            }
        }

        private static void AwaitNoSessionRegistered()
        {
            //10 seconds timeout
            int tries = 10;

            //1 second sleep time
            int sleepInterval = 1000;

            for (int i = 0; i < tries; i++)
            {
                lock (HardwareScanManager.Instance)
                {
                    if (!HardwareScanManager.Instance.IsSessionRegistered)
                    {
                        break;
                    }
                }

                if (i < tries)
                {
                    Thread.Sleep(sleepInterval);
                }
            }
        }

        private static void AwaitSessionRegistered(Guid sessionId)
        {
            //15 seconds timeout
            int seconds = 15;

            //50 millisecond sleep time
            int sleepTimeMs = 50;

            int tries = seconds * (1000 / sleepTimeMs);

            for (int i = 0; i < tries; i++)
            {
                lock (HardwareScanManager.Instance)
                {
                    HardwareScanSession session = HardwareScanManager.Instance.CurrentSession;
                    if (session != null && HardwareScanManager.Instance.CurrentSession.Id == sessionId)
                    {
                        break;
                    }
                }

                if (i < tries)
                {
                    Thread.Sleep(sleepTimeMs);
                }
            }
        }

        private Excludes CreateExcludesFromConfiguration()
        {
            Excludes excludes = new Excludes();

            foreach (HardwareConfigurationInfo configurationInfo in ConfigurationLookupProvider.QueryHardware())
            {
                if (!String.IsNullOrEmpty(configurationInfo.Address))
                {
                    Uri hardwareUri;
                    if (Uri.TryCreate(configurationInfo.Address, UriKind.Absolute, out hardwareUri))
                    {
                        IPAddress ip = null;
                        if (!IPAddress.TryParse(hardwareUri.DnsSafeHost, out ip))
                        {   // Lets try to resolve
                            try
                            {
                                var hostEntry = IPHelper.DnsGetHostEntry(hardwareUri.DnsSafeHost);

                                // Get first IPv4 address
                                foreach (var address in hostEntry.AddressList)
                                {
                                    if (address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        ip = address;
                                        break;
                                    }
                                }
                            }
                            catch (ArgumentNullException)
                            { // cannot resolve missing content
                                continue;
                            }
                            catch (ArgumentOutOfRangeException)
                            { // cannot resolve too long string
                                continue;
                            }
                            catch (SocketException)
                            { // cannot resolve that host
                                continue;
                            }
                        }

                        if (ip == null)
                        { // no IPv4 address for that host
                            continue;
                        }

                        excludes.Items.Add(ip.ToString(), (ushort)hardwareUri.Port);
                    }
                }
            }

            return excludes;
        }

        private void RegisterAndStartSession(IResponseSink responseSink, HardwareScanSession session)
        {
            session.ResponseSink = responseSink;

            lock (HardwareScanManager.Instance)
            {
                if (!HardwareScanManager.Instance.RegisterSession(session))
                {
                    HardwareScanManager.Logger.LogError("Failed to start scanning. Another scan session is already registered.");
                    responseSink.AddResponse(new RegisterSessionFailedResponse());
                    return;
                }
            }

            session.Progress += session_Progress;
            session.Completed += session_Completed;
            session.Error += session_Error;

            try
            {
                HardwareScanManager.Logger.LogInformation("Starting session. Session id: {0}", session.Id);

                if (!session.Start())
                {
                    responseSink.AddResponse(new StartSessionFailedResponse());

                    session.Progress -= session_Progress;
                    session.Error -= session_Error;

                    lock (HardwareScanManager.Instance)
                    {
                        HardwareScanManager.Instance.UnregisterSession();
                    }
                }
            }
            catch (DiscoveryProxyServerUnavailableException e)
            {
                responseSink.AddResponse(new StartSessionFailedResponse());

                session.Progress -= session_Progress;
                session.Error -= session_Error;

                lock (HardwareScanManager.Instance)
                {
                    HardwareScanManager.Instance.UnregisterSession();
                }

                HardwareScanManager.Logger.LogError("Failed to start scan session. Exception: {0}", e);
            }

            catch (DiscoveryProxyUnknownException e)
            {
                responseSink.AddResponse(new StartSessionFailedResponse());

                session.Progress -= session_Progress;
                session.Error -= session_Error;

                lock (HardwareScanManager.Instance)
                {
                    HardwareScanManager.Instance.UnregisterSession();
                }

                HardwareScanManager.Logger.LogError("Failed to start scan session. Exception: {0}", e);
            }
        }

        void session_Progress(object sender, HardwareScanProgressEventArgs e)
        {
            HardwareScanSession session = sender as HardwareScanSession;
            if (session == null)
            {
                return;
            }

            foreach (Discovery discovery in e.ScanResult.DiscoveredHardware)
            {
                bool macExistsLocal = ConfigurationLookupProvider.HasHardwareWithMacAddress(discovery.MacAddress);
                discovery.MacExistsLocal = macExistsLocal;

                if (DriverNumbering.IsIcpDriver(discovery.DriverNumber) || DriverNumbering.IsDrarivelDriver(discovery.DriverNumber))
                {
                    IDriverReference driver = DriverFactory.Drivers.GetByDriverNumber(discovery.DriverNumber);
                    discovery.DllName = driver.DllName;
                    discovery.DeviceModelName = driver.Name;
                }
            }

            session.ResponseSink.AddResponse(new HardwareScanProgressResponse(e.ScanResult));
        }

        void session_Completed(object sender, EventArgs e)
        {
            HardwareScanSession session = sender as HardwareScanSession;
            if (session == null)
            {
                return;
            }

            session.Completed -= session_Completed;

            HardwareScanManager.Logger.LogInformation("Disposing session. Session id: {0}", session.Id);

            session.Dispose();

            HardwareScanManager.Logger.LogDebug("Session disposed. Session id: {0}", session.Id);

            lock (HardwareScanManager.Instance)
            {
                if (session == HardwareScanManager.Instance.CurrentSession)
                {
                    HardwareScanManager.Instance.UnregisterSession();
                }
            }
        }

        void session_Error(object sender, EventArgs e)
        {
            HardwareScanSession session = sender as HardwareScanSession;
            if (session == null)
            {
                return;
            }

            session.ResponseSink.AddResponse(new DiscoveryComponentFailedResponse());
        }
        #endregion

        #endregion
    }

}
