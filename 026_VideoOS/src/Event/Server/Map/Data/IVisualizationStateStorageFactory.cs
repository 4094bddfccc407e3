using VideoOS.Event.Server.WebService.Status;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Describes the methodes needed to maintain the creation of a VisualizationStateStorage
    /// </summary>
    public interface IVisualizationStateStorageFactory
    {
        /// <summary>
        /// Creates a new empty VisualizationStateStorage
        /// </summary>
        IVisualizationStateStorage NewObject();

        /// <summary>
        /// Creates a new copy of an existing VisualizationStateStorage.
        /// </summary>
        IVisualizationStateStorage CopyObject(VisualizationState visualizationState);
    }
}
