
/*
 * Declares a callback that receives the sender and a new host name.
 */
namespace VideoOS.Event.Server.Config
{
	public delegate void HostNameChangedEventHandler(object sender, string hostName);
}
