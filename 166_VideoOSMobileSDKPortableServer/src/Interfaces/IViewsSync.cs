using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Class with Synchronious functions to view folders and folder content
    /// </summary>
    public interface IViewsSync
    {
        /// <summary>
        /// Requests to get an overview of what folders or views for cameras exists. 
        /// Folders can contain subfolders and views.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        GetSubItemsResponse GetViews(ViewParams viewParams, TimeSpan timeout);

        /// <summary>
        /// Requests to get an overview of what all folders and views there are below the folder.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        GetAllItemsResponse GetAllViewsAndCameras(ViewParams viewParams, TimeSpan timeout);
    }
}
