using System;
using System.Collections.Generic;
using System.Net;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    public static class AddressUtility
    {
        public static List<string> ResolveDNS(string address)
        {
            var ipAddresses = new List<string>();

            // Any failure, such as an unknown host or a null address, is swallowed. The caller
            // then gets whatever was collected so far, usually an empty list, instead of an
            // exception.
            try
            {
                var DNSEntry = Dns.GetHostAddresses(address);
                foreach (var hi in DNSEntry)
                {
                    // The host type is not needed here; addresses that FormatAddress rejects come
                    // back null and are skipped.
                    var ss = FormatAddress(hi.ToString(), out var _);
                    if (!string.IsNullOrEmpty(ss))
                    {
                        ipAddresses.Add(ss);
                    }
                }
            }
            catch (Exception)
            {
            }
            return ipAddresses;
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
                var uri = new UriBuilder("http", address);
                return uri.Uri.Host;
            }
            if(!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                address = "http://" + address;
            if (Uri.TryCreate(address, UriKind.Absolute, out var result))
            {
                type = Uri.CheckHostName(result.Host);
                if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
                    return result.Host;
            }
            return null;
        }


        public static int FormatPort(string address)
        {
            var type = Uri.CheckHostName(address);
            if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
            {
                var uri = new UriBuilder("http", address);
                return uri.Uri.Port;
            }
            if (address == null)
            {
                return 80;
            }
            if (!address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                address = "http://" + address;
            if (Uri.TryCreate(address, UriKind.Absolute, out var result))
            {
                type = Uri.CheckHostName(result.Host);
                if (type == UriHostNameType.Dns || type == UriHostNameType.IPv4 || type == UriHostNameType.IPv6)
                    return result.Port;
            }
            return 80;
        }
    }
}
