using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// Represents an instance containing event data. Inherits from <see cref="EventArgs"/>.
/// </summary>
internal class DeleteBookmarkHandlerEventArgs : EventArgs
{
    /// <summary>
    /// Gets the number of bookmarks deleted.
    /// </summary>
    public int SuccesCounter => DeletedBookmarkFQIDs.Count();

    /// <summary>
    /// Gets the <see cref="IEnumerable{T}"/> of type <see cref="FQID"/> with the FQID of the bookmarks that was deleted.
    /// </summary>
    public IEnumerable<FQID> DeletedBookmarkFQIDs { get; }

    /// <summary>
    /// Gets the <see cref="IEnumerable{T}"/> of type <see cref="string"/> with the names of the failed bookmarks.
    /// </summary>
    public IEnumerable<string> FailedBookmarks { get; }

    /// <summary>
    /// Create a new instance of <see cref="DeleteBookmarkHandlerEventArgs"/>.
    /// </summary>
    /// <param name="deletedBookmarkFQIDs"><see cref="IEnumerable{T}"/> of the <see cref="FQID"/> of the bookmarks that was deleted.</param>
    /// <param name="failedBookmarks"><see cref="IEnumerable{T}"/> containing the header of the bookmarks that failed to be deleted. </param>
    public DeleteBookmarkHandlerEventArgs(IEnumerable<FQID> deletedBookmarkFQIDs, IEnumerable<string> failedBookmarks)
    {
        // The sequences are stored without copying. A null sequence makes SuccesCounter throw, and
        // SuccesCounter counts again on every read.
        DeletedBookmarkFQIDs = deletedBookmarkFQIDs;
        FailedBookmarks = failedBookmarks;
    }
}
