/*
 * Wraps a WCF channel to the management server's data-collection service so that each public call
 * goes through one retry wrapper under a single lock. A constructor builds the channel factory and
 * proxy, and the wrapper serializes calls. If a call fails with a communication or disposed-object
 * error, the wrapper rebuilds the factory and proxy and repeats the call once. Faults raised by
 * the service itself are passed straight back to the caller. Dispose closes the factory, falling
 * back to Abort when Close fails.
 */
using System;
using System.ServiceModel;
using System.Net;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal class ManagementServerWebServiceClient : IDisposable
    {
        /// <summary>
        /// Replaced on every rebuild; the previous instance is closed or aborted before the new one
        /// is assigned.
        /// </summary>
        private ChannelFactory<IDataCollection> _factory;
        /// <summary>
        /// Proxy created from _factory; it is recreated together with _factory, so calls always go
        /// through the latest channel.
        /// </summary>
        private IDataCollection _dataCollectionSvc;
        /// <summary>
        /// Guards both the service call and any rebuild, so one thread cannot swap the proxy while
        /// another is using it.
        /// </summary>
        private object _lock;
        /// <summary>
        /// Kept so that InitializeFactory can rebuild the endpoint from the same address after a
        /// broken connection.
        /// </summary>
        string _managementServerAddress;

        /// <summary>
        /// Uses the given address; an exception from InitializeFactory propagates, so no instance
        /// exists without a proxy.
        /// </summary>
        public ManagementServerWebServiceClient(string managementServerAddress)
        {
            _managementServerAddress = managementServerAddress;
            InitializeFactory();
            _lock = new object();
        }
        /// <summary>
        /// Same as the other constructor, but takes the address from Config.
        /// </summary>
        public ManagementServerWebServiceClient()
        {
            _managementServerAddress = Config.ManagementServerAddress;
            InitializeFactory();
            _lock = new object();
        }

        /// <summary>
        /// Called once by a constructor and again from CallWithRetry while _lock is held. It tears
        /// down any existing factory before creating a replacement.
        /// </summary>
        private void InitializeFactory()
        {
            // Close is tried first for an orderly shutdown; a faulted, invalid-state or timed-out
            // close falls back to Abort so the old factory's resources are still released.
            if (_factory != null)
            {
                try
                {
                    _factory.Close();
                }
                catch (InvalidOperationException)
                {
                    _factory.Abort();
                }
                catch (CommunicationObjectFaultedException)
                {
                    _factory.Abort();
                }
                catch (TimeoutException)
                {
                    _factory.Abort();
                }
            }

            // The binding settings come from the named binding section in the application
            // configuration; only the credential type is overridden here.
            WSHttpBinding httpBinding = new WSHttpBinding("HttpDataCollectorService");
            httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;

            // Current network credential used to make the call to the web service
            var clientCredentials = (NetworkCredential)CredentialCache.DefaultCredentials;

            // Definition of the web service
            var address = new UriBuilder(_managementServerAddress).Uri;
            Exception initException = null;

            try
            {
                // The SPN derived from the address becomes the endpoint identity, which Windows
                // message security uses to authenticate the server.
                string spn = SpnFactory.GetSpn(address);
                EndpointAddress epAddress = new EndpointAddress(address, EndpointIdentity.CreateSpnIdentity(spn));
                _factory = new ChannelFactory<IDataCollection>(httpBinding, epAddress);

                // Credentials to be used on call
                _factory.Credentials.Windows.ClientCredential = clientCredentials;
                // Allows interactive credential negotiation when the default credentials alone are
                // not enough.
                _factory.Credentials.SupportInteractive = true;

                // proxy to be used for data collection service
                _dataCollectionSvc = _factory.CreateChannel();
            }
            catch (Exception ex)
            {
                // Any failure while creating the factory or proxy surfaces to the caller. In the
                // retry path this exception replaces the one that triggered the rebuild.
                initException = ex;
                throw initException;
            }
        }

        /// <summary>
        /// Returns the value produced by the service; like every call below, it is routed through
        /// CallWithRetry for locking and a single reconnect attempt.
        /// </summary>
        internal int RegisterDataCollector(string applicationId, string hostName)
        {
            return (int)CallWithRetry(() => _dataCollectionSvc.RegisterDataCollector(applicationId, hostName));
        }

        internal int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
        {
            return (int)CallWithRetry(() => _dataCollectionSvc.RegisterDataCollectorWithVersion(applicationId, hostName, version));
        }

        internal int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
        {
            return (int)CallWithRetry(() => _dataCollectionSvc.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName, version));
        }

        internal DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
        {
            return (DataCollectorConfiguration)CallWithRetry(() => _dataCollectionSvc.GetDataCollectorConfiguration(dataCollectorId));
        }

        internal CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
        {
            return (CounterStateRulesConfiguration)CallWithRetry(() => _dataCollectionSvc.GetCounterStateRulesConfiguration(dataCollectorId));
        }

        //// Performance Counter 

        internal void AddPerformanceCounterData(PerformanceCounterData performanceCounterData)
        {
            CallWithRetry(() => _dataCollectionSvc.AddPerformanceCounterData(performanceCounterData));
        }

        /// <summary>
        /// Same payload as AddPerformanceCounterData, but it calls the service's config-refresh
        /// variant of the operation.
        /// </summary>
        internal void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData performanceCounterData)
        {
            CallWithRetry(() => _dataCollectionSvc.AddPerformanceCounterDataWithConfigRefresh(performanceCounterData));
        }

        internal void MarkPerformanceCounterDataAsObsolete(string[] instances)
        {
            CallWithRetry(() => _dataCollectionSvc.MarkPerformanceCounterDataAsObsolete(instances));
        }


        internal ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
        {
            return (ServiceApplication[])CallWithRetry(() => _dataCollectionSvc.GetServiceApplicationList(dataCollectorId));
        }

        internal void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            CallWithRetry(() => _dataCollectionSvc.RegisterServiceApplication(dataCollectorId, serviceApplications));
        }

        internal void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
        {
            CallWithRetry(() => _dataCollectionSvc.UpdateMachineProperties(dataCollectorId, machineProperties));
        }

        internal void SendCounterStateChanged(CounterStateChangeData stateChangeData)
        {
            CallWithRetry(() => _dataCollectionSvc.RegisterStateChangeData(stateChangeData));
        }

        internal HistoricSample[] GetHistoricSamples(HistoricSampleRequestData sampleRequestData)
        {
            return (HistoricSample[])CallWithRetry(() => _dataCollectionSvc.GetHistoricSamples(sampleRequestData));
        }

        public void DeleteStateData(CounterStateChangeData data)
        {
            CallWithRetry(() => _dataCollectionSvc.DeleteStateData(data));
        }

        //// helpers

        protected void CallWithRetry(Action call)
        {
            // Serializes all calls on this instance, so a slow call blocks the others until it
            // finishes or fails.
            lock (_lock)
            {
                // Makes at most two attempts. For example, if the first call throws
                // CommunicationException, the proxy is rebuilt and the call is run again; if that
                // second call fails, its exception is not caught and reaches the caller.
                try
                {
                    // call
                    call();
                }
                catch (FaultException<ExceptionDetail>)
                {
                    // retrow exception from WCF service
                    throw;
                }
                catch (CommunicationException)
                {
                    // Communication has broken: create new connection and retry
                    InitializeFactory();
                    // retry
                    call();
                }
                catch (ObjectDisposedException)
                {
                    // Connection no longer is open: create new connection and retry
                    InitializeFactory();
                    // retry
                    call();
                }
            }
        }
        /// <summary>
        /// Same retry rules as the Action overload, but it returns the result of whichever attempt
        /// succeeds.
        /// </summary>
        protected TResult CallWithRetry<TResult>(Func<TResult> call)
        {
            TResult returnValue;
            lock (_lock)
            {
                try
                {
                    // call
                    returnValue = call();
                }
                catch (FaultException<ExceptionDetail>)
                {
                    // retrow exception from WCF service
                    throw;
                }
                catch (CommunicationException)
                {
                    // Communication has broken: create new connection and retry
                    InitializeFactory();
                    // retry
                    returnValue = call();
                }
                catch (ObjectDisposedException)
                {
                    // Connection no longer is open: create new connection and retry
                    InitializeFactory();
                    // retry
                    returnValue = call();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Expected exceptions from Close are swallowed, so disposing never throws for the listed
        /// cases.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _factory.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (CommunicationObjectFaultedException)
            {
                // Each of the remaining failures leaves the factory not closed cleanly, so Abort
                // is used to release it immediately.
                _factory.Abort();
            }
            catch (InvalidOperationException)
            {
                _factory.Abort();
            }
            catch (TimeoutException)
            {
                _factory.Abort();
            }
            catch (EndpointNotFoundException)
            {
                _factory.Abort();
            }
            catch (System.ServiceModel.Security.MessageSecurityException)
            {
                _factory.Abort();
            }
            catch (ServerTooBusyException)
            {
                _factory.Abort();
            }

        }
    }
}
