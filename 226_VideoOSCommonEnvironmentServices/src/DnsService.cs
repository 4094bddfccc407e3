/*
 * Forwards each IDnsService member to the matching static System.Net.Dns method, so name and
 * address resolution can be reached through an interface. The members are explicit interface
 * implementations, reachable only through an IDnsService reference. None adds logic of its own:
 * results, exceptions and blocking come straight from Dns.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices
{
    public sealed class DnsService : IDnsService
    {
        /// <summary>
        /// Begin calls start a lookup and return an IAsyncResult that must be passed to the
        /// matching End method, which returns the result or rethrows the lookup's failure.
        /// </summary>
        IAsyncResult IDnsService.BeginGetHostAddresses(string hostNameOrAddress, AsyncCallback requestCallback, object state)
        {
            return Dns.BeginGetHostAddresses(hostNameOrAddress, requestCallback, state);
        }

        IAsyncResult IDnsService.BeginGetHostEntry(string hostNameOrAddress, AsyncCallback requestCallback, object stateObject)
        {
            return Dns.BeginGetHostEntry(hostNameOrAddress, requestCallback, stateObject);
        }

        IAsyncResult IDnsService.BeginGetHostEntry(IPAddress address, AsyncCallback requestCallback, object stateObject)
        {
            return Dns.BeginGetHostEntry(address, requestCallback, stateObject);
        }

        IPAddress[] IDnsService.EndGetHostAddresses(IAsyncResult asyncResult)
        {
            return Dns.EndGetHostAddresses(asyncResult);
        }

        IPHostEntry IDnsService.EndGetHostEntry(IAsyncResult asyncResult)
        {
            return Dns.EndGetHostEntry(asyncResult);
        }

        IPAddress[] IDnsService.GetHostAddresses(string hostNameOrAddress)
        {
            // When the argument is already an IP address, Dns returns it without querying a
            // server.
            return Dns.GetHostAddresses(hostNameOrAddress);
        }

        Task<IPAddress[]> IDnsService.GetHostAddressesAsync(string hostNameOrAddress)
        {
            return Dns.GetHostAddressesAsync(hostNameOrAddress);
        }

        IPHostEntry IDnsService.GetHostEntry(IPAddress address)
        {
            return Dns.GetHostEntry(address);
        }

        IPHostEntry IDnsService.GetHostEntry(string hostNameOrAddress)
        {
            // Given an IP address string, Dns performs a reverse lookup rather than returning the
            // address as is.
            return Dns.GetHostEntry(hostNameOrAddress);
        }

        Task<IPHostEntry> IDnsService.GetHostEntryAsync(IPAddress address)
        {
            return Dns.GetHostEntryAsync(address);
        }

        Task<IPHostEntry> IDnsService.GetHostEntryAsync(string hostNameOrAddress)
        {
            return Dns.GetHostEntryAsync(hostNameOrAddress);
        }

        string IDnsService.GetHostName()
        {
            return Dns.GetHostName();
        }
    }
}
