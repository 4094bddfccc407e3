/*
 * A client-side response with status, reason phrase, headers and content. EnsureSuccessStatusCode
 * throws when the status is not a success status.
 */
using System;
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpResponseMessage : IDisposable
    {
        IHttpContent Content { get; }
        HttpStatusCode StatusCode { get; }
        string ReasonPhrase { get; }
        bool IsSuccessStatusCode { get; }
        void EnsureSuccessStatusCode();

        IHttpResponseHeaders Headers { get;  }
    }
}
