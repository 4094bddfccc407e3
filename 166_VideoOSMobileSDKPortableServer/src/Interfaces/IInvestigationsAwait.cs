using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Investigations interface to be used with await calls when futher interaction is needed with calling platform.
    /// 
    /// Not usable for PCL (async await).
    /// </summary>
    public interface IInvestigationsAwait
    {
        /// <summary>
        /// Create investigation by providing investigation name and immediately start upload of first video, generate thumbnail and first bookmark.
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing investigation data</returns>
        Task<CreateInvestigationResponse> CreateInvestigationAsync(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Update investigation by providing investigation name
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for update investigation request</returns>
        Task<BaseCommandResponse> UpdateInvestigationAsync(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Generate a new version for an investigation with either new video, or thumbnails. (This command can also contain a bookmark if needed).
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for update investigation data request</returns>
        Task<BaseCommandResponse> UpdateInvestigationDataAsync(InvestigationParams investigationParams, TimeSpan timeout);

        /// <summary>
        /// Cancel an investigation that have had UpdateInvestigationData called and is currently uploading or processing the new data.
        /// </summary>
        /// <param name="investigationId">Id of investigation</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for cancel investigation update request</returns>
        Task<BaseCommandResponse> CancelInvestigationUpdateAsync(Guid investigationId, TimeSpan timeout);

        /// <summary>
        /// Delete investigation from server
        /// </summary>
        /// <param name="investigationId">Investigation Id</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for delete investigation request</returns>
        Task<BaseCommandResponse> DeleteInvestigationAsync(Guid investigationId, TimeSpan timeout);

        /// <summary>
        /// Get investigation
        /// </summary>
        /// <param name="investigationId">Id of investigation to get</param>
        /// <param name="timeout">Request timeout</param>
        /// <param name="includePackages">True to include export package information</param>
        /// <returns>Async request identifier and server response containing investigation data</returns>
        Task<GetInvestigationsResponse> GetInvestigationAsync(Guid investigationId, TimeSpan timeout, bool includePackages = false);

        /// <summary>
        /// Check for Investigation changes
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing changed response</returns>
        Task<CheckForChangesResponse> CheckForInvestigationChangesAsync(TimeSpan timeout);
    }
}
