/*
 * Builds the user authentication cache for the management server, whose address is read from the
 * ManagementServerUrl value under HKLM\SOFTWARE\<company short name>\<install directory>. Create
 * passes the resolved Uri to UserAuthenticationCacheFactory with ServerType.ManagementServer.
 * Before that, an address that has no scheme is given http, and a loopback host is replaced with
 * this machine's DNS host name.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VideoOS.Common.UserAuthenticationCache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Resources;

namespace VideoOS.LogServer.Authentication
{
	static class UserAuthenticationCacheFactoryWrapper
	{
		public static IUserAuthenticationCache Create(IOemResources oemResources, ILog logger)
		{
			return (UserAuthenticationCacheFactory.Create(ReadManagementServerUriFromRegistry(oemResources, logger), ServerType.ManagementServer, logger));
		}

		private static Uri ReadManagementServerUriFromRegistry(IOemResources oemResources, ILog logger)
		{
			string registryPath = Path.Combine(@"SOFTWARE", oemResources.CompanyNameShort, oemResources.DefaultInstallDirectory);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath))
			{
				return GetUriFromRegistryString(key?.GetValue("ManagementServerUrl") as string, logger);
			}
		}

		private static Uri GetUriFromRegistryString(string address, ILog logger)
		{
			Uri uri;
			if (address.Contains("://"))
			{
				uri = new Uri(address);
			}
			else
			{
				UriBuilder builder = new UriBuilder("http", address);
				uri = builder.Uri;
			}

			try
			{
				if ((uri.HostNameType == UriHostNameType.Dns && uri.Host == "localhost") ||
					(uri.HostNameType == UriHostNameType.IPv4 && uri.Host == "127.0.0.1") ||
					(uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[::1]") ||
					(uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[0000:0000:0000:0000:0000:0000:0000:0001]")
					)
				{
					var builder = new UriBuilder(uri)
					{
						Host = System.Net.Dns.GetHostName()
					};
					return builder.Uri;
				}
			}
			catch (System.Net.Sockets.SocketException ex)
			{
				logger.LogError("Error getting local host name, which might result in issues with authentication. Error: {0}.", ex);
			}

			return uri;
		}
	}
}
