/*
 * Turns map service faults from the two older service contracts, MapCommandServices and
 * MapCommandCredentials, into the MapServiceFault of the current client contract. The two public
 * overloads differ only in the parameter type. Each builds a new fault, copies over the
 * description and extension data, and maps the reason through the matching private overload.
 * Reasons are matched by member name, one case per known reason, so the older enums and the new
 * one must keep those names in step. Any reason with no case becomes FaultType.Unknown.
 */
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
    internal class FaultTypeConverter
    {
        #region PUBLIC

        /// <summary>
        /// The compiler picks the overload from the static type of oldType. A null oldType throws
        /// NullReferenceException at the first property read.
        /// </summary>
        internal MapServiceFault ConvertToNewFault(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault oldType)
        {
            // A new object is returned on each call, and oldType is not modified.
            VideoOS.EventServer.Communication.Map.Client.MapServiceFault newType = new VideoOS.EventServer.Communication.Map.Client.MapServiceFault();
            newType.ErrorDescription = oldType.ErrorDescription;
            newType.ErrorReason = ConvertToNewFaultType(oldType.ErrorReason);
            // The extension data is assigned as it is rather than rebuilt, so members the new
            // contract does not declare carry over to the new fault.
            newType.ExtensionData = oldType.ExtensionData;
            return newType;
        }

        /// <summary>
        /// The same steps as the overload above, for the credentials contract's fault. When fields
        /// are added, keep the two bodies matching.
        /// </summary>
        internal MapServiceFault ConvertToNewFault(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.MapServiceFault oldType)
        {
            VideoOS.EventServer.Communication.Map.Client.MapServiceFault newType = new VideoOS.EventServer.Communication.Map.Client.MapServiceFault();
            newType.ErrorDescription = oldType.ErrorDescription;
            newType.ErrorReason = ConvertToNewFaultType(oldType.ErrorReason);
            newType.ExtensionData = oldType.ExtensionData;
            return newType;
        }
        #endregion

        #region PRIVATE

        /// <summary>
        /// Maps each reason to the member with the same name. For example,
        /// MapCommandServices.FaultType.InvalidToken returns FaultType.InvalidToken.
        /// </summary>
        private FaultType ConvertToNewFaultType(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType oldType)
        {
            // Every branch, including default, overwrites this starting value before it is
            // returned.
            FaultType newType = FaultType.Unknown;
            switch (oldType)
            {
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.EndpointNotFound:
                    newType = FaultType.EndpointNotFound;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InsufficientRights:
                    newType = FaultType.InsufficientRights;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidAuthentication:
                    newType = FaultType.InvalidAuthentication;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidBounds:
                    newType = FaultType.InvalidBounds;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidID:
                    newType = FaultType.InvalidID;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidServerID:
                    newType = FaultType.InvalidServerID;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidTimeout:
                    newType = FaultType.InvalidTimeout;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidToken:
                    newType = FaultType.InvalidToken;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.InvalidVisualizationState:
                    newType = FaultType.InvalidVisualizationState;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.MarkedForDeletion:
                    newType = FaultType.MarkedForDeletion;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.ReferenceExists:
                    newType = FaultType.ReferenceExists;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.ReloadRequired:
                    newType = FaultType.ReloadRequired;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.FaultType.Timestamp:
                    newType = FaultType.Timestamp;
                    break;
                // Catches any old value without a case above, such as an undefined number cast to
                // the enum, so the method never throws on an unexpected reason.
                default:
                    newType = FaultType.Unknown;
                    break;
            }
            return newType;
        }

        /// <summary>
        /// Mirrors the overload above for the credentials enum. Both switches list the same
        /// thirteen named reasons in the same order.
        /// </summary>
        private FaultType ConvertToNewFaultType(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType oldType)
        {
            // Every branch overwrites this starting value, including default.
            FaultType newType = FaultType.Unknown;
            switch (oldType)
            {
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.EndpointNotFound:
                    newType = FaultType.EndpointNotFound;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InsufficientRights:
                    newType = FaultType.InsufficientRights;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidAuthentication:
                    newType = FaultType.InvalidAuthentication;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidBounds:
                    newType = FaultType.InvalidBounds;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidID:
                    newType = FaultType.InvalidID;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidServerID:
                    newType = FaultType.InvalidServerID;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidTimeout:
                    newType = FaultType.InvalidTimeout;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidToken:
                    newType = FaultType.InvalidToken;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.InvalidVisualizationState:
                    newType = FaultType.InvalidVisualizationState;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.MarkedForDeletion:
                    newType = FaultType.MarkedForDeletion;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.ReferenceExists:
                    newType = FaultType.ReferenceExists;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.ReloadRequired:
                    newType = FaultType.ReloadRequired;
                    break;
                case VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.FaultType.Timestamp:
                    newType = FaultType.Timestamp;
                    break;
                // Any credentials reason not listed above, including undefined numeric values,
                // comes out as Unknown.
                default:
                    newType = FaultType.Unknown;
                    break;
            }
            // The result is always a defined FaultType member, so callers can switch on it without
            // their own default for unmapped values.
            return newType;
        }
        #endregion
    }
}
