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
    public interface IInvestigationsSync
    {
        /// <summary>
        /// Create investigation by providing investigation name and immediately start upload of first video, generate thumbnail and first bookmark.
        /// Use async method since callbacks are called when the underlying async delegate is triggered (when return Pending == false).
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing investigation data</returns>
        CreateInvestigationResponse CreateInvestigation(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Update investigation by providing investigation name
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for update investigation request</returns>
        BaseCommandResponse UpdateInvestigation(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Generate a new version for an investigation with either new video, or thumbnails. (This command can also contain a bookmark if needed).
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for update investigation data request</returns>
        BaseCommandResponse UpdateInvestigationData(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Cancel an investigation that have had UpdateInvestigationData called and is currently uploading or processing the new data.
        /// </summary>
        /// <param name="investigationId">Id of investigation</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for cancel investigation update request</returns>
        BaseCommandResponse CancelInvestigationUpdate(Guid investigationId, TimeSpan timeout);

        /// <summary>
        /// Delete investigation from server
        /// </summary>
        /// <param name="investigationId">Investigation Id</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for delete investigation request</returns>
        BaseCommandResponse DeleteInvestigation(Guid investigationId, TimeSpan timeout);

        /// <summary>
        /// Get investigation
        /// </summary>
        /// <param name="investigationId">Id of investigation to get</param>
        /// <param name="timeout">Request timeout</param>
        /// <param name="includePackages">True to include export package information</param>
        /// <returns>Async request identifier and server response containing investigation data</returns>
        GetInvestigationsResponse GetInvestigation(Guid investigationId, TimeSpan timeout, bool includePackages = false);

        /// <summary>
        /// Check for Investigation changes
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing indication if it has changed</returns>
        CheckForChangesResponse CheckForInvestigationChanges(TimeSpan timeout);
    }
}
