using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using VideoOS.Common.Interfaces;

namespace VideoOS.Administration
{
    /// <summary>
    /// Provides an entry point for using the different versions of Management Client.
    /// The class calls MC executeables with start parameters in commandline style and
    /// the MC client parses the commandline style parameters to retrieve ConnectionParameters/MCLauncherArguments.
    ///              
    /// Use this class to launch a specific (Major.Minor.Revision number) version of Management Client. 
    /// 
    /// Consider that the Client and Server versions must match. 
    /// </summary>
    public static class MCLauncher
    {
        /// <summary>
        /// Format for parameters used to pass connection information between applications.
        /// </summary>
        private const string NameEqualsParamFormat = "/{0}={1} ";

        /// <summary>
        /// Format for Silentlogin boolean connection information parameter
        /// </summary>
        private const string SilentLoginParamFormat = "/{0} ";

        private static readonly object _crossVersionInstallLocker = new object();
        private static bool? _crossVersionInstall = null;

        /// <summary>
        /// Launches the requested version of Management Client.
        /// </summary>
        /// <param name="serverAddress">Address of the server.</param>
        /// <param name="authenticationType">Type of authentication to use.</param>
        /// <param name="credentials">UserName Domain Password.</param>
        /// <param name="externalProviderName">External Indentity Provider Name.</param>
        /// <param name="mcVersion">Management Client version to use.</param>
        /// <param name="authorizationId">Optional</param>
        /// <param name="allowHttp">Overrides Alloweinsecure settings.</param>
        /// <param name="forceSilentLogin">No dialog will be shown if the login fails.</param>
        public static void LaunchClient(
            Uri serverAddress,
            ConnectionAuthenticationType authenticationType,
            System.Net.NetworkCredential credentials,
            string externalProviderName,
            Version mcVersion,
            string authorizationId,
            bool allowHttp,
            bool forceSilentLogin)
        {
            // Every login type except ExternalIdp needs credentials, and ExternalIdp must not get
            // any.
            if (authenticationType != ConnectionAuthenticationType.External && credentials == null)
                throw new ArgumentNullException("credentials");
            if (authenticationType == ConnectionAuthenticationType.External && credentials != null)
                throw new ArgumentException("Credentials must be null if authenticationType is External", "authenticationType");

            string path = GetExecutablePath(mcVersion);
            // Only the folder is checked; a missing or unsupported version is reported as
            // VersionNotSupportedException rather than a file error.
            if (!Directory.Exists(path))
            {
                throw new VersionNotSupportedException();
            }

            LaunchVersion(BuildArgumentList(serverAddress, authenticationType, credentials, externalProviderName, authorizationId, allowHttp, forceSilentLogin), path);
        }

        internal static void LaunchLatestVersion(
            Uri serverAddress,
            ConnectionAuthenticationType authenticationType,
            System.Net.NetworkCredential credentials,
            string externalProviderName,
            string authorizationId)
        {
            // allowHttp and silent login are not passed here, so the client uses its defaults for
            // both.
            LaunchVersion(BuildArgumentList(serverAddress, authenticationType, credentials, externalProviderName, authorizationId), GetLatestVersionPath());
        }

        internal static void LaunchLatestVersion()
        {
            // No arguments are passed, so the client starts without connection details.
            LaunchVersion(null, GetLatestVersionPath());
        }

        private static void LaunchVersion(string arguments, string workingDirectory)
        {
            var spi = new ProcessStartInfo();
            // A null argument string leaves Arguments at its default.
            if (arguments != null)
            {
                spi.Arguments = arguments;
            }
            spi.FileName = "VideoOS.Administration.exe";
            spi.WorkingDirectory = workingDirectory;
            spi.WindowStyle = ProcessWindowStyle.Normal;
            spi.CreateNoWindow = true;
            // With shell execute the relative FileName is looked up in WorkingDirectory, so the
            // working directory decides which installed version starts.
            spi.UseShellExecute = true;
            Process.Start(spi);
        }

        internal static string BuildArgumentList(
            Uri serverAddress,
            ConnectionAuthenticationType authenticationType,
            System.Net.NetworkCredential credentials,
            string externalProviderName,
            string authorizationId,
            bool? allowHttp = null,
            bool isSilentLogin = false)
        {
            StringBuilder argList = new StringBuilder();

            //if isSilentLogin is true then use that switch with below maintained sequencing
            if (isSilentLogin)
            {
                // SilentLogin is a bare switch with no value and is always written first, ahead of
                // the name=value parameters.
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, SilentLoginParamFormat, "SilentLogin");
            }
            argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "ServerAddress", serverAddress.ToString());
            argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "AuthenticationType", authenticationType.ToString());

            // ExternalIdp without a provider name adds no login parameters at all.
            if (authenticationType == ConnectionAuthenticationType.External
                && !string.IsNullOrEmpty(externalProviderName))
            {
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "LoginProviderId", externalProviderName);
            }
            else if (authenticationType != VideoOS.Common.Interfaces.ConnectionAuthenticationType.External
                && credentials != null && !string.IsNullOrEmpty(credentials.UserName))
            {
                // AuthorizationId is only written in the credential branch and is written even
                // when null, giving "/AuthorizationId=".
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "AuthorizationId", authorizationId);
                // Domain is left out when empty, so a plain user name is passed.
                if (!string.IsNullOrEmpty(credentials.Domain))
                    argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "Domain", "\"" + credentials.Domain + "\"");
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "UserName", "\"" + credentials.UserName + "\"");
                // The password only goes on the command line in encrypted form; the launched
                // client is expected to decrypt it.
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "EncryptedPassword", CommandLine.EncryptStringData(credentials.Password));
            }
            // A null allowHttp leaves the parameter out so the client keeps its own setting.
            if (allowHttp != null)
            {
                // Lowercase literals are written instead of Boolean.ToString, which would give
                // "True" or "False".
                var allowHttpValue = allowHttp.Value ? "true" : "false";
                argList.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, NameEqualsParamFormat, "AllowHttp", allowHttpValue);
            }

            // Each format leaves a trailing space after its parameter, so Trim removes the last
            // one; an empty builder yields an empty string.
            return argList.ToString().Trim();
        }

        /// <summary>
        /// Uses the version to create the path of a version folder like "MCxyz" (x=major,y=minor,z=revision)
        /// below the folder of the executing assembly, e.g. Major.Minor.Revision 2.1.0 -> MC210
        /// </summary>
        /// <param name="mcVersion"></param>
        /// <returns></returns>
        private static string GetExecutablePath(Version mcVersion)
        {
            var currentVersionRoot = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Major, Minor and Revision are joined with no separator, e.g. new Version(2, 1, 5, 0)
            // gives MC210, because Build is not used.
            string foldername = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MC{0}{1}{2}", mcVersion.Major, mcVersion.Minor, mcVersion.Revision < 0 ? mcVersion.Build : mcVersion.Revision);
            return currentVersionRoot + "\\" + foldername;
        }

        private static string GetLatestVersionPath()
        {
            var currentMajorMinor = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var parent = Directory.GetParent(currentMajorMinor);
            // When this assembly runs from a version subfolder, the parent folder holds the newest
            // client, so that folder is preferred; otherwise the current folder is used.
            if (File.Exists(parent + @"\VideoOS.Administration.exe"))
                return parent.ToString();
            return currentMajorMinor;
        }

        /// <summary>
        /// This property indicates if this MC is installed cross-version, i.e. the MC for a specific version has been started.
        /// </summary>
        public static bool CrossVersionInstall()
        {
            // The result is computed once and cached for the life of the process; the second null
            // check inside the lock keeps two threads from both probing the file system.
            if (_crossVersionInstall == null)
            {
                lock (_crossVersionInstallLocker)
                {
                    if (_crossVersionInstall == null)
                    {
                        var currentMajorMinor = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        var parent = Directory.GetParent(currentMajorMinor);
                        // A cross-version install means this assembly sits in a version subfolder
                        // whose parent folder holds its own VideoOS.Administration.exe.
                        if (File.Exists(parent + @"\VideoOS.Administration.exe"))
                            _crossVersionInstall = true;
                        else
                            _crossVersionInstall = false;
                    }
                }
            }
            return _crossVersionInstall.Value;
        }
    }
}
