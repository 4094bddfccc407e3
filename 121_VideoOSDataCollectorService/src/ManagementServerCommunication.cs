using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Owns a bounded queue of counter values and one background thread that drains it in batches
    /// of Config.BatchSize and posts them to the management server; producers call Enqueue from any
    /// thread.
    /// </summary>
    internal class ManagementServerCommunication : IDisposable
    {
        private Queue<PerformanceCounterValue> _queue;
        private readonly object _queueLocker = new object();
        private AutoResetEvent _waitHandle;
        private bool _running = true;
        /// <summary>
        /// Kept by Interlocked alongside the queue so log lines can report a size without taking
        /// the lock; it is static, so it is shared by every instance of this class.
        /// </summary>
        public static int CurrentQueueSize;
        /// <summary>
        /// Set on any failed send and cleared on the next success; while set, the full-queue
        /// wake-up is skipped and only SendImmediately values cut the wait short.
        /// </summary>
        private bool _commErrorState;
        private Thread _batchSenderThread;
        private ManagementServerWebServiceClient _client;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="managementServerWebServiceClient"></param>
        public ManagementServerCommunication(ManagementServerWebServiceClient managementServerWebServiceClient)
        {
            _client = managementServerWebServiceClient;
           
            // The capacity only sizes the initial buffer; the limit itself is enforced in Enqueue.
            _queue = new Queue<PerformanceCounterValue>(Config.MaxQueueSize);
            _waitHandle = new AutoResetEvent(false);

            // Start batch sender thread
            _batchSenderThread = new Thread(BatchSenderThreadFunction);
            _batchSenderThread.Name = "Batch sender thread";
            _batchSenderThread.Priority = ThreadPriority.Normal;
            // A background thread does not keep the process alive, so anything still queued is
            // lost if the process ends without ShutDown.
            _batchSenderThread.IsBackground = true;
            _batchSenderThread.Start();
        }

        private void BatchSenderThreadFunction()
        {
            var logMessage = string.Empty;
            
            while (true)
            {
                try
                {
                    // Wait one BatchSenderTime interval before sending any counter values.
                    // Exit the wait okay if queue size exceeds a certain value
                    var batchSizeExceeded = !_running || _waitHandle.WaitOne(TimeSpan.FromSeconds(Config.BatchSenderTimeInSeconds));
                    // Dequeue even on a timeout so values trickle out every interval, not only
                    // when a full batch has built up.
                    var dequeuedBatchResult = DequeueBatch();
                    if (batchSizeExceeded)
                    {
                        logMessage = string.Format(CultureInfo.InvariantCulture,"Sending batch due to full queue, batch size: {0}, items remaining in queue: {1}", dequeuedBatchResult.Item2.Length, CurrentQueueSize);
                        DataCollectorEngine.Logger.LogInfo(logMessage);
                    }
                    else
                    {
                        logMessage = string.Format(CultureInfo.InvariantCulture,"Sending batch due to time interval, batch size: {0}, items remaining in queue: {1}, estimated next batch: {2}", dequeuedBatchResult.Item2.Length, CurrentQueueSize, DateTime.Now.AddSeconds(Config.BatchSenderTimeInSeconds));
                        DataCollectorEngine.Logger.LogInfo(logMessage);
                    }
                    // Try to send batch up to three times, then return to main sender thread
                    var retries = 3;
                    var count = 0;
                    do
                    {
                        var success = SendBatchToServer(dequeuedBatchResult.Item2);
                        if (success)
                        {
                            break;
                        }
                        count++;
                        Thread.Sleep(TimeSpan.FromMilliseconds(Config.BatchSenderRetryTimeInMilliseconds));

                    } while (count < retries);

                    // Enqueue failed batch again, unless we're shutting down
                    if (count == retries)
                    {
                        if (_running)
                        {
                            // The failed batch goes to the back of the queue, behind newer values,
                            // so send order is not collection order; if the queue is full, older
                            // values are dropped to make room.
                            Enqueue(dequeuedBatchResult.Item2);
                            // Integer division, so an interval of 90 seconds is logged as 1
                            // minute.
                            logMessage = string.Format(CultureInfo.InvariantCulture,"Could not send batch to server. Will try again in {0} minutes at time: {1}", Config.BatchSenderTimeInSeconds/60, DateTime.Now.AddSeconds(Config.BatchSenderTimeInSeconds));
                            DataCollectorEngine.Logger.LogError(logMessage);
                        }
                        else
                        {
                            logMessage = string.Format(CultureInfo.InvariantCulture,"Could not send remaining {0} items from queue - these will be discarded", dequeuedBatchResult.Item2.Length);
                            DataCollectorEngine.Logger.LogError(logMessage);
                        }
                    }
                    // Once shut down, stop after the batch that emptied the queue.
                    if (!_running && dequeuedBatchResult.Item2.Length < Config.BatchSize)
                    {
                        break;
                    }
                }
                catch (ThreadInterruptedException)
                {
                    break;
                }
                catch (ThreadAbortException)
                {
                    break;
                }
            }
        }

        public void Enqueue(PerformanceCounterValue[] values)
        {
            // Ensure thread safety
            lock(_queueLocker)
            {
                foreach (var perfCounterValue in values)
                {
                    // Drop-oldest policy: with MaxQueueSize 1000 and 1000 queued, each new value
                    // evicts the oldest one, so the queue never grows beyond the limit.
                    if (_queue.Count == Config.MaxQueueSize)
                    {
                        // Discard oldest item in queue
                        var removedItem = _queue.Dequeue();
                        Interlocked.Decrement(ref CurrentQueueSize);
                        DataCollectorEngine.Logger.LogError("Discarded value due to max queue size reached (QueueLength: {4}) - Category: {0}, Counter: {1}, Instance: {2}, Time: {3} ", removedItem.CategoryName, removedItem.CounterName, removedItem.InstanceName, removedItem.CollectionTime, _queue.Count);
                    }
                    _queue.Enqueue(perfCounterValue);
                    Interlocked.Increment(ref CurrentQueueSize);
                }
                // As long as we've written an error to the queue, we can't measure queue size
                // querying the queue length is quite expensive when the queue is large.
                if (!_commErrorState)
                {
                    // Waking the sender here returns early, so the scan for SendImmediately values
                    // is only needed when the batch threshold was not reached.
                    if (_queue.Count >= Config.BatchSize)
                    {
                        _waitHandle.Set();
                        return;
                    }
                }

                // Scans the whole queue under the lock, so its cost grows with the queue length.
                if (_queue.Any(i => i.SendImmediately))
                {
                    _waitHandle.Set();
                }
            }
        }

        /// <summary>
        /// Item1 is the queue size right after this batch was taken, read under the same lock;
        /// Item2 holds at most BatchSize values and is empty when the queue is empty.
        /// </summary>
        private Tuple<int, PerformanceCounterValue[]> DequeueBatch()
        {
            //convert to list to make converting to array easier
            var batch = new List<PerformanceCounterValue>();
            var currentQueueSize = 0;
            // Ensure thread safety
            lock (_queueLocker)
            {
                //process the number of records per batch size configuration
                for (var i = 0; i < Config.BatchSize; i++)
                {
                    if (_queue.Count <= 0) break;
                    var item = _queue.Dequeue();
                    Interlocked.Decrement(ref CurrentQueueSize);
                    batch.Add(item);
                }
                currentQueueSize = CurrentQueueSize;

                // As long as we've written an error to the queue, we can't measure queue size
                // querying the queue length is quite expensive when the queue is large.
                if (!_commErrorState)
                {
                    // Strictly greater, unlike Enqueue, so a queue holding exactly one more batch
                    // waits for the next interval or a new Enqueue.
                    if (_queue.Count > Config.BatchSize)
                    {
                        _waitHandle.Set();
                    }
                }
            }

            return new Tuple<int, PerformanceCounterValue[]>(currentQueueSize, batch.ToArray());
        }


        /// <summary>
        /// Sends a batch to the server.
        /// If the result is false, the call to the server failed and the batch has to be returned to the queue
        /// </summary>
        /// <param name="batch">SampleBatch to send</param>
        /// <returns>True if sending succeeded, false otherwise</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool SendBatchToServer(PerformanceCounterValue[] batch)
        {
            var logMessage = string.Empty;
            var pcd = new PerformanceCounterData() {Values = batch};
            pcd.DataCollectorId = DataCollectorEngine.DataCollectorId;
            // No Data to send
            if (batch.Length == 0)
            {
                logMessage = string.Format(CultureInfo.InvariantCulture, "Scheduled to send batch - no items in queue");
                DataCollectorEngine.Logger.LogInfo(logMessage);
                // An empty batch counts as success so the retry loop does not requeue or log an
                // error for nothing.
                return true;
            }

            try
            {
                pcd.Values = pcd.Values.Select(i =>
                                                   {
                                                       var instanceName = i.InstanceName;
                                                       var guid = Guid.Empty;
                                                       // Instance names that carry an id are reduced to the
                                                       // bracketed guid alone; this changes the objects in
                                                       // the batch in place, so a requeued batch keeps the
                                                       // reduced names.
                                                       i.InstanceName = WebService.Common.DataCollectorService.PerformanceCounterInstance.InstanceNameContainsId(instanceName, out guid) ? '[' + guid.ToString() + ']' : instanceName;
                                                       return i;
                                                   }).ToArray();
                _client.AddPerformanceCounterData(pcd);

                // Data sent successfully - write info to the report
                if (_commErrorState)
                {
                    _commErrorState = false;
                    logMessage = string.Format(CultureInfo.InvariantCulture, "Reestablished connection to server...");
                    DataCollectorEngine.Logger.LogError(logMessage);
                }

                // Min and Max need a non-empty sequence; the empty-batch return above guarantees
                // one.
                logMessage = string.Format(CultureInfo.InvariantCulture, "Successfully sent batch to server...{0} items. First item: {1}, Last item: {2}",batch.Length, batch.Min(x => x.CollectionTime), batch.Max(x => x.CollectionTime));
                DataCollectorEngine.Logger.LogInfo(logMessage);
                return true;
            }
            // Below is a list of exceptions that may be generated by AddPerformanceCounterData
            catch (FaultException<ExceptionDetail> ex)
            {
                // Known exceptions
                _commErrorState = true;
                // An exception was thrown on the server
                WriteExeptionMessage(ex);
            }
            catch (ServerTooBusyException ex)
            {
                // Known exceptions
                _commErrorState = true;
                // The server was too busy to process the request (an exception inherited from Communication Exception).
                WriteExeptionMessage(ex);
            }
            catch (EndpointNotFoundException ex)
            {
                // Known exceptions
                _commErrorState = true;
                // The specified endpoint could not be found.
                WriteExeptionMessage(ex);
            }
            catch (TimeoutException ex)
            {
                // Known exceptions
                _commErrorState = true;
                // The timeout elapsed during an operation.
                WriteExeptionMessage(ex);
            }
            catch (CommunicationException ex)
            {
                // Known exceptions
                _commErrorState = true;
                // There was a problem during the communication. For example, the communication channel has failed.
                WriteExeptionMessage(ex);
            }
            catch (ThreadInterruptedException ex)
            {
                // Known exceptions
                _commErrorState = true;
                // The sending thread was interrupted.
                WriteExeptionMessage(ex);
            }


            // Reached only for the caught exception types; any other exception leaves the method
            // and ends the sender thread, since the loop only catches thread interruption and
            // abort.
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void WriteExeptionMessage(Exception ex)
        {
            // Write exception message to log file

            var values = 0;
            string message;

            // Reads the queue under the same lock as the producers; the failed batch is not in the
            // queue at this point, so it is not part of the count.
            lock (_queueLocker)
            {
                values = _queue.Count;
                if (values > 0)
                {
                    var first = _queue.Min(x => x.CollectionTime);
                    var last = _queue.Max(x => x.CollectionTime);
                    message = string.Format(CultureInfo.InvariantCulture, "Error sending batch to server. Queue length: {0} items. First item: {1}, Last item: {2}", values, first, last);
                }
                else
                {
                    message = "Error sending batch to server.";
                }
            }

            DataCollectorEngine.Logger.LogError(message);
            DataCollectorEngine.Logger.LogError(ex.Message);  
        }

      
        public void ShutDown()
        {
            var logMessage = string.Format(CultureInfo.InvariantCulture,"Shutting down server communication thread...Sending remaining {0} items to server", CurrentQueueSize);
            DataCollectorEngine.Logger.LogInfo(logMessage);
            // The sender loop checks this flag, so it drains the queue without waiting and drops a
            // batch instead of requeuing it if sending fails.
            _running = false;

            // Wake up batch sender thread
            _waitHandle.Set();
            // Wait for all queued samples to be sent, but no more than 5 seconds
            _batchSenderThread.Join(TimeSpan.FromSeconds(5));
            // If thread has not exited for some reasong, abort it
            if (_batchSenderThread.IsAlive)
            {
                DataCollectorEngine.Logger.LogInfo("Aborting sender thread. Did not stop in a timely maner.");
                _batchSenderThread.Abort();
            }

            // Release resources
            _waitHandle.Dispose();
            _client.Dispose();
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_waitHandle != null)
                _waitHandle.Dispose();

            if (_client != null)
                _client.Dispose();
        }

        #endregion
    }
}
