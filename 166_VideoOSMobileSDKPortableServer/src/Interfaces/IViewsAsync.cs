using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Class with Asynchroinous functions to view folders and folder content
    /// </summary>
    public interface IViewsAsync
    {
        /// <summary>
        /// Requests to get an overview of what folders or views for cameras exists. 
        /// Folders can contain subfolders and views.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="onSuccess">Callback which handles Success data</param>
        /// <param name="onFail">Callback which handles Failure resonse data</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult GetViews(ViewParams viewParams, OnResponse<GetSubItemsResponse> onSuccess = null, OnResponse<GetSubItemsResponse> onFail = null);
        
        /// <summary>
        /// Requests to get an overview of what all folders and views there are below the folder.
        /// </summary>
        /// <param name="viewParams">Which folder to return, null to get the top folder</param>
        /// <param name="onSuccess">Callback which handles Success data</param>
        /// <param name="onFail">Callback which handles Failure resonse data</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult GetAllViewsAndCameras(ViewParams viewParams, OnResponse<GetAllItemsResponse> onSuccess = null, OnResponse<GetAllItemsResponse> onFail = null);
    }
}
