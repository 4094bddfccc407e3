/*
 * Uploads frames with one POST request each, using the asynchronous HttpWebRequest pattern.
 * SendFrame starts the request; OnGetRequestStream writes the frame through BinaryVideoPush and
 * then asks for the response; OnGetResponse treats status 200 as success. Every outcome ends in
 * OnSuccess or OnError, which update the failure counters, invoke the matching callback and set
 * the optional wait handle that a blocking SendFrame waits on.
 */
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

using System;
using System.Net;
using System.Threading;

using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpVideoPushBase<T> : IPushStreamSub<T>, IPushVideoFail
        where T : PushStreamData, new()
    {
        private readonly RequestStreamResponseUpload _response;
        private readonly string _extension;
        private readonly string _webAddress;
        private readonly BinaryVideoPush<T> _binaryVideoPush;

        /// <summary>
        /// Total failures only grow; the consecutive count is reset on each success. Both are
        /// changed under _counterLocker because the asynchronous callbacks can run on different
        /// threads.
        /// </summary>
        private long _totalFailCount = 0;
        private int _consecutiveFailCount = 0;
        private readonly object _counterLocker = new object();

        /// <summary>
        /// Two minutes: the longest a blocking SendFrame waits for its upload to finish.
        /// </summary>
        private readonly TimeSpan _maxTransmitionDelay = new TimeSpan(0, 2, 0);

        /// <summary>
        /// A do-nothing meter until the FpsMeter getter first swaps in a real one.
        /// </summary>
        private IFpsMeterMeasure _fpsMeterMeasure = new FpsMeterMeasureFake();

        public HttpVideoPushBase(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint, string protocol)
        {
            _response = response;
            _extension = extension;
            // The address ends with StreamId, while the frame payload is built from VideoId.
            _webAddress = protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" + _response.StreamId + "/";

            _binaryVideoPush = new BinaryVideoPush<T>(_response.VideoId);
        }

        /// <summary>
        /// Carried as AsyncState through both asynchronous steps; AllDone is null for non-blocking
        /// sends.
        /// </summary>
        private class RequestStreamParams
        {
            public HttpWebRequest Request { get; set; }
            public T Frame { get; set; }
            public EventWaitHandle AllDone { get; set; }
        }

        public void SendFrame(T frame, bool blocking = false)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_webAddress);
                request.Method = "POST";
                request.ContentType = "image/jpeg";

                var requestStreamParams = new RequestStreamParams()
                {
                    Request = request,
                    Frame = frame,
                    AllDone = blocking ? new ManualResetEvent(false) : null
                };

                request.BeginGetRequestStream(OnGetRequestStream, requestStreamParams);

                // A non-blocking send returns at once; its result arrives later through the
                // callbacks.
                if (requestStreamParams.AllDone == null)
                    return;

                // The WaitOne result is not checked, so after two minutes the method returns and
                // disposes the handle as if the upload had finished; a later Set on it is caught
                // and logged in EndTheTransmision.
                requestStreamParams.AllDone.WaitOne(_maxTransmitionDelay);
                requestStreamParams.AllDone.Dispose();
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.Run", exception.Message);

                // A request that cannot be created or started counts as a failure with no handle
                // to set.
                OnError(exception, null);
            }
        }

        /// <summary>
        /// Invoked with the response body only for status 200.
        /// </summary>
        public ParceDeviceState GetDeviceState { get; set; }

        private void OnGetRequestStream(IAsyncResult asyncResultRequest)
        {
            EventWaitHandle waitHandle = null;

            try
            {
                var requestStreamParams = (RequestStreamParams)asyncResultRequest.AsyncState;
                HttpWebRequest request = requestStreamParams.Request;
                T frame = requestStreamParams.Frame;
                waitHandle = requestStreamParams.AllDone;

                var requestStream = request.EndGetRequestStream(asyncResultRequest);
                _binaryVideoPush.Send(frame, requestStream, null);
                // The request stream is closed before BeginGetResponse so the body is complete
                // when the response is requested.
                requestStream.Dispose();

                request.BeginGetResponse(OnGetResponse, requestStreamParams);
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnGetRequestStream", exception.Message);
                OnError(exception, waitHandle);
            }
        }

        private void OnGetResponse(IAsyncResult asyncResultResponse)
        {
            EventWaitHandle waitHandle = null;
            
            try
            {
                var requestStreamParams = (RequestStreamParams)asyncResultResponse.AsyncState;
                HttpWebRequest request = requestStreamParams.Request;
                waitHandle = requestStreamParams.AllDone;

                var response = (HttpWebResponse)request.EndGetResponse(asyncResultResponse);

                // Any status other than 200 counts as a failure without an exception.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    GetDeviceState?.Invoke(response.GetResponseStream());
                    OnSuccess(waitHandle);
                }
                else
                    OnError(null, waitHandle);

                response.Dispose();
            }
            catch (Exception exception)
            {
                // EndGetResponse throws WebException for error statuses; the response it carries
                // is disposed before the failure is counted.
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnGetResponse", exception.Message);
                (exception as WebException)?.Response?.Dispose();
                OnError(exception, waitHandle);
            }
        }

        private void OnError(Exception exception, EventWaitHandle waitHandle)
        {
            lock (_counterLocker)
            {
                ++_totalFailCount;
                ++_consecutiveFailCount;
            }

            try
            {
                // The callback gets the consecutive count read after the lock is released; e.g.
                // three failures in a row pass 3. A throwing callback is logged so the wait handle
                // is still set.
                FailCallback?.Invoke(_consecutiveFailCount);
            }
            catch (Exception exceptionInner)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnError.FailCallback", exceptionInner.Message);
            }

            EndTheTransmision(waitHandle);
        }

        private void OnSuccess(EventWaitHandle waitHandle)
        {
            lock (_counterLocker)
            {
                _consecutiveFailCount = 0;
            }

            try
            {
                // The count was just reset, so SuccessCallback normally receives 0.
                SuccessCallback?.Invoke(_consecutiveFailCount);
            }
            catch (Exception exceptionInner)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.OnSuccess.SuccessCallback", exceptionInner.Message);
            }

            EndTheTransmision(waitHandle);

            // Counted only after the waiting sender is released.
            _fpsMeterMeasure.OnFrame();
        }

        private void EndTheTransmision(EventWaitHandle waitHandle)
        {
            try
            {
                waitHandle?.Set();
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(LogContent.Error, "HttpVideoPushBase.EndTheTransmision", exception.Message);
            }
        }

        public long TotalFailCount
        {
            get { return _totalFailCount; }
        }

        public OnFrameCompletion FailCallback { get; set; }

        public OnFrameCompletion SuccessCallback { get; set; }

        public IFpsMeter FpsMeter
        {
            get
            {
                // The first read replaces the fake with a 5-second FpsMeter; later reads find it
                // already implements IFpsMeter and return the same instance, so only frames after
                // that first read are counted.
                var iFpsMeter = _fpsMeterMeasure as IFpsMeter;

                if (iFpsMeter == null)
                {
                    var fpsMeter = new FpsMeter(new TimeSpan(0, 0, 5));
                    iFpsMeter = fpsMeter;

                    _fpsMeterMeasure = fpsMeter;
                }

                return iFpsMeter;
            }
        }

        /// <summary>
        /// Nothing is released; requests already started finish through their callbacks.
        /// </summary>
        public void Dispose() {}
    }
}
