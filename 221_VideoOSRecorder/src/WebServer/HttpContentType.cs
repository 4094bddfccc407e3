/*
 * Content kind given to IWebConnection.TraceWriteHttpRequestBody: raw bytes or XML text.
 */
namespace VideoOS.Recorder.WebServer
{
    internal enum HttpContentType
    {
        Raw = 0,
        TextXml = 1,
    }
}
