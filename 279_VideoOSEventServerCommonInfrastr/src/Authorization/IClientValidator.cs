/*
 * Contract for checking a client's bearer token and returning an HTTP status with the claims
 * principal. The token can come from a raw header or a header collection, and user permission can
 * optionally be checked.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using VideoOS.Common.WebSockets;

    /// <summary>
    /// Interface for Identity provider communication.
    /// </summary>
    public interface IClientValidator
    {
        System.Threading.Tasks.Task<(HttpStatus status, System.Security.Claims.ClaimsPrincipal claimsPrincipal)>
            ValidateClientAsync(string authorization, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// When a user validator is given, it can reject an otherwise valid token whose user lacks
        /// connect permission.
        /// </summary>
        System.Threading.Tasks.Task<(HttpStatus status, System.Security.Claims.ClaimsPrincipal claimsPrincipal)>
            ValidateClientAsync(string authorization,
                UserValidation.IUserValidator userValidator, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<(HttpStatus status, System.Security.Claims.ClaimsPrincipal claimsPrincipal)>
            ValidateClientAsync(
                System.Collections.Specialized.NameValueCollection headers,
                UserValidation.IUserValidator userValidator,
                System.Threading.CancellationToken cancellationToken);
    }
}
