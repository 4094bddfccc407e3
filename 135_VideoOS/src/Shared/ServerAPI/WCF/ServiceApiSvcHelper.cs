/*
 * Builds WCF bindings and fills in client credentials for a server address, choosing one of two
 * schemes from the supplied credentials. GetBinding and SetCredentials both call IsBasicUser,
 * which asks the credentials for a Basic credential at the server's scheme-host-port root. A
 * non-null answer selects HTTP Basic over transport security; otherwise Windows message security
 * is used. The four binding timeouts can be overridden from app settings. Callers should pass the
 * same credentials and address to both methods so that the binding and the credentials agree.
 */
using System;
using System.Configuration;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace VideoOS.Shared.ServerAPI.WCF
{
    internal class ServiceApiSvcHelper
    {
		internal static Binding GetBinding(ICredentials credentials, Uri serverAddress)
		{
			var isBasicUser = IsBasicUser(credentials, serverAddress);

			Binding wsBinding;

			if (isBasicUser)
			{
				// Transport mode requires an HTTPS server address, and buffer and reader quotas
				// are raised to their maximum so that large responses are not rejected.
				wsBinding = new BasicHttpBinding
				{
					Security =
					{
						Mode = BasicHttpSecurityMode.Transport,
						Transport = { ClientCredentialType = HttpClientCredentialType.Basic }
					},
					MaxBufferPoolSize = Int32.MaxValue,
					MaxReceivedMessageSize = Int32.MaxValue,
					ReaderQuotas = XmlDictionaryReaderQuotas.Max,
				};
			}
			else
			{
				// Uses Windows message security for callers that have no Basic credential.
				wsBinding = new WSHttpBinding
				{
					Security =
					{
						Message = { ClientCredentialType = MessageCredentialType.Windows }
					},
					MaxBufferPoolSize = Int32.MaxValue,
					MaxReceivedMessageSize = Int32.MaxValue,
					ReaderQuotas = XmlDictionaryReaderQuotas.Max,
				};
			}

            // Each timeout keeps the binding's own default when its app-setting key is missing,
            // blank or unparsable; for example, a value of 00:02:00 gives two minutes.
            var sendTimeout = ReadSendTimeout("WCFCommunication.SendTimeout", wsBinding.SendTimeout);
            var openTimeout = ReadSendTimeout("WCFCommunication.OpenTimeout", wsBinding.OpenTimeout);
            var closeTimeout = ReadSendTimeout("WCFCommunication.CloseTimeout", wsBinding.CloseTimeout);
            var receiveTimeout = ReadSendTimeout("WCFCommunication.ReceiveTimeout", wsBinding.ReceiveTimeout); 

            wsBinding.SendTimeout = sendTimeout;
            wsBinding.OpenTimeout = openTimeout;
            wsBinding.CloseTimeout = closeTimeout;
            wsBinding.ReceiveTimeout = receiveTimeout;

            return wsBinding;
		}

        /// <summary>
        /// Reads the send timeout.
        /// Configuration Sample WCFCommunicationSendTimeout: this is the time the WCF framework will wait for the server to respond).
        /// Key name: WCFCommunication.SendTimeout
        /// Value Sample: 00:01:00 (value in format HH:MM:SS)) 
        /// </summary>
        private static TimeSpan ReadSendTimeout(string key, TimeSpan defaultValue)
        {
            TimeSpan resultValue;
            var readSendTimeout = ConfigurationManager.AppSettings[key];
            if (!string.IsNullOrWhiteSpace(readSendTimeout) && TimeSpan.TryParse(readSendTimeout, out resultValue))
            {
                return resultValue;
            }

            return defaultValue;
        }

		internal static bool IsBasicUser(ICredentials credentials, Uri serverAddress)
		{
			var hostName = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port).Uri;
			
			// if not, we are using the default system credentials and we need to change the management server client to negotiate authentication
			var networkCredential = credentials.GetCredential(hostName, "Basic");
			if (networkCredential != null) // Basic User
				return true;

			return false;
		}

		internal static void SetCredentials(System.ServiceModel.Description.ClientCredentials clientCredentials, ICredentials credentials, Uri serverAddress)
        {
            var isBasicUser = IsBasicUser(credentials, serverAddress);

			if (isBasicUser)
			{
                var hostName = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port).Uri;
				// Repeats IsBasicUser's lookup with the same root URI to get the credential
				// itself, whose name and password are copied into the WCF credentials.
				var networkCredential = credentials.GetCredential(hostName, "Basic");
				// Format domain\username used if domain specified
				var name = string.IsNullOrEmpty(networkCredential.Domain) ? networkCredential.UserName : $"{networkCredential.Domain}\\{networkCredential.UserName}";
				clientCredentials.UserName.UserName = name;
				clientCredentials.UserName.Password = networkCredential.Password;
			}
			else
			{
				// default windows credentials
				clientCredentials.Windows.ClientCredential = credentials.GetCredential(serverAddress, "Negotiate");
			}
			
			// Turns off interactive credential prompting, so the client uses only the credentials
			// set above.
			clientCredentials.SupportInteractive = false;
		}


	}
}
