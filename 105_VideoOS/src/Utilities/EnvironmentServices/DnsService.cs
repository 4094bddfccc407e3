/*
 * Forwards each IDnsService member straight to the matching static System.Net.Dns method, with no
 * checks, caching or exception handling, so code written against IDnsService can be given a
 * substitute in tests. Every member is an explicit interface implementation, so it is reachable
 * only through an IDnsService reference and not through a DnsService variable. Exceptions thrown
 * by Dns reach the caller unchanged.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace VideoOS.Utilities.EnvironmentServices
{

    /// <summary>
    /// An abstraction of the static methods of CLR type <see cref="Dns"/> class, for the purpose
    /// of testing code that uses the original type <see cref="Dns"/> requiring methods on that type
    /// to be called in order to work correctly.
    /// This wrapper has minimal additional code that requires testing.
    /// </summary>
    [CLSCompliant(true)]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public sealed class DnsService : IDnsService
    {

        /// <summary>
        /// Begin and End follow the asynchronous programming model: the IAsyncResult returned here
        /// must be passed to EndGetHostAddresses, which hands it to Dns.EndGetHostAddresses to get
        /// the addresses or the lookup's exception.
        /// </summary>
        IAsyncResult IDnsService.BeginGetHostAddresses(string hostNameOrAddress,
                                                       AsyncCallback requestCallback,
                                                       object state)
        {
            return Dns.BeginGetHostAddresses(hostNameOrAddress, requestCallback, state);
        }

        /// <summary>
        /// The same pairing applies to both BeginGetHostEntry overloads, whose IAsyncResult must go
        /// to EndGetHostEntry.
        /// </summary>
        IAsyncResult IDnsService.BeginGetHostEntry(string hostNameOrAddress,
                                                   AsyncCallback requestCallback,
                                                   object stateObject)
        {
            return Dns.BeginGetHostEntry(hostNameOrAddress, requestCallback, stateObject);
        }

        IAsyncResult IDnsService.BeginGetHostEntry(IPAddress address,
                                                   AsyncCallback requestCallback,
                                                   object stateObject)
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
            return Dns.GetHostAddresses(hostNameOrAddress);
        }

        /// <summary>
        /// Returns the task from Dns unchanged, so lookup failures surface when the task is awaited
        /// rather than here.
        /// </summary>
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
