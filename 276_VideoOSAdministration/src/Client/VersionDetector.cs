using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Login;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Detect&#160;Server and Client version
    /// </summary>
    public class VersionDetector
    {
        private Version _serverVersion;

        private Version _clientVersion;

        private readonly ConnectionInfo _connectionInfo;

        /// <summary>
        /// Creates a new instance of <see cref="VersionDetector"/>
        /// </summary>
        /// <param name="connectionInfo"><see cref="ConnectionInfo"/></param>
        public VersionDetector(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            _connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Load server and client version
        /// </summary>
        public void Initialize()
        {
            // Server is loaded first, so a ConnectionException from it leaves the client version
            // unset as well.
            LoadServerVersion();
            LoadClientVersion();
        }

        /// <summary>
        /// Gets a Server Version
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown in case Server version is not set</exception>
        public Version ServerVersion
        {
            get
            {
                // Stays null until Initialize or a subclass setter runs, so every derived property
                // throws until then.
                if (_serverVersion == null)
                {
                    throw new InvalidOperationException("Server version is not initialized.");
                }
                return _serverVersion;
            }
            protected set { _serverVersion = value; }
        }

        /// <summary>
        /// Gets a Client Version
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown in case Client version is not set</exception>
        public Version ClientVersion
        {
            get
            {
                if (_clientVersion == null)
                {
                    throw new InvalidOperationException("Client version is not initialized.");
                }
                return _clientVersion;
            }
            protected set { _clientVersion = value; }
        }

        /// <summary>
        /// Gets a Server Version without build
        /// </summary>
        public Version ServerVersionWithoutBuild
        {
            // The Version constructor rejects negative parts, so a server version with fewer than
            // four parts (Revision -1) makes this throw ArgumentOutOfRangeException.
            get { return RemoveBuildFromServerVersion(ServerVersion); }
        }

        /// <summary>
        /// Gets a Client Version without build
        /// </summary>
        public Version ClientVersionWithoutBuild
        {
            // Shares the server helper; a client file version with fewer than four parts throws
            // here too.
            get { return RemoveBuildFromServerVersion(ClientVersion); }
        }

        /// <summary>
        /// Value which can be display as Server Version 
        /// </summary>
        public string ServerVersionDisplayValue
        {
            get { return CreateVersionDisplayValue(ServerVersion); }
        }

        /// <summary>
        /// Value which can be display as Client Version
        /// </summary>
        public string ClientVersionDisplayValue
        {
            get { return CreateVersionDisplayValue(ClientVersion); }
        }

        private static Version RemoveBuildFromServerVersion(Version serverVersion)
        {
            if (serverVersion == null)
            {
                throw new ArgumentNullException("serverVersion");
            }
            // Keeps Major, Minor and Revision and zeroes Build, e.g. 12.3.4567.2 becomes 12.3.0.2.
            return new Version(serverVersion.Major, serverVersion.Minor, 0, serverVersion.Revision);
        }

        /// <summary>
        /// Retrieve a Server version
        /// </summary>
        /// <exception cref="ConnectionException">Thrown in case the Server version could not bet retrieved using <see cref="_connectionInfo"/></exception>
        protected virtual void LoadServerVersion()
        {
            // Every failure below, including the null check and a malformed string rejected by the
            // Version constructor, reaches the caller as a ConnectionException.
            try
            {
                string serverVersionStr;
                IServerProxyManagerFactory serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                using (IServerProxyManager serverProxyManager = serverProxyManagerFactory.CreateProxyUsingLocalTokenCache(_connectionInfo))
                {
                    // The proxy is disposed before the string is parsed, so a parse failure leaves
                    // no open connection.
                    serverVersionStr = serverProxyManager.GetServerVersion();
                }
                if (serverVersionStr == null)
                {
                    throw new InvalidOperationException("Could not retrieve Server version.");
                }
                _serverVersion = new Version(serverVersionStr);
            }
            catch (Exception ex)
            {
                throw new ConnectionException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Load file version from Client assembly file
        /// </summary>
        protected virtual void LoadClientVersion()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // A missing or malformed FileVersion throws here without being wrapped, unlike the
            // server path.
            _clientVersion = new Version(info.FileVersion);
        }

        private static string GetRevisionLetter(Version ver)
        {
            // A revision from 1 to 25 maps to a lower-case letter, e.g. 2 gives 'b'.
            if (ver.Revision == 0)
            {
                return string.Empty;
            }
            if (ver.Revision >= 0 && ver.Revision <= 25)
            {
                return Convert.ToChar(ver.Revision + 96).ToString();
            }
            // A revision outside 0..25, including -1 for a version without a revision part, is
            // shown as a number, e.g. " (Rev 30)".
            return string.Format(CultureInfo.InvariantCulture, " (Rev {0})", ver.Revision);
        }

        private static string CreateVersionDisplayValue(Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            // The build is left out, e.g. 12.3.4567.2 displays as "12.3b".
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}", version.Major, version.Minor, GetRevisionLetter(version));
        }
    }
}
