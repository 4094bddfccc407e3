/*
 * Manages a set of service proxies keyed by type, plus the server version and information they
 * depend on. ServerConnection registers the proxies; GetClientProxy and InternalConnect initialize
 * each one lazily against ServerVersion. ServerVersion is fetched on first read by
 * UpdateServerVersion through a short-lived channel to the server service. Connect authenticates
 * through the ServerClient proxy and stores the returned login name, while Disconnect disposes the
 * proxies only when that proxy's channel is open. UpdateServerVersion tries a URL endpoint first,
 * retries through a URN address when the endpoint is not found, and maps failures to the client's
 * own exception types.
 */
using System;
using VideoOS.Management.Client.Proxy;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Collections.Generic;
using System.Net;
using System.Security.Principal;
using VideoOS.Management.Common;


namespace VideoOS.Management.Client
{
	/// <summary>
	/// Summary description for ConnectionManager.
	/// </summary>
	public abstract class ConnectionManager : ConnectionSettings
	{
		private bool _isUserConnected;
		private string _loginName;
		/// <summary>
		/// Filled by UpdateServerVersion only when the server reports version 4.0 or later, so on
		/// older servers it keeps whatever value it had before, initially null.
		/// </summary>
		private ServerInformation _serverInformationContract;
		/// <summary>
		/// Null means not fetched yet; the ServerVersion getter fetches it on first read.
		/// </summary>
		private ServerVersion _serverVersion;
		/// <summary>
		/// Keyed by each proxy's runtime type, so GetClientProxy&lt;T&gt; finds a proxy only when T
		/// is that exact type, and registering two proxies of one type makes Add throw
		/// ArgumentException.
		/// </summary>
		private Dictionary<Type, ProxyClientBase> proxyList = new Dictionary<Type, ProxyClientBase>();

		internal ServerInformation ServerInformationContract
		{
			get
			{
				return _serverInformationContract;
			}
			set
			{
				_serverInformationContract = value;
			}
		}

		internal ConnectionManager()
		{
			InitializeDefaults();
		}

		private void InitializeDefaults()
		{
			_isUserConnected = false;
			_serverVersion = null;
		}
		
		internal void RegisterClientProxy<T>(T proxyClientBase) where T : ProxyClientBase
		{
			proxyList.Add(proxyClientBase.GetType(), proxyClientBase);
		}
	
		public T GetClientProxy<T>() where T : ProxyClientBase
		{
			// An unregistered T makes the dictionary lookup throw KeyNotFoundException.
			T tempProxy = (T)proxyList[typeof(T)];
			if (!tempProxy.IsInitialized)
			{
				// Reading ServerVersion may cost a network round trip the first time it is read.
				tempProxy.Initialize(ServerVersion);
				BlockUpdates = true;
			}
			return tempProxy;
		}

		/// <summary>
		/// Gets a value indicating whether the connection is open.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				if (proxyList.Count > 0)
				{
					// Only the ServerClient proxy decides whether the connection counts as open,
					// and the lookup throws if proxies exist but none of them is a ServerClient.
					ProxyClientBase c = proxyList[typeof(ServerClient)];
					if (c.CommunicationObject != null)
					{
						return c.CommunicationObject.State == CommunicationState.Opened;
					}
				}
				return false;
			}
		}

		public ServerVersion ServerVersion
		{
			get
			{
				if (_serverVersion == null)
				{
					UpdateServerVersion();
				}
				return _serverVersion;
			}
		}

		public string LoginName
		{
			get
			{
				return _loginName;
			}
		}

		/// <summary>
		/// Connects to the Network.
		/// </summary>
		public void Connect()
		{
			// When already connected, only the server version is fetched again; proxies are not
			// reopened and authentication is not repeated.
			if (_isUserConnected)
			{
				UpdateServerVersion();
				_isUserConnected = true;
			}
			else
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				InternalConnect(identity);
				BlockUpdates = true;
			}
			_isUserConnected = true;
		}

		private void InternalConnect(WindowsIdentity windowsIdentityForConnection)
		{
			// Proxies that are already initialized are kept, and only channels still in the
			// Created state are opened, so opened or faulted channels are left untouched.
			foreach (ProxyClientBase proxy in proxyList.Values)
			{
				if (!proxy.IsInitialized)
				{
					proxy.Initialize(ServerVersion);
				}
				if (proxy.CommunicationObject.State == CommunicationState.Created)
				{
					proxy.CommunicationObject.Open();
				}
			}
			// The loop above has already initialized this proxy, so this call only fetches it from
			// the dictionary.
			ServerClient SessionClientProxy = GetClientProxy<ServerClient>();
			_loginName = SessionClientProxy.CheckAuthentication();
			_isUserConnected = true;
		}
		/// <summary>
		/// Disconnects the current connection.
		/// </summary>
		public void Disconnect()
		{
			// When the ServerClient channel is not open, the proxies are not disposed and only the
			// login state is reset.
			if (IsOpen)
			{
				foreach(ProxyClientBase proxy in proxyList.Values)
					proxy.Dispose();
			}
			_isUserConnected = false;
			_loginName = String.Empty;
		}

		internal void RefreshConnectionData()
		{
			UpdateServerVersion();
		}

		private void UpdateServerVersion()
		{
			// Declared outside the try so that the finally block can close whichever factory was
			// assigned last.
			ChannelFactory<IServerService> ServerServiceChannelFactory = null;
			try
			{
				Binding binding = GetBinding();

				NetworkCredential networkCredential = GetNetworkCredential();

				Uri endpointAddress = GetServiceUri("ServerService.svc", "serverservice", "Url");
				Uri endpointUrnAddress = GetServiceUri("ServerService.svc", "serverservice", "Urn");
				Version serverVersion = null;
				Exception exception = null;

				try
				{
					// Both attempts expect the service identity to be the SPN "host/localhost".
					EndpointAddress ea = new EndpointAddress(
						endpointAddress,
						EndpointIdentity.CreateSpnIdentity("host/localhost"));
					ServerServiceChannelFactory = new ChannelFactory<IServerService>(binding, ea);
					// LoginSecure selects Windows credentials; otherwise the user name and
					// password from the same NetworkCredential are used as message credentials.
					if (LoginSecure)
					{
						ServerServiceChannelFactory.Credentials.Windows.ClientCredential = networkCredential;
					}
					else
					{
						ServerServiceChannelFactory.Credentials.UserName.UserName = networkCredential.UserName;
						ServerServiceChannelFactory.Credentials.UserName.Password = networkCredential.Password;
					}
					// Turns off interactive credential prompting, so a failed login surfaces as an
					// exception instead of a prompt.
					ServerServiceChannelFactory.Credentials.SupportInteractive = false;

					IServerService service = ServerServiceChannelFactory.CreateChannel();
					serverVersion = service.GetServerVersion();
					if (serverVersion >= new Version(4, 0, 0, 0))
					{
						_serverInformationContract = service.GetServerInformation();
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// Every exception except OutOfMemoryException is held rather than thrown, so
					// the URN retry and the mapping below can still run.
					exception = ex;
				}

				if (exception is EndpointNotFoundException)
				{
					exception = null;
					try
					{
						EndpointAddress endpoint = new EndpointAddress(endpointUrnAddress, EndpointIdentity.CreateSpnIdentity("host/localhost"));
						ServerServiceChannelFactory = new ChannelFactory<IServerService>(binding, endpoint);
						// The URN is the logical address, and ClientViaBehavior sends the messages
						// to the physical URL.
						ServerServiceChannelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(endpointAddress));
						if (LoginSecure)
						{
							ServerServiceChannelFactory.Credentials.Windows.ClientCredential = networkCredential;
						}
						else
						{
							ServerServiceChannelFactory.Credentials.UserName.UserName = networkCredential.UserName;
							ServerServiceChannelFactory.Credentials.UserName.Password = networkCredential.Password;
						}
						ServerServiceChannelFactory.Credentials.SupportInteractive = false;

						IServerService service = ServerServiceChannelFactory.CreateChannel();
						serverVersion = service.GetServerVersion();
						if (serverVersion >= new Version(4, 0, 0, 0))
						{
							_serverInformationContract = service.GetServerInformation();
						}
					}
					catch (OutOfMemoryException)
					{
						throw;
					}
					catch (Exception ex)
					{
						exception = ex;
					}
				}

				if (exception == null)
				{
					_serverVersion = new ServerVersion(serverVersion.Major, serverVersion.Minor, serverVersion.Revision);
				}
				else
				{
					// If the retry also failed, its exception is the one mapped here:
					// endpoint-not-found and server-busy become ConnectionFailureException tagged
					// "ServerName:ServerPort", security failures become UsernamePasswordException,
					// and anything else becomes VmoException.
					if (exception is EndpointNotFoundException)
					{
						throw new ConnectionFailureException(String.Format("{0}:{1}", ServerName, ServerPort), exception);
					}

					if (exception is ServerTooBusyException)
					{
						throw new ConnectionFailureException(String.Format("{0}:{1}", ServerName, ServerPort), exception);
					}

					if (exception is SecurityNegotiationException)
					{
						throw new UsernamePasswordException(exception);
					}

					// A MessageSecurityException is a login error, carrying its inner exception
					// when it has one and otherwise the exception itself.
					if (exception is MessageSecurityException)
					{
						if (exception.InnerException != null)
						{
							throw new UsernamePasswordException(exception.InnerException);
						}
						throw new UsernamePasswordException(exception);
					}
					else
					{
						throw new VmoException(exception.Message, exception);
					}
				}
			}
			finally
			{
				if (ServerServiceChannelFactory != null)
				{
					try
					{
						ServerServiceChannelFactory.Close();
					}
					catch (OutOfMemoryException)
					{
						throw;
					}
					catch (Exception)
					{
						// Close can throw when the channel is faulted; Abort tears the factory
						// down without a graceful close.
						ServerServiceChannelFactory.Abort();
					}
				}
			}
		}
	}
}
