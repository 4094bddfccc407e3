/*
 * Supplies WCF binding settings for the LPR web services. Port, concurrent connection count and
 * receive timeout are read from appSettings on every access, falling back to fixed defaults when a
 * key is missing or not an integer. The two binding factories share that timeout and one size
 * limit for messages, buffer pool and reader quotas. SetMaxItemsInObjectGraph raises the
 * serializer's object-count limit on endpoints that have already been built.
 */
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

namespace VideoOS.LPR.Common.WCF
{
    public static class WebServiceSettings
    {
        private const int _defaultWebServicePort = 22334;
        private const int _defaultConcurrentConnections = 100;
        /// <summary>
        /// In milliseconds: 120 * 1000 = 120000, which TimeSpan.FromMilliseconds turns into two
        /// minutes.
        /// </summary>
        private const int _defaultReceiveTimeout = 120 * 1000;
        /// <summary>
        /// 500000000 bytes, about 477 MB, applied to message size, buffer pool and every reader
        /// quota, including MaxDepth, which counts nesting levels rather than bytes.
        /// </summary>
        private const int _messageBufferSize = 500000000;
        private const int _maxItemsInObjectGraph = 1000000;

        public static int ServerWebServicePort
        {
            get
            {
                var defaultport = ConfigurationManager.AppSettings["LPRWebServicePort"];
                // TryParse fails on a missing key (null) or non-numeric text; any value that does
                // parse, including zero or a negative number, is returned unchanged.
                if (!int.TryParse(defaultport, out var port))
                {
                    return _defaultWebServicePort; //default port number if failed to parse from config
                }

                return port;
            }
        }

        /// <summary>
        /// Fixed value, unlike ServerWebServicePort; no appSettings key overrides it.
        /// </summary>
        public static int PluginWebServicePort => 22331;

        public static int ConcurrentConnections
        {
            get
            {
                var defaultport = ConfigurationManager.AppSettings["LPRWebServiceConcurrentConnections"];
                if (!int.TryParse(defaultport, out var connections))
                {
                    return _defaultConcurrentConnections;
                }

                return connections;
            }
        }
        public static int ReceiveTimeout
        {
            get
            {
                var defaultport = ConfigurationManager.AppSettings["LPRWebServiceReceiveTimeout"];
                if (!int.TryParse(defaultport, out var timeout))
                {
                    return _defaultReceiveTimeout;
                }

                return timeout;
            }
        }

        public static WSHttpBinding CreateServerWSHttpBinding()
        {
            // Message security with Windows credentials. Because EstablishSecurityContext is
            // false, each message is secured on its own rather than through a security-context
            // session.
            return new WSHttpBinding(SecurityMode.Message)
            {
                ReceiveTimeout = System.TimeSpan.FromMilliseconds(ReceiveTimeout),
                Security =
                {
                    Message =
                    {
                        AlgorithmSuite = SecurityAlgorithmSuite.Default,
                        ClientCredentialType = MessageCredentialType.Windows,
                        NegotiateServiceCredential = true,
                        EstablishSecurityContext = false
                    }
                },
                MaxReceivedMessageSize = _messageBufferSize,
                MaxBufferPoolSize = _messageBufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = _messageBufferSize,
                    MaxBytesPerRead = _messageBufferSize,
                    MaxNameTableCharCount = _messageBufferSize,
                    MaxDepth = _messageBufferSize,
                    MaxStringContentLength = _messageBufferSize
                }
            };
        }

        public static BasicHttpBinding CreateServerBasicHttpBinding()
        {
            // Same timeout and size limits as the WSHttpBinding above, but with BasicHttpBinding's
            // default security mode, which is None.
            return new BasicHttpBinding()
            {
                ReceiveTimeout = System.TimeSpan.FromMilliseconds(ReceiveTimeout),
                MaxReceivedMessageSize = _messageBufferSize,
                MaxBufferPoolSize = _messageBufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = _messageBufferSize,
                    MaxBytesPerRead = _messageBufferSize,
                    MaxNameTableCharCount = _messageBufferSize,
                    MaxDepth = _messageBufferSize,
                    MaxStringContentLength = _messageBufferSize
                }
            };
        }

        /// <summary>
        /// Changes only operations that already carry a DataContractSerializerOperationBehavior.
        /// The limit takes effect when the service host opens, so this has to be called before
        /// that.
        /// </summary>
        public static void SetMaxItemsInObjectGraph(IEnumerable<ServiceEndpoint> endpoints)
        {
            foreach (var se in endpoints)
            {
                foreach (var op in se.Contract.Operations)
                {
                    var dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = _maxItemsInObjectGraph;
                    }
                }
            }
        }
    }
}
