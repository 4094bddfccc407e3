/*
 * Runs the driver framework as a separate process and forwards driver calls to it over WCF named
 * pipes, restarting or tearing that process down when communication fails. Calls mostly go through
 * CallWithExceptionHandling. It checks _proxyState, takes a pooled client from
 * GetOpenClientImplementation (which starts the process lazily), invokes the call and hands the
 * client back through ReturnClientImplementation. After a communication failure the client is
 * discarded, the process is destroyed if no other client is checked out, and the call is retried
 * once on a fresh process. Callers mark a URI with AddPendingHardware before ConnectToHardware, so
 * ProcessMaxedOut counts connects that are still in flight as well as connected sessions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.IO.Drivers.Utility;
using VideoOS.Diagnostics.Logging;
using System.Reflection;
using System.ServiceModel;
using System.Xml;
using VideoOS.Utilities.Validation;
using VideoOS.Utilities.Formatting;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Unit to hide all the details about timeout, crashes, process controlling
    /// </summary>
    public class DriverFrameworkProxy : IDriverFrameworkProxy, IDisposable
    {
        /// <summary>
        /// Passed to ProcessStarterService with ProcessStartAttempts when a process is launched,
        /// and quoted in the AllPluginDrivers error message.
        /// </summary>
        private static readonly TimeSpan WaitForProcessCommunicationTimeout = TimeSpan.FromSeconds(15);
        private static ILog Logger = LogManager.GetLogger("DriverFrameworkProxy");
        /// <summary>
        /// Serves both as the binding ReceiveTimeout and as the base for idle-client eviction in
        /// RemoveLongInactiveClients, which uses one minute less (nine minutes).
        /// </summary>
        private static readonly TimeSpan ClientTimeout = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Applied to every size and quota of the named-pipe binding, including reader depth and
        /// string length, so large replies are not rejected by default WCF limits.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500000000; // ~500 MB
        private const string DriverFrameworkProcessExe = "VideoOS.IO.Drivers.DriverFrameworkProcess.exe";
        /// <summary>
        /// Attempt count handed to ProcessStarterService alongside the communication timeout.
        /// </summary>
        private const int ProcessStartAttempts = 100;

        /// <summary>
        /// Capacity compared in ProcessMaxedOut against pending plus connected hardware; with the
        /// default 10, seven connected and three pending already counts as maxed out.
        /// </summary>
        public int MaxHardwarePerProcess { get; set; } = 10;

        /// <summary>
        /// Sent to the child process in its arguments and used to build every client, so the
        /// clients reach the endpoint belonging to this proxy's process.
        /// </summary>
        public Guid InstanceId { get; } = Guid.NewGuid();

        /// <summary>
        /// Reads live frame payloads that the process places in memory-mapped files; only the file
        /// id and length travel over the pipe.
        /// </summary>
        private readonly IMemoryStreamReader _streamReader = new MemoryMappedStreamReader();
        /// <summary>
        /// Taken around checks and changes of _proxyState and _driverProcess so state checks and
        /// process start/stop do not interleave.
        /// </summary>
        private readonly object _processLock = new object();
        private Process _driverProcess;
        /// <summary>
        /// Session id to URI for connected hardware; together with _pendingHardware it is only
        /// touched under _activeHardwareLock.
        /// </summary>
        private readonly IDictionary<int, Uri> _activeHardware = new Dictionary<int, Uri>();
        /// <summary>
        /// URIs announced through AddPendingHardware whose ConnectToHardware has not finished yet.
        /// </summary>
        private readonly HashSet<Uri> _pendingHardware = new HashSet<Uri>();
        private readonly object _activeHardwareLock = new object();
        /// <summary>
        /// Clients currently checked out by a call; ShutdownProcessIfUnused refuses to kill the
        /// process while this is non-empty.
        /// </summary>
        private readonly Dictionary<Guid, DriverProcessClientImplementation> _activeDriverProcessClients = new Dictionary<Guid, DriverProcessClientImplementation>();
        /// <summary>
        /// Idle clients that were still Opened when returned, stamped with LastUsed for eviction;
        /// both pools are guarded by _driverProcessClientsLock.
        /// </summary>
        private readonly Dictionary<Guid, DriverProcessClientImplementation> _availableDriverProcessClients = new Dictionary<Guid, DriverProcessClientImplementation>();
        private readonly object _driverProcessClientsLock = new object();

        /// <summary>
        /// Set to Working or Faulty by StartProcessInternal and reset to NotStarted by
        /// DestroyDriverProcess; Faulty makes GetOpenClientImplementation refuse to hand out
        /// clients.
        /// </summary>
        private ProxyState _proxyState = ProxyState.NotStarted;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Stored unescaped by StartProcess and passed to every process started afterwards,
        /// including restarts.
        /// </summary>
        public string PluginDriverName { get; private set; }

        /// <summary>
        /// Gets if the process is above the maximum number of hardware allowed for each process
        /// </summary>
        public bool ProcessMaxedOut
        {
            get
            {
                lock (_activeHardwareLock)
                {
                    // Pending URIs count too, so several concurrent connects cannot push one
                    // process past the limit before any of them completes.
                    return _pendingHardware.Count + _activeHardware.Count >= MaxHardwarePerProcess;
                }
            }
        }

        public bool HasActiveHardware
        {
            get
            {
                lock (_activeHardwareLock)
                {
                    // Only completed connections count here; pending URIs do not.
                    return _activeHardware.Any();
                }
            }
        }

        public bool HasActiveProcess
        {
            get
            {
                lock (_processLock)
                {
                    // True only while a process handle is held; DestroyDriverProcess clears it
                    // even if the kill failed.
                    return _driverProcess != null;
                }
            }
        }

        /// <summary>
        /// Adapter that lets void calls share the generic path by returning a dummy null result.
        /// </summary>
        private void CallWithExceptionHandling(Action<DriverProcessClientImplementation> call)
        {
            CallWithExceptionHandling<object>(
                s =>
                {
                    call(s);
                    return null;
                });
        }

        /// <summary>
        /// On the first attempt (retry true) a non-fault failure is swallowed, and the finally
        /// block discards the client and may destroy the process. The method then calls itself with
        /// retry false, and that second attempt starts a new process through TryStartProcess. A
        /// second failure throws ICPDriverStoppedException. Service faults are not retried, and the
        /// client is kept.
        /// </summary>
        private TResult CallWithExceptionHandling<TResult>(Func<DriverProcessClientImplementation, TResult> call, bool retry = true)
        {
            lock (_processLock)
            {
                // NotStarted is allowed because DestroyDriverProcess resets to it after a failure,
                // and the retry must still get through to restart the process; Faulty (and
                // Starting) are rejected.
                if (_proxyState != ProxyState.Working && _proxyState != ProxyState.NotStarted)
                {
                    var message = $@"Proxy not operational - ProxyState: {_proxyState}, MaxHardwarePerProcess: {MaxHardwarePerProcess}, retry: {retry}";
                    Logger.LogError(message);
                    throw new ICPDriverException(message);
                }
            }

            DriverProcessClientImplementation client = null;
            bool forceDiscard = false;
            try
            {
                client = GetOpenClientImplementation();
                // Null means the state is Faulty or the new client failed to open; this exception
                // is raised inside the try block, so it passes through the catch clauses below.
                if (client == null)
                {
                    var message = "Proxy not operational";
                    Logger.LogError(message);
                    throw new ICPDriverException(message);
                }

                return call(client);
            }
            catch (FaultException<ExceptionDetail> faultEx)
            {
                throw new ICPDriverException(faultEx.Message, faultEx);
            }
            catch (FaultException faultEx)
            {
                Logger.LogError("FaultException:" + faultEx.Message);
                throw new ICPDriverException(faultEx.Message, faultEx);
            }
            catch (Exception ex)
            {
                // Any other exception is treated as a broken channel or process: the client is not
                // pooled again, and the process may be destroyed in finally.
                forceDiscard = true;
                if (!retry)
                {
                    var message = "Communication to proxy stopped";
                    Logger.LogError(message);
                    throw new ICPDriverStoppedException(message, ex);
                }
            }
            finally
            {
                ReturnClientImplementation(client, forceDiscard);
                if (forceDiscard)
                {
                    ShutdownProcessIfUnused();
                }
            }

            // Reached only when the general catch swallowed an exception on the first attempt;
            // returns the retried call's result.
            return CallWithExceptionHandling(call, false);
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetLiveFrame(int, Guid, TimeSpan, out ReadOnlySharedBuffer)" />
        public StreamLiveStatus GetLiveFrame(int sessionId, Guid streamSessionId, TimeSpan timeout, out ReadOnlySharedBuffer data)
        {
            // Out value stays null for every status except Frame.
            data = null;

            lock (_processLock)
            {
                // Stricter than CallWithExceptionHandling: NotStarted is rejected too, and there
                // is no retry, so a live read never restarts the process itself.
                if (_proxyState != ProxyState.Working)
                {
                    var message = $@"Proxy not operational - ProxyState: {_proxyState}, MaxHardwarePerProcess: {MaxHardwarePerProcess}";
                    Logger.LogError(message);
                    throw new ICPDriverException(message);
                }
            }

            DriverProcessClientImplementation client = null;
            bool forceDiscard = false;
            try
            {
                client = GetOpenClientImplementation();
                if (client == null)
                {
                    var message = "Proxy not operational";
                    Logger.LogError(message);
                    throw new ICPDriverException(message);
                }

                LiveStreamResult result = client.GetLiveFrame(sessionId, streamSessionId, timeout);
                if (result.Status == StreamLiveStatus.Frame)
                {
                    // The frame payload is fetched from shared memory using the id and length from
                    // the reply, avoiding large frame transfers over the pipe.
                    data = _streamReader.Read(result.MemoryMappedFileId, result.DataLength);
                }
                return result.Status;
            }
            catch (FaultException faultEx)
            {
                Logger.LogError("FaultException:" + faultEx.Message);
                throw new ICPDriverException(faultEx.Message, faultEx);
            }
            catch (Exception ex)
            {
                forceDiscard = true;
                var message = "Communication to proxy stopped";
                Logger.LogError(message + ":" + ex.Message);
                throw new ICPDriverStoppedException(message, ex);
            }
            finally
            {
                ReturnClientImplementation(client, forceDiscard);
                if (forceDiscard)
                {
                    ShutdownProcessIfUnused();
                }
            }
        }

        private void Dispose(bool disposing)
        {
            // The IsDisposed guard makes repeated Dispose calls no-ops.
            if (disposing && !IsDisposed)
            {
                DestroyDriverProcess(); // "Destroy" will also Dispose the Process, but only after dying.

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Start the ICP Driver process.
        /// </summary>
        /// <param name="pluginDriverName"></param>
        /// <returns></returns>
        public bool StartProcess(string pluginDriverName)
        {
            // Logged before the null check so a null name still shows up in the log as an empty
            // string.
            Logger.LogInfo($"StartProcess called with driver name {pluginDriverName ?? string.Empty}");
            pluginDriverName.NullCheck(nameof(pluginDriverName));
            // Stored unescaped, so an escaped name such as "My%20Driver" becomes "My Driver"
            // before it is passed to the process.
            PluginDriverName = Uri.UnescapeDataString(pluginDriverName);

            // The out parameter of StartProcessInternal sets _proxyState to Working or Faulty as
            // part of this call.
            _driverProcess = StartDriverFrameworkProcess(DriverProcessMode.HardwareManagement);

            /* Wait for process to start and WCF end point available*/
            return _driverProcess != null;
        }

        /// <summary>
        /// Handles building arguments, determining driver framework process path.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private Process StartDriverFrameworkProcess(DriverProcessMode mode)
        {
            // All settings travel as one object that GetProcessArguments Base64-encodes into a
            // single command-line argument.
            var args = new DriverProcessArguments
            {
                InstanceId = InstanceId,
                DriverProcessMode = mode,
                PluginDriverName = PluginDriverName
            };

            // Writes _proxyState directly through the out parameter while StartProcessInternal
            // holds _processLock.
            return StartProcessInternal(InstanceId, GetProcessPath(), GetProcessArguments(args), out _proxyState);
        }


        private Process StartProcessInternal(Guid instanceId, string path, string arguments, out ProxyState proxyState)
        {

            lock (_processLock)
            {
                // The delegate opens and then disposes a throwaway client, so it succeeds only
                // once the new process's named-pipe endpoint accepts a connection.
                var starter = new ProcessStarterService(path,
                arguments,
                WaitForProcessCommunicationTimeout,
                ProcessStartAttempts,
                () =>
                {
                    using (var client = new DriverProcessClientImplementation(instanceId, CreateNetNamedPipeBindingWithMaxBuffer()))
                    {
                        client.Open();
                    }
                });

                var process = starter.Start();
                // Faulty blocks later calls until StartProcess or AllPluginDrivers starts a
                // process again or DestroyDriverProcess resets the state.
                proxyState = process == null
                    ? ProxyState.Faulty
                    : ProxyState.Working;
                return process;
            }
        }

        /// <summary>
        /// Kills the process and waits up to one second, disposing the handle only if it exited in
        /// that time. Exceptions are ignored, for example from a process that has already exited.
        /// State and handle are reset either way, so TryStartProcess can launch a replacement.
        /// </summary>
        private void DestroyDriverProcess()
        {
            lock (_processLock)
            {
                try
                {
                    if (_driverProcess != null)
                    {
                        _driverProcess.Kill();
                        if (_driverProcess.WaitForExit(1000))
                        {
                            _driverProcess.Dispose();
                        }
                    }
                }
                catch (Exception)
                {
                    // we don't care about exceptions
                }

                _proxyState = ProxyState.NotStarted;

                _driverProcess = null;
            }
        }

        /// <summary>
        /// Turns the argument object into a Base64 string that can be passed safely as one process
        /// argument.
        /// </summary>
        private static string GetProcessArguments(DriverProcessArguments driverProcessArguments)
        {
            var encoder = new Base64Encoder<DriverProcessArguments>();
            var arguments = encoder.Encode(driverProcessArguments);
            return arguments;
        }



        /// <summary>
        /// Called after the failing client has been returned; if another call still holds a client,
        /// the process is left running for it.
        /// </summary>
        private void ShutdownProcessIfUnused()
        {
            bool hasOpenClients = false;
            lock (_driverProcessClientsLock)
            {
                hasOpenClients = _activeDriverProcessClients.Any();
            }

            if (!hasOpenClients)
            {
                // No open clients, safe to destroy proxy.
                DestroyDriverProcess();
            }
        }
        /// <summary>
        /// Lazily starts a replacement process when none is held. Restarts always use
        /// HardwareManagement mode, even when the previous process came from AllPluginDrivers.
        /// </summary>
        private void TryStartProcess()
        {
            if (_driverProcess == null && _proxyState != ProxyState.Starting)
            {
                _driverProcess = StartDriverFrameworkProcess(DriverProcessMode.HardwareManagement);
            }
        }

        /// <summary>
        /// Return all plugin drivers available.
        /// </summary>
        /// <param name="path">The path to lookup plugins.</param>
        /// <returns>A collection of driver names and supported protocol.</returns>
        public ICollection<PluginDriverInformation> AllPluginDrivers(string path)
        {
            // Starts a process in PluginInformation mode; the query then goes through the normal
            // pooled-client path.
            _driverProcess = StartDriverFrameworkProcess(DriverProcessMode.PluginInformation);

            if (_driverProcess == null)
            {
                var logMessage = $"Driver process not ready in {WaitForProcessCommunicationTimeout.TotalSeconds} seconds";
                Logger.LogError(logMessage);
                throw new ICPDriverException(logMessage);
            }

            return CallWithExceptionHandling(c => c.GetAllPluginDrivers(path));
        }

        /// <summary>
        /// The process executable is expected in the same folder as the assembly that contains this
        /// code.
        /// </summary>
        private static string GetProcessPath()
        {
            var mainDriverPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(mainDriverPath, DriverFrameworkProcessExe);
        }

        /// <summary>
        /// Returns null when the state is Faulty or a new client cannot be opened. Otherwise it
        /// restarts the process if needed, evicts stale idle clients and reuses an Opened pooled
        /// client before creating a new one. A returned client is registered as active and must be
        /// handed back through ReturnClientImplementation.
        /// </summary>
        private DriverProcessClientImplementation GetOpenClientImplementation()
        {
            lock(_processLock)
            {
                if(_proxyState == ProxyState.Faulty)
                {
                    return null;
                }
            }

            TryStartProcess();

            RemoveLongInactiveClients();

            DriverProcessClientImplementation driverProcessClient = null;
            lock (_driverProcessClientsLock)
            {
                // Only Opened clients are reused; idle entries in other states stay in the
                // available pool until RemoveLongInactiveClients drops them.
                driverProcessClient = _availableDriverProcessClients.Values.Where(v => v.State == CommunicationState.Opened).FirstOrDefault();
                if (driverProcessClient != null)
                {
                    _availableDriverProcessClients.Remove(driverProcessClient.InstanceId);
                    _activeDriverProcessClients.Add(driverProcessClient.InstanceId, driverProcessClient);
                    return driverProcessClient;
                }
            }

            // Try to create a new client

            driverProcessClient = new DriverProcessClientImplementation(InstanceId, CreateNetNamedPipeBindingWithMaxBuffer());

            // Every catch sets tryNumber to 0 and success returns, so in practice the loop
            // attempts Open at most once.
            int tryNumber = 2;
            while (tryNumber-- > 0 && driverProcessClient.State != CommunicationState.Opened && driverProcessClient.State != CommunicationState.Faulted)
            {
                try
                {
                    driverProcessClient.Open();
                    lock (_driverProcessClientsLock)
                    {
                        _activeDriverProcessClients.Add(driverProcessClient.InstanceId, driverProcessClient);
                    }
                    return driverProcessClient;
                }
                catch (FaultException ex)
                {
                    // A fault reply means the process answered, so unlike the other failures
                    // below, it is not shut down.
                    tryNumber = 0;

                    Logger.LogInfo("DriverFrameworkProxy: " + ex.Message);
                }
                catch (EndpointNotFoundException enfex)
                {

                    // No endpoint means the process is gone or not listening; destroying it (when
                    // no call holds a client) lets the next call start a fresh one.
                    ShutdownProcessIfUnused();

                    tryNumber = 0;

                    // no connection, exit... 
                    Logger.LogInfo("DriverFrameworkProxy: " + enfex.Message);
                }
                catch (TimeoutException tex)
                {
                    ShutdownProcessIfUnused();
                    tryNumber = 0;
                    Logger.LogInfo("DriverFrameworkProxy - unable to start DriverProcessClientImplementation process:" + tex.Message);
                }
                catch (Exception ex)
                {
                    ShutdownProcessIfUnused();
                    tryNumber = 0;
                    Logger.LogInfo($@"DriverFrameworkProxy - unable to start DriverProcessClientImplementation process:{ex.Message}");
                }
            }

            // Callers turn this null into an ICPDriverException.
            return null;
        }

        private void RemoveLongInactiveClients()
        {
            lock (_driverProcessClientsLock)
            {
                // Cutoff is ClientTimeout minus one minute, that is nine minutes: a client idle
                // for 9.5 minutes is dropped, one idle for 8 minutes stays. Evicted clients are
                // only removed from the dictionary here.
                foreach (var ID in _availableDriverProcessClients.Where(c => c.Value.LastUsed < DateTime.UtcNow - (ClientTimeout - TimeSpan.FromMinutes(1))).Select(c => c.Key).ToList())
                {
                    _availableDriverProcessClients.Remove(ID);
                }
            }
        }

        /// <summary>
        /// Always removes the client from the active pool. It goes back to the idle pool only if
        /// still Opened and not force-discarded. Otherwise it is closed, and aborted if Close
        /// throws. Faulted clients are neither closed nor aborted, and all exceptions are
        /// swallowed.
        /// </summary>
        private void ReturnClientImplementation(DriverProcessClientImplementation driverProcessClient, bool forceDiscard)
        {
            if (driverProcessClient == null)
            {
                // Nothing to return
                return;
            }

            try
            {
                lock (_driverProcessClientsLock)
                {
                    _activeDriverProcessClients.Remove(driverProcessClient.InstanceId);
                    if (driverProcessClient.State == CommunicationState.Opened && !forceDiscard)
                    {
                        // The timestamp is what RemoveLongInactiveClients measures idle time from.
                        driverProcessClient.LastUsed = DateTime.UtcNow;
                        _availableDriverProcessClients.Add(driverProcessClient.InstanceId, driverProcessClient);
                        return;
                    }
                }

                if (driverProcessClient.State != CommunicationState.Faulted)
                {
                    try
                    {
                        driverProcessClient.Close();
                    }
                    catch
                    {
                        driverProcessClient.Abort();
                    }
                }
            }
            catch
            {
                // we don't care about exceptions here
            }
        }

        private static NetNamedPipeBinding CreateNetNamedPipeBindingWithMaxBuffer()
        {
            // Every client, including the startup probe, uses this binding, so both sides share
            // the same size limits and the ten-minute ReceiveTimeout.
            return new NetNamedPipeBinding()
            {
                MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE,
                MaxBufferSize = MESSAGE_BUFFER_SIZE,
                MaxBufferPoolSize = MESSAGE_BUFFER_SIZE,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxArrayLength = MESSAGE_BUFFER_SIZE,
                    MaxBytesPerRead = MESSAGE_BUFFER_SIZE,
                    MaxNameTableCharCount = MESSAGE_BUFFER_SIZE,
                    MaxDepth = MESSAGE_BUFFER_SIZE,
                    MaxStringContentLength = MESSAGE_BUFFER_SIZE,
                },
                ReceiveTimeout = ClientTimeout
            };
        }

        /// <summary>
        /// Returns false unless the state is Working and a KeepAlive round-trip succeeds. It never
        /// restarts or destroys the process. The client is returned without forced discard, so a
        /// client that broke during KeepAlive is closed rather than pooled only if it is no longer
        /// Opened.
        /// </summary>
        public bool CheckIfAlive()
        {
            lock (_processLock)
            {
                if (_proxyState != ProxyState.Working)
                {
                    return false;
                }
            }

            DriverProcessClientImplementation client = null;
            try
            {
                client = GetOpenClientImplementation();
                if (client == null)
                {
                    return false; // Proxy is dead.
                }
                client.KeepAlive();
                return true;
            }
            catch (Exception)
            {
                return false; // Proxy is dead.
            }
            finally
            {
                ReturnClientImplementation(client, false);
            }
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetProductInformation(int)" />
        public ProductInformation GetProductInformation(int sessionId)
        {
            // Query pass-throughs like this one inherit the single retry and process restart from
            // CallWithExceptionHandling.
            return CallWithExceptionHandling(c => c.GetProductInformation(sessionId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetPluginDriverInformation()" />
        public PluginDriverInformation GetPluginDriverInformation()
        {
            return CallWithExceptionHandling(c => c.GetPluginDriverInformation());
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetHardwareInformation(int)" />
        public HardwareInfo GetHardwareInformation(int sessionId)
        {
            return CallWithExceptionHandling(c => c.GetHardwareInformation(sessionId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.StoreEventSubscription(int, HashSet{Guid})" />
        public void StoreEventSubscription(int sessionId, HashSet<Guid> events)
        {
            // Void calls go through the overload that wraps the action in a null-returning
            // function.
            CallWithExceptionHandling(c => c.StoreEventSubscription(sessionId, events));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.FetchDriverEvents(int)" />
        public ICollection<DriverEvent> FetchDriverEvents(int sessionId)
        {
            return CallWithExceptionHandling(c => c.FetchDriverEvents(sessionId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.UpdateSettings(int, ICollection{HardwareSetting}, ICollection{DeviceSetting}, ICollection{StreamSetting}, ICollection{MetadataSetting})" />
        public void UpdateSettings(int sessionId, ICollection<HardwareSetting> hardwareSettings, ICollection<DeviceSetting> deviceSettings, ICollection<StreamSetting> streamSettings, ICollection<MetadataSetting> metadataSettings)
        {
            CallWithExceptionHandling(c => c.UpdateSettings(sessionId, hardwareSettings, deviceSettings, streamSettings, metadataSettings));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.CreateStream(int, string, Guid)" />
        public Guid CreateStream(int sessionId, string deviceId, Guid streamId)
        {
            // The returned Guid identifies the stream instance in later calls such as
            // DestroyStream.
            return CallWithExceptionHandling(c => c.CreateStream(sessionId, deviceId, streamId));
        }

        public void DestroyStream(int sessionId, Guid streamInstance)
        {
            CallWithExceptionHandling(c => c.DestroyStream(sessionId, streamInstance));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.CreateSpeakerStream(int, string)" />
        public Guid CreateSpeakerStream(int sessionId, string deviceId)
        {
            return CallWithExceptionHandling(c => c.CreateSpeakerStream(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.DestroySpeakerStream(int, Guid)" />
        public void DestroySpeakerStream(int sessionId, Guid streamInstance)
        {
            CallWithExceptionHandling(c => c.DestroySpeakerStream(sessionId, streamInstance));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.SendSpeakerFrame(int, Guid, byte[])" />
        public bool SendSpeakerFrame(int sessionId, Guid streamInstance, byte[] data)
        {
            // The speaker frame bytes travel over the pipe, unlike live frames, which come back
            // through shared memory.
            return CallWithExceptionHandling(c => c.SendSpeakerFrame(sessionId, streamInstance, data));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.ConnectToHardware(Uri, string, string, ICollection{HardwareSetting})" />
        public int ConnectToHardware(Uri uri, string userName, string password, ICollection<HardwareSetting> hardwareSettings)
        {
            // -1 is the failure value returned when the call throws an ICPDriverException, which
            // is swallowed here.
            int sessionId = -1;
            try
            {
                sessionId = CallWithExceptionHandling(c => c.Connect(uri, userName, password, hardwareSettings));
            }
            catch (ICPDriverException)
            {
                // Already logged inside CallWithExceptionHandling
            }

            lock (_activeHardwareLock)
            {
                // Only a positive session id is recorded; the pending URI is removed on success
                // and on handled failure alike, freeing its slot in ProcessMaxedOut.
                if (sessionId > 0)
                {
                    // The indexer overwrites an existing entry if the process reports a session id
                    // that is already recorded.
                    _activeHardware[sessionId] = uri;
                    Logger.LogInfo("ICP Driver Framework: Connected to hardware on: {0}, with sessionId: {1}", uri, sessionId);
                }
                _pendingHardware.Remove(uri);
            }

            return sessionId;
        }

        /// <summary>
        /// Mark this URI has being "Pending" for a ConnectionToHardware call
        /// </summary>
        /// <param name="uri">The URI that we're about to call Connect on</param>
        public void AddPendingHardware(Uri uri)
        {
            // Meant to be called before ConnectToHardware for the same URI; being a set, adding
            // the same URI twice counts it once.
            lock (_activeHardwareLock)
            {
                _pendingHardware.Add(uri);
            }
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.DisconnectFromHardware(int)" />
        public void DisconnectFromHardware(int sessionId)
        {
            // Any failure of the remote call is ignored; the finally block drops the local session
            // record regardless, so HasActiveHardware and ProcessMaxedOut reflect the disconnect.
            try
            {
                CallWithExceptionHandling(c => c.Disconnect(sessionId));
            }
            catch
            {
                // Ignore any errors
            }
            finally
            {
                lock (_activeHardwareLock)
                {
                    if (_activeHardware.ContainsKey(sessionId))
                    {
                        Logger.LogInfo("ICP Driver Framework: Disconnect from hardware on: {0}, with sessionId: {1}", _activeHardware[sessionId], sessionId);
                        _activeHardware.Remove(sessionId);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the data relevant for this SessionId, assuming it exists.
        /// An implementation may (or not) have already disconnected from the
        /// <see cref="System.Uri"/>.  This method is `cleaning up` after such
        /// an implementation should it occur.
        /// </summary>
        /// <param name="sessionId"></param>
        public void DisconnectedFromHardware(int sessionId)
        {
            // Bookkeeping only: no call is made to the process, and an unknown session id is a
            // no-op.
            lock (_activeHardwareLock)
            {
                if (_activeHardware.ContainsKey(sessionId))
                {
                    _activeHardware.Remove(sessionId);
                }
            }
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetPresets(int, string)" />
        public ICollection<string> GetPresets(int sessionId, string deviceId)
        {
            // Preset and PTZ commands below are plain pass-throughs keyed by session and device
            // id.
            return CallWithExceptionHandling(c => c.GetPresets(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.AddPreset(int, string, string)" />
        public void AddPreset(int sessionId, string deviceId, string name)
        {
            CallWithExceptionHandling(c => c.AddPreset(sessionId, deviceId, name));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.UpdatePreset(int, string, string)" />
        public void UpdatePreset(int sessionId, string deviceId, string name)
        {
            CallWithExceptionHandling(c => c.UpdatePreset(sessionId, deviceId, name));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.DeletePreset(int, string, string)" />
        public void DeletePreset(int sessionId, string deviceId, string name)
        {
            CallWithExceptionHandling(c => c.DeletePreset(sessionId, deviceId, name));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.ActivatePreset(int, string, string)" />
        public void ActivatePreset(int sessionId, string deviceId, string name)
        {
            CallWithExceptionHandling(c => c.ActivatePreset(sessionId, deviceId, name));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.CenterAndZoomToRectangle(int, string, PtzRectangleData)" />
        public void CenterAndZoomToRectangle(int sessionId, string deviceId, PtzRectangleData rectangleData)
        {
            CallWithExceptionHandling(c => c.CenterAndZoomToRectangle(sessionId, deviceId, rectangleData));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.CenterOnPositionInView(int, string, PtzCenterData)" />
        public void CenterOnPositionInView(int sessionId, string deviceId, PtzCenterData centerData)
        {
            CallWithExceptionHandling(c => c.CenterOnPositionInView(sessionId, deviceId, centerData));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetAbsolutePosition(int, string)" />
        public PtzGetAbsoluteData GetAbsolutePosition(int sessionId, string deviceId)
        {
            return CallWithExceptionHandling(c => c.GetAbsolutePosition(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.Move(int, string, string)" />
        public void Move(int sessionId, string deviceId, string direction)
        {
            CallWithExceptionHandling(c => c.Move(sessionId, deviceId, direction));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveAbsolute(int, string, PtzMoveAbsoluteData)" />
        public void MoveAbsolute(int sessionId, string deviceId, PtzMoveAbsoluteData moveAbsoluteData)
        {
            CallWithExceptionHandling(c => c.MoveAbsolute(sessionId, deviceId, moveAbsoluteData));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveHome(int, string)" />
        public void MoveHome(int sessionId, string deviceId)
        {
            CallWithExceptionHandling(c => c.MoveHome(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveStart(int, string, PtzMoveStartData)" />
        public void MoveStart(int sessionId, string deviceId, PtzMoveStartData data)
        {
            CallWithExceptionHandling(c => c.MoveStart(sessionId, deviceId, data));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveRelative(int, string, string)" />
        public void MoveRelative(int sessionId, string deviceId, string direction)
        {
            CallWithExceptionHandling(c => c.MoveRelative(sessionId, deviceId, direction));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveStop(int, string)" />
        public void MoveStop(int sessionId, string deviceId)
        {
            CallWithExceptionHandling(c => c.MoveStop(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.LensCommand(int, string, string)" />
        public void LensCommand(int sessionId, string deviceId, string command)
        {
            CallWithExceptionHandling(c => c.LensCommand(sessionId, deviceId, command));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.SetAux(int, string, int, bool)" />
        public void SetAux(int sessionId, string deviceId, int auxNumber, bool enabled)
        {
            CallWithExceptionHandling(c => c.SetAux(sessionId, deviceId, auxNumber, enabled));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetOutputState(int, string)" />
        public bool? GetOutputState(int sessionId, string deviceId)
        {
            // Null is passed through unchanged from the process.
            return CallWithExceptionHandling(c => c.GetOutputState(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.TriggerOutput(int, string, int)" />
        public void TriggerOutput(int sessionId, string deviceId, int durationMs)
        {
            CallWithExceptionHandling(c => c.TriggerOutput(sessionId, deviceId, durationMs));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.DriverCommand(int, string, string, string)" />
        public string DriverCommand(int sessionId, string deviceId, string command, string parameters)
        {
            // Command and parameters are forwarded as raw strings, and the reply string is
            // returned unchanged.
            return CallWithExceptionHandling(c => c.DriverCommand(sessionId, deviceId, command, parameters));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.SetOutputActivated(int, string, bool)" />
        public void SetOutputActivated(int sessionId, string deviceId, bool activated)
        {
            CallWithExceptionHandling(c => c.SetOutputActivated(sessionId, deviceId, activated));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.CreatePlayback(int, string)" />
        public Guid CreatePlayback(int sessionId, string deviceId)
        {
            // The returned playback id is the handle for MoveTo, Navigate, ReadData, GetSequences
            // and DestroyPlayback.
            return CallWithExceptionHandling(c => c.CreatePlayback(sessionId, deviceId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.MoveTo(int, Guid, DateTime, MoveCriteria)" />
        public bool MoveTo(int sessionId, Guid playbackId, DateTime dateTime, MoveCriteria moveCriteria)
        {
            return CallWithExceptionHandling(c => c.MoveTo(sessionId, playbackId, dateTime, moveCriteria));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.Navigate(int, Guid, NavigateCriteria)" />
        public bool Navigate(int sessionId, Guid playbackId, NavigateCriteria navigateCriteria)
        {
            return CallWithExceptionHandling(c => c.Navigate(sessionId, playbackId, navigateCriteria));
        }
        /// <inheritdoc cref="IDriverFrameworkProxy.ReadData(int, Guid)" />
        public PlaybackReadResponse ReadData(int sessionId, Guid playbackId)
        {
            return CallWithExceptionHandling(c => c.ReadData(sessionId, playbackId));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.GetSequences(int, Guid, SequenceType, DateTime, TimeSpan, int, TimeSpan, int)" />
        public ICollection<SequenceEntry> GetSequences(int sessionId, Guid playbackId, SequenceType sequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // All eight query limits are forwarded unchanged in a single remote call.
            return CallWithExceptionHandling(c => c.GetSequences(sessionId, playbackId, sequenceType, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter));
        }

        /// <inheritdoc cref="IDriverFrameworkProxy.DestroyPlayback(int, Guid)" />
        public void DestroyPlayback(int sessionId, Guid playbackId)
        {
            // Void pass-through; a failure here also gets the single retry on a restarted process.
            CallWithExceptionHandling(c => c.DestroyPlayback(sessionId, playbackId));
        }

        /// <summary>
        /// NotStarted and Working allow calls through CallWithExceptionHandling, Faulty makes
        /// GetOpenClientImplementation return null, and TryStartProcess skips starting while the
        /// state is Starting.
        /// </summary>
        private enum ProxyState
        {
            NotStarted,
            Starting,
            Working,
            Faulty
        }
    }
}
