/*
 * Declares access to values taken from the command line, such as silent login, server address,
 * authentication type, login provider, user name, domain and password, and builds an
 * IConnectionInfo using an IUriHandler.
 */
using VideoOS.Common.Interfaces.Communication;

namespace VideoOS.Common.Interfaces
{
    public interface ICommandLineArgs
    {
        void SetAllowInsecureConnectionsFromCommandLine();
        IConnectionInfo GetConnectionInfoFromCommandLine(IUriHandler uriHandler);
        bool GetSilentLoginFromCommandLine { get; }
        string GetServerAddressFromCommandLine { get; }
        ConnectionAuthenticationType GetAuthenticationType { get; }
        bool HasAuthenticationType { get; }
        string GetLoginProviderId { get; }
        string GetUserName { get; }
        string GetDomain { get; }
        string GetPassword { get; }
    }
}
