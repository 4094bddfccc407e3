using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface defining the investigations available from a server
    /// </summary>
    public interface IAsyncInvestigations
    {
        /// <summary>
        /// Create a new investigation
        /// </summary>
        /// <param name="investigationParams">Investigation parameters</param>
        /// <param name="onResponse">Method that will be called when the investigation is created</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult CreateInvestigation(InvestigationParams investigationParams, OnResponse onResponse = null);

        /// <summary>
        /// Update an investigation, if a new name is specifies, the investigation is renamed
        /// </summary>
        /// <param name="investigationParams">Investigation parameters including investigationId and new name (Optional)</param>
        /// <param name="onResponse">Method that will be called when the investigation is updated</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult UpdateInvestigation(InvestigationParams investigationParams, OnResponse onResponse = null);

        /// <summary>
        /// Update an investigation change name, time interval or meta tags.
        /// </summary>
        /// <param name="investigationParams">Investigation parameters including investigationId</param>
        /// <param name="onResponse">Method that will be called when the investigation is updated</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult UpdateInvestigationData(InvestigationParams investigationParams, OnResponse onResponse = null);

        /// <summary>
        /// Cancel editing an investigation, discard all changes done during session
        /// </summary>
        /// <param name="investigationId">Id of the investigation to cancel edit</param>
        /// <param name="onResponse">Method that will be called when the edit is canceled</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult CancelInvestigationUpdate(Guid investigationId, OnResponse onResponse = null);

        /// <summary>
        /// Delete an investigation
        /// </summary>
        /// <param name="investigationId">Id of the investigation to delete</param>
        /// <param name="onResponse">Method that will be called when the investigation is deleted</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult DeleteInvestigation(Guid investigationId, OnResponse onResponse = null);

        /// <summary>
        /// Get a detailed view of an investigation
        /// </summary>
        /// <param name="investigationId">Id of the investigation to retrieve</param>
        /// <param name="onResponse">Method that will be called when the investigation is successfully retrieved</param>
        /// <returns>IAsyncResult is returned for this method, waiting methods can be called on this result</returns>
        IAsyncResult GetInvestigation(Guid investigationId, OnResponse onResponse = null);

        /// <summary>
        /// Send a request for changes to the investigation settings.
        /// - This request will block the server until the client has made any modifications or a timeout has occured, why client should use the result to poll for updates
        /// - This should be used to wait for updates for the client. As the client will be notified if another user is doing updates, updates done in the local client will not be returned.
        /// </summary>
        /// <param name="onResponse">method that will be called the new settings are available</param>
        /// <returns>IAsyncResult</returns>
        IAsyncResult CheckForInvestigationChanges(OnResponse onResponse = null);
    }
}
