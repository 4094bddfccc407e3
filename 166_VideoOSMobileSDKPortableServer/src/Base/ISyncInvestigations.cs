using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Investigation channel
    /// </summary>
    public interface ISyncInvestigations
    {
        /// <summary>
        /// Creates an investigation: the start time and end time must be specified. 
        /// Device names can be specified, to which cameras should the investigation apply (e.g. the signaling input device in an action). Bookmarks can be specifed, and additional information
        /// </summary>
        CreateInvestigationResponse CreateInvestigation(InvestigationParams investigationParams, System.TimeSpan timeout);

        /// <summary>
        /// Updates an investigation: The start time, time span in seconmds and list of devices can be edited.
        /// </summary>
        bool UpdateInvestigation(InvestigationParams investigationParams, System.TimeSpan timeout);

        /// <summary>
        /// Updates an investigations data: All aspects of Investigation data can be updated separately - including the video data.
        /// </summary>
        bool UpdateInvestigationData(InvestigationParams investigationParams, System.TimeSpan timeout);

        /// <summary>
        /// Cancel the most recent UpdateInvestigation
        /// </summary>
        bool CancelInvestigationUpdate(System.Guid investigationId, System.TimeSpan timeout);

        /// <summary>
        /// Deletes an investigation : This deletes the stored investigation. Note that if the "status" of the investigation was, for instance, "new", the backing store for the video should be removed.
        /// If the status is "existing", then the video for the investigation needs to be kept.
        /// </summary>
        bool DeleteInvestigation(System.Guid investigationId, System.TimeSpan timeout);

        /// <summary>
        /// GetInvestigation : retrieve an investigation
        /// </summary>
        GetInvestigationsResponse GetInvestigation(System.Guid investigationId, System.TimeSpan timeout);

        /// <summary>
        /// CheckForInvestigationChanges : list the ids / timestamps for updated investigations.
        /// </summary>
        CheckForChangesResponse CheckForInvestigationChanges(System.TimeSpan timeout);
    }
}
