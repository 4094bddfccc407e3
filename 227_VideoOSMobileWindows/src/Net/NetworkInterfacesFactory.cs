/*
 * Gives out a new Windows network-interface enumerator each time the factory method is called.
 */
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.Windows.Net
{
    public class NetworkInterfacesFactory : INetworkInterfaceFactory
    {
        public INetworkInterface CreateNetworkInterface()
        {
            return new NetworkInterfacesImplementer();
        }
    }
}
