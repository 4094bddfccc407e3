/*
 * Declares the contract for the map plugin's status service. A caller sets it up with a server
 * address, controller manager, server id and converter, then uses the query methods. Each query
 * method takes a single request object and returns object states, a status tree, status details or
 * visualization state.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.Communication.ProtocolHandlers;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    internal interface IStatusService
    {
        /// <summary>
        /// controllerManager is annotated NotNull, so implementations may rely on receiving an
        /// instance.
        /// </summary>
        void Init(string serverAddress, [NotNull] IControllerManager controllerManager, Guid serverId, OldConverterBase oldConverter);

        void Close();

        void CommunicationReady();

        MapObjectState[] GetStatus(GetStatus getStatus);

        MapObjectState[] GetStatusTranslated(GetStatusTranslated getStatusTranslated);

        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(GetStatusForAllObjectsOfType getStatusForAllObjectsOfType);

        string GetStatusDetails(GetStatusDetails getStatusDetails);

        DateTime SetVisualization(SetVisualization setVisualization);

        VisualizationState GetVisualization(GetVisualization getVisualization);

        /// <summary>
        /// Returns the same VisualizationState type as GetVisualization, so callers can handle both
        /// results the same way.
        /// </summary>
        VisualizationState GetVisualizationChanges(GetVisualizationChanges getVisualizationChanges);
    }
}
