using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;

namespace VideoOS.Analytics.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Checks that this machine may send events to the event server, and keeps the event server
    /// address for SendEventTask.
    /// </summary>
    public class HostAllowedTask : TestTaskItem
    {
        private IGeneralSettings _settings;
        private volatile IPAddress _eventServerIP;
        /// <summary>
        /// Service id used to look up the registered event server URI.
        /// </summary>
        private static Guid _eventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        public IPAddress EventServerIPAddress
        {
            get { return _eventServerIP; }
        }

        public HostAllowedTask(IGeneralSettings settings)
            : base(Resources.StringResources.AnalyticsEventTest_HostAllowed)
        {
            _settings = settings;
        }

        public override void Run(object obj)
        {
            try
            {
                // The event server address is stored before any terminal status is set, so
                // listeners reacting to completion can read it.
                this.Status = TestStaus.InProgress;

                // Get the IP address of the event server
                _eventServerIP = GetEventServerIPAddress();

                // Get the hostname of this machine
                string thisHostname = null;
                try
                {
                    thisHostname = NormalizeHostname(Dns.GetHostName());
                }
                catch (SocketException)
                { }
                // Can't get local host name
                if (thisHostname == null)
                {
                    // Without a local name, neither the name match nor the address match can be
                    // done.
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_HostAllowedLocalhostError;
                    this.Status = TestStaus.Fail;
                    return;
                }

                // Localhost to localhost is always allowed. Security disabled is always allowed.
                bool isAllowed = false;
                // A null settings object is treated the same as security disabled.
                if (_settings == null || !_settings.SecurityEnabled)
                {
                    isAllowed = true;
                }
                // Also always allowed if running on event server
                else if (_eventServerIP != null &&
                    ((_eventServerIP.AddressFamily == AddressFamily.InterNetwork &&
                    _eventServerIP.Equals(IPAddress.Parse("127.0.0.1"))) ||
                    (_eventServerIP.AddressFamily == AddressFamily.InterNetworkV6 && 
                    _eventServerIP.Equals(IPAddress.Parse("::1")))))
                {
                    isAllowed = true;
                }
                else
                {
                    // Normalize the allowed hosts so that we can do an exact match instead of a contains match
                    HashSet<string> allowedHosts = new HashSet<string>();
                    // Entries that are not valid host names or addresses normalize to null and are
                    // skipped.
                    foreach (string hostname in _settings.AllowedHosts)
                    {
                        string normHostname = NormalizeHostname(hostname);
                        if (normHostname != null)
                        {
                            allowedHosts.Add(normHostname);
                        }
                    }

                    // Check if the normalized hostname this machine is in the normalized list of allowed hosts
                    if (allowedHosts.Contains(thisHostname))
                    {
                        isAllowed = true;
                    }
                    else
                    {
                        // Check if any of the IP addresses for this machine are in the list of allowed hosts
                        // There can be multiple network cards on the local machine so there can be multiple
                        // IP addresses returned
                        IPHostEntry hostEntry = Dns.GetHostEntry(thisHostname);
                        // Stops at the first matching address.
                        foreach (IPAddress thisAddress in hostEntry.AddressList)
                        {
                            // Check the address family to verify the proper compare. An IP address can be represented in both
                            // IPv4 and IPv6 formats but they are not interchangable.
                            if (_eventServerIP == null || _eventServerIP.AddressFamily == thisAddress.AddressFamily)
                            {
                                // When the event server address is unknown, addresses of every
                                // family are compared.
                                if (allowedHosts.Contains(NormalizeHostname(thisAddress.ToString())))
                                {
                                    isAllowed = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Done
                if (isAllowed)
                {
                    this.Status = TestStaus.Success;
                }
                else
                {
                    // The message names the normalized local host name.
                    ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_HostAllowedError, thisHostname);
                    this.Status = TestStaus.Fail;
                }
            }
            catch (ThreadAbortException)
            {
                this.Status = TestStaus.Aborted;
            }
        }

        /// <summary>
        /// Uses only the first URI of the first registered entry. A DNS host resolves to its first
        /// address, and an IP literal is parsed directly. Any exception is logged and, like a
        /// missing entry, gives null.
        /// </summary>
        private IPAddress GetEventServerIPAddress()
        {
            try
            {
                List<Configuration.ServiceURIInfo> serviceUriList = Configuration.Instance.GetRegisteredServiceUriInfo(_eventServerService, Configuration.Instance.ServerFQID.ServerId);
                if (serviceUriList != null && serviceUriList.Count > 0 && serviceUriList[0].UriArray != null && serviceUriList[0].UriArray.Count > 0)
                {
                    Uri eventServerUri;
                    Uri.TryCreate(serviceUriList[0].UriArray[0], UriKind.Absolute, out eventServerUri);
                    if (eventServerUri.HostNameType == UriHostNameType.Dns)
                    {
                        IPAddress[] ip = Dns.GetHostAddresses(eventServerUri.Host);
                        if (ip != null && ip.Length > 0)
                        {
                            return ip[0];
                        }
                    }
                    else if (eventServerUri.HostNameType == UriHostNameType.IPv4 || eventServerUri.HostNameType == UriHostNameType.IPv6)
                    {
                        return IPAddress.Parse(eventServerUri.Host);
                    }
                }
            }
            catch (Exception e)
            {
                string error = "Exception: " + e.Message;
                if (e.InnerException != null)
                {
                    error += Environment.NewLine + "InnerException: " + e.InnerException.Message;
                }
                EnvironmentManager.Instance.Log(true, "Test Analytics Event", "Error getting registered service URI info. " + error);
            }
            return null;
        }

        /// <summary>
        /// Returns null for null, empty or invalid names. DNS names come back lower-cased, so
        /// "PC01" and "pc01" match exactly. Allowed entries and local addresses go through the same
        /// normalization.
        /// </summary>
        private string NormalizeHostname(string hostname)
        {
            if (Uri.CheckHostName(hostname) != UriHostNameType.Unknown)
            {
                return new UriBuilder("http", hostname).Uri.Host;
            }
            return null;
        }
    }
}
