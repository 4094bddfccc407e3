/*
 * Registers the failover server as an identity client. A nested handler builds the registration
 * parameters from a client id kept in the failover config file, and writes the authorization
 * server address and client id back to that file. The registrar's constructor passes that handler,
 * a file-based secret provider in the secure data folder, and the service name to the base class.
 * Reading and writing each build their own FailoverConfigSettings rather than sharing one.
 */
using System;
using System.Xml;
using Failover.UACParts;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices;
using VideoOS.IdentityServer.Common;
using VideoOS.Vms.Utilities.Oem;
namespace VideoOS.Failover.CertificateRegistration
{
	public class FailoverClientEndpointRegistrar : ClientEndpointRegistrarBase
	{
		internal class FailoverParametersHandler : IRegistrationParametersHandler
		{
			private readonly string _clientName;

			public FailoverParametersHandler(string clientName)
			{
				_clientName = clientName;
			}

			public RegistrationParameters ReadRegistrationParameters(Uri authorizationServerAddress)
			{
				// The client id comes from the config file, or is freshly generated. The scopes
				// are always the fixed failover service scopes.
				return new RegistrationParameters(EnsureClientRegistrationId(), _clientName, ScopeConstants.FailoverServiceScopes, authorizationServerAddress);
			}

			/// <summary>
			/// An empty or absent stored id yields a new Guid on every call, and nothing is saved
			/// here. Only WriteRegistrationParameters persists it. A stored value that is not a
			/// Guid, such as "abc", throws and names the config path.
			/// </summary>
			private static Guid EnsureClientRegistrationId()
			{
				FailoverConfigSettings failoverConfigSettings = new FailoverConfigSettings(new FileService(), OemResources.Instance.FailoverServer);
				string clientRegistrationId = failoverConfigSettings.ClientRegistrationId;
				if (string.IsNullOrEmpty(clientRegistrationId))
				{
					return Guid.NewGuid();
				}
				if (Guid.TryParse(clientRegistrationId, out var result))
				{
					return result;
				}
				throw new InvalidOperationException("The value " + clientRegistrationId + " in " + failoverConfigSettings.FailoverConfigPath + " is not a valid client registration id.");
			}

			/// <summary>
			/// Null parameters or a null address throw before anything is written. A save that
			/// throws XmlException returns false, and other exceptions propagate.
			/// </summary>
			public bool WriteRegistrationParameters(RegistrationParameters parameters)
			{
				if (parameters == null)
				{
					throw new ArgumentNullException("parameters");
				}
				if (parameters.AuthorizationServerAddress == null)
				{
					throw new ArgumentNullException("parameters");
				}
				FailoverConfigSettings failoverConfigSettings = new FailoverConfigSettings(new FileService(), OemResources.Instance.FailoverServer);
				failoverConfigSettings.AuthorizationServerAddress = parameters.AuthorizationServerAddress.AbsoluteUri;
				failoverConfigSettings.ClientRegistrationId = parameters.ClientId.ToString();
				try
				{
					failoverConfigSettings.SaveSettings();
					return true;
				}
				catch (XmlException)
				{
					return false;
				}
			}
		}

		public FailoverClientEndpointRegistrar()
			: base(new FailoverParametersHandler("Failover Server"), new FileSecretProvider(OemResources.Instance.FailoverServer.SecureDataFolder, "idp.tmp", "idp.sec"), OemResources.Instance.FailoverServer.ServiceName)
		{
		}
	}
}
