using System.Net;

namespace VideoOS.Mobile.Portable.Net
{
	// IMulticastClientFactory is declared once, in IMulticastClientFactory.cs, the form that the
	// factories implement.
	public class MulticastClient
	{
		public static IMulticastClientFactory MulticastClientFactory { get; set; }
	}
}
