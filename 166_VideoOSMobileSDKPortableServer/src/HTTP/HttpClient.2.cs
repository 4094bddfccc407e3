using System;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    /// <summary>
    ///     Factory interface for Websocket implementations
    /// </summary>
    public interface IWsClientFactory
    {
        /// <summary>
        ///     Will create instance of client context that will defines where http request will be forwarded
        /// </summary>
        /// <returns>Context</returns>
        IClientContext Create(bool isSecured);
    }

    /// <summary>
    ///     Actual execution contex for GET/POST request single session
    /// </summary>
    public interface IClientContext
    {
        /// <summary>
        ///     Return active protocol.
        /// </summary>
        /// <returns>Protocol</returns>
        string Protocol { get; }

        /// <summary>
        ///     This will create actual interface that execute GET/POST http request
        /// </summary>
        /// <returns>Request</returns>
        IRequest CreateRequest(string webAddress);
    }

    /// <summary>
    ///     Http GET/POST request interface to execute http requers
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        ///     Mandatory http method. The value should be "GET" or "POST"
        /// </summary>
        string Method { get; set; }

        /// <summary>
        ///     Will execute request in asynchronous way.
        /// </summary>
        void GetResponse(Action<IResponse> asyncCallback);
    }

    /// <summary>
    ///     Interface that contain response data
    /// </summary>
    public interface IResponse
    {
        /// <summary>
        ///     Set of methods accessing data accordibg to content/transfer type
        /// </summary>
        /// <param name="buffer">Expected data container</param>
        int Read(byte[] buffer, int nOffset, int nCount);
    }
}
