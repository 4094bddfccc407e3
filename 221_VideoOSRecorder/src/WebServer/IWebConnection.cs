/*
 * Represents one HTTP connection of the web server. It covers identity and remote address,
 * keep-alive control, and request tracing configured through an IWebConnectionTrace. It also
 * writes raw, ASCII, UTF-8, HTTP and SOAP responses. Closing is signalled, optionally with a wait
 * time, rather than done directly.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.WebServer
{
    internal interface IWebConnection
    {
        Guid Id { get; }

        long AlternateId { get; }

        bool KeepAlive { get; }

        int NumberOfThreads { get; }

        string RemoteIPAddress { get; }

        /// <summary>
        /// Handles the HTTP Expect: 100-continue handshake from the parsed request headers.
        /// </summary>
        void CheckAndWrite100Continue(StringDictionary messageHeaders);

        void ConfigureTracing(IWebConnectionTrace connectionTrace);

        void ForceKeepAlive();

        void RequestKeepAlive();

        void RequestReaderThread();

        void SignalClose(TimeSpan waitTime);

        void SignalClose();

        bool IsTraceEnabled { get; }

        bool IsPayloadTraceEnabled { get; }

        void TraceRequestStart(string methodName, string traceData);

        void TraceRequestEnd();

        void TraceWriteDebug(string traceData);

        void TraceWriteHttpRequest(string requestLine, StringDictionary headers);

        void TraceWriteHttpRequestBody(byte[] body, HttpContentType contentType);

        void WriteAscii(string str);

        /// <summary>
        /// Writes one buffer framed by a leading and a trailing string.
        /// </summary>
        void WriteDataResponseAscii(string stringData1, IReadOnlyBuffer byteData, string stringData2);

        /// <summary>
        /// Array form: header strings and buffers, followed by one closing string.
        /// </summary>
        void WriteDataResponseAscii(string[] headerData, IReadOnlyBuffer[] byteData, string headerEnd);

        void WriteEncoded(byte[] bytesToWrite, int offset, int size);

        void WriteHttpError(int status, string message, bool keepAlive);

        void WriteHttpResult(int httpStatusCode, string httpReasonPhrase);

        void WriteHttpResult(int httpStatusCode, string httpReasonPhrase, string contentType, string body, bool keepAlive);

        /// <summary>
        /// This overload adds extra headers, a request id and a method name to the status and body.
        /// </summary>
        void WriteHttpResult(int httpStatusCode, string httpReasonPhrase, NameValueCollection extraHeaders, string body, string requestId, string methodName);

        /// <summary>
        /// SoapVersion selects the SOAP 1.1 or 1.2 form of the reply.
        /// </summary>
        void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body);

        void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body, NameValueCollection extraHeaders);

        void WriteUtf8(string str);
    }
}
