/*
 * Reads IIS site configuration through ServerManager to list sites that have an http binding, and
 * to look up one site's https port and stopped state. GetWebSites turns failures into an empty
 * list, except when IisInstalled, which reads the InetStp Components registry key, reports IIS as
 * present; then it raises a UI framework error. GetWebsiteHttpsBinding never throws and falls back
 * to port 443. Each call opens and disposes its own ServerManager, so calls share no state.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using VideoOS.Installer.Core;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Framework.Properties;
using Resources = VideoOS.Installer.UI.Framework.Properties.Resources;

namespace VideoOS.Installer.UI.Framework.IISSetup
{
    /// <summary>
    /// Helper class to get a list of Web sites, we try to determine official name, bindings and port.
    /// </summary>
    public static class WebSiteExplorer
    {
        /// <summary>
        /// Returns a list of web sites found, only sites with an HTTP binding will be considered.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<SiteInfo> GetWebSites()
        {
            // Collected sites are returned only when the whole enumeration succeeds; any exception
            // below returns a new list or throws, and partial results are dropped.
            List<SiteInfo> results = new List<SiteInfo>();
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    SiteCollection sites = serverManager.Sites;
                    if (sites != null && sites.Count > 0)
                    {
                        foreach (Site site in sites)
                        {
                            // Ports stay 0 when no matching binding exists; a site with several
                            // http bindings ends up with the port of the last one, and the same
                            // holds for https.
                            int httpPort = 0;
                            int httpsPort = 0;
                            int state = (int)site.State;
                            // The host name defaults to localhost and changes only when an http
                            // binding has a specific address that DNS resolves.
                            IPHostEntry hostEntry = new IPHostEntry();
                            hostEntry.HostName = "localhost";

                            // Get http and https bindings from website
                            foreach (Binding binding in site.Bindings)
                            {
                                // Protocol is matched case-insensitively by upper-casing both
                                // sides, so "HTTP" and "http" both count; bindings without an
                                // endpoint are skipped.
                                if (binding.EndPoint != null &&
                                    binding.Protocol.ToUpperInvariant() == Uri.UriSchemeHttp.ToUpperInvariant())
                                {
                                    // http
                                    string address = binding.EndPoint.Address.ToString();
                                    httpPort = binding.EndPoint.Port;

                                    if (address.Length > 0 && address != "0.0.0.0")
                                    {
                                        try
                                        {
                                            // A failed lookup is swallowed and leaves the host
                                            // entry as it was, usually localhost.
                                            hostEntry = Dns.GetHostEntry(address);
                                        }
                                        catch
                                        {
                                        }
                                        if (hostEntry == null)
                                        {
                                            hostEntry = new IPHostEntry();
                                            hostEntry.HostName = address;
                                        }
                                    }
                                }
                                else if (binding.EndPoint != null &&
                                    binding.Protocol.ToUpperInvariant() == Uri.UriSchemeHttps.ToUpperInvariant())
                                {
                                    // https
                                    httpsPort = binding.EndPoint.Port;
                                }
                            }

                            // Sites with only https bindings, or with no bindings, are left out.
                            if (httpPort > 0)
                            {
                                results.Add(new SiteInfo(
                                    site.Id.ToString(CultureInfo.InvariantCulture),
                                    site.Name, hostEntry.HostName, httpPort, httpsPort, state));
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // No need to get shutdown Exception if no websites were found. IIS is not installed, or no sites are present
                if (comEx.ErrorCode == -2147221164) // 0x80040154 : No CLSID for ProgID IIS
                {
                    LogManager.Write("No websites were found, it does not seem like IIS is installed.");
                    return new List<SiteInfo>();
                }
                // Any other COM failure is logged and also gives an empty list instead of an
                // error.
                LogManager.Write(comEx);
                return new List<SiteInfo>();
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                // A non-COM failure counts as a configuration error only when IIS appears
                // installed; otherwise an empty list is returned.
                if (IisInstalled())
                {
                    throw new UIFrameworkErrorException(Resources.IISSetup_ErrorConfiguring, false);
                }
                return new List<SiteInfo>();
            }

            return results;
        }

        internal static bool IisInstalled()
        {
            try
            {
                // The native registry path is tried first; the Wow6432Node path is read only when
                // the first key is missing, not when its check returns false.
                Microsoft.Win32.RegistryKey key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\InetStp\\Components", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                if (key1 != null)
                {
                    return CheckIISManagerConsole(key1);
                }
                else
                {
                    Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\InetStp\\Components", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                    if (key2 != null)
                    {
                        return CheckIISManagerConsole(key2);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
            }
            // Reached only after an exception was logged; when neither key exists, the method
            // returns false without this message.
            LogManager.Write("IIS is not installed.");
            return false;
        }

        private static bool CheckIISManagerConsole(Microsoft.Win32.RegistryKey baseKey)
        {
            // ManagementConsole takes precedence: when present its value alone decides, so 1 gives
            // true and 0 gives false without reading LegacySnapin.
            Object IISManagerConsole = baseKey.GetValue("ManagementConsole");
            if (IISManagerConsole != null)
            {
                int IISManagerConsoleInt = Convert.ToInt32(IISManagerConsole);
                LogManager.Write("IIS Manager console version = " + IISManagerConsoleInt.ToString());

                return IISManagerConsoleInt == 1;
            }

            // This is only for IIS6
            Object AdminInterfaceConsole = baseKey.GetValue("LegacySnapin");
            if (AdminInterfaceConsole != null)
            {
                int AdminInterfaceConsoleInt = Convert.ToInt32(AdminInterfaceConsole);
                LogManager.Write("IIS Manager console 6 version = " + AdminInterfaceConsoleInt.ToString());

                return AdminInterfaceConsoleInt == 1;
            }

            return false;
        }

        /// <summary>
        /// Helper is there is a problem to set SSL port on the ISS binding after installation
        /// </summary>
        /// <param name="websiteId">Id of the website</param>
        /// <param name="httpsPort">The port on which HTTPS protocol is bound on.</param>
        /// <returns>True if the website is stopped or no HTTPS binding was found</returns>
        internal static bool GetWebsiteHttpsBinding(string websiteId, out int httpsPort)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    // The id is parsed inside the predicate for each site, with surrounding
                    // whitespace allowed, so " 3 " matches site 3; a non-numeric id throws and is
                    // caught below.
                    Site site = System.Linq.Enumerable.FirstOrDefault(serverManager.Sites, s => s.Id == long.Parse(websiteId, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture));
                    if (site != null)
                    {
                        Binding binding = System.Linq.Enumerable.FirstOrDefault(site.Bindings, (Binding b) => b.Protocol.ToUpperInvariant() == Uri.UriSchemeHttps.ToUpperInvariant());
                        if (binding != null)
                        {
                            httpsPort = binding.EndPoint.Port;
                            // Returns false only for a found site that has an https binding and is
                            // not stopped.
                            return site.State == ObjectState.Stopped;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // A missing site, a missing https binding or any exception all end here with port 443
            // and true.
            httpsPort = 443; //default
            return true;
        }
    }
}
