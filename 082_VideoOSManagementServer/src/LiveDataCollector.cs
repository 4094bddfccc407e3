using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Calls the live data service of the data collector on a host: port 7609 under "DataCollector/", as 112's
    /// LiveDataCollectionClient dials it and 121 serves it (BasicHttp, as 121's App.config binds it here).
    /// </summary>
    internal static class LiveDataCollector
    {
        /// <summary>
        /// True when the host's data collector answers; an unreachable or failing collector is not alive.
        /// </summary>
        internal static async Task<bool> IsDataCollectorAlive(IGeminiRequestContext requestContext, string hostName)
        {
            ChannelFactory<ILiveDataCollection> factory = CreateFactory(hostName);
            try
            {
                bool alive = await factory.CreateChannel().IsAlive();
                factory.Close();
                return alive;
            }
            catch (Exception)
            {
                factory.Abort();
                return false;
            }
        }

        /// <summary>
        /// Hands the changed counter state rules to the host's data collector.
        /// </summary>
        internal static void PostUpdatedCounterStateRuleConfigurations(IGeminiRequestContext requestContext, string hostName, CounterStateRulesConfigurationUpdate[] updates)
        {
            ChannelFactory<ILiveDataCollection> factory = CreateFactory(hostName);
            try
            {
                factory.CreateChannel().PostUpdatedCounterStateRuleConfigurations(updates);
                factory.Close();
            }
            catch (Exception)
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// The id of the host's data collector, as the collector answers it.
        /// </summary>
        internal static async Task<int> GetDataCollectorId(string hostName)
        {
            ChannelFactory<ILiveDataCollection> factory = CreateFactory(hostName);
            try
            {
                int id = await factory.CreateChannel().GetDataCollectorId();
                factory.Close();
                return id;
            }
            catch (Exception)
            {
                factory.Abort();
                throw;
            }
        }

        private static ChannelFactory<ILiveDataCollection> CreateFactory(string hostName)
        {
            // hostName could be a host name or ip address, so use Uri to build the address
            Uri uri = new UriBuilder(Uri.UriSchemeHttp, hostName, 7609, "DataCollector/").Uri;
            return new ChannelFactory<ILiveDataCollection>(new BasicHttpBinding(), new EndpointAddress(uri));
        }
    }
}
