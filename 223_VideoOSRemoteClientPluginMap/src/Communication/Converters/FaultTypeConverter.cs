/*
 * Builds fault objects of the newer contract types from faults of the older ones, with one
 * overload pair for the status service and one for the map command service. Each public
 * ConvertToNewFault copies the description and extension data field by field and hands the reason
 * enum to its private ConvertToNewFaultType. That method maps matching member names one to one and
 * sends anything else to Unknown. Each pair of aliases at the top names a single namespace, so an
 * alias only marks which side of a conversion a type stands on. The class holds no state, so one
 * instance can serve any number of calls.
 */
using VideoOS.EventServer.Communication.Status.Client;
using StatusCredentials = VideoOS.EventServer.Communication.Status.Client;
using StatusToken = VideoOS.EventServer.Communication.Status.Client;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using MapCredentials = VideoOS.EventServer.Communication.Map.Client;


namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    /// <summary>
    /// Both method pairs share their names, so overload resolution picks the status or the map path
    /// from the static type of the fault passed in.
    /// </summary>
    class FaultTypeConverter
    {
        #region StatusCommandCredentials MapServiceFault to StatusCommandToken StatusServiceFault conversion
        /// <summary>
        /// A null oldFault throws NullReferenceException at the first field read, because no null
        /// check is made. ErrorDescription and ExtensionData are assigned as they stand, and only
        /// ErrorReason is translated.
        /// </summary>
        internal StatusServiceFault ConvertToNewFault(StatusCredentials.MapServiceFault oldFault)
        {
            StatusServiceFault newFault = new StatusServiceFault();

            newFault.ErrorDescription = oldFault.ErrorDescription;
            newFault.ErrorReason = ConvertToNewFaultType(oldFault.ErrorReason);
            newFault.ExtensionData = oldFault.ExtensionData;

            return newFault;
        }

        /// <summary>
        /// The switch matches on enum member names, not on numbers, so the mapping holds even if
        /// the two enums number their members differently. Five reasons are carried across. Any
        /// other value, including a number cast to the enum that names no member, becomes
        /// StatusFaultType.Unknown.
        /// </summary>
        private StatusToken.StatusFaultType ConvertToNewFaultType(StatusCredentials.FaultType oldType)
        {
            StatusToken.StatusFaultType newFaultType;
            switch (oldType)
            {
                case StatusCredentials.FaultType.EndpointNotFound:
                    newFaultType = StatusFaultType.EndpointNotFound;
                    break;
                case StatusCredentials.FaultType.InvalidAuthentication:
                    newFaultType = StatusFaultType.InvalidAuthentication;
                    break;
                case StatusCredentials.FaultType.InvalidTimeout:
                    newFaultType = StatusFaultType.InvalidTimeout;
                    break;
                case StatusCredentials.FaultType.InvalidToken:
                    newFaultType = StatusFaultType.InvalidToken;
                    break;
                case StatusCredentials.FaultType.InvalidVisualizationState:
                    newFaultType = StatusFaultType.InvalidVisualizationState;
                    break;
                default:
                    // Example: a reason cast from an integer that matches none of the five cases
                    // falls through to here and is reported as Unknown instead of throwing.
                    newFaultType = StatusFaultType.Unknown;
                    break;
            }

            return newFaultType;
        }
        #endregion  

        #region MapCommandCredentials MapServiceFault to MapCommandTokenMapServiceFault conversion
        /// <summary>
        /// This does the same copy as the status overload. Description and extension data pass
        /// through unchanged, and only ErrorReason goes through the map-side ConvertToNewFaultType.
        /// A null argument fails on the first read.
        /// </summary>
        internal MapCommandToken.MapServiceFault ConvertToNewFault(MapCredentials.MapServiceFault oldType)
        {
            MapCommandToken.MapServiceFault newFault = new MapCommandToken.MapServiceFault();

            newFault.ErrorDescription = oldType.ErrorDescription;
            newFault.ErrorReason = ConvertToNewFaultType(oldType.ErrorReason);
            newFault.ExtensionData = oldType.ExtensionData;

            return newFault;
        }

        /// <summary>
        /// Thirteen named reasons are carried across by name, and anything else ends as
        /// FaultType.Unknown. A member added to the source enum without a matching case here is
        /// therefore reported as Unknown.
        /// </summary>
        private MapCommandToken.FaultType ConvertToNewFaultType(MapCredentials.FaultType oldType)
        {
            MapCommandToken.FaultType newFaultType;
            switch (oldType)
            {
                case MapCredentials.FaultType.EndpointNotFound:
                    newFaultType = MapCommandToken.FaultType.EndpointNotFound;
                    break;
                case MapCredentials.FaultType.InsufficientRights:
                    newFaultType = MapCommandToken.FaultType.InsufficientRights;
                    break;
                case MapCredentials.FaultType.InvalidAuthentication:
                    newFaultType = MapCommandToken.FaultType.InvalidAuthentication;
                    break;
                case MapCredentials.FaultType.InvalidBounds:
                    newFaultType = MapCommandToken.FaultType.InvalidBounds;
                    break;
                case MapCredentials.FaultType.InvalidID:
                    newFaultType = MapCommandToken.FaultType.InvalidID;
                    break;
                case MapCredentials.FaultType.InvalidServerID:
                    newFaultType = MapCommandToken.FaultType.InvalidServerID;
                    break;
                case MapCredentials.FaultType.InvalidTimeout:
                    newFaultType = MapCommandToken.FaultType.InvalidTimeout;
                    break;
                case MapCredentials.FaultType.InvalidToken:
                    newFaultType = MapCommandToken.FaultType.InvalidToken;
                    break;
                case MapCredentials.FaultType.InvalidVisualizationState:
                    newFaultType = MapCommandToken.FaultType.InvalidVisualizationState;
                    break;
                case MapCredentials.FaultType.MarkedForDeletion:
                    newFaultType = MapCommandToken.FaultType.MarkedForDeletion;
                    break;
                case MapCredentials.FaultType.ReferenceExists:
                    newFaultType = MapCommandToken.FaultType.ReferenceExists;
                    break;
                case MapCredentials.FaultType.ReloadRequired:
                    newFaultType = MapCommandToken.FaultType.ReloadRequired;
                    break;
                case MapCredentials.FaultType.Timestamp:
                    newFaultType = MapCommandToken.FaultType.Timestamp;
                    break;
                default:
                    newFaultType = MapCommandToken.FaultType.Unknown;
                    break;
            }

            return newFaultType;
        }
        #endregion
    }
}
