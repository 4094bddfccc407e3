/*
 * Portable records carrying an address string, its family and the adapter index.
 */
namespace VideoOS.Mobile.Portable.Net
{
    public class IPAddress
    {
        public string Address { get; set; }

        public AddressFamily AddressFamily { get; set; }
    }

    public class NetworkInterfaceProperties
    {
        public int Index { get; set; }
        public IPAddress Address { get; set; }
    }
}
