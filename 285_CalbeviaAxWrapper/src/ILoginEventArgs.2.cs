/*
 * Declares the handler signature for login events, which receives the sender and an
 * ILoginEventArgs.
 */
using Newtonsoft.Json;

namespace Calbevia.AxWrapper
{
	public delegate void LoginEventHandler(object sender, ILoginEventArgs args);
}
