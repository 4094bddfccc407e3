/*
 * Runs one background worker thread per instance that takes queued RequestObject items in arrival
 * order and passes each, one at a time, to the handler delegate given at construction. Any
 * exception from that handling goes to the fault delegate along with the request's id. Enqueue
 * starts the worker on first use while the manager is not closed. Close sets the stop flag and
 * waits for the worker to exit, leaving any unprocessed requests in the queue. Open clears the
 * flag so a later Enqueue can start a new worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.EventServer.Communication
{
    internal class RequestQueueManager
    {
        public delegate void HandleRequestObject(RequestObject requestObject);

        public delegate void FaultExceptionHandler(Exception error, int requestId);

        /// <summary>
        /// Shared by Enqueue and the worker thread; both touch it only inside _queueLock.
        /// </summary>
        private Queue<RequestObject> _requests = new Queue<RequestObject>();
        private Thread _thread;
        private bool _close;
        private object _queueLock = new object();
        /// <summary>
        /// Serializes creating the worker in Enqueue with joining it in Close.
        /// </summary>
        private object _threadLock = new object();
        protected string _eventServerAddress;
        private HandleRequestObject _handleRequestObject;
        private FaultExceptionHandler _faultExceptionHandler;

        public RequestQueueManager(string eventServerAddress, HandleRequestObject handleRequestObject, FaultExceptionHandler faultExceptionHandler)
        {
            _eventServerAddress = eventServerAddress;
            _handleRequestObject = handleRequestObject;
            _faultExceptionHandler = faultExceptionHandler;
        }

        public void Open()
        {
            _close = false;
        }

        public void Close()
        {
            _close = true;
            lock (_threadLock)
            {
                if (_thread != null)
                {
                    // Waits until the loop sees _close, which can take one handler call plus a 50
                    // ms sleep.
                    _thread.Join();
                    _thread = null;
                }
            }
        }

        public void Enqueue(RequestObject requestObject)
        {
            if (requestObject == null)
            {
                throw new ArgumentException("RequestObject cannot be null");
            }

            // The outer test skips the lock on later calls; the inner test repeats it under the
            // lock so concurrent first calls create only one thread.
            if (_thread == null && !_close)
            {
                lock (_threadLock)
                {
                    if (_thread == null && !_close)
                    {
                        _thread = new Thread(ThreadLoop);
                        // A background thread does not keep the process alive on exit.
                        _thread.IsBackground = true;
                        _thread.Name = "RequestQueueManagerThread (" + _eventServerAddress + ")";
                        _thread.Start();
                    }
                }
            }

            lock (_queueLock)
            {
                _requests.Enqueue(requestObject);
            }
        }

        private void ThreadLoop()
        {
            try
            {
                while (!_close)
                {
                    RequestObject requestObject = null;
                    try
                    {
                        lock (_queueLock)
                        {
                            if (_requests.Count > 0)
                            {
                                requestObject = _requests.Dequeue();
                            }
                        }

                        // The handler runs outside _queueLock, so Enqueue is not blocked while a
                        // request is handled.
                        if (requestObject != null)
                        {
                            _handleRequestObject(requestObject);
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // -1 is reported when the failure happened before a request was
                            // dequeued.
                            int requestId = -1;
                            if (requestObject != null) requestId = requestObject.RequestId;
                            _faultExceptionHandler(ex, requestId);
                        }
                        catch (Exception)
                        {
                            // ignore exceptions from FaultExceptionHandler to make sure thread keeps on running
                        }
                    }

                    // Sleeping only on an empty queue lets a backlog drain without pauses, while
                    // an idle worker polls every 50 ms.
                    if (_requests.Count == 0)
                    {
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
