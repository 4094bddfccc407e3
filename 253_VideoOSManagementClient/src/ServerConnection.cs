/*
 * Defines the concrete connection, which registers its eight service proxies when constructed and
 * sets the server name and, optionally, explicit user credentials on the inherited settings. Each
 * constructor calls InitializeDefaults exactly once, because registering a proxy type twice would
 * make the dictionary throw.
 */
using System.Net;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
	public sealed class ServerConnection : ConnectionManager
	{
		public ServerConnection()
		{
			InitializeDefaults();
		}

		public ServerConnection(string serverName)
		{
			ServerName = serverName;
			InitializeDefaults();
		}

		public ServerConnection(string serverName, string userName, string password)
		{
			InitializeDefaults();
			try
			{
				ServerName = serverName;
				// If a setter rejects its value with InvalidPropertyValueException, it is rethrown
				// as InvalidArgumentException for the caller.
				ConnectAsUser = true;
				ConnectAsUserName = userName;
				ConnectAsUserPassword = password;
			}
			catch (InvalidPropertyValueException ex)
			{
				throw new InvalidArgumentException(ex.Message, ex);
			}
		}

		public ServerConnection(string serverName, string userName, System.Security.SecureString password)
		{
			InitializeDefaults();
			try
			{
				ServerName = serverName;
				ConnectAsUser = true;
				ConnectAsUserName = userName;
				// The SecureString is passed through EncryptionUtil.DecryptSecureString, and the
				// resulting string is stored like the plain-password overload.
				ConnectAsUserPassword = EncryptionUtil.DecryptSecureString(password);
			}
			catch (InvalidPropertyValueException ex)
			{
				throw new InvalidArgumentException(ex.Message, ex);
			}
		}

		private void InitializeDefaults()
		{
			InitializeProxies();
		}

		private void InitializeProxies()
		{
			// ServerClient must be registered, because IsOpen and InternalConnect look it up
			// directly.
			RegisterClientProxy<ServerClient>(new ServerClient(this));
			RegisterClientProxy<SecurityClient>(new SecurityClient(this));
			RegisterClientProxy<ManagementServerClient>(new ManagementServerClient(this));
			RegisterClientProxy<FailoverServerClient>(new FailoverServerClient(this));
			RegisterClientProxy<RecordingServerClient>(new RecordingServerClient(this));
			RegisterClientProxy<MediaStorageClient>(new MediaStorageClient(this));
			RegisterClientProxy<DeviceClient>(new DeviceClient(this));
			RegisterClientProxy<ViewerClientClient>(new ViewerClientClient(this));
		}

		internal NetworkCredential GetCredentials()
		{
			// The as cast yields null if the default credentials are not a NetworkCredential.
			return CredentialCache.DefaultCredentials as NetworkCredential;
		}
	}
}
