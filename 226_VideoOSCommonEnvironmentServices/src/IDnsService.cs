/*
 * Wraps host name resolution in an interface and offers each lookup in three forms: blocking
 * calls, Task-returning calls, and Begin/End pairs built on IAsyncResult.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IDnsService
    {
        /// <summary>
        /// Each Begin call must be paired with the matching End call, which takes the IAsyncResult
        /// returned here and gives the addresses or host entry.
        /// </summary>
        IAsyncResult BeginGetHostAddresses(string hostNameOrAddress, AsyncCallback requestCallback, object state);
        IAsyncResult BeginGetHostEntry(string hostNameOrAddress, AsyncCallback requestCallback, object stateObject);
        IAsyncResult BeginGetHostEntry(IPAddress address, AsyncCallback requestCallback, object stateObject);
        IPAddress[] EndGetHostAddresses(IAsyncResult asyncResult);
        IPHostEntry EndGetHostEntry(IAsyncResult asyncResult);
        IPAddress[] GetHostAddresses(string hostNameOrAddress);
        Task<IPAddress[]> GetHostAddressesAsync(string hostNameOrAddress);
        IPHostEntry GetHostEntry(IPAddress address);
        IPHostEntry GetHostEntry(string hostNameOrAddress);
        Task<IPHostEntry> GetHostEntryAsync(IPAddress address);
        Task<IPHostEntry> GetHostEntryAsync(string hostNameOrAddress);
        string GetHostName();
    }
}
