/*
 * Exception that carries an HttpStatusCode next to its message, so code that catches it can choose
 * a response status; ToString puts that status in front of the normal exception text.
 */
using System.Net;

namespace VideoOS.GatewayService.Common.Token;

public class HttpResponseException : Exception
{
    public HttpResponseException(HttpStatusCode httpStatusCode, string message) : base(message)
    {
        HttpStatusCode = httpStatusCode;
    }

    public HttpResponseException(HttpStatusCode httpStatusCode, string message, Exception innerException) : base(message, innerException)
    {
        HttpStatusCode = httpStatusCode;
    }

    public HttpStatusCode HttpStatusCode { get; }

    public override string ToString()
    {
        return $"HttpStatus = {HttpStatusCode} {Environment.NewLine} {base.ToString()}";
    }
}
