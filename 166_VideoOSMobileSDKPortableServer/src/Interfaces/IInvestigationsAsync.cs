using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Investigations interface.
    /// 
    /// If UpdateInvestigationData used (with either new video, thumbnails or bookmarks) then UpdateInvestigation is not needed (since it is included in the call).
    /// 
    /// Cancel of upload must be performed separately and is done by calling CancelAdd.
    /// 
    /// Generally speaking Investigations 2 can only contain Clip investigations, so all methods regarding Investigations implicitly assume type = Clip.
    /// </summary>
    public interface IInvestigationsAsync
    {
        /// <summary>
        /// Create investigation by providing investigation name and immediately start upload of first video, generate thumbnail and first bookmark.
        /// Use async method since callbacks are called when the underlying async delegate is triggered (when return Pending == false).
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CreateInvestigation(InvestigationParams investigationParams,
            OnResponse<CreateInvestigationResponse> onSuccess = null,
            OnResponse<CreateInvestigationResponse> onFail = null);

        /// <summary>
        /// Update investigation by providing investigation name
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult UpdateInvestigation(InvestigationParams investigationParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Generate a new version for an investigation with either new video, or thumbnails. (This command can also contain a bookmark if needed).
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult UpdateInvestigationData(InvestigationParams investigationParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Cancel an investigation that have had UpdateInvestigationData called and is currently uploading or processing the new data.
        /// </summary>
        /// <param name="investigationId">Id of investigation</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CancelInvestigationUpdate(Guid investigationId,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Delete investigation from server
        /// </summary>
        /// <param name="investigationId">Investigation Id</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult DeleteInvestigation(Guid investigationId,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Get investigation
        /// </summary>
        /// <param name="investigationId">Id of investigation to get</param>
        /// <param name="includePackages">True to include export package information</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetInvestigation(Guid investigationId, bool includePackages = false,
            OnResponse<GetInvestigationsResponse> onSuccess = null,
            OnResponse<GetInvestigationsResponse> onFail = null);

        /// <summary>
        /// Check for Investigation changes
        /// </summary>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CheckForInvestigationChanges(OnResponse<CheckForChangesResponse> onSuccess = null, 
            OnResponse<CheckForChangesResponse> onFail = null);
    }
}
