using System;
using System.Net;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// A login to the management server as the installer checks it: the SOAP login (LoginClient) or the
    /// Basic user's login of a Corporate system (BasicUserLoginClient). Login throws where the server refuses.
    /// </summary>
    public interface ILoginClient
    {
        string Url { get; set; }

        ICredentials Credentials { get; set; }

        object Login(Guid instanceId, string currentToken);
    }
}
