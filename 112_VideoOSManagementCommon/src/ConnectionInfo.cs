using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Provides the connection info for connections to manager.
    /// </summary>
    internal class ConnectionInfo
    {
        /// <summary>
        /// Gets the binding.
        /// </summary>
        public Binding Binding { get; private set; }

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        public NetworkCredential Credentials { get; private set; }

        /// <summary>
        /// Gets the ServerUri.
        /// </summary>
        public Uri ServerUri { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is basic authentication.
        /// </summary>
        /// <value><c>true</c> if this instance is basic authentication; otherwise, <c>false</c>.</value>
        public bool IsBasicAuthentication { get; private set; }

        /// <summary>
        /// Create connection info based on uri, binding and credentials.
        /// </summary>
        /// <param name="serverUri">Uri</param>
        /// <param name="binding">Binding</param>
        /// <param name="credentials">Credentials</param>
        public ConnectionInfo(Uri serverUri, Binding binding, NetworkCredential credentials)
        {
            // Any binding other than exactly WSHttpBinding counts as basic authentication,
            // including subclasses of WSHttpBinding.
            bool isBasicAuthentication = binding.GetType() != typeof(WSHttpBinding);
            InitializeProperties(serverUri, isBasicAuthentication, binding, credentials);
        }

        /// <summary>
        /// Create connection info based on uri, authentication and credentials.
        /// </summary>
        /// <param name="serverUri">Uri</param>
        /// <param name="isBasicAuthentication">Is authentication basic authentication (Not Windows Authentication)</param>
        /// <param name="credentials">Credentials</param>
        public ConnectionInfo(Uri serverUri, bool isBasicAuthentication, NetworkCredential credentials)
        {
            Binding binding = GetBinding(isBasicAuthentication);
            InitializeProperties(serverUri, isBasicAuthentication, binding, credentials);
        }

        /// <summary>
        /// Create connection info based on uri, binding and credentials.
        /// </summary>
        /// <param name="serverUri">Uri</param>
        /// <param name="binding">Binding</param>
        /// <param name="credentials">Credentials</param>
        public ConnectionInfo(Uri serverUri, Binding binding, ClientCredentials credentials)
        {
            bool isBasicAuthentication = binding.GetType() != typeof(WSHttpBinding);
            // Credentials are converted with the same basic or Windows choice that was derived
            // from the binding type.
            NetworkCredential networkCredentials = ConvertToNetworkCredential(isBasicAuthentication, credentials);
            InitializeProperties(serverUri, isBasicAuthentication, binding, networkCredentials);
        }

        /// <summary>
        /// Create connection info based on uri, authentication and credentials.
        /// </summary>
        /// <param name="serverUri">Uri</param>
        /// <param name="isBasicAuthentication">Is authentication basic authentication (Not Windows Authentication)</param>
        /// <param name="credentials">Credentials</param>
        public ConnectionInfo(Uri serverUri, bool isBasicAuthentication, ClientCredentials credentials)
        {
            Binding binding = GetBinding(isBasicAuthentication);
            NetworkCredential networkCredentials = ConvertToNetworkCredential(isBasicAuthentication, credentials);

            InitializeProperties(serverUri, isBasicAuthentication, binding, networkCredentials);
        }

        private void InitializeProperties(Uri serverUri, bool isBasicAuthentication, Binding binding, NetworkCredential credentials)
        {
            this.ServerUri = serverUri;
            this.Binding = binding;
            this.Credentials = credentials;
            this.IsBasicAuthentication = isBasicAuthentication;
        }

        private static Binding GetBinding(bool isBasicBinding)
        {
            // Basic mode requires HTTPS, because transport security sends credentials in the HTTP
            // header. Windows mode uses message-level security over WSHttpBinding.
            if (isBasicBinding)
            {
                return new BasicHttpBinding
                {
                    Security = { Mode = BasicHttpSecurityMode.Transport, Transport = { ClientCredentialType = HttpClientCredentialType.Basic } },
                    MaxBufferPoolSize = 512 * 1024,
                    MaxReceivedMessageSize = int.MaxValue,
                    ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                };
            }

            // Both bindings accept messages up to int.MaxValue bytes with maximum reader quotas,
            // so large configuration payloads are not rejected by default limits.
            return new WSHttpBinding
            {
                Security = { Message = { ClientCredentialType = MessageCredentialType.Windows } },
                MaxBufferPoolSize = 512 * 1024,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
            };
        }

        /// <summary>
        /// Method to convert the credentials to the NetworkCredential type.
        /// </summary>
        /// <param name="isBasicAuthentication">Is the authentication Basic</param>
        /// <param name="credentials">The credentials</param>
        private static NetworkCredential ConvertToNetworkCredential(bool isBasicAuthentication, ClientCredentials credentials)
        {
            if (!isBasicAuthentication)
            {
                // Windows mode uses the stored Windows credential as it is and ignores the user
                // name fields.
                return credentials.Windows.ClientCredential;
            }

            // A user name with no backslash becomes a credential with no domain.
            if (!credentials.UserName.UserName.Contains("\\"))
            {
                return new NetworkCredential(credentials.UserName.UserName, credentials.UserName.Password);
            }
           
            string domain = credentials.UserName.UserName.Split('\\')[0];
            return new NetworkCredential(credentials.UserName.UserName.Split('\\')[1], credentials.UserName.Password, domain);
        }
    }
}
