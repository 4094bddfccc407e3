using System;
using System.Collections;
using System.Net;

namespace VideoOS.Central.Shared.Util
{
    /// <summary>
    /// A class to reduce number of ipaddress lookups, just preforms one lookup per time period.
    /// </summary>
    public class IPaddressResolve
    {
        ///<summary>static instance</summary>
        public static readonly IPaddressResolve instance = new IPaddressResolve();
        /// <summary>
        /// Starts at 0, so the first lookup always begins a fresh cache window.
        /// </summary>
        private long lifeTime = 0;

        ///<summary>Constructor</summary>
        public IPaddressResolve()
        {
        }

        /// <summary>
        /// Satatic accessor
        /// </summary>
        public IPaddressResolve Instance
        {
            get { return IPaddressResolve.instance; }
        }

        private Hashtable entries = new Hashtable();
        /// <summary>
        /// 5 minutes in ticks: 5 * 60 s * 1000 ms * 10000 ticks per ms = 3,000,000,000.
        /// </summary>
        private long FiveMinutes = 5L*60*1000*10000;

        /// <summary>
        /// Attempts to find an entry in a local hashtable for the ipaddress entry, invalid of the entry after 5 minutes. 
        /// If entry not found it will call Dns.GetHostEntry, if the hostname is actually an ipaddress it will parse the address and make a lookup entry if the lookup fails on Dns server.
        /// </summary>
        /// <param name="address">the address to lookup a hostEntry for</param>
        /// <returns>IPHostEntry if found otherwise null</returns>
        public IPHostEntry hostEntry(string address)
        {
            // The whole table is dropped at once when the window ends, so entries live anywhere
            // from a moment up to five minutes.
            if (lifeTime < System.DateTime.Now.Ticks)
            {
                // A new table is assigned here without holding a lock, so the locks below guard
                // the table instance and not this swap.
                entries = new Hashtable();
                lifeTime = System.DateTime.Now.Ticks + FiveMinutes;
            }
            IPHostEntry host = (IPHostEntry)entries[address];
            if (host != null)
                return host;

            try
            {
                // Four dot-separated parts are taken as an IPv4 literal and turned into an entry
                // without a DNS query.
                string[] a2 = address.Split(new char[] {'.'});
                if (a2.Length == 4)
                {
                    // If parsing fails, the exception is swallowed and a DNS lookup is tried
                    // instead.
                    IPAddress ipaddress = IPAddress.Parse(address);
                    host = new IPHostEntry();
                    host.AddressList = new IPAddress[] {ipaddress};
                    host.HostName = address;
                    lock (entries)
                    {
                        entries[address] = host;
                    }
                    return host;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // A failed lookup leaves host null, and null is returned without caching, so the
                // next call tries again.
                host = Dns.GetHostEntry(address);
            }
            catch (Exception)
            {
            }

            if (host == null)
                return null;

            lock (entries)
            {
                entries[address] = host;
            }
            return host;
        }

        /// <summary>
        /// Removes the IPHostEntry lookup from a local hashtable, the nex time that address is requested a new lookup will be performed.
        /// </summary>
        /// <param name="address">the address to invalidate</param>
        public void invalidate(string address)
        {
            lock (entries)
            {
                if (entries[address] != null)
                    entries.Remove(address);
            }
        }
    }
}
