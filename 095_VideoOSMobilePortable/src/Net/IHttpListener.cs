using System.Net;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Net {
    /// <summary>
    ///  wrapper fo HttpListener interface -> class HttpListener from .NET
    /// </summary>
    public interface IHttpListener {
        //subscriber
        Dictionary<HttpMethods, OnHttpClient> SubscribedMethods { get; set; }
        /// <summary>
        /// Registers one callback for every method in HttpMethods.
        /// </summary>
        void SubsribeForAllMethods(OnHttpClient callback);

        // IHttpListener interface
        bool TcpKeepAlive { get; set; }
        /// <summary>
        /// Start begins listening on the configured prefixes. Stop and Close end it.
        /// </summary>
        void Start();
        void Stop();
        void Close();
    }
}
