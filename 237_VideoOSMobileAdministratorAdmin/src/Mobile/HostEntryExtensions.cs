/*
 * Extension methods that check whether an IPHostEntry's resolved addresses share any address with
 * a given address or address list, using IPAddress.Equals and stopping at the first match.
 */
using System.Net;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public static class HostEntryExtensions
    {
        public static bool IsIpAddressTheSame(this IPHostEntry entry, IPAddress address)
        {
            bool isTheSame = false;
            foreach (IPAddress addr in entry.AddressList)
            {
                if (address.Equals(addr))
                {
                    isTheSame = true;
                    break;
                }
            }
            return isTheSame;
        }

        /// <summary>
        /// Returns true when the two lists share at least one address. If either list is empty, it
        /// returns false.
        /// </summary>
        public static bool IsIpAddressTheSame(this IPHostEntry entry, IPAddress[] addressList)
        {
            foreach (IPAddress myAddr in entry.AddressList)
            {
                foreach (IPAddress incAddr in addressList)
                {
                    if (incAddr.Equals(myAddr))
                        return true;
                }
            }
            return false;
        }

    }
}
