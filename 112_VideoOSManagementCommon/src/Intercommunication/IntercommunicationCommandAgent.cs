/*
 * Builds certificate-secured WCF clients for the central server's intercommunication service and
 * uses them to generate reports. The constructor decrypts an embedded server certificate and adds
 * it to the current user's TrustedPeople store. Each client loads an embedded client certificate
 * the same way and validates the server by peer trust against that store, so an agent must have
 * been constructed first. GenerateReport builds a fresh client per attempt, can attach a behavior
 * whose inspector adds a session id header to every request, retries other failures once, and
 * always closes or aborts the client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.Text;

namespace VideoOS.Management.Common.Intercommunication
{
    /// <summary>
    /// Acts only on the client side: it hooks a header-adding inspector into the client runtime and
    /// leaves validation, binding parameters and dispatch untouched.
    /// </summary>
    public class CustomHeaderEndpointBehavior : IEndpointBehavior
    {
        private IEnumerable<MessageHeaderFactoryMethod> _factoryMethods;

        public CustomHeaderEndpointBehavior(params MessageHeaderFactoryMethod[] factoryMethods)
        {
            _factoryMethods = factoryMethods;
        }

        public void Validate(ServiceEndpoint endpoint)
        { }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        { }

        /// <summary>
        /// WCF calls this when the channel factory opens, so the behavior must be on the endpoint
        /// before the first call for its headers to be sent.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (clientRuntime == null)
                throw new ArgumentException("clientRuntime was null");

            clientRuntime.MessageInspectors.Add(new CustomHeaderMessageInspector(_factoryMethods));
        }
    }

    internal class CustomHeaderMessageInspector : IClientMessageInspector
    {
        private IEnumerable<MessageHeaderFactoryMethod> _factoryMethods;

        public CustomHeaderMessageInspector(IEnumerable<MessageHeaderFactoryMethod> factoryMethods)
        {
            _factoryMethods = factoryMethods;
        }

        /// <summary>
        /// Runs every factory once per outgoing request and adds whatever header it returns; a null
        /// result means that factory adds nothing to this message.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            var message = request;
            if (message == null)
                throw new ArgumentException("request was null");

            foreach (var method in _factoryMethods)
            {
                var header = method();
                if (header != null)
                    message.Headers.Add(header);
            }

            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        { }
    }

    public class IntercommunicationCommandAgent
    {
        #region Private fields

        /// <summary>
        /// Used as both the DES key and the IV when decrypting the embedded certificate resources.
        /// </summary>
        private const string KEY = "CHANGEME";
        /// <summary>
        /// Milliseconds the server is given to generate a report; GenerateReport sets the channel
        /// timeout higher than this.
        /// </summary>
        private const int EVENT_SERVER_TIMEOUT = 120 * 1000;
        private const int MAX_ITEMS_IN_OBJECT_GRAPH = 1000000;
        private const int MESSAGE_BUFFER_SIZE = 500000000;

        private readonly int DEFAULT_RETRY_COUNT = 2;

        #endregion

        #region Construction

        /// <summary>
        ///  Constructor
        /// </summary>
        public IntercommunicationCommandAgent()
        {
            //Adding Central Master Server Certificate to TrustedPeople Store, to Open WCF Sessions with Central
            Assembly assy = Assembly.GetAssembly(typeof(IntercommunicationCommandAgent));
            // The resource name is the assembly name followed by the resource's folder path; if no
            // resource matches, the stream is null and reading its Length throws.
            string resource = string.Format(CultureInfo.InvariantCulture, "{0}.ServiceClients.Intercommunication.CalbeviaCentralServerSide.public.cer", assy.GetName().Name);
            using (Stream stream = assy.GetManifestResourceStream(resource))
            {
                int length = (int)stream.Length;
                byte[] bufferencripted = new byte[length];
                using (BufferedStream sr = new BufferedStream(stream))
                    sr.Read(bufferencripted, 0, length);
                // The resource is stored DES-encrypted; the decrypted bytes are the certificate
                // imported below.
                byte[] bufferdecripted = DesDecrypt(bufferencripted, Encoding.ASCII.GetBytes(KEY), Encoding.ASCII.GetBytes(KEY));
                using (X509Store store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser))
                {
                    using (X509Certificate2 sslcertificate1 = new X509Certificate2())
                    {
                        store.Open(OpenFlags.ReadWrite);
                        sslcertificate1.Import(bufferdecripted);
                        store.Add(sslcertificate1);
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts with DES in the provider's default mode and padding; the output is never longer
        /// than the input, so one buffer of data.Length holds it and is then trimmed to the bytes
        /// actually read.
        /// </summary>
        private static byte[] DesDecrypt(byte[] data, byte[] desKey, byte[] desIV)
        {
            using (MemoryStream outStream = new MemoryStream(data))
            {
                var desObj = new DESCryptoServiceProvider();
                var desDecryptor = desObj.CreateDecryptor(desKey, desIV);
                using (CryptoStream desEncrypted = new CryptoStream(outStream, desDecryptor, CryptoStreamMode.Read))
                using (var desEncryptedStream = new BufferedStream(desEncrypted))
                {
                    byte[] decriptData = new byte[data.Length];
                    var bytesRead = desEncryptedStream.Read(decriptData, 0, data.Length);
                    var bytesOut = new byte[bytesRead];
                    Array.Copy(decriptData, bytesOut, bytesRead);
                    return bytesOut;
                }
            }
        }


        /// <summary>
        /// Returns a new, unopened client for a single call; the caller must close or abort it.
        /// </summary>
        private static InterCommunicationCommandClient CreateIntercommunicationCommandClient(string serverAddress, int timeout)
        {
            var baseUri = new UriBuilder(serverAddress);
            baseUri.Path = "Central/InterCommunication";

            // The server certificate must carry this DNS name, or the message security handshake
            // rejects the service.
            EndpointIdentity userIdentity = EndpointIdentity.CreateDnsIdentity(@"CalbeviaCentralServerSide");
            EndpointAddress endpoint = new EndpointAddress(baseUri.Uri, userIdentity);

            // Message-level security with certificate credentials; all four timeouts share one
            // value, and replies up to MESSAGE_BUFFER_SIZE bytes are accepted.
            var client = new InterCommunicationCommandClient(new WSHttpBinding(SecurityMode.Message)
            {
                Security =
                {
                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.Certificate,
                    },
                },
                CloseTimeout = TimeSpan.FromMilliseconds(timeout),
                OpenTimeout = TimeSpan.FromMilliseconds(timeout),
                ReceiveTimeout = TimeSpan.FromMilliseconds(timeout),
                SendTimeout = TimeSpan.FromMilliseconds(timeout),
                MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE,
            }, endpoint);

            // The binding's size limit does not cover serializer object counts, so each
            // operation's MaxItemsInObjectGraph is raised here to let large reports deserialize.
            foreach (OperationDescription op in client.Endpoint.Contract.Operations)
            {
                var dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS_IN_OBJECT_GRAPH;
                }
            }

            Assembly assy = Assembly.GetAssembly(typeof(IntercommunicationCommandAgent));
            string resource = string.Format(CultureInfo.InvariantCulture, "{0}.ServiceClients.Intercommunication.CalbeviaCentralClientSide.private.pfx", assy.GetName().Name);
            using (Stream stream = assy.GetManifestResourceStream(resource))
            {
                int length = (int)stream.Length;
                byte[] bufferencripted = new byte[length];
                using (BufferedStream sr = new BufferedStream(stream))
                    sr.Read(bufferencripted, 0, length);
                byte[] bufferdecripted = DesDecrypt(bufferencripted, Encoding.ASCII.GetBytes(KEY), Encoding.ASCII.GetBytes(KEY));
                X509Certificate2 clientCert = new X509Certificate2();
                clientCert.Import(bufferdecripted);
                // This certificate authenticates the client to the server; it is not added to any
                // store.
                client.ClientCredentials.ClientCertificate.Certificate = clientCert;
            }

#pragma warning disable 618
            // Peer trust accepts the server certificate only if it is in TrustedPeople, which the
            // constructor fills, and the next line points that check at the current user's stores.
            client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.PeerTrust;
            client.ClientCredentials.ServiceCertificate.Authentication.TrustedStoreLocation = StoreLocation.CurrentUser;
#pragma warning restore 618

            return client;
        }
        #endregion

        /// <summary>
        /// Generate report by IntercommunicationReportRequest
        /// </summary>
        /// <param name="serverAddress">Address to Central (For example, https://127.0.0.1/)</param>
        /// <param name="token">Login token</param>
        /// <param name="culture">Regional region of client (For example, ru-RU, en-EN</param>
        /// <param name="timeZone">Time zone of client computer</param>
        /// <param name="wcfSessionId">WCF session ID of client</param>
        /// <param name="request">Request containing filter properties</param>       
        /// <returns>Report object</returns>
        public IntercommunicationReport GenerateReport(string serverAddress, string token, string culture, TimeZoneInfo timeZone, Guid wcfSessionId, IntercommunicationReportRequest request)
        {
            if (timeZone == null)
            {
                throw new ArgumentNullException("timeZone");
            }
            // The channel timeout is 140000 ms, 20 seconds longer than the 120000 ms passed to the
            // server, so the server's own timeout can come back as a reply before the channel
            // gives up.
            int timeout = EVENT_SERVER_TIMEOUT + 20000;
            int retryCount = DEFAULT_RETRY_COUNT;
            while (true)
            {
                // A new client is built on every attempt because a client whose call failed may be
                // faulted and cannot be reused.
                var client = CreateIntercommunicationCommandClient(serverAddress, timeout);
                // With an empty session id no behavior is added, so requests go out without the
                // client-session-id header.
                if (wcfSessionId != Guid.Empty)
                {
                    client.ChannelFactory.Endpoint.Behaviors.Add(
                        new CustomHeaderEndpointBehavior(
                        () =>
                        {
                            var clientSessionId = new MessageHeader<string>(wcfSessionId.ToString());
                            return clientSessionId.GetUntypedHeader("client-session-id", "csid");
                        }));
                }
                try
                {
                    return client.GenerateReportToken(token, culture, timeZone.Id, request, EVENT_SERVER_TIMEOUT);
                }
                catch (EndpointNotFoundException)
                {
                    // An unreachable endpoint is not retried; the exception propagates at once.
                    throw;
                }
                catch (FaultException<IntercommunicationServiceFault>)
                {
                    // Faults sent by the service itself are rethrown without retrying.
                    throw;
                }
                catch (Exception)
                {
                    // Any other failure uses up one attempt: starting from 2, the first failure
                    // leaves 1 and loops again, the second reaches 0 and rethrows.
                    retryCount--;
                    if (retryCount <= 0)
                    {
                        throw;
                    }
                }
                finally
                {
                    try
                    {
                        // A Created or Opened client can be closed gracefully; in any other state,
                        // such as Faulted, Close would throw, so the client is aborted instead.
                        if (client.State == CommunicationState.Opened || client.State == CommunicationState.Created)
                        {
                            client.Close();
                        }
                        else
                        {
                            client.Abort();
                        }
                    }
                    catch (Exception)
                    {
                        // ignore exceptions - there is nothing we can do about them
                    }
                }
            }
        }
    }
}
