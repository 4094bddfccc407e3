/*
 * Reads one HTTP request in protocol order: the request line, then the message headers, then body
 * bytes through ReadBytes. The headers, URL and request type are exposed as properties.
 */
using System.Collections.Specialized;

namespace VideoOS.Recorder.WebServer
{
    internal interface IWebRequestReader
    {
        StringDictionary MessageHeaders { get; }

        string RequestLine { get; }

        WebRequestType RequestType { get; }

        string Url { get; }

        int ReadBytes(byte[] buffer, int index, int count);

        void ReadMessageHeaders();

        bool ReadRequestLine();

        void SignalStreamClosing();
    }
}
