using System;
using System.Collections.Generic;
using System.Net;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Contains utility methods for handling addresses.
    /// </summary>
    public static class AddressUtility
    {
        /// <summary>
        /// Resolves the address to IP addresses.
        /// Fully Qualified Domain Address are converted to IP address using DNS.
        /// </summary>
        /// <param name="address">The address to use in the conversion.</param>
        /// <returns>A list of the valid IP addresses found; empty if none could be resolved.</returns>
        public static List<string> ResolveDNS(string address)
        {
            // Try to convert the specified value to an IP address.
            List<string> addresses = new List<string>();
            try
            {
                // Try to resolve the address using DNS.
                IPAddress[] hostAddresses = Dns.GetHostAddresses(address);
                
                UriHostNameType type;
                // Each resolved address goes through FormatAddress. Entries it rejects are
                // dropped, and a DNS failure simply returns an empty list.
                foreach (IPAddress entry in hostAddresses)
                {
                    string formattedAddress = FormatAddress(entry.ToString(), out type);
                    if (!string.IsNullOrEmpty(formattedAddress))
                    {
                        addresses.Add(formattedAddress);
                    }
                }
            }
            // Catch any exceptions and return the addresses found so far.
            catch (Exception)
            {
            }

            return addresses;
        }

        
        public static string FormatAddress(string address, out UriHostNameType type)
        {
            // First check whether the address is a valid host name (Basically anything except http://, "email" etc.   i.e. a valid basis for a uri WITHOUT scheme.)
            type = Uri.CheckHostName(address);
            if (address == null)
                return null;
            if (type == UriHostNameType.Dns ||
                type == UriHostNameType.IPv4 ||
                type == UriHostNameType.IPv6)
            {
                // UriBuilder normalizes the host. For example, an IPv6 address comes back in
                // brackets, as in "[::1]".
                return new UriBuilder("http", address).Uri.Host;
            }
            // This might be a complete Uri or something not supported, 
            // the following hack will make sure it is interpreted correctly and that only Uri's in supported protocols are accepted
            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // Adding a scheme allows a form like "host:8080/path" to be parsed so its host can
                // be pulled out.
                address = "http://" + address; // Force a default protocol, remaining information is likely to get lost, e.g. if email and missing http:// at the beginning.
            }
            Uri uri;
            if (Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                type = Uri.CheckHostName(uri.Host);
                if (type == UriHostNameType.Dns ||
                    type == UriHostNameType.IPv4 ||
                    type == UriHostNameType.IPv6)
                {
                    return uri.Host;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 80 whenever no explicit port is found, including for a plain host name or a null
        /// address.
        /// </summary>
        public static int FormatPort(string address)
        {
            Uri uri;
            UriHostNameType type = Uri.CheckHostName(address);
            if (type == UriHostNameType.Dns ||
                type == UriHostNameType.IPv4 ||
                type == UriHostNameType.IPv6)
            {
                return new UriBuilder("http", address).Uri.Port;
            }
            if (address == null)
                return 80;
            // This might be a complete Uri or something not supported, 
            // the following hack will make sure it is interpreted correctly and that only Uri's in supported protocols are accepted
            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                address = "http://" + address;
            }
            if (Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                type = Uri.CheckHostName(uri.Host);
                if (type == UriHostNameType.Dns ||
                    type == UriHostNameType.IPv4 ||
                    type == UriHostNameType.IPv6)
                {
                    return uri.Port;
                }
            }
            return 80;
        }
    }
}
