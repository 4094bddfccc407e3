/*
 * Checks a token from a client address and returns a user name and password through out
 * parameters.
 */
namespace VideoOS.Server
{
    public interface IServerEnterpriseServerConnector
    {
        void ValidateToken(string token, string userHostAddress, out string userName, out string password);
    }
}
