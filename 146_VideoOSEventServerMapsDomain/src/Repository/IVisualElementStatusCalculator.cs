/*
 * Computes map object states for one element or for a typed tree of elements, and gives status
 * detail text in a language. It also stores and returns the visualization state; storing it
 * returns a timestamp.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Dto;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementStatusCalculator
    {
        MapObjectState[] GetStatus(IUser[] userIds, string id, string languageId);

        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(IUser[] userIds, string visualOwnerId, System.Guid type, System.Guid relationType, int maxLevels);

        string GetStatusDetails(IUser[] userIds, string id, System.Guid type, string language);

        System.DateTime SetVisualizationState(VisualizationState visualizationState);

        VisualizationState GetVisualizationState();
    }
}
