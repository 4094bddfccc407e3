using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Class with Asynchroinous functions to view folders and folder content using the await operator
    /// </summary>
    public interface IViewsAwait
    {
        /// <summary>
        /// Requests to get an overview of what folders or views for cameras exists. 
        /// Folders can contain subfolders and views.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        Task<GetSubItemsResponse> GetViewsAsync(ViewParams viewParams, TimeSpan timeout);
        
        /// <summary>
        /// Requests to get an overview of what all folders and views there are below the folder.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="timeout">Time it will wait for the action to complete</param>
        /// <returns>Response data</returns>
        Task<GetAllItemsResponse> GetAllViewsAndCamerasAsync(ViewParams viewParams, TimeSpan timeout);
    }
}
