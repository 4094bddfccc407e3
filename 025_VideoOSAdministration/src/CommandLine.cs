using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Login;
using VideoOS.Common.Integration.ServerValidation;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration
{
    /// <summary>
    /// The switches the client is started with (MCLauncher writes them for another version):
    /// /ServerAddress= /AuthenticationType= /UserName= /Domain= /EncryptedPassword= /LoginProviderId=
    /// /AuthorizationId= /AllowHttp= and the bare /SilentLogin. Names are read without regard to case.
    /// </summary>
    public class CommandLine : ICommandLineArgs
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLine(string[] args)
        {
            foreach (string arg in args)
            {
                if (!arg.StartsWith("/", StringComparison.Ordinal))
                    continue;
                int separator = arg.IndexOf('=');
                if (separator < 0)
                    _values[arg.Substring(1)] = string.Empty;
                else
                    _values[arg.Substring(1, separator - 1)] = arg.Substring(separator + 1);
            }
        }

        /// <summary>
        /// The password as it goes on the command line: protected for the current Windows user as the
        /// common DataProtection protects it (which GetPassword undoes).
        /// </summary>
        public static string EncryptStringData(string data)
        {
            byte[] encryptedBytes = ProtectedData.Protect(Encoding.Unicode.GetBytes(data ?? string.Empty), new byte[1], DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encryptedBytes);
        }

        private string Get(string name)
        {
            return _values.TryGetValue(name, out string value) ? value : null;
        }

        /// <summary>
        /// Applies /AllowHttp= to the local options; without it they keep their own setting.
        /// </summary>
        public void SetAllowInsecureConnectionsFromCommandLine()
        {
            if (bool.TryParse(Get("AllowHttp"), out bool allowHttp))
                ServiceContainer.Instance.GetRequiredService<ILocalUserOptions>().AllowInsecureConnections = allowHttp;
        }

        /// <summary>
        /// The connection that /ServerAddress= and the login switches give; null without an address.
        /// </summary>
        public IConnectionInfo GetConnectionInfoFromCommandLine(IUriHandler uriHandler)
        {
            if (string.IsNullOrEmpty(GetServerAddressFromCommandLine))
                return null;
            SetAllowInsecureConnectionsFromCommandLine();
            ICredentials credentials = string.IsNullOrEmpty(GetUserName)
                ? CredentialCache.DefaultCredentials
                : new NetworkCredential(GetUserName, GetPassword, GetDomain);
            Uri serverAddress = new Uri(GetServerAddressFromCommandLine);
            // As the login dialog's worker does: a server that offers OAuth is checked through the
            // registered server connection info, any other (older, or not reached) through the legacy one.
            IIdpServerInformation idpServerInformation = ServiceContainer.Instance.GetRequiredService<IIdpServerValidation>()
                .ValidateIdpServerAsync(serverAddress).ConfigureAwait(false).GetAwaiter().GetResult();
            IServerConnectionInfo serverConnectionInfo = idpServerInformation.IsOAuthSupported
                ? ServiceContainer.Instance.GetRequiredService<IServerConnectionInfo>()
                : new LegacyConnectionInfo(GetAuthenticationType);
            var connectionInfo = new ConnectionInfo(Guid.Empty, serverAddress, GetAuthenticationType, GetLoginProviderId, credentials,
                serverConnectionInfo, uriHandler, CancellationToken.None);
            connectionInfo.AuthorizationId = Get("AuthorizationId");
            return connectionInfo;
        }

        public bool GetSilentLoginFromCommandLine => Get("SilentLogin") != null;

        public string GetServerAddressFromCommandLine => Get("ServerAddress");

        public ConnectionAuthenticationType GetAuthenticationType =>
            Enum.TryParse(Get("AuthenticationType"), true, out ConnectionAuthenticationType type) ? type : ConnectionAuthenticationType.WindowsDefault;

        public bool HasAuthenticationType => Enum.TryParse(Get("AuthenticationType"), true, out ConnectionAuthenticationType _);

        public string GetLoginProviderId => Get("LoginProviderId");

        public string GetUserName => Get("UserName");

        public string GetDomain => Get("Domain");

        /// <summary>
        /// The password of /EncryptedPassword=, unprotected; empty without it.
        /// </summary>
        public string GetPassword => string.IsNullOrEmpty(Get("EncryptedPassword")) ? string.Empty : new DataProtectionService().Unprotect(Get("EncryptedPassword"));
    }
}
