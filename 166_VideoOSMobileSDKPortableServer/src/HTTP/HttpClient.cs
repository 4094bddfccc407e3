/*
 * Issues HTTP requests for a client context. HttpClient records the http or https scheme and
 * creates HttpClientObject requests, which build their HttpWebRequest through a replaceable static
 * factory. GetResponse starts a request, and on completion the caller's callback receives the
 * object itself and reads the body through Read. The response is disposed as soon as that callback
 * returns.
 */
using System;
using System.Net;

using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public class HttpClient : IClientContext
    {
        #region Static setter/getters
        public string Protocol { get; private set; }

        private static IHttpWebRequestFactory _httpWebRequestFactory;

        public static IHttpWebRequestFactory HttpWebRequestFactory
        {
            // The default factory is created on first use; a factory assigned through the setter
            // is used by every HttpClientObject built afterwards.
            get { return _httpWebRequestFactory ?? (_httpWebRequestFactory = new HttpWebRequestFactory()); }

            set { _httpWebRequestFactory = value; }
        }
        #endregion


        public IRequest CreateRequest(string webAddress)
        {
            return new HttpClientObject(webAddress);
        }

        public HttpClient(bool isSecured)
        {
            Protocol = isSecured ? "https://" : "http://";
        }

    }
    public class HttpWebRequestFactory : IHttpWebRequestFactory
    {
        /// <summary>
        /// Creates a HttpWebRequest by a given url.
        /// </summary>
        /// <param name="webAddress">the url to use</param>
        public HttpWebRequest Create(string webAddress)
        {
            var request = WebRequest.CreateHttp(webAddress);
            // With read buffering off, the response body is read from the network as the caller
            // consumes it, instead of being buffered in full first.
            request.AllowReadStreamBuffering = false;
            return request;
        }
    }

    internal class HttpClientObject : IRequest, IResponse
    {
        #region Fields 
        private readonly HttpWebRequest _webRequest;
        private Action<IResponse> _asyncCallback;
        private HttpWebResponse _iResponse;
        private System.IO.Stream _responseStream;
        #endregion

        #region IRequest implimentation
        public string Method
        {
            get { return _webRequest.Method; }
            set { _webRequest.Method = value; }
        }

        public HttpClientObject(string webAddress)
        {
            _webRequest = HttpClient.HttpWebRequestFactory.Create(webAddress);
        }

        public void GetResponse(Action<IResponse> asyncCallback)
        {
            _asyncCallback = asyncCallback;

            // The request itself is passed as the async state, so the callback can end the
            // operation on it.
            _webRequest.BeginGetResponse(GetResponseCallback, _webRequest);
        }

        private void GetResponseCallback(IAsyncResult asyncResult)
        {
            var request = (HttpWebRequest)asyncResult.AsyncState;
            try
            {
                _iResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);
                _responseStream = _iResponse.GetResponseStream();
                // The callback must read everything it needs before it returns, because the stream
                // and response are disposed right after it.
                _asyncCallback(this);
            }
            catch (Exception e)
            {
                // On failure the callback receives null instead of a response; an exception thrown
                // by the callback itself also ends up here.
                OnFail(e, "HttpClientObject.GetResponseCallback");
            }

            Disposing.DisposeMember(ref _responseStream);
            Disposing.DisposeMember(ref _iResponse);
        }

        private void OnFail(Exception exception, string origin)
        {
            Logger.Instance.Log(LogContent.Error, origin, exception.Message, null);
            if (_asyncCallback != null)
                _asyncCallback(null);
        }
        #endregion

        #region IResponse implimentation
        public int Read(byte[] buffer, int nOffset, int nCount)
        {
            var bytesRead = 0;
            // Returns 0 when no response stream is open, e.g. before the response arrives or after
            // a failed request.
            if (_responseStream != null)
                bytesRead = _responseStream.Read(buffer, nOffset, nCount);
            return bytesRead;
        }

        #endregion
    }
}
