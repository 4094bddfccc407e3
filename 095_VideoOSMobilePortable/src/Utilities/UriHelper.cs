using System;
using System.Collections.Generic;
using System.Linq;
// @tag Implementation; Uri helper;Uri helper;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class UriHelper
    {
        /// <summary>
        /// Each entry is a host prefix plus an optional check on the rest of the host after that
        /// prefix. Only 172. and fd need the extra check.
        /// </summary>
        public static readonly IEnumerable<Tuple<string, Func<string, bool>>> LocalAddressElements = new List<Tuple<string, Func<string, bool>>>
        {
            new Tuple<string, Func<string, bool>>("10.", null),
            new Tuple<string, Func<string, bool>>("172.", IsInRange16To31),
            new Tuple<string, Func<string, bool>>("192.168.", null),
            new Tuple<string, Func<string, bool>>("fc00", null),
            new Tuple<string, Func<string, bool>>("fd", IsFourDigitIPv6Group),
            new Tuple<string, Func<string, bool>>("fe80", null),
            new Tuple<string, Func<string, bool>>("fec0", null)
        };

        public static bool StartsWith(string address, string start)
        {
            // Only the address is lowered, so prefixes must be given in lower case.
            return address.ToLower().StartsWith(start);
        }

        public static bool IsInRange(string address, int start, int end)
        {
            try
            {
                var parts = address.Split('.');
                if (parts.Any())
                {
                    // Throws on a non-numeric first octet, which the catch turns into false.
                    var n = Convert.ToInt32(parts[0]);
                    return n >= start && n <= end;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// ipV4 address defined as local: 172.16.0.0 - 172.31.255.255, [16..31], set by first two digits from '.'
        /// </summary>
        public static bool IsInRange16To31(string address)
        {
            return IsInRange(address, 16, 31);
        }

        /// <summary>
        /// True when the first IPv6 group is four hex digits, i.e. two more after the prefix.
        /// </summary>
        private static bool IsFourDigitIPv6Group(string rest)
        {
            return rest.IndexOf(':') == 2;
        }

        public static bool IsLocalAddress(Uri address)
        {
            // Bracketed IPv6 hosts are handled through DnsSafeHost. The hex prefixes only match at
            // the start of the host text.
            return LocalAddressElements.Any(localAddressElement => StartsWith(address.DnsSafeHost, localAddressElement.Item1) && (localAddressElement.Item2 == null || localAddressElement.Item2(address.DnsSafeHost.Substring(localAddressElement.Item1.Length))));
        }

        public static IEnumerable<Uri> RemoveLocalAddresses(IEnumerable<Uri> addresses)
        {
            return addresses.Where(address => !IsLocalAddress(address)).ToList();
        }

        public static IEnumerable<string> RemoveLocalAddresses(IEnumerable<string> addresses)
        {
            // Each string throws if it is not an absolute URI. Results come back in Uri.ToString
            // form, which may differ from the input text.
            return RemoveLocalAddresses(addresses.Select((address) => new Uri(address))).Select((uri) => uri.ToString());
        }

        public static Uri AddPath(this Uri uri, string path)
        {
            var _uri = new UriBuilder(uri)
            {
                Path = uri.AbsolutePath.ToString().TrimEnd("/\\".ToCharArray()) + "/" + path.Trim("/\\".ToCharArray())
            }.Uri;

            return _uri;
        }
    }
}
