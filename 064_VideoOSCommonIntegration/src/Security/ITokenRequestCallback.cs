using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Asks the server for the security token of a token string that the token handler does not
    /// know.
    /// </summary>
    public interface ITokenRequestCallback
    {
        SecurityToken GetSecurityToken(string token);
    }
}
