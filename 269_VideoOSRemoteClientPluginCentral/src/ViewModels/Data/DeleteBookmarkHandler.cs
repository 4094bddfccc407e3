using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application;

using Bookmark = VideoOS.Platform.Data.Bookmark;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// Represents a handler for deleting bookmarks.
/// </summary>
internal class DeleteBookmarkHandler : IDeleteBookmarkHandler
{
    /// <summary>
    /// This is a copy made with ToList, so later changes to the caller's sequence do not affect the
    /// deletion run.
    /// </summary>
    private readonly List<SearchResultData> _searchResults;
    private readonly Microsoft.Extensions.Logging.ILogger _logger;
    private readonly IServerConfigurationFactory _serverConfigurationFactory;

    /// <summary>
    /// Creates a new instance of type <see cref="DeleteBookmarkHandler"/>.
    /// </summary>
    /// <param name="searchResultDataList"><see cref="IEnumerable{T}"/> of type<see cref="SearchResultData"/>containing the bookmarks to be deleted.</param>
    /// <param name="logger">Logger for error logging.</param>
    /// <param name="serverConfigurationFactory">Factory for getting cameras from configuration.</param>
    public DeleteBookmarkHandler(IEnumerable<SearchResultData> searchResultDataList, Microsoft.Extensions.Logging.ILogger logger, IServerConfigurationFactory serverConfigurationFactory)
    {
        searchResultDataList.NullCheck(nameof(searchResultDataList));
        logger.NullCheck(nameof(logger));
        serverConfigurationFactory.NullCheck(nameof(serverConfigurationFactory));

        _searchResults = searchResultDataList.ToList();
        _logger = logger;
        _serverConfigurationFactory = serverConfigurationFactory;
    }

    public event EventHandler<DeleteBookmarkHandlerEventArgs> AllResultsReceived;

    /// <summary>
    /// Initiate deleting all bookmarks in the given <see cref="IEnumerable{T}"/> of type <see cref="SearchResultData"/> on a new background thread.
    /// Deleted bookmarks are saved in a list and sent as the return value of the <see cref="AllResultsReceived"/> event.
    /// If deleting a bookmark fails, the bookmark title is saved as string and sent as part of the return value of the <see cref="AllResultsReceived"/> event,
    /// and an error is logged once per kind of failure.
    /// </summary>
    public void DeleteBookmarksAsync()
    {
        // Runs on a thread-pool thread, so AllResultsReceived is also raised there and subscribers
        // must move back to the UI thread themselves.
        Task.Run(() =>
        {
            List<string> failedBookmarks = [];
            List<FQID> deletedBookmarkFQIDs = [];
            IServerConfiguration serverConfiguration = _serverConfigurationFactory.Create();

            // Every item must be a BookmarkSearchResultData. Any other type makes the cast throw,
            // which ends the task without raising AllResultsReceived.
            foreach (SearchResultData searchResultData in _searchResults)
            {
                Bookmark bookmark = ((VideoOS.Platform.Search.Results.BookmarkSearchResultData)searchResultData).Bookmark;
                Camera camera = serverConfiguration.GetCamera(searchResultData.Item.FQID.ObjectId);

                // Delete rights are checked per bookmark against its camera. A bookmark whose
                // camera is not in the configuration goes into neither list.
                if (camera is not null && camera.CameraAccess.BookmarkDelete)
                {
                    // Each failure is caught on its own, so one failing bookmark does not stop the
                    // rest from being deleted.
                    try
                    {
                        BookmarkService.Instance.BookmarkDelete(bookmark);
                        deletedBookmarkFQIDs.Add(bookmark.BookmarkFQID);
                    }
                    catch (Exception e)
                    {
                        failedBookmarks.Add(bookmark.Header);
                        LogExceptionError(e);
                    }
                }
                else if (camera is not null && !camera.CameraAccess.BookmarkDelete)
                {
                    failedBookmarks.Add(bookmark.Header);
                    LogGeneralError();
                }
            }

            // The lists are handed over as they are. Nothing adds to them after this point.
            AllResultsReceived?.Invoke(this, new DeleteBookmarkHandlerEventArgs(deletedBookmarkFQIDs, failedBookmarks));
        });
    }

    // Only log one error message per handling of the bookmarks. If all bookmarks failed to be deleted, there will be only one error logged.
    private bool _exceptionLogged;

    /// <summary>
    /// The flag belongs to the instance, so a second DeleteBookmarksAsync call on the same handler
    /// logs nothing for exception kinds.
    /// </summary>
    private void LogExceptionError(Exception e)
    {
        if (!_exceptionLogged)
        {
            _exceptionLogged = true;

            _logger.LogError("Bookmark could not be deleted. The following type of exception occured: {ExceptionType}", e.GetType().FullName);
        }
    }

    // Only log one error message per handling of the bookmarks. If all bookmarks failed to be deleted, there will be only one error logged.
    private bool _generalErrorLogged;

    private void LogGeneralError()
    {
        if (!_generalErrorLogged)
        {
            _generalErrorLogged = true;

            _logger.LogError("Bookmark could not be deleted due to an error.");
        }
    }
}
