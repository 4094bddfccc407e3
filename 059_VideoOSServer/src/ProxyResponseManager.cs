#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using VideoOS.Common.Integration.Command;
using System.Linq;

namespace VideoOS.Server
{
    /// <summary>
    /// This class manages communication routing of asynchronous responses from the
    /// server->proxy connection to the client->proxy connection.
    /// </summary>
    internal sealed class ProxyResponseManager : IResponseHandler
    {
        private class QueueEntry
        {
            public Queue<ResponseBase> ResponseQueue;
            public Timer ActivityTimer;
        }

        /// <summary>
        /// Maps a proxy Guid to its QueueEntry and serves as the lock for adding and removing
        /// entries. Each entry's own monitor guards its queue.
        /// </summary>
        private Hashtable _responseQueues = new Hashtable();

        /// <summary>
        /// Inactivity period in milliseconds after which unfetched responses are reported.
        /// </summary>
        private readonly int _activityTimeout = 60000;
        
        public event EventHandler<ResponseSendTimeoutEventArgs> ResponseSendTimeout;

        public ProxyResponseManager()
        {
        }

        /// <summary>
        /// Returns a queue entry for a given proxy ID. A new queue entry is created when necessary.
        /// </summary>
        /// <param name="proxyId">The proxy ID to look up.</param>
        /// <returns>A queue entry.</returns>
        private QueueEntry GetQueueEntry(Guid proxyId)
        {
            QueueEntry entry = null;
            lock (_responseQueues)
            {
                entry = _responseQueues[proxyId] as QueueEntry;
                if (entry == null)
                {
                    entry = new QueueEntry();
                    entry.ResponseQueue = new Queue<ResponseBase>();
                    entry.ActivityTimer = new Timer(new TimerCallback(ActivityTimerCallback), proxyId, _activityTimeout, Timeout.Infinite);
                    _responseQueues.Add(proxyId, entry);
                }
            }
            return entry;
        }

        private void OnResponseSendTimeout(ResponseSendTimeoutEventArgs e)
        {
            if (ResponseSendTimeout != null) ResponseSendTimeout(this, e);
        }

        /// <summary>
        /// Runs on a thread-pool thread when a proxy has not polled within the activity timeout.
        /// Errors other than out-of-memory are swallowed so that a faulty handler cannot escape on
        /// that thread.
        /// </summary>
        private void ActivityTimerCallback(object target)
        {
            try
            {
                if (!(target is Guid)) return;
                Guid proxyId = (Guid)target;
                lock (_responseQueues)
                {
                    // GetQueueEntry takes the same lock again, which is allowed because Monitor
                    // locks are reentrant; if the entry is already gone it creates a fresh one
                    // with its own timer.
                    QueueEntry entry = GetQueueEntry(proxyId);
                    ResponseBase[] responses;
                    lock (entry)
                    {
                        responses = entry.ResponseQueue.ToArray();
                    }
                    // The entry is removed after its contents are copied, so a later call for this
                    // proxy starts a new queue and timer.
                    _responseQueues.Remove(proxyId);
                    // The event is raised only when responses were never fetched, and it runs
                    // while the table lock is held.
                    if (responses.Length > 0)
                        OnResponseSendTimeout(new ResponseSendTimeoutEventArgs(responses));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Check if a proxy is registered with the response manager.
        /// </summary>
        /// <param name="proxyId"> The proxy ID to look up. </param>
        /// <returns> True if the proxy ID is registered, otherwise false.</returns>
        public bool IsProxyRegistered(Guid proxyId)
        {
            lock (_responseQueues)
            {
                return _responseQueues.Contains(proxyId);
            }
        }

        /// <summary>
        /// Returns an array of response objects for a proxy ID.
        /// </summary>
        /// <param name="proxyId"> The proxy ID to look up. </param>
        /// <param name="timeout"> The amount of time to wait for responses if there are none. </param>
        /// <returns> An array of response objects, or null if no response objects were available.</returns>
        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout)
        {
            QueueEntry entry = GetQueueEntry(proxyId);
            lock (entry)
            {
                // Each poll pushes the inactivity deadline past the wait, so an entry is not
                // dropped while its proxy is blocked here; a 5 s wait moves it to 65000 ms. The
                // uint cast assumes a non-negative timeout.
                entry.ActivityTimer.Change((uint)timeout.TotalMilliseconds + _activityTimeout, Timeout.Infinite);
            
                // No responses available. Wait for a response or a timeout
                if (entry.ResponseQueue.Count == 0)
                {
                    if (!Monitor.Wait(entry, timeout))
                        return null;
                    // A pulse from ReleaseGetResponses wakes the waiter with nothing queued, so an
                    // empty queue still yields null.
                    if (entry.ResponseQueue.Count == 0)
                        return null;
                }

                // The whole queue is drained in one call, oldest response first.
                ResponseBase[] responses = new ResponseBase[entry.ResponseQueue.Count];
                entry.ResponseQueue.CopyTo(responses, 0);
                entry.ResponseQueue.Clear();

                // ExceptionResponse instances are wrapped in ExceptionResponseDataContract before
                // they are handed out; all other responses are returned unchanged, and their order
                // is kept.
                if (responses.Any(f => f is ExceptionResponse))
                {
                    List<ResponseBase> outResponses = new List<ResponseBase>();
                    foreach (var response in responses)
                    {
                        if (response is ExceptionResponse exceptionResponse)
                            outResponses.Add(new ExceptionResponseDataContract(exceptionResponse));
                        else
                            outResponses.Add(response);
                    }

                    return outResponses.ToArray();
                }
                return responses;
            }
        }

        /// <summary>
        /// Enqueues response objects for a proxy ID. This method is called by the callback thread.
        /// </summary>
        /// <param name="command"> The command whose invocation info holds the proxy ID. </param>
        /// <param name="response"> The response object to enqueue. </param>
        public void HandleResponse(CommandBase command, ResponseBase response)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            if (response == null)
                throw new ArgumentNullException(nameof(response));
            // The invocation info must be the proxy Guid; any other value throws
            // InvalidCastException here.
            Guid proxyId = (Guid) command.InvocationInfo;

            Trace.WriteLine("ProxyResponseManager: Queuing response, proxyId=" + proxyId.ToString() +
                " type=" + response.GetType() + " token=" + response.Token);
            lock (_responseQueues)
            {
                QueueEntry entry = GetQueueEntry(proxyId);
                lock (entry)
                {
                    entry.ResponseQueue.Enqueue(response);
                    // Wakes a single caller blocked in GetResponses for this proxy.
                    Monitor.Pulse(entry);
                }
            }
        }

        /// <summary>
        /// Release callers waiting for responses.
        /// </summary>
        /// <param name="proxyId"> The proxy ID which was passed to GetResponses. </param>
        public void ReleaseGetResponses(Guid proxyId)
        {
            // Calling this for an unknown proxy registers it and starts its timer.
            QueueEntry entry = GetQueueEntry(proxyId);
            lock (entry)
            {
                Monitor.Pulse(entry);
            }
        }
    }
}
