using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Discovery;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder.HardwareScanning
{
    /// <summary>
    /// Representation of a hardware scan session.
    /// </summary>
    internal sealed class HardwareScanSession : IDisposable
    {
        #region Private members

        private ILogger Logger;

        /// <summary>
        /// Polling thread object.
        /// </summary>
        private Thread pollingThread;

        /// <summary>
        /// Synchronization object.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// Flag specifying if the session is stopping or stopped.
        /// </summary>
        private ManualResetEvent stopping;

        /// <summary>
        /// Scan parameters.
        /// </summary>
        private HostedScanParameters hostScanParameters;

        private ScanParameters scanParameters;

        private HardwareDiscoveryTask discoveryTask;

        private CheckCredentialsTaskCollection checkCredentialsTaskList;

        private DrarivelDriversDiscoveryTask drarivelDriversDiscoveryTask;
        private IDriverList drivers;
        #endregion

        public IResponseSink ResponseSink { get; set; }

        /// <summary>
        /// Gets the session id.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="HardwareScanSession"/> was started.
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Occurs when the DiscoveryTask is completed.
        /// </summary>
        public event EventHandler<EventArgs> Completed;
        private void OnCompleted(EventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }

        /// <summary>
        /// Occurs when scan progress is changed.
        /// </summary>
        public event EventHandler<HardwareScanProgressEventArgs> Progress;
        private void OnProgress(HardwareScanProgressEventArgs e)
        {
            if (Progress != null)
            {
                Progress(this, e);
            }
        }

        public event EventHandler<EventArgs> Error;
        private void OnError(EventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        internal int PollInterval = 2000; // millisec

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareScanSession"/> class.
        /// </summary>
        private HardwareScanSession(Guid id, ILogger logger, IDriverList drivers)
        {
            this.Id = id;
            this.Logger = logger;

            checkCredentialsTaskList = new CheckCredentialsTaskCollection();

            //For thread controll
            this.stopping = new ManualResetEvent(false);

            this.drivers = drivers;
        }

        /// <summary>
        /// Tests if this session has any tasks to execute
        /// </summary>
        /// <value><c>true</c> if this instance has tasks; otherwise, <c>false</c>.</value>
        public bool HasTasks
        {
            get
            {
                // A manual session with no usable addresses or drivers has neither, and Start then
                // throws.
                return discoveryTask != null ||
                       checkCredentialsTaskList.Count > 0;
            }
        }

        /// <summary>
        /// Returns true if all tasks completed
        /// </summary>
        public bool AllTasksCompleted
        {
            get
            {
                // Only credential tasks are considered, so this is true when the list is empty,
                // even while discovery is still running.
                return !checkCredentialsTaskList.Any(t => !t.IsCompleted);
            }
        }

        /// <summary>
        /// Start the session.
        /// </summary>
        /// <returns>True if success, else false.</returns>
        public bool Start()
        {
            lock (sync)
            {
                if (IsStarted)
                {
                    throw new InvalidOperationException("The session is already started");
                }

                if (!HasTasks)
                {
                    throw new InvalidOperationException("The session contains no tasks to start.");
                }

                // Reset so a stopping flag left set from earlier does not end the polling loop
                // right away.
                this.stopping.Reset();

                // If the discovery task fails to start, the method returns false before any
                // credential task runs, and IsStarted stays false, so Start may be called again.
                if (discoveryTask != null && !discoveryTask.Start())
                {
                    return false;
                }

                foreach (CheckCredentialsTask task in checkCredentialsTaskList)
                {
                    task.Start();
                }

                IsStarted = true;

                // A background thread does not keep the process alive. Its name carries the local
                // start time to tell concurrent sessions apart.
                this.pollingThread = new Thread(this.PollingThread, 256 * 1024);  // 256 KB stack size (deafult 1 MB)
                this.pollingThread.IsBackground = true;
                this.pollingThread.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "HardwareDiscoveryTask (Started {0})", DateTime.Now);
                this.pollingThread.Start();

                return (this.IsStarted);
            }
        }

        /// <summary>
        /// Stops the session.
        /// </summary>
        /// <param name="timeout">The timeout to wait.</param>
        /// <returns>True if session stopped otherwise false.</returns>
        public bool Stop(TimeSpan timeout)
        {
            lock (sync)
            {
                if (!IsStarted)
                {
                    throw new InvalidOperationException("Scan session is never started");
                }

                // Dispose sets stopping to null, so Stop after Dispose only waits on the thread
                // instead of signalling.
                if (stopping != null)
                {
                    stopping.Set();
                }
            }

            return (this.Wait(timeout));
        }

        /// <summary>
        /// Waits for completion.
        /// </summary>
        /// <param name="timeout">The timeout to wait.</param>
        /// <returns>True if completed else false.</returns>
        public bool Wait(TimeSpan timeout)
        {
            lock (sync)
            {
                if (!IsStarted)
                {
                    throw new InvalidOperationException("Scan session is never started");
                }
            }

            // Join runs outside the lock because the polling thread takes sync during cleanup;
            // holding the lock here would deadlock.
            return this.pollingThread.Join(timeout);
        }

        /// <summary>
        /// The polling thread.
        /// </summary>
        private void PollingThread()
        {
            try
            {
                // Waits PollInterval between polls and wakes at once when stopping is set, so Stop
                // ends the loop within one wait instead of after the full interval.
                while (!this.stopping.WaitOne(PollInterval))
                {
                    try
                    {
                        // Each poll builds a fresh merged snapshot from all tasks, so listeners
                        // get cumulative state on every Progress event, not deltas.
                        ScanResult result = this.GetScanResult();

                        bool filtered = this.FilterExcludedHardware(result);
                        if (filtered && this.Logger.IsEnabled(LogLevel.Debug))
                        {
                            // only log this when something was filtered
                            this.Logger.LogDebug("ScanResult filtered: {0}", result.ToXmlRemovePasswords());
                        }

                        OnProgress(new HardwareScanProgressEventArgs(result));
                        // Progress is raised before this check, so listeners always see the final
                        // completed result before Completed fires.
                        if (result.Completed)
                        {
                            break;
                        }
                    }
                    catch (GetScanResultException getScanResultException)
                    {
                        this.Logger.LogError("Failed to get scan result. Exception: {0}", getScanResultException);
                        OnError(EventArgs.Empty);
                        break;
                    }
                }

                // Cleanup runs under sync so Stop, Wait and Dispose cannot interleave with it.
                // Stop releases the lock before joining this thread, which avoids a deadlock.
                lock (sync)
                {
                    // ensure stopping is set
                    stopping.Set();

                    if (this.discoveryTask != null)
                    {
                        try
                        {
                            this.discoveryTask.Stop();
                        }
                        catch (StopScanException stopScanException)
                        {
                            this.Logger.LogError("Failed to stop scan on DDCC. Exception: {0}", stopScanException);
                        }
                    }

                    if (this.drarivelDriversDiscoveryTask != null)
                    {
                        this.drarivelDriversDiscoveryTask.Stop();
                    }

                    foreach (CheckCredentialsTask task in this.checkCredentialsTaskList)
                    {
                        task.Stop();
                    }

                    // All tasks are told to stop first and only then awaited, so they wind down in
                    // parallel instead of one after another. Waiting is unbounded, so a task that
                    // never finishes blocks this thread and Completed forever.
                    foreach (CheckCredentialsTask task in this.checkCredentialsTaskList)
                    {
                        //wait forever for task to complete
                        try
                        {
                            task.Wait(Timeout.Infinite);
                        }
                        catch (AggregateException exception)
                        {
                            this.Logger.LogWarning("Waiting for task threw an exception. Task: Address {0}, Port {1}; Exception: {2}", task.Address, task.Port, exception);
                        }
                    }
                }
            }
            finally
            {
                // Completed is raised in finally so listeners are notified even when the loop or
                // cleanup throws.
                OnCompleted(new EventArgs());
            }
        }

        private bool FilterExcludedHardware(ScanResult result)
        {
            bool anyMatch = false;
            // Hosted sessions have no scanParameters, so they are never filtered and this returns
            // false.
            if (result.DiscoveredHardware != null &&
                this.scanParameters != null)
            {
                // The list is copied with ToList because entries are removed from
                // result.DiscoveredHardware inside the loop; removing while enumerating the live
                // collection would throw.
                foreach (Discovery discoveredHardware in result.DiscoveredHardware.ToList())
                {
                    // Only unvalidated entries with port 0 are dropped when their address equals
                    // an excluded address, compared by exact ordinal string match. Validated
                    // hardware and entries with a port are reported even if the address is
                    // excluded.
                    if (!discoveredHardware.Validated && discoveredHardware.Port == 0 &&
                        this.scanParameters.Exclude.Any(e => string.Equals(e.IPAddress, discoveredHardware.Address)))
                    {
                        result.DiscoveredHardware.Remove(discoveredHardware);
                        anyMatch = true;
                    }
                }
            }
            return anyMatch;
        }

        /// <summary>
        /// Gets the next part of the result.
        /// </summary>
        /// <returns>The next part of the result.</returns>
        private ScanResult GetScanResult()
        {
            //If no 'Unknown DRARIVEL' search involved - Then just return the result of the DeviceDiscovery
            if (discoveryTask != null &&
                drarivelDriversDiscoveryTask == null &&
                checkCredentialsTaskList.Count == 0 &&
                scanParameters?.Schemes.Items.Any() != true)
            {
                return this.discoveryTask.GetScanResult();
            }

            //Progress is the sum of the Phases progress
            decimal progressPhase1 = 0;
            decimal progressPhase2 = 0;
            decimal progressPhase3 = 0;
            decimal progressTotal = 0;
            ScanResult mergedResult = new ScanResult();
            mergedResult.LastAddress = string.Empty;
            // Starts as true and is ANDed with each task's flag in MergeScanResults, so the merged
            // scan is complete only when every contributing task is. With no tasks at all it stays
            // true.
            mergedResult.Completed = true;
            mergedResult.LastPort = 0;
            mergedResult.DiscoveredHardware = new DiscoveryCollection();

            if (discoveryTask != null)
            {
                ScanResult discoveredResult = discoveryTask.GetScanResult();

                // Unvalidated DRARIVEL discoveries are held back from the merged result and turned into
                // credential-check tasks below, so they appear only once a check confirms them.
                DiscoveryCollection unresolvedDrarivelDiscoveries = new DiscoveryCollection();

                // only merge discoveries and other details not yet part of the mergedResult
                MergeScanResults(mergedResult, discoveredResult,
                    unresolvedDrarivelDiscoveries, discoveryTask.ProgressWeight,
                    ref progressTotal, ref progressPhase1, ref progressPhase2, ref progressPhase3);

                // unresolved discoveries is only allowed to contain DRARIVEL devices

                if (scanParameters?.Credentials != null)
                {
                    // New tasks are created on every poll for the discoveries returned by that
                    // poll. The added tasks are merged further down in this same call, so their
                    // progress weight counts at once.
                    foreach (Discovery drarivelResult in unresolvedDrarivelDiscoveries)
                    {
                        IDriverReference driver = drivers.GetByDriverNumber(drarivelResult.DriverNumber);
                        if (driver != null)
                        {
                            ushort? securePort = drarivelResult.UseSecurePort ? drarivelResult.SecurePort : (ushort?)null;
                            CheckCredentialsTask task = new CheckCredentialsTask(driver, drarivelResult.Address, drarivelResult.Port, securePort,
                            new Credentials { Items = scanParameters.Credentials },
                            scanParameters.TryDefaultCredentials, this.Logger);
                            task.Start();

                            checkCredentialsTaskList.Add(task);
                        }
                    }
                }

                // The DRARIVEL driver task needs the full list of unknown active addresses, so it is
                // started only once range discovery reports completion, and only once because of
                // the IsStarted check.
                if (drarivelDriversDiscoveryTask != null && !drarivelDriversDiscoveryTask.IsStarted)
                {
                    if (discoveredResult.Completed)
                    {
                        drarivelDriversDiscoveryTask.Start(discoveredResult.UnknownActiveAddresses);
                    }
                }
            }

            // DRARIVEL device discovery step may be completed even if range discovery is still ongoing.
            if (drarivelDriversDiscoveryTask != null)
            {
                ScanResult drarivelDriverDiscoveredResult = drarivelDriversDiscoveryTask.GetScanResult();
                MergeScanResults(mergedResult, drarivelDriverDiscoveredResult, null,
                    drarivelDriversDiscoveryTask.ProgressWeight,
                    ref progressTotal, ref progressPhase1, ref progressPhase2, ref progressPhase3);
            }

            foreach (CheckCredentialsTask task in checkCredentialsTaskList)
            {
                ScanResult result = task.GetScanResult();
                // Once a task's result has been merged as completed, later polls pass
                // ResultItemsMerged so only its progress is added again and its discoveries are
                // not duplicated.
                MergeScanResults(mergedResult, result, null, task.ProgressWeight,
                    ref progressTotal, ref progressPhase1, ref progressPhase2, ref progressPhase3, task.ResultItemsMerged);
                // Set after the merge, so the poll that first sees completion still merges the
                // items; from the next poll on only progress is merged.
                task.ResultItemsMerged = result.Completed;
            }

            // Phase and total progress are weighted sums, e.g. discovery at 50% with weight 0.8
            // plus the DRARIVEL task at 100% with weight 0.2 gives 40 + 20 = 60.
            mergedResult.Progress = RoundProgress(progressTotal);
            mergedResult.Phase1Progress = RoundProgress(progressPhase1);
            mergedResult.Phase2Progress = RoundProgress(progressPhase2);
            mergedResult.Phase3Progress = RoundProgress(progressPhase3);

            return mergedResult;
        }

        /// <summary>
        /// Rounds the specified progress, but won't return 0 unless progress is 0 (or below)
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <returns>Rounded progress</returns>
        internal static int RoundProgress(decimal progress)
        {
            // Values strictly between 0 and 1 become 1, so a scan that has started never shows 0.
            // For example, 0.3 becomes 1 instead of rounding to 0.
            if (progress > 0M && progress < 1M)
            {
                // natural rounding (but not cropping) of progress will
                // return 0 which is incorrect when process is greater than 0 and less than 1
                progress = 1M;
            }

            // Midpoints round away from zero, so 2.5 becomes 3 and 99.5 becomes 100. The result is
            // then clamped to 0..100 because weights can push the sum outside that range.
            int roundedProgress = (int)Math.Round(progress, 0, MidpointRounding.AwayFromZero);

            //Ensure range 0-100
            roundedProgress = Math.Min(roundedProgress, 100);
            roundedProgress = Math.Max(0, roundedProgress);
            return roundedProgress;
        }

        /// <summary>
        /// Merges the specified ScanResults and progress.
        /// </summary>
        /// <param name="mergedResult">The merged result.</param>
        /// <param name="tempResult">The temp result.</param>
        /// <param name="unresolvedDrarivelDiscoveries">Unverified DRARIVEL driver discoveries (port is equal to zero)</param>
        /// <param name="taskProgressWeight">The task progress weight.</param>
        /// <param name="progressTotal">The progress total.</param>
        /// <param name="progressPhase1">The progress phase1.</param>
        /// <param name="progressPhase2">The progress phase2.</param>
        /// <param name="progressPhase3">The progress phase3.</param>
        private static void MergeScanResults(ScanResult mergedResult, ScanResult tempResult,
            DiscoveryCollection unresolvedDrarivelDiscoveries,
            decimal taskProgressWeight,
            ref decimal progressTotal, ref decimal progressPhase1, ref decimal progressPhase2, ref decimal progressPhase3,
            bool resultItemsAlreadyMerged = false)
        {
            // Each part is scaled by the task's weight before being added. The weights of all
            // tasks in a session are set up to total 1.0, so the sums stay on a 0..100 scale.
            progressTotal = progressTotal + (tempResult.Progress * taskProgressWeight);
            progressPhase1 = progressPhase1 + (tempResult.Phase1Progress * taskProgressWeight);
            progressPhase2 = progressPhase2 + (tempResult.Phase2Progress * taskProgressWeight);
            progressPhase3 = progressPhase3 + (tempResult.Phase3Progress * taskProgressWeight);
            mergedResult.Completed = mergedResult.Completed && tempResult.Completed;
            // The lowest phase among the tasks is reported as current. The merged result starts at
            // the default CurrentPhase, so that default also caps the minimum.
            mergedResult.CurrentPhase = Math.Min(mergedResult.CurrentPhase, tempResult.CurrentPhase);

            if (resultItemsAlreadyMerged)
            {
                // only allowed to merge progress
                return;
            }

            // Empty addresses and zero ports from a part leave the previous value, so the last
            // non-empty value in merge order wins.
            if (!string.IsNullOrEmpty(tempResult.LastAddress))
            {
                mergedResult.LastAddress = tempResult.LastAddress;
            }

            if (tempResult.LastPort != 0)
            {
                mergedResult.LastPort = tempResult.LastPort;
            }

            //Merge DiscoveredHardware:
            if (tempResult.DiscoveredHardware != null)
            {
                foreach (Discovery discovery in tempResult.DiscoveredHardware)
                {
                    // The holding list is passed only for the discovery task's result. DRARIVEL and
                    // credential results always go straight into the merged hardware.
                    if (unresolvedDrarivelDiscoveries != null &&
                        DriverNumbering.IsDrarivelDriver(discovery.DriverNumber) &&
                        !discovery.Validated)
                    {
                        unresolvedDrarivelDiscoveries.Add(discovery);
                    }
                    else
                    {
                        mergedResult.DiscoveredHardware.Add(discovery);
                    }
                }
            }
        }

        private static void ThrowIfSecureScanRequestedAndNotSupported(IDeviceDiscovery deviceDiscovery, HardwareScanSession session)
        {
            // Only the manual scan calls this, so it relies on scanParameters already holding
            // AddressIntervals. A null list would throw here.
            if (session.scanParameters.AddressIntervals.Any(ai => ai.UseSecurePort) &&
                !deviceDiscovery.QuerySecureAddingSupported())
            {
                throw new DiscoverySecureScanNotSupportedException();
            }
        }

        /// <summary>
        /// Dispose of the object
        /// </summary>
        public void Dispose()
        {
            // Credential tasks are not disposed here; only the wait handle and the discovery tasks
            // are. Setting fields to null makes a second Dispose a no-op.
            lock (sync)
            {
                if (stopping != null)
                {
                    stopping.Dispose();
                    stopping = null;
                }

                if (discoveryTask != null)
                {
                    discoveryTask.Dispose();
                    discoveryTask = null;
                }

                if (this.drarivelDriversDiscoveryTask != null)
                {
                    this.drarivelDriversDiscoveryTask.Dispose();
                    this.drarivelDriversDiscoveryTask = null;
                }
            }
        }

        #region Static

        /// <summary>
        /// Create a new express hardware scan session.
        /// </summary>
        /// <remarks>
        /// Express scans are limited to the DeviceDiscovery component.
        /// </remarks>
        /// <param name="deviceDiscovery">A device discovery instance.</param>
        /// <param name="credentials">The credentials to use.</param>
        /// <param name="useDefaultCredentials">Whether to use default credentials.</param>
        /// <param name="useSecurePort">HTTP or HTTPS</param>
        /// <param name="prioritizedDrivers">The prioritized drivers.</param>
        /// <param name="excludedAddresses">The excluded addresses.</param>
        /// <returns>A HardwareScanSession.</returns>
        public static HardwareScanSession CreateExpressScanSession(Guid id, IDeviceDiscovery deviceDiscovery,
            Credentials credentials, bool useDefaultCredentials, bool useSecurePort,
            ScanPriorities prioritizedDrivers, Excludes excludedAddresses, IDriverList drivers)
        {
            return CreateExpressScanSession(id, deviceDiscovery, credentials, useDefaultCredentials, useSecurePort, prioritizedDrivers,
                excludedAddresses, HardwareScanManager.Logger, drivers);
        }

        internal static HardwareScanSession CreateExpressScanSession(Guid id, IDeviceDiscovery deviceDiscovery,
            Credentials credentials, bool useDefaultCredentials, bool useSecurePort,
            ScanPriorities prioritizedDrivers, Excludes excludedAddresses,
            ILogger logger, IDriverList drivers)
        {
            HardwareScanSession instance = new HardwareScanSession(id, logger, drivers);

            try
            {
                instance.scanParameters = new ScanParameters();
                instance.scanParameters.RunPhase1 = true;
                instance.scanParameters.RunPhase2 = false;
                instance.scanParameters.RunPhase3 = false;
                instance.scanParameters.AddressIntervals = new AddressIntervalCollection();

                // Express scans use one interval with no start or end address, on 443 for HTTPS
                // and 80 for HTTP.
                var port = useSecurePort ? (ushort)443 : (ushort)80;
                var addressInterval = new AddressInterval(null, null, port, useSecurePort);
                addressInterval.DnsHostName = null;
                instance.scanParameters.AddressIntervals.Add(addressInterval);
                instance.scanParameters.Exclude = excludedAddresses.Items;
                instance.scanParameters.Credentials = credentials.Items;
                instance.scanParameters.TryDefaultCredentials = useDefaultCredentials;

                // Express uses default priority 0, while range and manual use -1 together with the
                // computed priorities.
                instance.scanParameters.DefaultPriority = 0;
                instance.scanParameters.ScanPriorities = prioritizedDrivers.Items;
                instance.scanParameters.Schemes = drivers.DriverSchemes;

                instance.Logger.LogInformation("Setup 'Express' scan session. Parameters: {0}", instance.scanParameters.ToXmlRemovePasswords());

                instance.discoveryTask = new HardwareDiscoveryTask(deviceDiscovery, instance.scanParameters);
                instance.discoveryTask.ProgressWeight = 1.0M;

                return instance;
            }
            catch (Exception)
            {
                instance.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates a new range hardware scan session
        /// </summary>
        /// <remarks>
        /// Range scans search active hosts using the following three phases:
        /// Phase 1: Active host detection using DeviceDiscovery
        /// Phase 2: Retrieve capabilities of the active host from DRARIVEL drivers (if DRARIVEL driver is treated as active host candidate from DeviceDiscovery)
        /// Phase 3: Retrieve capabilities of the active host from non-DRARIVEL drivers.
        /// </remarks>
        /// <param name="deviceDiscovery">A device discovert instance.</param>
        /// <param name="credentials">The credentials to use or null.</param>
        /// <param name="useDefaultCredentials">Whether to use default credentials.</param>
        /// <param name="prioritizedDrivers">The prioritized drivers.</param>
        /// <param name="selectedDrivers">The drivers to use.</param>
        /// <param name="addressIntervals">The IP ranges/address intervals within which to search for active hosts.</param>
        /// <param name="excludedAddresses">The addresses to exclude, even if within the given ranges.</param>
        /// <returns>A HardwareScanSession instance.</returns>
        public static HardwareScanSession CreateRangeScanSession(Guid id, IDeviceDiscovery deviceDiscovery, Credentials credentials,
            bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressIntervals addressIntervals,
            Excludes excludedAddresses, IDriverList drivers)
        {
            return CreateRangeScanSession(id, deviceDiscovery, credentials, useDefaultCredentials, prioritizedDrivers, selectedDrivers,
                addressIntervals, excludedAddresses,
                HardwareScanManager.Logger, drivers);
        }

        internal static HardwareScanSession CreateRangeScanSession(Guid id, IDeviceDiscovery deviceDiscovery, Credentials credentials,
            bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressIntervals addressIntervals,
            Excludes excludedAddresses,
            ILogger logger, IDriverList drivers)
        {
            HardwareScanSession instance = new HardwareScanSession(id, logger, drivers);

            try
            {
                instance.scanParameters = new ScanParameters();
                instance.scanParameters.RunPhase1 = true;
                instance.scanParameters.RunPhase2 = true;
                instance.scanParameters.RunPhase3 = true;

                // Setup ScanParameters
                instance.scanParameters.AddressIntervals = addressIntervals.Items;
                instance.scanParameters.Exclude = excludedAddresses.Items;
                instance.scanParameters.Credentials = credentials.Items;
                instance.scanParameters.TryDefaultCredentials = useDefaultCredentials;

                // Calculate priorities
                ScanPriorities priorities = selectedDrivers.Clone();
                foreach (ScanPriority selectedDriver in priorities.Items)
                {
                    var prioritizedDriver = prioritizedDrivers.Items.FirstOrDefault(d => d.DriverNumber == selectedDriver.DriverNumber);
                    selectedDriver.Priority = prioritizedDriver == null ? 0 : Math.Max(selectedDriver.Priority, prioritizedDriver.Priority);
                }

                instance.scanParameters.DefaultPriority = -1;
                instance.scanParameters.ScanPriorities = priorities.Items;

                instance.Logger.LogInformation("Setup 'Range' scan session. Parameters: {0}", instance.scanParameters.ToXmlRemovePasswords());

                // Unknown active addresses are requested only when some selected DRARIVEL driver is not
                // an Calvavel DRARIVEL driver, since those addresses feed the DRARIVEL driver task.
                var drarivelDrivers = instance.scanParameters.ScanPriorities.Where(sp => DriverNumbering.IsDrarivelDriver(sp.DriverNumber) && !DriverNumbering.IsCalvavelDrarivelDriver(sp.DriverNumber));
                instance.scanParameters.ReturnUnknownActiveAddresses = drarivelDrivers.Any();
                if (drivers?.DriverSchemes != null)
                {
                    instance.scanParameters.Schemes = drivers.DriverSchemes;
                }

                decimal discoveryTaskProgressWeight = 1.0M;
                if (instance.scanParameters.ReturnUnknownActiveAddresses)
                {
                    // The DRARIVEL task takes 0.2 of the progress, leaving 0.8 for discovery, so
                    // together they still total 1.0.
                    decimal taskProgressWeight = 0.2M;

                    discoveryTaskProgressWeight -= taskProgressWeight;

                    instance.drarivelDriversDiscoveryTask = new DrarivelDriversDiscoveryTask(instance.scanParameters, taskProgressWeight,
                        drarivelDrivers.Select(md => drivers.GetByDriverNumber(md.DriverNumber)).Where(d => d != null),
                        instance.Logger);
                }

                instance.discoveryTask = new HardwareDiscoveryTask(deviceDiscovery, instance.scanParameters);
                instance.discoveryTask.ProgressWeight = discoveryTaskProgressWeight;

                return instance;
            }
            catch (Exception)
            {
                instance.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Creates a new manual hardware scan session
        /// </summary>
        /// <remarks>
        /// Manual scans are targeted at only certain addresses and drivers.
        /// </remarks>
        /// <param name="deviceDiscovery">A device discovert instance.</param>
        /// <param name="credentials">The credentials to use (or null).</param>
        /// <param name="useDefaultCredentials">Whether to use default credentials.</param>
        /// <param name="prioritizedDrivers">The prioritized drivers.</param>
        /// <param name="selectedDrivers">The drivers in use.</param>
        /// <param name="addressDriverPairs">The addresses and drivers to be tested.</param>
        /// <returns>A HardwareScanSession.</returns>
        public static HardwareScanSession CreateManualScanSession(Guid id, IDeviceDiscovery deviceDiscovery, Credentials credentials,
            bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressDriverPairs addressDriverPairs,
            IDriverList drivers)
        {
            return CreateManualScanSession(id, deviceDiscovery, credentials, useDefaultCredentials, prioritizedDrivers, selectedDrivers,
                addressDriverPairs, drivers, HardwareScanManager.Logger);
        }

        internal static HardwareScanSession CreateManualScanSession(Guid id, IDeviceDiscovery deviceDiscovery, Credentials credentials,
            bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressDriverPairs addressDriverPairs,
            IDriverList drivers,
            ILogger logger)
        {
            HardwareScanSession instance = new HardwareScanSession(id, logger, drivers);

            // A pair with driver number -1 has no driver and goes through address discovery. Any
            // other pair is checked directly with its own driver.
            var phase2DriversPairs = addressDriverPairs.Items.Where(a => a.DriverNumber == -1).ToArray();
            var phase3DriverPairs = addressDriverPairs.Items.Where(a => a.DriverNumber != -1).ToArray();

            // Each pair gets an equal share, e.g. 4 pairs give 0.25 each. An empty pair list
            // divides by zero and throws DivideByZeroException. Pairs whose driver is not found
            // still count in the divisor, so the weights then total less than 1.
            decimal taskProgressWeight = 1.0M / addressDriverPairs.Items.Count;
            AddressIntervals addressIntervals = new AddressIntervals();

            foreach (var addressPair in phase2DriversPairs)
            {
                var port = addressPair.UseSecurePort ? addressPair.SecurePort : addressPair.Port;
                addressIntervals.Items.Add(addressPair.Address, port, addressPair.UseSecurePort);
            }

            foreach (AddressDriverPair addressPair in phase3DriverPairs)
            {
                var driver = drivers.GetByDriverNumber(addressPair.DriverNumber);
                if (driver != null)
                {
                    var securePort = addressPair.UseSecurePort ? addressPair.SecurePort : (ushort?)null;
                    var checkCredentialTask = new CheckCredentialsTask(driver, addressPair.Address, addressPair.Port, securePort,
                        credentials, useDefaultCredentials, instance.Logger);
                    checkCredentialTask.ProgressWeight = taskProgressWeight;
                    instance.checkCredentialsTaskList.Add(checkCredentialTask);
                }
            }

            if (addressIntervals.Items.Count > 0)
            {
                // Setup ScanParameters
                instance.scanParameters = new ScanParameters();
                instance.scanParameters.RunPhase1 = true;
                instance.scanParameters.RunPhase2 = true;
                instance.scanParameters.RunPhase3 = true;
                instance.scanParameters.AddressIntervals = addressIntervals.Items;
                instance.scanParameters.Credentials = credentials.Items;
                instance.scanParameters.TryDefaultCredentials = useDefaultCredentials;

                // Calculate priorities
                ScanPriorities priorities = selectedDrivers.Clone();
                foreach (ScanPriority selectedDriver in priorities.Items)
                {
                    var prioritizedDriver = prioritizedDrivers.Items.FirstOrDefault(d => d.DriverNumber == selectedDriver.DriverNumber);
                    selectedDriver.Priority = prioritizedDriver == null ? 0 : Math.Max(selectedDriver.Priority, prioritizedDriver.Priority);
                }

                instance.scanParameters.DefaultPriority = -1;
                instance.scanParameters.ScanPriorities = priorities.Items;

                var drarivelDrivers = instance.scanParameters.ScanPriorities.Where(sp => DriverNumbering.IsDrarivelDriver(sp.DriverNumber) && !DriverNumbering.IsCalvavelDrarivelDriver(sp.DriverNumber));
                instance.scanParameters.ReturnUnknownActiveAddresses = drarivelDrivers.Any();
                if (drivers?.DriverSchemes != null)
                {
                    instance.scanParameters.Schemes = drivers.DriverSchemes;
                }

                try
                {
                    // Discovery is initialized here so that secure-port support can be queried. On
                    // failure both the discovery instance and the session are disposed before
                    // rethrowing; out of memory is rethrown without cleanup.
                    deviceDiscovery.Initialize();
                    ThrowIfSecureScanRequestedAndNotSupported(deviceDiscovery, instance);
                }
                catch (OutOfMemoryException)
                {
                    // not much to do if out of memory - rethrow
                    throw;
                }
                catch (Exception)
                {
                    deviceDiscovery.Dispose();
                    instance.Dispose();
                    throw;
                }

                instance.Logger.LogInformation("Setup 'Manual' scan session. Parameters: {0}", instance.scanParameters.ToXmlRemovePasswords());

                // Setup tasks
                decimal discoveryTaskProgressWeight = taskProgressWeight * addressIntervals.Items.Count;

                if (instance.scanParameters.ReturnUnknownActiveAddresses)
                {
                    decimal drarivelDriverDiscoveryTaskProgressWeight = 0.2M;

                    // DRARIVEL driver discovery gets 20%, or half of the discovery weight
                    // if that weight is less than 40%
                    if (discoveryTaskProgressWeight < 0.4M)
                    {
                        drarivelDriverDiscoveryTaskProgressWeight = (discoveryTaskProgressWeight / 2);
                    }

                    discoveryTaskProgressWeight -= drarivelDriverDiscoveryTaskProgressWeight;

                    instance.drarivelDriversDiscoveryTask = new DrarivelDriversDiscoveryTask(instance.scanParameters, drarivelDriverDiscoveryTaskProgressWeight,
                        drarivelDrivers.Select(md => drivers.GetByDriverNumber(md.DriverNumber)).Where(d => d != null),
                        instance.Logger);
                }

                instance.discoveryTask = new HardwareDiscoveryTask(deviceDiscovery, instance.scanParameters);
                instance.discoveryTask.ProgressWeight = discoveryTaskProgressWeight;
            }
            else
            {
                // With no intervals to discover, the discovery instance is unused and disposed
                // here, and only credential tasks remain.
                deviceDiscovery.Dispose();
            }

            return instance;
        }

        /// <summary>
        /// Create a new hosting hardware scan session.
        /// </summary>
        /// <param name="deviceDiscovery">A device discovery instance.</param>
        /// <param name="hostScanParameters">The host scan parameters.</param>
        /// <param name="drivers">List of loaded drivers.</param>
        /// <returns>A HardwareScanSession.</returns>
        public static HardwareScanSession CreateHostingScanSession(Guid id, IDeviceDiscovery deviceDiscovery, HostedScanParameters hostScanParameters,
            IDriverList drivers)
        {
            return CreateHostingScanSession(id, deviceDiscovery, hostScanParameters, HardwareScanManager.Logger, drivers);
        }

        internal static HardwareScanSession CreateHostingScanSession(Guid id, IDeviceDiscovery deviceDiscovery, HostedScanParameters hostScanParameters,
            ILogger logger, IDriverList drivers)
        {
            HardwareScanSession instance = new HardwareScanSession(id, logger, drivers);

            try
            {
                instance.hostScanParameters = hostScanParameters;

                instance.Logger.LogInformation("Setup 'Hosting' scan session. Parameters: {0}", instance.hostScanParameters.ToXmlRemovePasswords());

                // Hosted sessions leave scanParameters null, so exclusion filtering and the
                // fast-path scheme check do not apply to them.
                instance.discoveryTask = new HardwareDiscoveryTask(deviceDiscovery, instance.hostScanParameters);
                instance.discoveryTask.ProgressWeight = 1.0M;

                return instance;
            }
            catch (Exception)
            {
                instance.Dispose();
                throw;
            }
        }

        #endregion
    }
}
