using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Provides methods for communicating with the Management Server web service.
    /// </summary>
    public sealed class ManagementServerWebServiceClient : IDataCollection, IDisposable
    {
        /// <summary>
        /// Every operation goes through CallWithRetryLock with a null trace callback.
        /// </summary>
        private readonly ManagementDataCollectorServiceManager _manager;

        private bool _disposed;

        public ManagementServerWebServiceClient(string managementServerAddress, IBearerTokenEndpointBehaviorProvider provider)
        {
            // new Uri throws on a null or malformed address. The default ten-minute timeout
            // applies, and no connection is made until the first call.
            _manager = new ManagementDataCollectorServiceManager(new Uri(managementServerAddress), provider);
        }

        /// <summary>
        /// Registers the data collector.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <returns>Id of machine to use for data collector.</returns>
        public int RegisterDataCollector(string applicationId, string hostName)
        {
            // The manager is built without an exception handler and the trace callback is null. So
            // any failure the single retry cannot recover is rethrown to the caller, and no
            // default value is ever returned.
            return _manager.CallWithRetryLock(c => c.RegisterDataCollector(applicationId, hostName), null);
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
            return _manager.CallWithRetryLock(c => c.RegisterDataCollectorWithVersion(applicationId, hostName, version), null);
        }

        /// <summary>
        /// Registers the data collector in the case where the AppId has changed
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
            // A changed application id is reported together with the old one, so the server gets
            // both values.
            return _manager.CallWithRetryLock(c => c.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName, version), null);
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
            return _manager.CallWithRetryLock(c => c.GetDataCollectorConfiguration(dataCollectorId), null);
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
            return _manager.CallWithRetryLock(c => c.GetCounterStateRulesConfiguration(dataCollectorId), null);
        }

        /// <summary>
        /// Sends performance counter data to the management server for storage.
        /// </summary>
        /// <param name="counterData">The counter data.</param>
        public void AddPerformanceCounterData(PerformanceCounterData counterData)
        {
            _manager.CallWithRetryLock(c => c.AddPerformanceCounterData(counterData), null);
        }

        /// <summary>
        /// Same pattern as AddPerformanceCounterData; the call returns nothing.
        /// </summary>
        public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
        {
            _manager.CallWithRetryLock(c => c.AddPerformanceCounterDataWithConfigRefresh(counterData), null);
        }

        /// <summary>
        /// Marks the performance counter data as obsolete.
        /// </summary>
        /// <param name="instances">The instances that should no longer be collected.</param>
        public void MarkPerformanceCounterDataAsObsolete(string[] instances)
        {
            // Passed through unchanged; an empty array is sent as is.
            _manager.CallWithRetryLock(c => c.MarkPerformanceCounterDataAsObsolete(instances), null);
        }

        /// <summary>
        /// Gets the service application list.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id.</param>
        /// <returns>Service application list.</returns>
        public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
        {
            return _manager.CallWithRetryLock(c => c.GetServiceApplicationList(dataCollectorId), null);
        }

        /// <summary>
        /// Registers the service application.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id.</param>
        /// <param name="serviceApplications">The list of service application.</param>
        public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            _manager.CallWithRetryLock(
                c => c.RegisterServiceApplication(dataCollectorId, serviceApplications), null);
        }

        /// <summary>
        /// Updates the machine properties.
        /// </summary>
        /// <param name="dataCollectorId">Data collector id.</param>
        /// <param name="machineProperties">Machine properties.</param>
        public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
        {
            _manager.CallWithRetryLock(c => c.UpdateMachineProperties(dataCollectorId, machineProperties), null);
        }

        /// <summary>
        /// Sends information about a state change to the management server.
        /// </summary>
        /// <param name="stateChangeData">The data about the rule that has changed.</param>
        public void SendCounterStateChanged(CounterStateChangeData stateChangeData)
        {
            // This makes the same server call as RegisterStateChangeData; only the method name
            // differs.
            _manager.CallWithRetryLock(c => c.RegisterStateChangeData(stateChangeData), null);
        }

        /// <summary>
        /// Gets the historic samples.
        /// </summary>
        /// <param name="data">The data required for doing the request.</param>
        /// <returns>Array of historic samples.</returns>
        public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
        {
            // The result array is returned exactly as deserialized, with no copy or filtering.
            return _manager.CallWithRetryLock(c => c.GetHistoricSamples(data), null);
        }

        /// <summary>
        /// Registers a new state change based on fired sate change rules.
        /// </summary>
        /// <param name="data"></param>
        public void RegisterStateChangeData(CounterStateChangeData data)
        {
            _manager.CallWithRetryLock(c => c.RegisterStateChangeData(data), null);
        }

        /// <summary>
        /// Deletes state data based on the counter state change data
        /// </summary>
        /// <param name="data"></param>
        public void DeleteStateData(CounterStateChangeData data)
        {
            _manager.CallWithRetryLock(c => c.DeleteStateData(data), null);
        }

        public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths)
        {
            _manager.CallWithRetryLock(c => c.DeleteStateDataFromDataCollector(dataCollectorId, activePaths), null);
        }

        /// <summary>
        /// Disposing closes the manager's current connection. SuppressFinalize stops the finalizer
        /// from running afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Lock on the instance so that concurrent Dispose calls release the manager at most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (this)
            {
                if (_disposed == false)
                {
                   
                    // The manager is only touched when disposing is true. On the finalizer path it
                    // may already have been finalized itself.
                    if (disposing && _manager != null)
                    {
                        _manager.Dispose();
                    }
                }

                // The flag is set on both paths, so any later call to Dispose does nothing.
                _disposed = true;
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="ManagementServerWebServiceClient"/> is reclaimed by garbage collection.
        /// Will release reference to Proxy, which indicates to the .Net client runtime, that we are done calling this web service.
        /// </summary>
        ~ManagementServerWebServiceClient()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
    }
}
