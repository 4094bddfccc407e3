/*
 * Returns the properties of network interfaces as a sequence.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Net
{
    public interface INetworkInterface
    {
        IEnumerable<NetworkInterfaceProperties> GetAllNetworkInterfaces();
    }
}
