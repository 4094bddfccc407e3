using System;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.WebService.Status;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map 
{
    /// <summary>
    /// Interface for visual element status calculation. 
    /// This interface is used to calculate the status of all visual elements attached to clients by a root 
    /// element or the complete set.
    /// </summary>
    public interface IVisualElementStatusCalculator : IConfigurable
    {
        /// <summary>
        /// Get the status for an MapObject of a certain type
        /// </summary>
        /// <param name="userIds">Ids of the user invoking the method.</param>
        /// <param name="id">Any visual element that is the root visual element</param>
        /// <param name="languageId">Language.</param>
        /// <returns></returns>
        MapObjectState[] GetStatus(UserId[] userIds, string id, string languageId);

        /// <summary>
        /// Get the status for an MapObject of a certain type recursively.
        /// </summary>
        /// <param name="userIds">Ids of the user invoking the method.</param>
        /// <param name="visualOwnerId">The top most element (Visual owner element)</param>
        /// <param name="type">type of element that is a cyclic element in the structure to recursive through</param>
        /// <param name="relationType">A relationship type between the cyclic element type and the current elemetn</param>
        /// <param name="maxLevels">Amount of levels to serach for, -1 for infinite</param>
        /// <returns></returns>
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(UserId[] userIds, string visualOwnerId, Guid type, Guid relationType, int maxLevels);
        /// <summary>
        /// Get detailed status of an object
        /// </summary>
        /// <param name="userIds">Ids of the user invoking the method.</param>
        /// <param name="id">The identifier of the object</param>
        /// <param name="type">The type of object</param>
        /// <param name="language">language of the caller</param>
        /// <returns>Returns the XML description not the message id.</returns>
        string GetStatusDetails(UserId[] userIds, string id, Guid type, string language);

        /// <summary>
        /// Set visualization state from client
        /// </summary>
        /// <param name="visualizationState">State of client (greather than time interval)</param>
        DateTime SetVisualizationState(VisualizationState visualizationState);
        /// <summary>
        /// Get the current visulization state
        /// </summary>
        /// <returns></returns>
        VisualizationState GetVisualizationState();
    }
}
