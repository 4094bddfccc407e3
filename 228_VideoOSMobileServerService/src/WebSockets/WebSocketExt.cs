/*
 * Wraps a WebSocket so that blocking callers can read and send through two work queues, one for
 * reads and one for writes. ReadAsync and SendAsync put the buffer in a ReadContext or
 * WriteContext and enqueue a job. That job makes the socket call and then signals the context's
 * WebContextAsyncResult. Read and Send enqueue the same way and then block on that result's wait
 * handle. Start starts both queues, and Stop halts them before closing the socket. Close goes
 * straight to the socket and does not use the queues.
 */
using System.Net.WebSockets;
using System.Threading;
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    public class WebSocketExt : IControl
    {
        private readonly WebSocket _webSocket;
        /// <summary>
        /// Reads and writes go to separate queues, which Start and Stop always start and stop
        /// together.
        /// </summary>
        private readonly TaskQueue<ReadContext> _webSocketTasksRead = new TaskQueue<ReadContext>();
        private readonly TaskQueue<WriteContext> _webSocketTasksWrite = new TaskQueue<WriteContext>();
        public WebSocketExt(WebSocket webSocket)
        {
            _webSocket = webSocket;
        }

        public WebSocketState State => _webSocket.State;

        /// <summary>
        /// Returns at once with the context's result object. The caller learns of completion
        /// through IsCompleted or by waiting on AsyncWaitHandle, and on success AsyncState holds
        /// the WebSocketReceiveResult.
        /// </summary>
        public IAsyncResult ReadAsync(ArraySegment<byte> receiveBuffer, CancellationToken token)
        {
            var state = new ReadContext
            {
                Buffer = receiveBuffer
            };
            var taskObject = new TaskObject<ReadContext>
            {
                Action = readContext =>
                {
                    try
                    {
                        var cancelSource = new CancellationTokenSource();
                        // The receive uses a fresh token source, so the caller's token reaches
                        // only the queue entry, not the socket call.
                        var task = _webSocket.ReceiveAsync(readContext.Buffer, cancelSource.Token);
                        // Blocks the queue worker until a frame arrives; task.Wait wraps any
                        // failure in an AggregateException, which is unwrapped below.
                        task.Wait();
                        readContext.Result.AsyncState = task.Result;
                        readContext.Result.IsCompleted = true;
                        return;
                    }
                    catch(Exception ex)
                    {
                        // Flattening and taking the inner exception makes the log name the
                        // underlying socket error instead of the AggregateException wrapper.
                        if (ex is AggregateException ae)
                        {
                            ex = ae.Flatten();
                            if (ex.InnerException != null)
                            {
                                ex = ex.InnerException;
                            }
                        }
                        // On failure AsyncState stays null, so Read returns null and the
                        // listener's null check skips the pass.
                        Log.Instance.LogError(ex, "WebSocketExt.ReadAsync, Read failed");
                    }
                    finally
                    {
                        // Signalling in finally releases any thread blocked in Read, whether the
                        // receive succeeded or threw.
                        readContext.Result.SetHandle();
                    }

                },
                Failed = readContext =>
                {
                    // The Failed path only sets the wait handle, so a waiting Read wakes and sees
                    // a null AsyncState.
                    readContext.Result.SetHandle();
                },
                CancellationToken = token,
                State = state,
                TimeoutInMs = -1
            };
            _webSocketTasksRead.Enqueue(taskObject);
            return state.Result;
        }
        /// <summary>
        /// Works like ReadAsync, but a failure is reported by putting the exception into
        /// AsyncState, which Send then rethrows.
        /// </summary>
        public IAsyncResult SendAsync(ArraySegment<byte> segment, WebSocketMessageType messageType, bool endOfMessage, CancellationToken token)
        {
            var state = new WriteContext
            {
                Buffer = segment,
                MessageType = messageType,
                EndOfMessage  = endOfMessage
            };
            var taskObject = new TaskObject<WriteContext>
            {
                Action = writeContext =>
                {
                    try
                    {
                        // Unlike the read, the send is given the caller's token directly.
                        var task = _webSocket.SendAsync(writeContext.Buffer, writeContext.MessageType, writeContext.EndOfMessage,token);
                        task.Wait();
                        writeContext.Result.IsCompleted = true;
                        writeContext.Result.AsyncState = task.AsyncState;
                        return;
                    }
                    catch (Exception exception)
                    {
                        if (exception is AggregateException ae)
                        {
                            exception = ae.Flatten();
                            if (exception.InnerException != null)
                            {
                                exception = exception.InnerException;
                            }
                        }
                        // Storing the exception lets Send rethrow it on the calling thread, so it
                        // is not confined to the queue worker.
                        writeContext.Result.AsyncState = exception;
                        Log.Instance.LogError(exception, "WebSocketExt.SendAsync, Send failed");
                    }
                    finally
                    {
                        writeContext.Result.SetHandle();
                    }
                },
                Failed = writeContext =>
                {
                    writeContext.Result.SetHandle();
                    writeContext.Result.AsyncState = new WebSocketException();
                },
                CancellationToken = token,
                State = state,
                TimeoutInMs = -1
            };
            _webSocketTasksWrite.Enqueue(taskObject);
            return state.Result;
        }

        /// <summary>
        /// The Task returned by the socket serves as the IAsyncResult, so Close waits on the task's
        /// own handle.
        /// </summary>
        public IAsyncResult CloseAsync(WebSocketCloseStatus normalClosure, string message, CancellationToken token)
        {
            return _webSocket.CloseAsync(normalClosure, message, token);
        }

        /// <summary>
        /// Blocks until the queued receive finishes. For example, with a 25600-byte segment and a
        /// 100-byte frame, the result has Count 100 and the bytes sit at the start of the segment.
        /// </summary>
        public WebSocketReceiveResult Read(ArraySegment<byte> segment, CancellationToken token)
        {
            var result = ReadAsync(segment, token);
            if (!result.IsCompleted)
            {
                result.AsyncWaitHandle.WaitOne();
            }
            return (WebSocketReceiveResult) result.AsyncState;
        }

        public void Close(WebSocketCloseStatus normalClosure, string message, CancellationToken token)
        {
            var result = CloseAsync(normalClosure, message, token);
            if (!result.IsCompleted)
            {
                result.AsyncWaitHandle.WaitOne();
            }
        }
        public void Send(ArraySegment<byte> segment, WebSocketMessageType messageTypeResponse, bool endOfMessage, CancellationToken token)
        {
            var context = SendAsync(segment, messageTypeResponse, endOfMessage, token);
            if (!context.IsCompleted)
            {
                context.AsyncWaitHandle.WaitOne();
            }
            // An exception captured by the queued send is rethrown here; after a successful send
            // AsyncState holds no Exception, so nothing is thrown.
            var exception = context.AsyncState as Exception;
            if(exception != null)
                throw exception;
        }

        /// <summary>
        /// Bypasses the read queue and awaits the socket directly.
        /// </summary>
        public async System.Threading.Tasks.Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> segment,CancellationToken token)
        {
            return await _webSocket.ReceiveAsync(segment, token);
        }

        public void Start()
        {
            _webSocketTasksRead.Start();
            _webSocketTasksWrite.Start();
        }

        /// <summary>
        /// The queues are stopped before closing, and a failing close is only logged, so Stop never
        /// throws from Close.
        /// </summary>
        public void Stop()
        {
            _webSocketTasksRead.Stop();
            _webSocketTasksWrite.Stop();
            try
            {
                Close(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception exception)
            {
                Log.Instance.LogError(exception, "WebSocketExt.Stop, Close failed");
            }
        }

    }

    /// <summary>
    /// IAsyncResult backed by a ManualResetEvent. Once SetHandle runs, the event stays signalled,
    /// so later WaitOne calls return at once. The queued job sets IsCompleted and AsyncState, and
    /// IsCompleted stays false when the operation fails.
    /// </summary>
    public class WebContextAsyncResult : IAsyncResult
    {
        private readonly ManualResetEvent _resetEvent;

        public WebContextAsyncResult()
        {
            IsCompleted = false;
            _resetEvent = new ManualResetEvent(false);
            AsyncState = null;
            CompletedSynchronously = false;
        }

        public bool IsCompleted
        {
            get;
            set;
        }

        public WaitHandle AsyncWaitHandle => _resetEvent;

        public object AsyncState { get; set; }

        /// <summary>
        /// Stays false, because only the constructor sets it and the setter is private.
        /// </summary>
        public bool CompletedSynchronously
        {
            get;
            private set;
        }

        public void SetHandle()
        {
            _resetEvent.Set();
        }
    }

    /// <summary>
    /// Pairs the receive buffer with the result object that ReadAsync hands back to its caller.
    /// </summary>
    public class ReadContext
    {
        private readonly WebContextAsyncResult _result;
        public ArraySegment<byte> Buffer { get; set; }

        public ReadContext()
        {
            _result = new WebContextAsyncResult();
        }

        public WebContextAsyncResult Result => _result;
    }

    public class WriteContext
    {
        private readonly WebContextAsyncResult _result;
        public WriteContext()
        {
            _result = new WebContextAsyncResult();
        }
        public ArraySegment<byte> Buffer { get; set; }
        public WebSocketMessageType MessageType { get; set; }
        public bool EndOfMessage { get; set; }
        public WebContextAsyncResult Result => _result;

    }

    public class CloseContext
    {
        private readonly WebContextAsyncResult _result;
        public CloseContext()
        {
            _result = new WebContextAsyncResult();
        }
        public WebSocketCloseStatus ClosureStatus { get; set; }
        public string Message { get; set; }
        public WebContextAsyncResult Result => _result;

    }
}
