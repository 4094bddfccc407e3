/*
 * Makes a multicast client for a local address and a multicast address, with or without an
 * explicit port, plus an index.
 */
namespace VideoOS.Mobile.Portable.Net {
    public interface IMulticastClientFactory {
        IMulticastClient CreateMulticastClient(string ipAddress, string multicastAddress, int index);
        IMulticastClient CreateMulticastClient(string ipAddress, int port, string multicastAddress, int index);
    }
}
