#pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient
{
    /// <summary>
    /// Gateway/API access token complete validation
    /// </summary>
    public interface IApiGatewayClientError400
    {
        /// <summary>
        /// HTTP status code: Bad Request
        /// </summary>
        int HttpCode { get; }
        /// <summary>
        /// Each status code has its own details type, so collections cannot be shared across error
        /// interfaces without conversion.
        /// </summary>
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails400> ErrorDetails { get; }
        /// <summary>
        /// Members of the error body that no declared property covers.
        /// </summary>
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// The gateway/API access token is not supplied, or invalid, or has expired.
    /// </summary>
    public interface IApiGatewayClientError401
    {
        /// <summary>
        /// HTTP status code: Unauthorized
        /// </summary>
        int HttpCode { get; }
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails401> ErrorDetails { get; }
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// The gateway/API access token is not allowed to perform the requested operation.
    /// </summary>
    public interface IApiGatewayClientError403
    {
        /// <summary>
        /// HTTP status code: Forbidden
        /// </summary>
        int HttpCode { get; }
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails403> ErrorDetails { get; }
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// Not found
    /// </summary>
    public interface IApiGatewayClientError404
    {
        /// <summary>
        /// HTTP status code: Not Found
        /// </summary>
        int HttpCode { get; }
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails404> ErrorDetails { get; }
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// Bad gateway
    /// </summary>
    public interface IApiGatewayClientError502
    {
        /// <summary>
        /// HTTP status code: Bad Gateway
        /// </summary>
        int HttpCode { get; }
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails502> ErrorDetails { get; }
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// Gateway timeout
    /// </summary>
    public interface IApiGatewayClientError504
    {
        /// <summary>
        /// HTTP status code: Gateway Timeout
        /// </summary>
        int HttpCode { get; }
        System.Collections.Generic.ICollection<IApiGatewayClientErrorDetails504> ErrorDetails { get; }
        System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; }
    }

    /// <summary>
    /// Standard error.
    /// </summary>
    public interface IApiGatewayClientErrorDetails400
    {
        /// <summary>
        /// Only the 400 details carry Property and ErrorTextId besides ErrorText, so validation
        /// errors can be tied to an input.
        /// </summary>
        string ErrorText { get; }
        string Property { get; }
        string ErrorTextId { get; }
    }

    /// <summary>
    /// Details for 401, 403, 404, 502 and 504 expose only ErrorText.
    /// </summary>
    public interface IApiGatewayClientErrorDetails401
    {
        string ErrorText { get; }
    }

    public interface IApiGatewayClientErrorDetails403
    {
        string ErrorText { get; }
    }

    public interface IApiGatewayClientErrorDetails404
    {
        string ErrorText { get; }
    }

    public interface IApiGatewayClientErrorDetails502
    {
        string ErrorText { get; }
    }

    public interface IApiGatewayClientErrorDetails504
    {
        string ErrorText { get; }
    }

    /// <summary>
    /// Common shape for gateway exceptions, whatever the error body type.
    /// </summary>
    public interface IApiGatewayClientException
    {
        /// <summary>
        /// HTTP status of the failed reply, which callers can match against the HttpCode of the
        /// typed error.
        /// </summary>
        int StatusCode { get; }
        string Response { get; }
    }

    /// <summary>
    /// Adds the typed error body as Result, alongside the raw Response text kept by the base
    /// interface, so callers can choose either.
    /// </summary>
    public interface IApiGatewayClientException<TResult> : IApiGatewayClientException
    {
        TResult Result { get; }
    }
}

#pragma warning restore  108
