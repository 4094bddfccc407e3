using System.Net;

namespace VideoOS.Mobile.Portable.Net
{
	public interface IMulticastClientFactory
	{
		IMulticastClient CreateMulticastClient(IPAddress multicastAddress, int port);
	}

	public class MulticastClient
	{
		public static IMulticastClientFactory MulticastClientFactory { get; set; }
	}
}
