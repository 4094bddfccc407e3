using VideoOS.Central.ServerAPI;

namespace VideoOS.Central.ClientControl.Connection
{
	/// <summary>
	/// Opens the session of the client with the Central server that the login names.
	/// </summary>
	public class ConnectionPoint
	{
		/// <summary>
		/// A proxy on the login's port (the server proxy reaches the server through this
		/// machine's remoting port), authenticated for the application.
		/// </summary>
		public ServerProxy Connect(LoginSettings loginSettings, string applicationId)
		{
			if (loginSettings.ServerUri != null && !loginSettings.ServerUri.IsDefaultPort)
				ServerProxy.TcpRemotingPort = loginSettings.ServerUri.Port;
			ServerProxy proxy = new ServerProxy();
			proxy.Authenticate(applicationId);
			return proxy;
		}
	}
}
