/*
 * Uploads pushed frames with one HTTP POST per frame and tracks how each one ends. SendFrame opens
 * the request, OnGetRequestStream writes the frame through a shared BinaryVideoPush and closes the
 * body, and OnGetResponse treats 200 OK as success and anything else, exceptions included, as
 * failure. OnError and OnSuccess update the fail counters under a lock, call the optional
 * callbacks, and then release a waiting caller through EndTheTransmision. With blocking set,
 * SendFrame waits on an event for up to two minutes; otherwise it returns as soon as the request
 * stream has been requested.
 */
#region using statements

using System;
using System.IO;
using System.Net;
using System.Threading;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.Portable.Log;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpVideoPushBase : IPushVideoSub, IPushVideoFail, IPushVideoSuccess, IPushVideoCounter
    {
        /// <summary>
        /// Passed as the AsyncState of both Begin calls, so each callback gets the request, frame
        /// and wait handle of its own send.
        /// </summary>
        private class RequestStreamParams
        {
            public HttpWebRequest Request { get; set; }
            public PushVideoFrame Frame { get; set; }
            public EventWaitHandle AllDone { get; set; }
        }

        private bool _disposed;
        private readonly RequestStreamResponseUpload _response;
        private readonly String _extension;
        private readonly String _webAddress;
        /// <summary>
        /// One instance serves all sends, so its frame counter numbers frames in the order their
        /// request streams open.
        /// </summary>
        private readonly BinaryVideoPush _binaryVideoPush;
        private long _totalFailCount;
        /// <summary>
        /// Counts failures since the last success: OnError increments it and OnSuccess resets it to
        /// 0, both under _counterLocker.
        /// </summary>
        private Int32 _consecutiveFailCount;
        private readonly Object _counterLocker = new Object();
        /// <summary>
        /// Upper bound for a blocking SendFrame; once it passes, the caller resumes even if the
        /// send is still in flight.
        /// </summary>
        private readonly TimeSpan _maxTransmitionDelay = new TimeSpan(0, 2, 0);
        /// <summary>
        /// Starts as a fake that only takes OnFrame calls; the FpsMeter getter replaces it with a
        /// real meter the first time it is read.
        /// </summary>
        private IFpsMeterMeasure _fpsMeterMeasure = new FpsMeterMeasureFake();


        public HttpVideoPushBase(RequestStreamResponseUpload response, String extension, IConnectionEndPoint endPoint, String protocol)
        {
            _disposed = false;
            _response = response;
            _extension = extension;
            _webAddress = protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" +
                          _response.VideoId.ToString() + "/";

            _binaryVideoPush = new BinaryVideoPush(_response.VideoId);
        }

        /// <summary>
        ///     TotalFailCount is the total count of all failed transfers.
        /// </summary>
        public long TotalFailCount => _totalFailCount;

        public OnFrameCompletion FailCallback { get; set; }

        public OnFrameCompletion SuccessCallback { get; set; }

        public IFpsMeter FpsMeter
        {
            get
            {
                // Once replaced, the stored object is an IFpsMeter, so later reads return the same
                // meter and keep its 5-second window of counts.
                var fpsMeter = _fpsMeterMeasure as IFpsMeter;
                if (fpsMeter == null)
                {
                    var real = new FpsMeter(TimeSpan.FromSeconds(5));
                    fpsMeter = real;
                    _fpsMeterMeasure = real;
                }
                return fpsMeter;
            }
        }

        public void SendFrame(PushVideoFrame frame, bool blocking = false)
        {
            try
            {
                // Creates a new request for every frame; if creating it or calling
                // BeginGetRequestStream throws, OnError counts the failure with a null handle.
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(_webAddress);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "image/jpeg";

                var requestStreamParams = new RequestStreamParams
                {
                    Request = httpWebRequest,
                    Frame = frame,
                    AllDone = blocking ? new ManualResetEvent(false) : null
                };

                httpWebRequest.BeginGetRequestStream(OnGetRequestStream, requestStreamParams);
                if (requestStreamParams.AllDone != null)
                {
                    // WaitOne returns when EndTheTransmision calls Set or after two minutes, and
                    // the handle is disposed either way; a Set that comes later may then throw,
                    // and EndTheTransmision catches and logs that.
                    requestStreamParams.AllDone.WaitOne(_maxTransmitionDelay);
                    requestStreamParams.AllDone.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.Run", e.Message);
                OnError(e, null);
            }
        }

        #region GetRequestStream and Response

        private void OnGetRequestStream(IAsyncResult asyncResultRequest)
        {
            EventWaitHandle allDone = null;

            try
            {
                var requestStreamParams = (RequestStreamParams) asyncResultRequest.AsyncState;
                var httpWebRequest = requestStreamParams.Request;
                var frame = requestStreamParams.Frame;
                allDone = requestStreamParams.AllDone;

                // Writes the whole frame synchronously on the callback thread, then disposes the
                // stream to finish the request body before asking for the response.
                var postStream = httpWebRequest.EndGetRequestStream(asyncResultRequest);
                _binaryVideoPush.Send(frame, postStream, null);
                postStream.Dispose();

                httpWebRequest.BeginGetResponse(OnGetResponse, requestStreamParams);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnGetRequestStream", e.Message);
                // Passing allDone releases a blocking caller even when the body cannot be written.
                OnError(e, allDone);
            }
        }

        private void OnGetResponse(IAsyncResult asyncResultResponse)
        {
            EventWaitHandle allDone = null;
            try
            {
                var requestStreamParams = (RequestStreamParams) asyncResultResponse.AsyncState;
                var httpWebRequest = requestStreamParams.Request;
                allDone = requestStreamParams.AllDone;

                var httpWebResponse =
                    (HttpWebResponse) httpWebRequest.EndGetResponse(asyncResultResponse);

                // Only exactly 200 counts as success; any other status code that returns normally
                // counts as a failure with a null exception.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    OnSuccess(allDone);
                }
                else
                {
                    OnError(null, allDone);
                }
                httpWebResponse.Dispose();
            }
            catch (Exception e)
            {
                // HttpWebRequest reports error status codes by throwing WebException, so those
                // arrive here, and the response attached to the exception is disposed before the
                // failure is counted.
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnGetResponse", e.Message);
                (e as WebException)?.Response?.Dispose();
                OnError(e, allDone);
            }
        }
        #endregion

        #region Error and success handling

        /// <summary>
        /// The counters change under the lock, but the callback reads _consecutiveFailCount
        /// afterwards without it. For example, three failures in a row pass 1, 2 and 3 to
        /// FailCallback, and a success then resets the count to 0.
        /// </summary>
        private void OnError(Exception exception, EventWaitHandle waitHandle)
        {
            lock (_counterLocker)
            {
                _totalFailCount++;
                _consecutiveFailCount++;
            }
            if(FailCallback != null)
            {
                // Callback exceptions are logged and swallowed, so the wait handle below is still
                // set.
                try
                {
                    FailCallback(_consecutiveFailCount);
                }
                catch(Exception exception2)
                {
                    Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnError.FailCallback", exception2.Message);
                }
            }
            EndTheTransmision(waitHandle);
        }

        private void OnSuccess(EventWaitHandle waitHandle)
        {
            lock (_counterLocker)
            {
                _consecutiveFailCount = 0;
            }

            if (SuccessCallback != null)
            {
                try
                {
                    // Receives the count just reset to 0, unless another thread recorded a failure
                    // in between.
                    SuccessCallback(_consecutiveFailCount);
                }
                catch (Exception exception2)
                {
                    Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnSuccess.SuccessCallback", exception2.Message);
                }
            }
            EndTheTransmision(waitHandle);
            // Counted after the waiter is released, so the meter only sees successful uploads.
            _fpsMeterMeasure.OnFrame();
        }

        private void EndTheTransmision(EventWaitHandle waitHandle)
        {
            try
            {
                // A null handle means a non-blocking send; exceptions from Set are logged so that
                // the callback paths never throw.
                waitHandle?.Set();
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.EndTheTransmision", exception.Message);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

    }
}
