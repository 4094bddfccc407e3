/*
 * Declares the SOAP contract for reading map object status and for reading or writing the shared
 * map visualization state. SessionMode.NotAllowed means the service keeps no per-client session,
 * so every operation takes a token as its first argument. Every operation lists StatusServiceFault
 * as its declared fault type.
 */
using System;
using System.ServiceModel;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Maps.Domain;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.StatusDto;


namespace VideoOS.EventServer.Maps.Status.SoapApi
{
    /// <summary>
    ///     Web service (SOAP) that provides the status of map objects and the shared map visualization state.
    /// </summary>
    [ServiceContract(Namespace = "http://mapserver.example/2/MapServerStatusCommand", Name = "IStatusCommandToken2", SessionMode = SessionMode.NotAllowed)]
    public interface IStatusCommandToken2
    {
        /// <summary>
        /// Returns the states for the map object identified by ID.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        MapObjectState[] GetStatus(
            string token,
            string ID);

        /// <summary>
        /// Same lookup as GetStatus, with a language argument for the returned text.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        MapObjectState[] GetStatusTranslated(
            string token,
            string ID,
            string language);

        /// <summary>
        /// Same lookup as GetStatus, with the userIds array as an extra argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        MapObjectState[] GetStatusByUserIds(
            string token,
            string ID,
            MapUserId[] userIds);

        /// <summary>
        /// Returns tree nodes rather than a flat array, with type, relationType and maxLevels as
        /// arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(
            string token,
            string ID,
            Guid type,
            Guid relationType,
            int maxLevels
            );

        /// <summary>
        /// Returns a single string, not state objects, for the given ID, type and language.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        string GetStatusDetails(
            string token,
            string ID,
            Guid type,
            string language);

        /// <summary>
        /// Stores a new shared visualization state and returns a DateTime.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        DateTime SetVisualization(
            string token,
            VisualizationState visualizationState);

        /// <summary>
        /// Reads the current shared visualization state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        VisualizationState GetVisualization(
            string token);

        /// <summary>
        /// Takes a timestamp and a timeout in addition to the token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(StatusServiceFault))]
        VisualizationState GetVisualizationChanges(
            string token,
            DateTime timestamp,
            int timeout
            );
    }
}
