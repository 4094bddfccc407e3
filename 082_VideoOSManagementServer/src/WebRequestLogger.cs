/*
 * Records each web request served, merges repeated calls by the same identity to the same method,
 * and uploads the batch to the database from time to time. LogRequest adds a RequestDetails to a
 * shared RequestDetailsDictionary. There, RequestDetailsComparer decides which records merge, and
 * RequestDetails.CompressRequestDetails sums their counters. A timer from the periodic base class
 * calls ProcessRecords, which swaps in a fresh dictionary and submits the old one's values through
 * RequestLoggerComponent; the same flush also runs when the queue reaches its limit and at
 * shutdown. StartService must run first, because LoadSettings creates the dictionary and comparer
 * that every other path uses.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.Win32;

namespace VideoOS.Management.Server
{
    internal sealed class WebRequestLogger : PeriodicTimerServiceBase, IGeminiServerService
    {
        /// <summary>
        /// Registry path holding the WebRequestLoggingOptions value, which is read on each
        /// StartService.
        /// </summary>
        const string LoggingOptionsRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Server";

        /// <summary>
        /// _area and _layer only label trace entries.
        /// </summary>
        string _area = "RequestLogger";
        string _layer = "WebRequestLogger";
        /// <summary>
        /// Serves both as the initial capacity of each dictionary and as the count of distinct
        /// records that forces an immediate flush from LogRequest.
        /// </summary>
        int _maxQueuedRecords;
        int _maxCompressedThreshold;
        GeminiWebRequestLoggingLevel _loggingLevel;

        RequestDetailsDictionary _queuedRequests;
        RequestDetailsComparer _requestDetailComparer;

        private void LoadSettings()
        {
            // load configuration settings from the registry
            if (!Enum.TryParse<GeminiWebRequestLoggingLevel>(Registry.GetValue(LoggingOptionsRegKey, "WebRequestLoggingOptions", GeminiWebRequestLoggingLevel.None.ToString()) as string, out _loggingLevel))
            {
                // A missing value, or text that names no enum member, leaves logging off;
                // Registry.GetValue returns null when the key itself is absent, and TryParse
                // rejects that null.
                _loggingLevel = GeminiWebRequestLoggingLevel.None;
            }

            // requests running longer than the compression threshold are logged individually
            _maxCompressedThreshold = 30000000;
            // Threshold and queue size are fixed here, not read from the registry.
            _maxQueuedRecords = 100;

            // initialize the dictionary for web-request logging
            if (_queuedRequests == null)
            {
                // Built only on the first start. A later StartService reloads _loggingLevel, but
                // the existing comparer keeps the level and threshold it was created with.
                _requestDetailComparer = new RequestDetailsComparer(_maxCompressedThreshold, _loggingLevel);
                _queuedRequests = new RequestDetailsDictionary(_maxQueuedRecords, _requestDetailComparer);
            }
        }
        protected override TimeSpan InitialTimeInterval
        {
            // Initial and repeating intervals handed to the periodic base class: 10 and 30
            // seconds.
            get { return TimeSpan.FromSeconds(10); }
        }

        protected override TimeSpan PeriodicTimeInterval
        {
            get { return TimeSpan.FromSeconds(30); }
        }

        protected override void OnTimer(object state)
        {
            // Timer ticks flush with a fresh system context, since no request context is at hand.
            ProcessRecords();
        }

        /// <summary>
        /// Logs a request to the dictionary for processing.
        /// </summary>
        public void LogRequest(IGeminiRequestContext requestContext)
        {
            try
            {
                requestContext.RequestTracer.TraceEnter(0, _area, _layer, "LogRequest");
                int queuedRecords = 0;
                // With logging off, queuedRecords stays 0, so the overflow flush below cannot
                // trigger.
                if (_loggingLevel != GeminiWebRequestLoggingLevel.None)
                {
                    // create the request detail record to queue
                    var request = new RequestDetails(requestContext, _loggingLevel);
                    // Returning here still runs the finally block, so every TraceEnter is matched
                    // by a TraceLeave.
                    if (string.IsNullOrEmpty(request.WebMethodName))
                        return;                     // silently skip logging on certain invalid requests

                    // AddRequest returns the new count of distinct records only on insert and
                    // returns 0 on a merge, so only inserts can reach the limit.
                    queuedRecords = _queuedRequests.AddRequest(request);
                }

                // Example: the 100th distinct record returns 100, and the thread serving this
                // request uploads the batch itself instead of waiting for the timer.
                if (queuedRecords >= _maxQueuedRecords)
                {
                    // uh-oh, the upload thread should have got to this before we did -- manually prepare the records for processing
                    requestContext.RequestTracer.Trace(0, TraceLevel.Warning, _area, _layer, "Automatic processing of web-requests cannot keep up");
                    try
                    {
                        // A failure is traced here and again by the outer catch, then rethrown to
                        // the caller.
                        ProcessRecords(requestContext);
                    }
                    catch (Exception ex)
                    {
                        requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "LogRequest");
            }
        }

        private void ProcessRecords()
        {
            // The system context is disposed once the flush completes or throws.
            using (var systemRequest = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                ProcessRecords(systemRequest);
            }
        }

        private void ProcessRecords(IGeminiRequestContext requestContext)
        {
            try
            {
                requestContext.RequestTracer.TraceEnter(0, _area, _layer, "ProcessRecords");
                // QueuedRecords counts only inserted distinct records, so merges alone never make
                // it positive; an empty queue returns without touching the database.
                if (_queuedRequests.QueuedRecords > 0)
                {
                    // copy on write; swapping out the request dictionaries to avoid holding locks while uploading
                    ICollection<RequestDetails> recordsToUpload = _queuedRequests.Values;

                    _queuedRequests = new RequestDetailsDictionary(_maxQueuedRecords, _requestDetailComparer);

                    // copy the web-request details into the database
                    using (var loggingComponent = requestContext.CreateComponent<RequestLoggerComponent>())
                    {
                        // upload the log records
                        loggingComponent.SubmitRecords(recordsToUpload);
                    }
                }
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "ProcessRecords");
            }
        }

        protected override void StartService(IGeminiRequestContext requestContext)
        {
            Validation.CheckRequestContext(requestContext);
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "StartService");
            // LoadSettings runs before the base starts its timer, so the dictionary exists before
            // the first OnTimer.
            try
            {
                // get registry settings
                LoadSettings();

                // start the upload timer for request logging
                base.StartService(requestContext);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "StartService");
            }
        }

        protected override void StopService(IGeminiRequestContext requestContext)
        {
            Validation.CheckRequestContext(requestContext);
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "StopService");
            // Pending records are uploaded before the base stops; if the upload throws,
            // base.StopService is skipped and the exception is rethrown.
            try
            {
                // upload and flush all records on shutdown
                ProcessRecords(requestContext);

                // stop the upload timer for request logging
                base.StopService(requestContext);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "StopService");
            }
        }

        /// <summary>
        /// Wraps a ConcurrentDictionary in which each key and its value are the same RequestDetails
        /// instance. Keys are matched through the comparer so that equal requests collapse into one
        /// entry, and the class counts how many distinct entries were inserted.
        /// </summary>
        internal class RequestDetailsDictionary
        {
            int _queuedRecords;
            ConcurrentDictionary<RequestDetails, RequestDetails> _queuedRequests;

            public int QueuedRecords
            {
                get { return _queuedRecords; }
            }

            public ICollection<RequestDetails> Values
            {
                get { return _queuedRequests.Values; }
            }

            public RequestDetailsDictionary(int maxRecords, RequestDetailsComparer comparer)
            {
                // For example, on 8 processors the concurrency level is 24; the initial capacity
                // is maxRecords.
                int envCount = System.Environment.ProcessorCount;

                // NOTE: the concurrency level is intentionally set to three times the processor count to reduce processor contention
                _queuedRequests = new ConcurrentDictionary<RequestDetails, RequestDetails>(envCount * 3, maxRecords, comparer);
                _queuedRecords = 0;
            }

            /// <summary>
            /// If no equal key exists, requestDetails itself is stored and returned. Otherwise the
            /// stored instance absorbs it through CompressRequestDetails, which returns that same
            /// stored instance.
            /// </summary>
            public int AddRequest(RequestDetails requestDetails)
            {
                // accumulate the new record into the ConcurrentDictionary
                var updatedRequest = _queuedRequests.AddOrUpdate(requestDetails, requestDetails,
                    (key, value) =>
                    {
                        return value.CompressRequestDetails(requestDetails);
                    });

                // when value==updatedValue, then a new record was inserted, increment the record count
                if (ReferenceEquals(updatedRequest, requestDetails))
                {
                    // Interlocked keeps the count exact when requests arrive on several threads;
                    // the returned value is this insert's position in the batch.
                    return Interlocked.Increment(ref _queuedRecords);
                }
                else
                {
                    // a duplicate record was compressed into the existing record
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// Snapshot of one request's timing, identity and SQL counters, taken when the request is
    /// logged; later duplicates are merged into the first instance.
    /// </summary>
    internal class RequestDetails
    {
        int _tempId;
        /// <summary>
        /// Shared by all instances; Interlocked.Increment gives each new record a distinct TempId
        /// starting at 1, which links its parameter rows to it in the database.
        /// </summary>
        static int s_tempId;

        /// <summary>
        /// Per-instance lock object that serializes merges into this record.
        /// </summary>
        object _object;
        public int TempId
        {
            get { return _tempId; }
            private set { _tempId = value; }
        }
        public string WebMethodName { get; private set; }
        public DateTime StartTime { get; private set; }
        public long ExecutionTime { get; private set; }
        public string IdentityName { get; private set; }
        public string RemoteIPAddress { get; private set; }
        public int ExecutionCount { get; private set; }
        public MethodInformation Method { get; private set; }
        public IList<MethodTime> RecursiveSqlCalls { get; private set; }
        public int SqlLogicalReads { get; private set; }
        public int SqlPhysicalReads { get; private set; }
        public int SqlCPUTime { get; private set; }
        public int SqlElapsedTime { get; private set; }
        public long CpuCycles { get; private set; }

        public RequestDetails(IGeminiRequestContext requestContext, GeminiWebRequestLoggingLevel loggingLevel)
        {
            _object = new object();
            WebMethodName = requestContext.Title();
            StartTime = requestContext.RequestTimer.StartTime;
            ExecutionTime = requestContext.RequestTimer.ExecutionTime;
            IdentityName = requestContext.AuthenticatedUserDomain;
            RemoteIPAddress = requestContext.RemoteIPAddress;
            ExecutionCount = 1;
            Method = requestContext.Method;
            // Per-call SQL timings are captured only at DetailedLogging and only for a
            // WcfRequestContext; otherwise the list is null.
            RecursiveSqlCalls = loggingLevel == GeminiWebRequestLoggingLevel.DetailedLogging && requestContext is WcfRequestContext ? requestContext.RequestLogger.RecursiveSqlCalls : null;
            SqlLogicalReads = requestContext.RequestLogger.LogicalReads;
            SqlPhysicalReads = requestContext.RequestLogger.PhysicalReads;
            SqlCPUTime = requestContext.RequestLogger.CpuTime;
            SqlElapsedTime = requestContext.RequestLogger.ElapsedTime;
            CpuCycles = requestContext.CpuCycles;

            TempId = Interlocked.Increment(ref s_tempId);
        }

        public RequestDetails CompressRequestDetails(RequestDetails requestDetails)
        {
            // NOTE: this entire function is replace-under-lock
            lock (_object)
            {
                // Identity, method, start time, address and TempId stay those of the first
                // request, while times, reads and cycles add up. Example: a record with
                // ExecutionTime 5 and count 1 that absorbs one with 7 becomes 12 with count 2.
                ExecutionTime += requestDetails.ExecutionTime;

                // the call stack parameters should be appended into the existing collection
                if (requestDetails.RecursiveSqlCalls != null)
                {
                    // A new combined list is built rather than adding items to the existing one.
                    RecursiveSqlCalls = RecursiveSqlCalls == null
                        ? requestDetails.RecursiveSqlCalls
                        : RecursiveSqlCalls.Concat(requestDetails.RecursiveSqlCalls).ToList();
                }

                SqlLogicalReads += requestDetails.SqlLogicalReads;
                SqlPhysicalReads += requestDetails.SqlPhysicalReads;
                SqlCPUTime += requestDetails.SqlCPUTime;
                SqlElapsedTime += requestDetails.SqlElapsedTime;
                CpuCycles += requestDetails.CpuCycles;
                ExecutionCount++;
            }

            // Returning this makes AddOrUpdate keep the original instance, which the reference
            // check in AddRequest relies on.
            return this;
        }
    }

    /// <summary>
    /// Decides which queued requests merge: those with the same identity and the same method name,
    /// compared ignoring case, unless either side is a single request slower than
    /// MaxCompressedThreshold.
    /// </summary>
    internal class RequestDetailsComparer : IEqualityComparer<RequestDetails>
    {
        internal int MaxCompressedThreshold
        {
            get;
            set;
        }

        internal GeminiWebRequestLoggingLevel LoggingLevel
        {
            get;
            set;
        }

        public RequestDetailsComparer(int maxCompressedThreshold, GeminiWebRequestLoggingLevel loggingLevel)
        {
            MaxCompressedThreshold = maxCompressedThreshold;
            LoggingLevel = loggingLevel;
        }

        public bool Equals(RequestDetails x, RequestDetails y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // compressed requests only
            if ((x.ExecutionCount == 1 && x.ExecutionTime > MaxCompressedThreshold) || (y.ExecutionCount == 1 && y.ExecutionTime > MaxCompressedThreshold))
            {
                // A single request whose ExecutionTime is above the threshold, e.g. 30000001
                // against 30000000, equals nothing but itself and is queued as its own record. A
                // record that has already merged calls no longer has ExecutionCount 1, so this
                // test does not exclude it.
                return false;
            }

            if (string.Equals(x.IdentityName, y.IdentityName, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(x.WebMethodName, y.WebMethodName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(RequestDetails obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // The hash leaves out the threshold, so a slow record shares a hash with its faster
            // peers while Equals keeps them apart; null names hash as empty strings, and the
            // ignore-case hashing matches the ignore-case comparison in Equals.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.IdentityName ?? string.Empty)
                ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.WebMethodName ?? string.Empty);
        }
    }
}
