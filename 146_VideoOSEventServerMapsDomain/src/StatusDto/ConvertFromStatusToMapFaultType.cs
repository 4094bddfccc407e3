/*
 * Maps each status-service fault reason to the map fault value of the same name, one to one.
 */
using VideoOS.EventServer.Maps.Domain.Dto;

namespace VideoOS.EventServer.Maps.Domain.StatusDto
{
    public static class ConvertFromStatusToMapFaultType
    {
        public static MapFaultType Convert(StatusFaultType statusFaultType)
        {
            switch (statusFaultType)
            {
                case StatusFaultType.EndpointNotFound:
                    return MapFaultType.EndpointNotFound;
                case StatusFaultType.InvalidToken:
                    return MapFaultType.InvalidToken;
                case StatusFaultType.InvalidAuthentication:
                    return MapFaultType.InvalidAuthentication;
                case StatusFaultType.InvalidTimeout:
                    return MapFaultType.InvalidTimeout;
                case StatusFaultType.InvalidVisualizationState:
                    return MapFaultType.InvalidVisualizationState;
                case StatusFaultType.InvalidID:
                    return MapFaultType.InvalidID;
                case StatusFaultType.MarkedForDeletion:
                    return MapFaultType.MarkedForDeletion;
                // Unknown and any value without a case, such as an undefined numeric enum value,
                // map to MapFaultType.Unknown rather than throwing.
                case StatusFaultType.Unknown:
                default:
                    return MapFaultType.Unknown;
            }
        }
    }
}
