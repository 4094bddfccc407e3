using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Report media retention state command handler.
    /// When a media retention timer has fired, the recorder will remove marked media with timestamps
    /// earlier than the provided media retention time and use the track media retention time for matching tracks.
    /// </summary>
    internal sealed class ReportMediaStatusCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Creates an instance of the ReportMediaStatusCommandHandler class.
        /// </summary>
        public ReportMediaStatusCommandHandler()
        {
        }

        /// <summary>
        /// Executes the ReportMediaStatusCommand command.
        /// </summary>
        /// <param name="command">Must be of ReportMediaStatusCommand type.</param>
        /// <param name="state">Not used. Pass null</param>
        /// <param name="responseSink">See IResponseSink</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The state argument is never read here, and a null state is accepted.
            ReportMediaStatusCommand commandTyped = command as ReportMediaStatusCommand;
            if (commandTyped == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            //setting the media retention times in the database
            foreach (MediaStatusEntry2 mediaStatusEntry in commandTyped.MediaStatus)
            {
                //remove old bookmarks
                try
                {
                    // Each cleanup for a device runs in its own try block. A database failure in
                    // one step is logged, and the later steps and devices still run.
                    ConfigurationDataManager.DeleteBookmarksBeforeTime(mediaStatusEntry.DeviceId, mediaStatusEntry.MediaRetentionTime);
                }
                catch (DatabaseException dbEx)
                {
                    Server.Instance.Logger.LogWarning("Failed to delete bookmarks before time. Device: {DeviceId}, Error: {ExceptionMessage}", mediaStatusEntry.DeviceId, dbEx.Message); // [VSGDPR-INF-EXEMPT] not person related data
                }

                //remove old restricted media
                try
                {
                    // Restricted media and the tasks and masks below are cut off at the same
                    // retention time used for the device's bookmarks.
                    ConfigurationDataManager.DeleteRestrictedMediaBeforeTime(mediaStatusEntry.DeviceId, mediaStatusEntry.MediaRetentionTime);
                }
                catch (DatabaseException dbEx)
                {
                    Server.Instance.Logger.LogWarning("Failed to delete restricted media before time. Device: {DeviceId}, Error: {ExceptionMessage}", mediaStatusEntry.DeviceId, dbEx.Message); // [VSGDPR-INF-EXEMPT] not person related data
                }

                //remove old tasks
                try
                {
                    ConfigurationDataManager.DeleteCompletedTasksBeforeTime(mediaStatusEntry.DeviceId, mediaStatusEntry.MediaRetentionTime);
                }
                catch (DatabaseException dbEx)
                {
                    Server.Instance.Logger.LogWarning("Failed to delete completed tasks before time. Device: {DeviceId}, Error: {ExceptionMessage}", mediaStatusEntry.DeviceId, dbEx.Message); // [VSGDPR-INF-EXEMPT] not person related data
                }

                //remove old archived privacy masks
                try
                {
                    ConfigurationDataManager.DeletePrivacyMasksBeforeTime(mediaStatusEntry.DeviceId, mediaStatusEntry.MediaRetentionTime);
                }
                catch (DatabaseException dbEx)
                {
                    Server.Instance.Logger.LogWarning("Failed to delete historical masks before time. Device: {DeviceId}, Error: {ExceptionMessage}", mediaStatusEntry.DeviceId, dbEx.Message); // [VSGDPR-INF-EXEMPT] not person related data
                }
            }

            // Track times are applied per track id, separately from the device loop. An empty list
            // just skips the loop.
            foreach (TrackStatusEntry trackStatusEntry in commandTyped.TrackStatus)
            {
                try
                {
                    ConfigurationDataManager.UpdateDeviceTrackOnlyUseMediaAfter(trackStatusEntry.TrackId, trackStatusEntry.MediaTime);
                }
                catch (DatabaseException dbEx)
                {
                    // The handler still reports success after failures, because they are only
                    // logged as warnings.
                    Server.Instance.Logger.LogWarning("Failed to update tracks OnlyUseMediaAfter time. Track: {TrackId}, Error: {ExceptionMessage}", trackStatusEntry.TrackId, dbEx.Message); // [VSGDPR-INF-EXEMPT] not person related data
                }
            }

            // Returns success response
            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Clones the command handler.
        /// </summary>
        /// <returns>A cloned Command handler.</returns>
        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
