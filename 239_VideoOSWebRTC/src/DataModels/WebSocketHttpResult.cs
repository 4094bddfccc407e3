/*
 * Pairs an HTTP status code with a description text; both are set by the constructor and can be
 * changed afterwards.
 */
using System.Net;

namespace VideoOS.WebRTC.DataModels;

public class WebSocketHttpResult
{
    public HttpStatusCode StatusCode { get; set; }
    public string Description { get; set; }
    
    public WebSocketHttpResult(HttpStatusCode statusCode, string description)
    {
        StatusCode = statusCode;
        Description = description;
    }
}
