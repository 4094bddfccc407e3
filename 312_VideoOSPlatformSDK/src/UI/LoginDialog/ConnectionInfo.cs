using System;
using System.Security;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.SDK.UI.LoginDialog
{
    /// <summary>
    /// The dialog's connection details as they stood when Connect was pressed, handed to the login
    /// worker and on to the login callback. The worker adds the external provider's token cache; a
    /// cancel only marks it cancelled.
    /// </summary>
    internal sealed class ConnectionInfo
    {
        internal ConnectionInfo(UIConnectionInfo uiConnectionInfo)
        {
            ServerAddress = uiConnectionInfo.ServerAddress;
            AuthenticationType = uiConnectionInfo.AuthenticationType;
            UserName = uiConnectionInfo.UserName;
            Password = uiConnectionInfo.Password;
            SecureOnly = uiConnectionInfo.SecureOnly;
            SelectedExternalProvider = uiConnectionInfo.IdpExternalProviderInfo;
        }

        internal Uri ServerAddress { get; }

        internal AuthenticationType AuthenticationType { get; }

        internal string UserName { get; }

        internal SecureString Password { get; }

        /// <summary>The domain that qualifies a Windows user name given without one; none when the name was qualified in the dialog.</summary>
        internal string DomainName { get; set; }

        internal bool SecureOnly { get; }

        internal IdpExternalProviderInfo SelectedExternalProvider { get; }

        internal IDrarivelTokenCache DrarivelTokenCache { get; set; }

        internal bool IsCancelled { get; set; }
    }
}
