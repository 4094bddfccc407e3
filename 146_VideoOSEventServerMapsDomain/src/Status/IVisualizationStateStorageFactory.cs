/*
 * Creates visualization-state storage either empty or copied from a VisualizationState.
 */
using VideoOS.EventServer.Maps.Domain.Dto;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public interface IVisualizationStateStorageFactory
    {
        IVisualizationStateStorage NewObject();

        IVisualizationStateStorage CopyObject(VisualizationState visualizationState);
    }
}
