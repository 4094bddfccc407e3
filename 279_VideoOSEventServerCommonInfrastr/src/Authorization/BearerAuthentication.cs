/*
 * Holds the scheme name that the bearer handler stamps on its tickets.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    public class BearerAuthentication
    {
        public const string AuthenticationSchema = "Bearer";
    }
}
