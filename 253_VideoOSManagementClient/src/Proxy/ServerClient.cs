/*
 * Acts as the proxy for the server service. Initialize builds a ServerServiceClient from the
 * binding and endpoint supplied by the base class, and the service calls run through
 * CallWithRetry, with failures passed through HandleException and OutOfMemoryException passed on
 * unchanged.
 */
using System;
using VideoOS.Management.Common;
using System.ServiceModel;


namespace VideoOS.Management.Client.Proxy
{
	sealed internal class ServerClient : ProxyClientServiceBase<ServerServiceClient>
	{
		/// <summary>
		/// The name of the service this proxy is connected to.
		/// </summary>
		public override string ServiceName
		{
			get { return "ServerService.svc"; }
		}

		public override Uri ServiceAddress
		{
			// URN form of the address, the same form ConnectionManager falls back to.
			get { return new Uri("urn:videoos:management:server:serverservice"); }
		}

		public override ICommunicationObject CommunicationObject
		{
			get
			{
				// ConnectionManager.IsOpen reads this value, which stays null until Initialize has
				// run.
				if (ServiceClient != null)
					return ServiceClient.ChannelFactory;
				return null;
			}
		}

		internal ServerClient(VideoOS.Management.Client.ConnectionSettings connectionSettings)
			: base(connectionSettings)
		{
		}

		public override void Initialize()
		{
			// Any existing client is closed before it is replaced, and aborted if Close throws, so
			// re-initializing does not leave the old channel open.
			if (ServiceClient != null)
			{
				try
				{
					ServiceClient.Close();
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch
				{
					ServiceClient.Abort();
				}
			}
			ServiceClient = new ServerServiceClient(GetBinding(), GetEndpointAddress());
			ConfigureEndpoint(ServiceClient.Endpoint);
			ConfigureCredentials(ServiceClient.ClientCredentials);
			// ConnectionManager checks this flag so that it does not initialize the proxy a second
			// time.
			IsInitialized = true;
		}

		internal string CheckAuthentication()
		{
			try
			{
				return CallWithRetry<string>(delegate { return ServiceClient.CheckAuthentication(); });
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		internal ServerInformation GetServerInformation()
		{
			ServerInformation result;
			try
			{
				result = CallWithRetry<ServerInformation>(delegate { return ServiceClient.GetServerInformation(); });
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
			return result;
		}

		internal ServerInformation UpdateServerInformation(ServerInformation serverInformation)
		{
			ServerInformation result = null;
			try
			{
				// Only Name, Description and Addresses are sent; ManagementServer stores the
				// returned information as its new contract.
				result = CallWithRetry<ServerInformation>(delegate { return ServiceClient.UpdateServerInformation(serverInformation.Name, serverInformation.Description, serverInformation.Addresses); });
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
			return result;
		}
	}
}
