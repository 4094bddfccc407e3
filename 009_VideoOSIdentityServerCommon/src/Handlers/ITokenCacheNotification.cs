/*
 * Callback contract through which a listener is told that a token expired.
 */
namespace VideoOS.IdentityServer.Common.Handlers
{
    public interface ITokenCacheNotification
    {
        void TokenExpired();
    }
}
