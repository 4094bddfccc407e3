/*
 * Keeps the status details of one recording server current inside a shared ServerSessionInfo,
 * gathering them remotely over WMI and from the recorder status service. Connect must run before
 * Update, because it stores the host and the status service, builds the WMI scope, and does the
 * first presence check. Both Connect and Update look for an entry keyed by the server id in the
 * visual element store. If the entry exists, placeholder details flagged InvalidRecorder are
 * published when none exist yet; if it does not, any running collection is cancelled and the
 * details are cleared. When the published details carry a LastUpdate newer than the last one acted
 * on and their NextUpdate is due, a background task fills a copy with processor, memory, network
 * and storage figures and publishes it under a lock on the ServerSessionInfo object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction
{
    /// <summary>
    /// Collects updated ServerSessionInfo data retrieved from recorder.
    /// </summary>
    internal sealed class ServerSessionInfoUpdater
    {
        #region members
        /// <summary>
        /// ManagementScope for accessing WMI classes
        /// </summary>
        private ManagementScope _managementScope;

        /// <summary>
        /// Interval between each check for visual elements.
        /// </summary>
        private const int VISUAL_ELEMENT_CHECK_INTERVAL = 10000;

        /// <summary>
        /// Interval between each retrieve of new status details
        /// </summary>
        private const uint STATUS_DETAIL_CHECK_INTERVAL = 30000;

        /// <summary>
        /// Maximum interval between each retrieve of new status details
        /// </summary>
        private const uint MAX_STATUS_DETAIL_CHECK_INTERVAL = 120000;

        /// <summary>
        /// Recorder status service being used to get storage status
        /// </summary>
        private RecorderStatusService2Central _recorderStatusServiceCentral;

        /// <summary>
        /// ConfigHost information.
        /// </summary>
        private ConfigHost _configHost;

        /// <summary>
        /// Recording server id
        /// </summary>
        private readonly Guid _recordingServerId;

        /// <summary>
        /// Timestamp when we last checked for visual elements.
        /// </summary>
        private DateTime _lastVisualElementCheck = DateTime.UtcNow;

        /// <summary>
        /// Timestamp when status details was last updated
        /// </summary>
        private DateTime _lastUpdatedStatusDetails = DateTime.MinValue;

        /// <summary>
        /// Status details of recording server.
        /// </summary>
        private CorporateRecorderStatusDetails _corporateRecorderStatusDetails;

        /// <summary>
        /// Current cancelation token for collecting of hardware status details
        /// </summary>
        private CancellationTokenSource _taskCancellationTokenSource;

        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        /// <summary>
        /// Shared with other code. Every write to its StatusDetails here happens while locking this
        /// object.
        /// </summary>
        private readonly ServerSessionInfo _serverSessionInfo;
        private readonly ILogger _logger;

        public ServerSessionInfo ServerSessionInfo => _serverSessionInfo;
        #endregion

        /// <summary>
        /// The logger is stored without a null check, unlike the two arguments checked before it.
        /// </summary>
        public ServerSessionInfoUpdater(Guid id, ServerSessionInfo serverSessionInfo, IVisualElementStorageDatabase visualElementStorageDatabase, ILogger logger)
        {
            _recordingServerId = id;
            _serverSessionInfo = serverSessionInfo ?? throw new ArgumentException(nameof(_serverSessionInfo));
            _visualElementStorageDatabase = visualElementStorageDatabase ?? throw new ArgumentNullException(nameof(visualElementStorageDatabase));
            _logger = logger;
        }

        public bool ShouldUpdate()
        {
            // True once more than 10000 ms have passed since the last check. For example, with a
            // check at time t, this returns false up to t+10 s and true after that.
            return _lastVisualElementCheck.AddMilliseconds(VISUAL_ELEMENT_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0;
        }

        /// <summary>
        /// Connect to local recorder for visual elements and status details
        /// </summary>
        public void Connect(ConfigHost configHost, RecorderStatusService2Central recorderStatusServiceCentral)
        {
            _configHost = configHost;
            _recorderStatusServiceCentral = recorderStatusServiceCentral;

            var connection = new ConnectionOptions
            {
                Impersonation = ImpersonationLevel.Impersonate
            };

            // Explicit WMI credentials are built only when the config host has no Credentials
            // object. Otherwise the connection options carry no user name or password.
            if (_configHost.Credentials == null)
            {
                string domain = "";
                string userName;

                var splitUserName = _configHost.UserName.Split('\\');
                if (splitUserName.Length > 2)
                {
                    userName = splitUserName[2];
                    domain = splitUserName[0];
                }
                else if (splitUserName.Length > 1)
                {
                    userName = splitUserName[1];
                    domain = splitUserName[0];
                }
                else
                {
                    userName = splitUserName[0];
                }

                connection.Username = userName;
                connection.Password = _configHost.Password;

                if (!String.IsNullOrEmpty(domain))
                    connection.Authority = string.Format(CultureInfo.InvariantCulture, "NTLMDOMAIN:{0}", domain);
            }

            // Builds a path such as \\recorderhost\root\cimv2 from the host part of the default
            // URI only, dropping any port or path.
            _managementScope = new ManagementScope(string.Format(CultureInfo.InvariantCulture, @"\\{0}\root\cimv2", _configHost.URIs.Default.Host), connection);

            // Determine whether we retrieved a visual element for this server, and do the appropriate status detail error update to reflect this
            _visualElementStorageDatabase.EnterReadLock();
            // The read lock on the visual element store is held for the whole presence check and
            // released in finally, even if the check throws.
            try
            {
                if (_visualElementStorageDatabase.Elements.ContainsKey(_recordingServerId.ToString()))
                {
                    // With no details yet, a placeholder flagged InvalidRecorder is published. It
                    // is created with the 30000 ms check interval and the 120000 ms maximum
                    // interval, and stamped by DateUpdated.
                    if (_serverSessionInfo.StatusDetails == null)
                    {
                        _corporateRecorderStatusDetails = new CorporateRecorderStatusDetails(STATUS_DETAIL_CHECK_INTERVAL, MAX_STATUS_DETAIL_CHECK_INTERVAL);
                        _corporateRecorderStatusDetails.StatusDetailError = StatusDetailErrorType.InvalidRecorder;
                        _corporateRecorderStatusDetails.DateUpdated();
                        lock (_serverSessionInfo)
                            _serverSessionInfo.StatusDetails = _corporateRecorderStatusDetails;
                    }
                    else
                        _corporateRecorderStatusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;

                    if (_corporateRecorderStatusDetails != null)
                    {
                        // Both conditions must hold: the details were updated after the last task
                        // started, and their NextUpdate time has been reached. The LastUpdate is
                        // recorded before the task starts, so a later call with the same details
                        // does nothing.
                        if (_lastUpdatedStatusDetails.CompareTo(_corporateRecorderStatusDetails.LastUpdate) < 0 && _corporateRecorderStatusDetails.NextUpdate.CompareTo(DateTime.UtcNow) <= 0)
                        {
                            _lastUpdatedStatusDetails = _corporateRecorderStatusDetails.LastUpdate;
                            _taskCancellationTokenSource = new CancellationTokenSource();
                            Task.Factory.StartNew(() => RetrieveStatusDetailsThreadProc(_taskCancellationTokenSource.Token), _taskCancellationTokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
                        }
                    }
                }
                else
                {
                    // No visual element for this server: cancel any running collection. Clearing
                    // StatusDetails also stops a task that is still finishing from publishing,
                    // because it only writes when StatusDetails is non-null.
                    if (_taskCancellationTokenSource != null)
                    {
                        _taskCancellationTokenSource.Cancel();
                        _taskCancellationTokenSource = null;
                    }
                    lock (_serverSessionInfo)
                        _serverSessionInfo.StatusDetails = null;
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Updates visual elements and/or status details of recording server.
        /// </summary>
        public void Update()
        {
            // The presence check runs at most once per 10000 ms. The due check that follows runs
            // on every call.
            if (ShouldUpdate())
            {
                // The timestamp is moved before the check, so a check that throws still waits a
                // full interval before it is tried again.
                _lastVisualElementCheck = DateTime.UtcNow;

                // Determine whether we retrieved a visual element for this server, and do the appropriate status detail error update to reflect this
                _visualElementStorageDatabase.EnterReadLock();
                try
                {
                    if (_visualElementStorageDatabase.Elements.ContainsKey(_recordingServerId.ToString()))
                    {
                        // Check and create happen under one lock, so another writer cannot publish
                        // details between the null test and the assignment.
                        lock (_serverSessionInfo)
                        {
                            if (_serverSessionInfo.StatusDetails == null)
                            {
                                _corporateRecorderStatusDetails = new CorporateRecorderStatusDetails(STATUS_DETAIL_CHECK_INTERVAL,
                                    MAX_STATUS_DETAIL_CHECK_INTERVAL)
                                {
                                    StatusDetailError = StatusDetailErrorType.InvalidRecorder
                                };
                                _corporateRecorderStatusDetails.DateUpdated();
                                _serverSessionInfo.StatusDetails = _corporateRecorderStatusDetails;
                            }
                        }
                    }
                    else
                    {
                        if (_taskCancellationTokenSource != null)
                        {
                            _taskCancellationTokenSource.Cancel();
                            _taskCancellationTokenSource = null;
                        }
                        lock (_serverSessionInfo)
                            _serverSessionInfo.StatusDetails = null;
                    }
                }
                finally
                {
                    _visualElementStorageDatabase.ExitReadLock();
                }
            }

            // Re-read on every call, so details published by a finished task are picked up here.
            // That task's fresh LastUpdate then passes the newer-than test below.
            _corporateRecorderStatusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;
            if (_corporateRecorderStatusDetails != null && _lastUpdatedStatusDetails.CompareTo(_corporateRecorderStatusDetails.LastUpdate) < 0)
            {
                if (_corporateRecorderStatusDetails.NextUpdate.CompareTo(DateTime.UtcNow) <= 0)
                {
                    _lastUpdatedStatusDetails = _corporateRecorderStatusDetails.LastUpdate;
                    _taskCancellationTokenSource = new CancellationTokenSource();
                    // Starts the same background collection as Connect once the published details
                    // are due for refresh.
                    Task.Factory.StartNew(() => RetrieveStatusDetailsThreadProc(_taskCancellationTokenSource.Token), _taskCancellationTokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Background task for retrieving status details. 
        /// </summary>
        private void RetrieveStatusDetailsThreadProc(CancellationToken cancellationToken)
        {
            try
            {
                // If the details were cleared or replaced by another type before the task ran,
                // nothing is collected or published.
                CorporateRecorderStatusDetails statusDetails = _serverSessionInfo.StatusDetails as CorporateRecorderStatusDetails;
                if (statusDetails != null)
                {
                    // Results are gathered into a new object built from the current details, so
                    // readers keep seeing the old details until the finished copy is swapped in.
                    CorporateRecorderStatusDetails newStatusDetails = new CorporateRecorderStatusDetails(statusDetails);
                    try
                    {
                        // All readings in one run share this timestamp, taken before the first
                        // query.
                        DateTime timestamp = DateTime.UtcNow;
                        ObjectQuery query = new ObjectQuery("SELECT PercentProcessorTime FROM Win32_PerfFormattedData_PerfOS_Processor WHERE Name='_Total'");
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(_managementScope, query))
                        {
                            ProcessorStatusDetail processorStatusDetails = new ProcessorStatusDetail { Timestamp = timestamp };
                            using (ManagementObjectCollection collection = searcher.Get())
                            {
                                // The query filters on the _Total instance. Each returned row
                                // overwrites the value, so the last row wins, and with no rows the
                                // value keeps its default. Each WMI object is disposed even when
                                // reading it throws.
                                foreach (var baseObject in collection)
                                {
                                    try
                                    {
                                        // An unbox to ulong needs the boxed value to be exactly
                                        // ulong; any other type throws InvalidCastException, which
                                        // ends in the general catch with the Unknown error.
                                        processorStatusDetails.PercentProcessorTime = (ulong)baseObject["PercentProcessorTime"];
                                    }
                                    finally
                                    {
                                        baseObject.Dispose();
                                    }
                                }
                                newStatusDetails.AddProcessorStatusDetails(processorStatusDetails);
                            }
                        }
                        // Checked between stages, so a cancellation skips the remaining queries
                        // and, by rethrowing below, also skips publishing.
                        cancellationToken.ThrowIfCancellationRequested();

                        query = new ObjectQuery("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(_managementScope, query))
                        {
                            MemoryStatusDetail memoryStatusDetail = new MemoryStatusDetail { Timestamp = timestamp };
                            using (ManagementObjectCollection collection = searcher.Get())
                            {
                                foreach (var baseObject in collection)
                                {
                                    try
                                    {
                                        memoryStatusDetail.TotalPhysicalMemory = (ulong)baseObject["TotalPhysicalMemory"];
                                    }
                                    finally
                                    {
                                        baseObject.Dispose();
                                    }
                                }

                                // The second query runs inside the first collection's using block.
                                // Its available, committed and limit values are merged into the
                                // same memory detail, and the last row wins.
                                query = new ObjectQuery("SELECT AvailableBytes, CommittedBytes, CommitLimit FROM Win32_PerfFormattedData_PerfOS_Memory");
                                using (ManagementObjectSearcher avail_searcher = new ManagementObjectSearcher(_managementScope, query))
                                using (ManagementObjectCollection avail_collection = avail_searcher.Get())
                                {
                                    foreach (var avail_baseObject in avail_collection)
                                    {
                                        try
                                        {
                                            memoryStatusDetail.AvailablePhysicalMemory = (ulong)avail_baseObject["AvailableBytes"];
                                            memoryStatusDetail.CommittedBytes = (ulong)avail_baseObject["CommittedBytes"];
                                            memoryStatusDetail.CommitLimit = (ulong)avail_baseObject["CommitLimit"];
                                        }
                                        finally
                                        {
                                            avail_baseObject.Dispose();
                                        }
                                    }
                                }

                                newStatusDetails.MemoryStatusDetails = memoryStatusDetail;
                            }
                        }
                        cancellationToken.ThrowIfCancellationRequested();

                        // Every network interface except the one named MS TCP Loopback interface
                        // gives one entry, keeping its Name.
                        query = new ObjectQuery("SELECT Name, BytesReceivedPersec, BytesSentPersec, CurrentBandwidth FROM Win32_PerfFormattedData_Tcpip_NetworkInterface WHERE Name != \"MS TCP Loopback interface\"");
                        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(_managementScope, query))
                        {
                            List<INetworkAdapterStatusDetail> networkAdaptersList = new List<INetworkAdapterStatusDetail>();
                            using (ManagementObjectCollection collection = searcher.Get())
                            {
                                foreach (var baseObject in collection)
                                {
                                    try
                                    {
                                        NetworkAdapterStatusDetail networkAdapterStatusDetails = new NetworkAdapterStatusDetail { Timestamp = timestamp, Name = (string)baseObject["Name"] };
                                        // Each adapter first tries the 64-bit reads. After one
                                        // InvalidCastException the flag stays false, so every
                                        // later adapter in this run goes straight to the 32-bit
                                        // reads.
                                        if (newStatusDetails.Typecast64Bit)
                                        {
                                            try
                                            {
                                                networkAdapterStatusDetails.BytesReceivedPerSec = (ulong)baseObject["BytesReceivedPersec"];
                                                networkAdapterStatusDetails.BytesSentPerSec = (ulong)baseObject["BytesSentPersec"];
                                                // CurrentBandwidth is in bits per second and is
                                                // divided by 8 to get bytes. For example, 1000000000
                                                // becomes 125000000.
                                                networkAdapterStatusDetails.CurrentBandwithInBytes = ((ulong)baseObject["CurrentBandwidth"]) / 8;
                                            }
                                            catch (InvalidCastException) // Invalid cast due to 32 vs 64 bit OS, update the status details to only attempt to typecast to 32 bits, and fall back on re-retrieving the 32 bit results below
                                            {
                                                newStatusDetails.Typecast64Bit = false;
                                            }
                                        }
                                        // This also runs for the adapter whose 64-bit read just
                                        // failed, re-reading all three values as uint. Any value
                                        // already assigned from the 64-bit path is overwritten.
                                        if (!newStatusDetails.Typecast64Bit)
                                        {
                                            networkAdapterStatusDetails.BytesReceivedPerSec = (uint)baseObject["BytesReceivedPersec"];
                                            networkAdapterStatusDetails.BytesSentPerSec = (uint)baseObject["BytesSentPersec"];
                                            // The uint is widened to ulong before the division.
                                            // For example, 100000000 bits per second gives
                                            // 12500000 bytes.
                                            networkAdapterStatusDetails.CurrentBandwithInBytes = ((ulong)((uint)baseObject["CurrentBandwidth"])) / 8;
                                        }
                                        networkAdaptersList.Add(networkAdapterStatusDetails);
                                    }
                                    finally
                                    {
                                        baseObject.Dispose();
                                    }
                                }
                                // An empty result set gives an empty array rather than null.
                                newStatusDetails.NetworkAdapterStatusDetails = networkAdaptersList.ToArray();
                            }
                        }
                        cancellationToken.ThrowIfCancellationRequested();

                        // Retrieve storages used for recording
                        var diskList = new List<IDiskStatusDetail>();
                        // Recording storages are added first, then archive storages, into one
                        // list. DiskType tells them apart.
                        foreach (var recorderStorageStatus in _recorderStatusServiceCentral.GetRecordingStorageStatus())
                        {
                            var diskStatusDetails = new DiskStatusDetail
                            {
                                Timestamp = timestamp,
                                Available = recorderStorageStatus.Available,
                                FreeSpace = recorderStorageStatus.FreeSpaceInBytes,
                                UsedSpace = recorderStorageStatus.UsedSpaceInBytes,
                                StorageID = recorderStorageStatus.StorageId,
                                Name = recorderStorageStatus.Name,
                                Path = recorderStorageStatus.Path,
                                DiskType = DiskStatusDetailType.Recording
                            };
                            diskList.Add(diskStatusDetails);
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        // Retrieve archive storage
                        foreach (var archiveStorageStatus in _recorderStatusServiceCentral.GetArchiveStorageStatus())
                        {
                            var diskStatusDetails = new DiskStatusDetail
                            {
                                Timestamp = timestamp,
                                Available = archiveStorageStatus.Available,
                                FreeSpace = archiveStorageStatus.FreeSpaceInBytes,
                                UsedSpace = archiveStorageStatus.UsedSpaceInBytes,
                                StorageID = archiveStorageStatus.StorageId,
                                Name = archiveStorageStatus.Name,
                                Path = archiveStorageStatus.Path,
                                DiskType = DiskStatusDetailType.Archive
                            };
                            diskList.Add(diskStatusDetails);
                        }

                        newStatusDetails.DiskStatusDetails = diskList.ToArray();
                        // The error is cleared only after every stage has succeeded. Any exception
                        // before this keeps or replaces the previous error kind.
                        newStatusDetails.StatusDetailError = StatusDetailErrorType.None;
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    catch (ManagementException e)
                    {
                        // ManagementException and UnauthorizedAccessException both map to
                        // ManagementError; COMException and WebException map to ServerUnavailable.
                        // A message is logged only when the error kind differs from the one the
                        // new details already held after construction, so repeated failures of the
                        // same kind do not fill the log.
                        if (newStatusDetails.StatusDetailError != StatusDetailErrorType.ManagementError)
                        {
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            newStatusDetails.StatusDetailError = StatusDetailErrorType.ManagementError;
                        }
                    }
                    catch (COMException e)
                    {
                        if (newStatusDetails.StatusDetailError != StatusDetailErrorType.ServerUnavailable)
                        {
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            newStatusDetails.StatusDetailError = StatusDetailErrorType.ServerUnavailable;
                        }
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        if (newStatusDetails.StatusDetailError != StatusDetailErrorType.ManagementError)
                        {
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            newStatusDetails.StatusDetailError = StatusDetailErrorType.ManagementError;
                        }
                    }
                    catch (WebException e)
                    {
                        if (newStatusDetails.StatusDetailError != StatusDetailErrorType.ServerUnavailable)
                        {
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            newStatusDetails.StatusDetailError = StatusDetailErrorType.ServerUnavailable;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown so neither the error mapping nor the publish
                        // step runs for a cancelled task.
                        throw;
                    }
                    catch (Exception e)
                    {
                        if (newStatusDetails.StatusDetailError != StatusDetailErrorType.Unknown)
                        {
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Unable to collect status details from remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, e.Message));
                            newStatusDetails.StatusDetailError = StatusDetailErrorType.Unknown;
                        }
                    }

                    // The new details are stamped whether collection succeeded or failed. Their
                    // LastUpdate then drives the next due check in Update.
                    newStatusDetails.DateUpdated();

                    lock (_serverSessionInfo)
                    {
                        // Publishes only if the details were not cleared while the task ran. This
                        // keeps a server whose visual element disappeared from getting details
                        // again.
                        if (_serverSessionInfo.StatusDetails != null)
                            _serverSessionInfo.StatusDetails = newStatusDetails;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Catches failures outside the WMI and storage stages, such as building the copy
                // or publishing it, and logs them as errors without rethrowing.
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Error in RetrieveStatusDetailsThreadProc on remote machine: {0} with message: {1}", _configHost.URIs.Default.Host, exception.Message), exception);
            }
        }
    }
}
