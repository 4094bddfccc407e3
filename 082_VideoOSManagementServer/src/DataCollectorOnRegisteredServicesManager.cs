using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Gives the registered services that have a rule service but no data collector yet the id of the data collector on
    /// their host, as that collector answers it. A resolve is queued when a data collector or a service registers or a
    /// service is enabled; it runs once in the background, and a resolve queued while one runs runs again after it.
    /// </summary>
    internal sealed class DataCollectorOnRegisteredServicesManager
    {
        internal static DataCollectorOnRegisteredServicesManager Instance { get; } = new DataCollectorOnRegisteredServicesManager(new DataCollectorOnRegisteredServicesDataProvider());

        private readonly IDataCollectorOnRegisteredServicesDataProvider _dataProvider;
        private int _queued;

        internal DataCollectorOnRegisteredServicesManager(IDataCollectorOnRegisteredServicesDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        internal void QueueResolve()
        {
            if (Interlocked.Exchange(ref _queued, 1) == 0)
            {
                System.Threading.Tasks.Task.Run(ResolveAsync);
            }
        }

        private async System.Threading.Tasks.Task ResolveAsync()
        {
            Interlocked.Exchange(ref _queued, 0);
            try
            {
                await ResolveOnceAsync();
            }
            catch (Exception e)
            {
                GeminiTrace.Warning(TraceType.General, "Resolving the data collectors of the registered services failed.\r\nException:\r\n{0}", e.ToString());
            }
        }

        /// <summary>
        /// Each service takes the id of the data collector on the host of its first address; a host whose collector does not
        /// answer (or answers no id) is left for the next resolve.
        /// </summary>
        internal async System.Threading.Tasks.Task ResolveOnceAsync()
        {
            foreach (RegisteredServer server in _dataProvider.QueryRegisteredServersWithoutDataCollectorId())
            {
                string url = server.Addresses?.FirstOrDefault()?.URL;
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                {
                    continue;
                }

                int dataCollectorId;
                try
                {
                    dataCollectorId = await _dataProvider.GetIdFromDataCollector(uri.Host);
                }
                catch (Exception)
                {
                    continue;
                }

                if (dataCollectorId > 0)
                {
                    _dataProvider.UpdateDataCollectorsForRegisteredServers(server.IDServer, dataCollectorId);
                }
            }
        }
    }

    /// <summary>
    /// The registered services from the database (the rule service types, as the system monitor reads them) and the
    /// data collector ids from the collectors' live data service.
    /// </summary>
    internal sealed class DataCollectorOnRegisteredServicesDataProvider : IDataCollectorOnRegisteredServicesDataProvider
    {
        public RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId()
        {
            using (GeminiRequestContext systemContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            using (IRegisteredServerComponent component = ((IGeminiRequestContext)systemContext).CreateRegisteredServerComponent())
            {
                return component.QueryRegisteredServersWithoutDataCollectorId(VideoOS.Common.Integration.PerformanceRuleServiceTypes.RuleServiceTypes.Select(type => type.ToString()).ToArray());
            }
        }

        public void UpdateDataCollectorsForRegisteredServers(Guid serverId, int dataCollectorId)
        {
            using (GeminiRequestContext systemContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            using (IRegisteredServerComponent component = ((IGeminiRequestContext)systemContext).CreateRegisteredServerComponent())
            {
                component.UpdateDataCollectors(serverId, dataCollectorId);
            }
        }

        public Task<int> GetIdFromDataCollector(string hostName)
        {
            return LiveDataCollector.GetDataCollectorId(hostName);
        }
    }
}
