/*
 * Obtains a ServerProxy from a remote server over .NET remoting. In NTLM mode it first replaces
 * the registered HTTP client channel with one that sends the current Windows credentials. In every
 * other mode it puts connectionInfo.Credentials on the channel sink properties of each proxy it
 * uses. It then creates a ServerConnectionPoint on the server, passing the server host name to its
 * constructor, and asks that object for the ServerProxy through Authorize.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Resources;
using System.Reflection;
using System.Net;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.MetadataServices;

using VideoOS.Common;

namespace VideoOS.Shared
{
	/// <summary>
	/// Static class to get a remote object proxy to establish .NET remoting
	/// </summary>
	public static class ConnectionPoint
	{
		/// <summary>
		/// Get a server proxy based on connection info
		/// </summary>
		/// <param name="connectionInfo"></param>
		/// <param name="authenticationId"></param>
		/// <returns></returns>
		public static ServerProxy GetServerProxy (ConnectionInfo connectionInfo, string authenticationId)
		{
			if (connectionInfo.AuthenticationType == AuthenticationType.NTLM)
			{
				ListDictionary properties = new ListDictionary();
				properties["useDefaultCredentials"] = true;
				properties["preauthenticate"] = true;

				// "http client" is the default name of an HttpClientChannel, and a second channel
				// with the same name cannot be registered. Any existing one is therefore
				// unregistered before the channel with default credentials and preauthentication
				// is registered.
				IChannel channel = ChannelServices.GetChannel("http client");
				if (channel != null)
				{
					ChannelServices.UnregisterChannel(channel);
				}

				HttpClientChannel client = new HttpClientChannel(properties, new SoapClientFormatterSinkProvider());
				ChannelServices.RegisterChannel(client, false);
			}

			string server = connectionInfo.ServerAddress.AbsoluteUri;
			
			if (connectionInfo.AuthenticationType != AuthenticationType.NTLM)
			{
				// Adds a slash only when one is missing, so an address ending in "/app" becomes
				// ".../app/RemoteActivationService.rem" and one ending in "/app/" is not doubled.
				if (!server.EndsWith("/"))
					server += "/";
				server += "RemoteActivationService.rem";
	
				// Set authentication credentials for channel
				object transparentProxy = Activator.GetObject(typeof(ServerConnectionPoint), server);
				SetChannelCredentialProperties(ChannelServices.GetChannelSinkProperties(transparentProxy), connectionInfo.Credentials);
			}

			// The UrlAttribute makes Activator.CreateInstance activate the object at the server
			// address rather than in this process.
			UrlAttribute url = new UrlAttribute(connectionInfo.ServerAddress.AbsoluteUri);

			ObjectHandle objectHandle = (ObjectHandle) Activator.CreateInstance(
				"VideoOS.Shared",
				"VideoOS.Shared.ServerConnectionPoint", 
				true, 
				BindingFlags.Instance | BindingFlags.Public, 
				null, 
				new object[] {connectionInfo.ServerAddress.Host}, 
				null, 
				new object[] {url}, null);
  
			ServerConnectionPoint connectionPoint = (ServerConnectionPoint) objectHandle.Unwrap();

			// Set authentication credentials for channel on connection point
			if (connectionInfo.AuthenticationType != AuthenticationType.NTLM)
			{
				// Sink properties belong to each proxy, so the credentials are set again on the
				// connection point proxy and, below, on the returned ServerProxy.
				SetChannelCredentialProperties(ChannelServices.GetChannelSinkProperties(connectionPoint), connectionInfo.Credentials);
			}
			
			ServerProxy serverProxy = connectionPoint.Authorize(authenticationId, true);

			// Set authentication credentials for channel on server connection point
			if (connectionInfo.AuthenticationType != AuthenticationType.NTLM)
			{
				SetChannelCredentialProperties(ChannelServices.GetChannelSinkProperties(serverProxy), connectionInfo.Credentials);
			}
			
			return serverProxy;
		}

		private static void SetChannelCredentialProperties(IDictionary channelProperties, CredentialCache credentials)
		{
			// Preauthenticate sends the credentials with the first request instead of waiting for
			// a challenge.
			channelProperties["credentials"] = credentials;
			channelProperties["preauthenticate"] = true;
		}
	}
}
