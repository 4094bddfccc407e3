/*
 * Builds the WCF service hosts for the Transact web services on a fixed HTTP port at the machine's
 * name, with either a message-secured WSHttpBinding or a BasicHttpBinding. Both bindings share
 * large message and reader quotas, a receive timeout and throttling limits. Timeout and
 * concurrency are read from AppSettings each time they are requested, falling back to defaults.
 * Creating a host adds one endpoint, metadata and throttling behaviors, and a raised object-graph
 * limit, but does not open the host.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

namespace VideoOS.Transact.Server.Service
{
    using ServiceHost = System.ServiceModel.ServiceHost;

    internal static class WebServiceSettings
    {
        public static int PluginWebServicePort
        {
            get
            {
                // Do not permit configuration of this in AppSettings; any other transact client which does not depend on the
                // transact server will have no idea what the actual port number is, and the point of defining it here is for
                // clients to be able to rely on being able to hardcode it.
                return 22331;
            }
        }

        private const int DefaultConcurrentConnections = 100;
        /// <summary>
        /// A missing or non-numeric "TransactWebServiceConcurrentConnections" setting yields 100.
        /// Any integer that parses, including zero or a negative value, is returned as is.
        /// </summary>
        public static int ConcurrentConnections
        {
            get
            {
                if (!Int32.TryParse(ConfigurationManager.AppSettings["TransactWebServiceConcurrentConnections"], out int result))
                {
                    return DefaultConcurrentConnections;
                }

                return result;
            }
        }

        private static readonly TimeSpan DefaultReceiveTimeout = TimeSpan.FromMinutes(2);
        /// <summary>
        /// The setting is in milliseconds: "30000" gives 30 seconds, and a missing or non-numeric
        /// value gives 2 minutes.
        /// </summary>
        public static TimeSpan ReceiveTimeout
        {
            get
            {
                if (!Int32.TryParse(ConfigurationManager.AppSettings["TransactWebServiceReceiveTimeout"], out int timeoutMillisec))
                {
                    return DefaultReceiveTimeout;
                }

                return TimeSpan.FromMilliseconds(timeoutMillisec);
            }
        }

        // Buffersize is hardcoded to be as large as possible
        private const int MessageBufferSize = 500000000;

        public static ServiceHost CreateServiceHostWithWSHttpBinding(Type serviceType, object serviceInstance, string servicePath, string spnName)
        {
            var binding = CreateServerWSHttpBinding();
            return CreateServiceHost(serviceType, serviceInstance, servicePath, binding, spnName);
        }

        public static ServiceHost CreateServiceHostWithBasicHttpBinding(Type serviceType, object serviceInstance, string servicePath)
        {
            var binding = CreateServerBasicHttpBinding();
            return CreateServiceHost(serviceType, serviceInstance, servicePath, binding);
        }

        private static ServiceHost CreateServiceHost(Type serviceType, object serviceInstance, string servicePath, Binding binding, string spnName = null)
        {
            var baseUri = new UriBuilder(Uri.UriSchemeHttp, Environment.MachineName, PluginWebServicePort, servicePath).Uri;
            // WCF requires a service passed as an instance to be marked
            // InstanceContextMode.Single, as TransactAdminService is, or opening the host fails.
            var svcHost = new ServiceHost(serviceInstance, baseUri);
            try
            {
                var svcEp = svcHost.AddServiceEndpoint(serviceType, binding, baseUri);
                if (spnName != null)
                {
                    // Only the WSHttpBinding path passes an SPN. The endpoint address is rebuilt
                    // at the same URI with that SPN as its identity.
                    svcEp.Address = new EndpointAddress(baseUri, EndpointIdentity.CreateSpnIdentity(spnName));
                }
                AddServiceBehaviors(svcHost.Description.Behaviors);

                SetMaxItemsInObjectGraph(svcHost.Description.Endpoints);

                return svcHost;
            }
            catch
            {
                ((IDisposable)svcHost).Dispose();
                // Any failure while configuring disposes the half-built host, then rethrows with
                // the original stack. The cast is needed because ServiceHost implements
                // IDisposable explicitly.
                throw;
            }
        }

        private static WSHttpBinding CreateServerWSHttpBinding()
        {
            // Windows credentials secure each message. NegotiateServiceCredential lets clients get
            // the service credential by negotiation, and with EstablishSecurityContext false no
            // security session is kept, so each message is secured on its own.
            var binding = new WSHttpBinding(SecurityMode.Message)
            {
                ReceiveTimeout = ReceiveTimeout,
                MaxReceivedMessageSize = MessageBufferSize,
                MaxBufferPoolSize = MessageBufferSize,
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
                ReaderQuotas =
                {
                    MaxArrayLength = MessageBufferSize,
                    MaxBytesPerRead = MessageBufferSize,
                    MaxNameTableCharCount = MessageBufferSize,
                    MaxDepth = MessageBufferSize,
                    MaxStringContentLength = MessageBufferSize
                }
            };
            return binding;
        }

        private static BasicHttpBinding CreateServerBasicHttpBinding()
        {
            // Buffered BasicHttpBinding needs MaxBufferSize equal to MaxReceivedMessageSize, so
            // both use the same constant. This binding sets no security mode.
            var binding = new BasicHttpBinding
            {
                ReceiveTimeout = ReceiveTimeout,
                MaxReceivedMessageSize = MessageBufferSize,
                MaxBufferSize = MessageBufferSize,
                MaxBufferPoolSize = MessageBufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = MessageBufferSize,
                    MaxBytesPerRead = MessageBufferSize,
                    MaxNameTableCharCount = MessageBufferSize,
                    MaxDepth = MessageBufferSize,
                    MaxStringContentLength = MessageBufferSize
                }
            };
            return binding;
        }

        private static void AddServiceBehaviors(Collection<IServiceBehavior> behaviors)
        {
            // HttpGetEnabled serves service metadata over HTTP GET at the base address.
            var metadataBehavior = new ServiceMetadataBehavior
            {
                HttpGetEnabled = true
            };
            behaviors.Add(metadataBehavior);

            // All three limits come from ConcurrentConnections, which reads the config each time.
            // With the default of 100 this allows 100 calls, 100 sessions and 200 instances.
            var throttlingBehavior = new ServiceThrottlingBehavior
            {
                MaxConcurrentCalls = ConcurrentConnections,
                MaxConcurrentSessions = ConcurrentConnections,
                MaxConcurrentInstances = ConcurrentConnections * 2
            };
            behaviors.Add(throttlingBehavior);
        }

        private const int MaxItemsInObjectGraph = 1000000;
        /// <summary>
        /// Visits every operation of every endpoint's contract. Operations without a
        /// DataContractSerializerOperationBehavior are left unchanged, and the others get a limit
        /// of one million items per serialized object graph.
        /// </summary>
        private static void SetMaxItemsInObjectGraph(IEnumerable<ServiceEndpoint> endpoints)
        {
            if (endpoints == null)
            {
                throw new ArgumentNullException("endpoints");
            }

            // Find the DataContractSerializerOperationBehaviors and set
            // the value to a more generous value.
            foreach (var endpoint in endpoints)
            {
                foreach (var operationDescription in endpoint.Contract.Operations)
                {
                    var behaviour = operationDescription.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;

                    if (behaviour != null)
                    {
                        behaviour.MaxItemsInObjectGraph = MaxItemsInObjectGraph;
                    }
                }
            }
        }
    }
}
