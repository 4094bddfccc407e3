/*
 * Checks asynchronously, with cancellation, whether an authorization string holds a valid Idp
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public interface IIdpTokenValidator
    {
        Task<bool> IsTokenValidAsync(string authorization, CancellationToken cancellationToken);
    }
}
