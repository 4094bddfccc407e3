using System;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Wraps one WCF channel to the data collector at port 7609 under "DataCollector/"; each
    /// instance owns its channel factory, so callers must call Close() or Abort() when done.
    /// </summary>
    public class LiveDataCollectionClient
    {
        ChannelFactory<ILiveDataCollection> _liveDataFactory;
        ILiveDataCollection _liveDataCollectionSvc;

        /// <summary>
        /// Initialize a client of live data collection 
        /// </summary>
        /// <remarks> Create a channel to data collector and then get a reference to the channel
        ///     as channel reference so we can use it to get performanc counters.
        ///         If caller does not call Close() when he is done, endpoint resources are not 
        ///     freed. 
        /// </remarks>
        /// <param name="serverName">data collector machine name (server)</param>
        public LiveDataCollectionClient(string serverName)
        {
            // The binding is read from the endpoint configuration section with this name, so
            // construction fails if the application config lacks it.
            WSHttpBinding wsHttpBinding = new WSHttpBinding("WSHttpBinding_ILiveDataCollection");
            Initialize(serverName, wsHttpBinding);
        }

        /// <summary>
        /// Initialize a client of live data collection with timeout
        /// </summary>
        /// <remarks> Create a channel to data collector and then get a reference to the channel
        ///     as channel reference so we can use it to get performanc counters.
        ///         If caller does not call Close() when he is done, endpoint resources are not 
        ///     freed. 
        /// </remarks>
        /// <param name="serverName">data collector machine name (server)</param>
        /// <param name="timeout">timeout</param>
        public LiveDataCollectionClient(string serverName, TimeSpan timeout)
        {
            // Same named binding as the other constructor, with one timeout then applied to
            // receive, send and close.
            WSHttpBinding wsHttpBinding = new WSHttpBinding("WSHttpBinding_ILiveDataCollection");
            wsHttpBinding.ReceiveTimeout = timeout;
            wsHttpBinding.SendTimeout = timeout;
            wsHttpBinding.CloseTimeout = timeout;
            Initialize(serverName, wsHttpBinding);
        }

        /// <summary>
        /// The binding is changed in place to Windows message credentials before the factory is
        /// built, since the factory takes the binding as it stands at that point.
        /// </summary>
        private void Initialize(string serverName, WSHttpBinding binding)
        {
            // the message security is set because mutual windows authentication is set in identity section of endpoint
            // config section
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // the following line ensures that we use the service account of this process when making RPC call
            // to data collector
            NetworkCredential connectionCredential = (NetworkCredential)CredentialCache.DefaultCredentials;
            // serverName could be a host name or ip address, so use Uri to parse it
            Uri epUri = new UriBuilder(Uri.UriSchemeHttp, serverName, 7609, "DataCollector/").Uri;
            try
            {
                // The SPN comes from the same URI the channel uses, so the Kerberos identity
                // always matches the host that is dialled.
                string spn = SpnFactory.GetSpn(epUri);
                // By setting spn identity, when the service is deployed under local system account, client will still request
                // Kerberos token using the correct SPN identity, which is actually local SYSTEM account.
                EndpointAddress liveDataEp = new EndpointAddress(epUri, EndpointIdentity.CreateSpnIdentity(spn), new System.ServiceModel.Channels.AddressHeader[] { });
                _liveDataFactory = new ChannelFactory<ILiveDataCollection>(binding, liveDataEp);
                // The process's default Windows credentials are handed to the factory, so calls
                // run as this process's account and not as a prompted user.
                _liveDataFactory.Credentials.Windows.ClientCredential = connectionCredential;
                _liveDataFactory.Credentials.SupportInteractive = true;
                // One channel is created here and shared by every call below; after a fault it is
                // not recreated, so a new client is needed.
                _liveDataCollectionSvc = _liveDataFactory.CreateChannel();
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw e;
            }
        }

        public string[] GetCategories()
        {
            return _liveDataCollectionSvc.GetPerformanceCategories();
        }

        public PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName)
        {
            return _liveDataCollectionSvc.GetPerformanceCounterInstances(categoryName);
        }

        public PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleFrequency)
        {
            return _liveDataCollectionSvc.GetPerformanceCounterValues(categoryName, counterName, instanceName, sampleFrequency);
        }

        public void PostUpdatedCounterStateRuleConfigurations(CounterStateRulesConfigurationUpdate[] updates)
        {
            _liveDataCollectionSvc.PostUpdatedCounterStateRuleConfigurations(updates);
        }

        /// <summary>
        /// Each read of this property makes a new remote call; the value is not cached.
        /// </summary>
        public Task<int> DataCollectorId
        {
            get
            {
                return _liveDataCollectionSvc.GetDataCollectorId();
            }
        }

        /// <summary>
        /// A faulted or unreachable service shows up as a faulted task when awaited, not as false.
        /// </summary>
        public Task<bool> IsAlive
        {
            get
            {
                return _liveDataCollectionSvc.IsAlive();
            }
        }

        /// <summary>
        /// Close and release resources associated with the channel. 
        /// </summary>
        public void Close()   
        {
            // Close waits up to the close timeout and can throw on a faulted channel, where Abort
            // is the alternative.
            _liveDataFactory.Close();
        }

        /// <summary>
        /// Abort the channel factory immediately and release its resources.
        /// </summary>
        public void Abort()       
        {
            _liveDataFactory.Abort();
        }

    } // end LiveDataCollectionClient
}
