/*
 * Normalizes host strings given as bare names, IP addresses or http/https URLs into the host form
 * a Uri reports, and extracts their port, so that allow lists and device caches compare values of
 * the same shape. ResolveDNS passes each resolved address back through FormatAddress, so its
 * results look like FormatAddress output.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    public static class AddressUtility
    {
        #region Public methods

        /// <summary>
        /// Returns every address the name resolves to, each normalized. Any lookup failure is
        /// logged and yields an empty list, never null.
        /// </summary>
        public static List<string> ResolveDNS(string address)
        {
            List<string> res = new List<string>();

            try
            {
                var addresses = Dns.GetHostAddresses(address);
                foreach (var ip in addresses)
                {
                    UriHostNameType type;
                    string ipadd = FormatAddress(ip.ToString(), out type);
                    if (!string.IsNullOrEmpty(ipadd))
                    {
                        res.Add(ipadd);
                    }
                }
            }
            catch (Exception exception)
            {
                Platform.EnvironmentManager.Instance.Log(false, "Analytics Events", "Failed to lookup ip addresses from DNS address = " + address + ". Exception: " + exception.Message);
            }

            return res;
        }

        public static string FormatAddress(string address, out UriHostNameType type)
        {
            type = Uri.CheckHostName(address);
            if (address == null)
            {
                return null;
            }

            if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
            {
                return new UriBuilder("http", address).Uri.Host;
            }

            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                address = "http://" + address;
            }

            Uri uri;
            if (Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                type = Uri.CheckHostName(uri.Host);
                if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
                {
                    return uri.Host;
                }
            }

            return null;
        }

        public static int FormatPort(string address)
        {
            UriHostNameType type = Uri.CheckHostName(address);
            if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
            {
                return new UriBuilder("http", address).Uri.Port;
            }

            if (address == null)
            {
                return 80;
            }

            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                address = "http://" + address;
            }

            Uri uri;
            if (Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                type = Uri.CheckHostName(uri.Host);
                if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
                {
                    return uri.Port;
                }
            }

            return 80;
        }

        #endregion Public methods
    }
}
