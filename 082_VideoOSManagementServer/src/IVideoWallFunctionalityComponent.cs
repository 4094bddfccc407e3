using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains function calls used by the VMS client to update views and videowall monitors.
    /// </summary>
    public interface IVideoWallFunctionalityComponent : IDisposable
    {
        /// <summary>
        /// Activate a videowall preset
        /// </summary>
        /// <param name="videoWallPresetId">The id of preset to activate</param>
        /// <param name="sessionId">Session guid</param>
        /// <returns>A tuple containing monitor.Id and the viewId for every updated monitor</returns>
        Tuple<string, string>[] ActivateVideoWallPreset(string videoWallPresetId, Guid sessionId);

        /// <summary>
        /// Apply cameras and layout to monitor view.
        /// </summary>
        /// <param name="monitor">The monitor to apply cameras and layout to</param>
        /// <param name="cameras">Camera ids to apply</param>
        /// <param name="cameraGroups">Camera group ids to apply</param>
        /// <param name="fromPosition">The position to start placing and replacing cameras from</param>
        /// <param name="layoutId">The id of the layout to apply</param>
        /// <param name="sessionId">Session guid</param>
        void ApplyCamerasAndLayoutToMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId, Guid sessionId);
        /// <summary>
        /// Apply cameras to monitor view.
        /// </summary>
        /// <param name="monitor">The monitor to apply cameras to</param>
        /// <param name="cameras">Camera ids to apply</param>
        /// <param name="cameraGroups">Camera group ids to apply</param>
        /// <param name="fromPosition">The position to start placing and replacing cameras from</param>
        /// <param name="sessionId">Session guid</param>
        void ApplyCamerasToMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, int fromPosition, Guid sessionId);
        /// <summary>
        /// Apply layout to monitor view.
        /// </summary>
        /// <param name="monitor">The monitor to apply layout to</param>
        /// <param name="layoutId">The id of the layout to apply</param>
        /// <param name="sessionId">Session guid</param>
        void ApplyLayoutToMonitorView(Monitor monitor, string layoutId, Guid sessionId);
        /// <summary>
        /// Apply text and layout to monitor view
        /// </summary>
        /// <param name="monitor">The monitor to apply text and layout to</param>
        /// <param name="messageToDisplay">The message to display</param>
        /// <param name="atPosition">The position to display the message</param>
        /// <param name="layoutId">The id of the layout to apply</param>
        /// <param name="sessionId">Session guid</param>
        void ApplyTextAndLayoutToMonitorView(Monitor monitor, string messageToDisplay, int atPosition, string layoutId, Guid sessionId);
        /// <summary>
        /// Apply view items to monitor view
        /// </summary>
        /// <param name="monitor">The monitor to apply view items to</param>
        /// <param name="viewItemsDefinitionXml">View items</param>
        /// <param name="fromPosition">The position to start placing and replacing cameras from</param>
        /// <param name="sessionId">Session guid</param>
        void ApplyViewItemsToMonitorView(Monitor monitor, string[] viewItemsDefinitionXml, int fromPosition, Guid sessionId);
        /// <summary>
        /// Clear a view
        /// </summary>
        /// <param name="viewId">The id of the view to clear</param>
        /// <param name="sessionId">Session guid</param>
        /// <param name="viewXml">The view xml</param>
        /// <param name="smartClientId">Internal parameter</param>
        void ClearView(string viewId, Guid sessionId, string viewXml, string smartClientId);
        /// <summary>
        /// Clear a view item
        /// </summary>
        /// <param name="viewItemId">The viewItemId to clear</param>
        /// <param name="sessionId">Session guid</param>
        /// <param name="smartClientId">Internal parameter</param>
        void ClearViewItem(string viewItemId, Guid sessionId, string smartClientId);
        /// <summary>
        /// Remove cameras from monitor view
        /// </summary>
        /// <param name="monitor">The monitor to remove cameras from</param>
        /// <param name="cameras">The camera ids</param>
        /// <param name="cameraGroups">The camera group ids</param>
        /// <param name="sessionId">Session guid</param>
        void RemoveCamerasFromMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, Guid sessionId);
        /// <summary>
        /// Get the videowall id from a videowall preset
        /// </summary>
        /// <param name="videoWallPresetId">Preset id to get videowall id from</param>
        /// <returns>Guid for found Videowall.</returns>
        string GetVideoWallId(string videoWallPresetId);
    }
}
