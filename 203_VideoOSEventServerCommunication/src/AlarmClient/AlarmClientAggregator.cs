/*
 * Sends one event-lines request to several servers at once and gathers each server's reply, keyed
 * by its ServerId, through AggregationHelper. The manager passed to the constructor supplies the
 * AlarmClient for each server.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.EventServer.Shared.Aggregation;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    /// <summary>
    /// Client for AlarmClient Command Service methods that should call multiple servers and aggregate
    /// </summary>
    public class AlarmClientAggregator
    {
        private AlarmCommandClientManager _manager;

        public AlarmClientAggregator(AlarmCommandClientManager manager)
        {
            _manager = manager;
        }

        AlarmClient GetClient(ServerId serverId)
        {
            AlarmClient client = _manager.GetAlarmCommandClient(serverId);
            // With no client for a server, this throws ArgumentException rather than returning
            // null. The throw happens inside the per-server lambda.
            if (client == null)
                throw new ArgumentException("No AlarmClient for serverId " + serverId + " found");
            return client;
        }

        /// <summary>
        /// Method for aggregating async calls for GetEventLines2Resp
        /// </summary>
        public Task<AggregationResult<ServerId, GetEventLines2Resp>> AggregateGetEventLines2Async(System.Collections.Generic.IEnumerable<ServerId> serverIds, GetEventLines2Params parameters)
        {
            return AggregationHelper.AggregateAsync(serverIds, serverId =>
            {
                AlarmClient client = GetClient(serverId);
                // FromAsync wraps the client's Begin/End pair into a Task. The same parameters
                // object goes to every server.
                return Task<GetEventLines2Resp>.Factory.FromAsync(client.BeginGetEventLines2, client.EndGetEventLines2, parameters, null);
            });
        }
    }
}
