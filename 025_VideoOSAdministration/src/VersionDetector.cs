/*
 * Reads the client version from the executing assembly's file version, and the server version
 * through a proxy built from the given connection info, returning each as a System.Version.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration
{
    public static class VersionDetector
    {
        public static Version LoadClientVersion()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
            return new Version(fvi.FileVersion);
        }

        public static Version LoadServerVersion(Common.Interfaces.IConnectionInfo connectionInfo)
        {
            try
            {
                string serverVersionString = null;
                IServerProxyManagerFactory serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                // The proxy is disposed as soon as the version string has been read.
                using (var serverProxyManager = serverProxyManagerFactory.CreateProxyUsingLegacyAuthentication(connectionInfo))
                {
                    serverVersionString = serverProxyManager.GetServerVersion();
                }

                if (serverVersionString == null)
                {
                    throw new InvalidOperationException("Could not retrieve Server version.");
                }
                return new Version(serverVersionString);
            }
            catch (Exception exception)
            {
                // Any failure, including a null or unparsable version string, reaches the caller
                // as a ConnectionException that keeps the original message and exception.
                throw new ConnectionException(exception.Message, exception);
            }
        }
    }
}
