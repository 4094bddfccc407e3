/*
 * Builds the management server URI from an address stored in the local machine registry. The
 * address is turned into a Uri, with http assumed when it has no scheme. A loopback host is
 * swapped for this machine's DNS host name, so the URI still points here when used from another
 * server. If the host name lookup fails, the error is logged and the loopback URI is returned
 * unchanged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Utilities.Oem;

namespace VideoOS.LogServer.Authentication
{
    /// <summary>
    /// Provides URIs for external components of VMS installation (Mobile, Web, Management servers).
    /// Used in the case when we are at Administrator workstation and LogServer registers on another server.
    /// </summary>
    internal class UriProvider
    {
        public Uri Get(ILogServerOemResources oemResources, ILog logger)
        {
            // On Windows this yields SOFTWARE\<CompanyNameShort>\<DefaultInstallDirectory>, opened
            // under HKEY_LOCAL_MACHINE.
            string vmsRegistryLocation = Path.Combine(@"SOFTWARE", oemResources.CompanyNameShort, oemResources.DefaultInstallDirectory);

            using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(vmsRegistryLocation))
            {
                string managementServerUrl = rootKey?.GetValue(@"ManagementServerUrl") as string;
                return GetUriFromRegistryString(managementServerUrl, logger);
            }
        }

        private static Uri GetUriFromRegistryString(string address, ILog logger)
        {
            Uri uri = (address.Contains(@"://")) ? new Uri(address) : new UriBuilder(@"http", address).Uri;
            
            try
            {
                // Only these literal loopback spellings are matched; for IPv6, Uri.Host keeps the
                // square brackets.
                if ((uri.HostNameType == UriHostNameType.Dns && uri.Host == @"localhost") ||
                    (uri.HostNameType == UriHostNameType.IPv4 && uri.Host == @"127.0.0.1") ||
                    (uri.HostNameType == UriHostNameType.IPv6 && uri.Host == @"[::1]") ||
                    (uri.HostNameType == UriHostNameType.IPv6 && uri.Host == @"[0000:0000:0000:0000:0000:0000:0000:0001]"))
                {
                    uri = new UriBuilder(uri)
                        {
                            Host = Dns.GetHostName()
                        }.Uri;
                }
            }
            catch (SocketException e)
            {
                // Dns.GetHostName threw, so the URI keeps its loopback host.
                logger.LogError(@"Error getting local host name, which might result in issues with authentication. Error: {0}.", e);
            }

            return uri;
        }
    }
}
