/*
 * Wraps a security token DTO that includes the server time.
 */
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class SecurityTokenModel
    {
        public SecurityTokenWithServerTimeDto2 Token { get; set; }
    }
}
