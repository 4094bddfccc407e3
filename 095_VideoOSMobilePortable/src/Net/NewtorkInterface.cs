/*
 * Holds a static, settable factory that creates network interface objects.
 */
namespace VideoOS.Mobile.Portable.Net
{
	public interface INetworkInterfaceFactory
	{
		INetworkInterface CreateNetworkInterface();
	}

	public class NewtorkInterface
	{
		public static INetworkInterfaceFactory NewtorkInterfaceFactory { get; set; }
	}
}
