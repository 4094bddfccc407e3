using System;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Common.ConfigRestApi.Client
{
    /// <summary>
    /// Client of the management server's configuration REST API, as the event server reads it: the
    /// event types (with their state groups), the event type groups and the disabled hardware.
    /// </summary>
    public interface IConfigRestApiClient
    {
        /// <summary>
        /// Reads all event types.
        /// </summary>
        Task<EventTypesArray> GetAlleventTypesAsync();

        /// <summary>
        /// Reads one event type group by its id.
        /// </summary>
        Task<EventTypeGroups> GeteventTypeGroupsByIdAsync(Guid id);

        /// <summary>
        /// Reads the hardware that is disabled (each under its recording server).
        /// </summary>
        Task<HardwareArray> GetDisabledhardwareAsync();
    }
}
