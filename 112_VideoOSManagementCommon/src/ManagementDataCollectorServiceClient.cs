using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The manager for the ManagementDataCollector web service.
    /// </summary>
    public class ManagementDataCollectorServiceClient : ChannelFactory<IDataCollection>,
                                                          IDataCollection
    {
        /// <summary>
        /// This class is both the factory and the service contract, so the manager can Open, Close
        /// and Abort it as an ICommunicationObject while callers invoke operations on it directly.
        /// </summary>
        private IDataCollection _channel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementDataCollectorServiceClient"/> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public ManagementDataCollectorServiceClient(
            Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The channel is created on first use and then reused for the life of this factory. There
        /// is no lock here; ManagementServerWebServiceClient only reaches it through
        /// CallWithRetryLock.
        /// </summary>
        private IDataCollection Channel
        {
            get
            {
                if (_channel == null)
                {
                    // The channel belongs to this factory. On reconnect the manager builds a whole
                    // new client, so a channel is never carried over to a new connection.
                    _channel = CreateChannel();
                }
                return _channel;
            }
        }

        /// <summary>
        /// Registers the data collector.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <returns>Id of machine to use for data collector.</returns>
        public int RegisterDataCollector(string applicationId, string hostName) 
        {
            // Every operation below forwards its arguments unchanged. Retry and reconnect are
            // handled by the manager, not here, so a dropped link surfaces from these calls as a
            // CommunicationException.
            return Channel.RegisterDataCollector(
                applicationId,
                hostName);
        }
       
        /// <summary>
        /// Registers the data collector with version number of the data collector.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="version">Version number of the data collector.</param>
        /// <returns>
        /// Id of machine to use for data collector.
        /// </returns>
        public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
        {
            // The returned id is the machine id the data collector uses, as in
            // RegisterDataCollector.
            return Channel.RegisterDataCollectorWithVersion(
                   applicationId,
                   hostName,
                   version);
        }

        /// <summary>
        /// Registers the data collector in the case where the appid has changed
        /// </summary>
        /// <param name="applicationId">The new application Id.</param>
        /// <param name="oldApplicationId">The old application Id.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="version">Version number of the data collector.</param>
        /// <returns>
        /// Id of machine to use for data collector.
        /// </returns>
        public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
        {
            // Used when the collector's application id has changed, so the server gets both the
            // new and the previous value.
            return Channel.RegisterDataCollectorNewApplicationId(
                   applicationId,
                   oldApplicationId,
                   hostName,
                   version);
        }

        /// <summary>
        /// Gets the data collector configuration.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id.</param>
        /// <returns>
        /// The data collector configuration.
        /// </returns>
        public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
        {
            // The returned configuration lists the counters to collect and how often to sample
            // each one.
            return Channel.GetDataCollectorConfiguration(dataCollectorId);
        }

        /// <summary>
        /// Gets the counter state rules configuration.
        /// </summary>
        /// <param name="dataCollectorId">The data collector identifier.</param>
        /// <returns>
        /// The counter state rules configuration.
        /// </returns>
        public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
        {
            return Channel.GetCounterStateRulesConfiguration(dataCollectorId);
        }
       
        /// <summary>
        /// Sends performance counter data to the management server for storage.
        /// </summary>
        /// <param name="counterData">The counter data.</param>
        public void AddPerformanceCounterData(PerformanceCounterData counterData)
        {
            // The whole batch goes in one message, which is why the binding's size limits are
            // raised so far.
            Channel.AddPerformanceCounterData(counterData);
        }

        /// <summary>
        /// Sends the performance counter data to the server and asks for an updated configuration in the return message.
        /// </summary>
        /// <param name="counterData">The counter data.</param>
        public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
        {
            Channel.AddPerformanceCounterDataWithConfigRefresh(counterData);
        }

        /// <summary>
        /// Marks the performance counter data as obsolete.
        /// </summary>
        /// <param name="instances">The instances that should no longer be collected.</param>
        public void MarkPerformanceCounterDataAsObsolete(string[] instances)
        {
            // The strings name the instances that should no longer be collected.
            Channel.MarkPerformanceCounterDataAsObsolete(instances);
        }

        /// <summary>
        /// Gets the service application list.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id.</param>
        /// <returns>Service application list.</returns>
        public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
        {
            return Channel.GetServiceApplicationList(dataCollectorId);
        }

        /// <summary>
        /// Registers the service application.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id.</param>
        /// <param name="serviceApplications">The list of service application.</param>
        public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            // The array is sent as given.
            Channel.RegisterServiceApplication(dataCollectorId, serviceApplications);
        }
       
        /// <summary>
        /// Updates the machine properties.
        /// </summary>
        /// <param name="dataCollectorId">Data collector id.</param>
        /// <param name="machineProperties">Machine properties.</param>
        public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
        {
            Channel.UpdateMachineProperties(dataCollectorId, machineProperties);
        }

        /// <summary>
        /// Registers a new state change based on fired sate change rules.
        /// </summary>
        /// <param name="data"></param>
        public void RegisterStateChangeData(CounterStateChangeData data)
        {
            // Both this and DeleteStateData take the same CounterStateChangeData shape.
            Channel.RegisterStateChangeData(data);
        }

        /// <summary>
        /// Deletes state data based on the counter state change data
        /// </summary>
        /// <param name="data"></param>
        public void DeleteStateData(CounterStateChangeData data)
        {
            Channel.DeleteStateData(data);
        }

        public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths)
        {
            Channel.DeleteStateDataFromDataCollector(dataCollectorId, activePaths);
        }

        /// <summary>
        /// Gets the historic samples.
        /// </summary>
        /// <param name="data">The data required for doing the request.</param>
        /// <returns>List of samples.</returns>
        public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
        {
            // How much history comes back is set by the request's MaxSampleCount and FromTime.
            return Channel.GetHistoricSamples(data);
        }
    }
}
