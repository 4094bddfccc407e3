using VideoOS.EventServer.Config.DAL.Domain;
using VideoOS.EventServer.Config.DAL.Domain.Roles;
using VideoOS.EventServer.Config.DAL.Domain.Servers;

namespace VideoOS.Event.Server.Config
{
	/// <summary>
	/// Carries the new host name as the second argument.
	/// </summary>
	public delegate void HostNameChangedEventHandler(object sender, string hostName);
}
