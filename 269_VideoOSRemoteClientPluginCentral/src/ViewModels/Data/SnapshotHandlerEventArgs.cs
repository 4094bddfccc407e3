using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// Represents an instance containing event data. Inherits from <see cref="EventArgs"/>.
/// </summary>
internal class SnapshotHandlerEventArgs : EventArgs
{
    /// <summary>
    /// The total number of snapshots to be created. Based on all <see cref="SearchResultData"/> in <see cref="SnapshotHandler._searchResultDataList"/>.
    /// </summary>
    public int TotalNumberOfResults { get; }

    /// <summary>
    /// The number of sucessfully snapshot created.
    /// </summary>
    public int NumberOfSuccessfulResults { get; }

    /// <summary>
    /// <see cref="IEnumerable{T}"/> of type <see cref="string"/> containing the title of the snapshots that failed.
    /// </summary>
    public IEnumerable<string> FailedSnapshots { get; }

    /// <summary>
    /// The error message related to the snapshots that failed. The message here is the same for all failed.
    /// Therefore only the first one is stored and returned as string.
    /// </summary>
    public string ErrorMessage { get; }

    /// <summary>
    /// Create a new instance of type <see cref="SnapshotHandlerEventArgs"/>.
    /// </summary>
    /// <param name="totalNumberOfResults"><see cref="TotalNumberOfResults"/></param>
    /// <param name="numberOfSuccessfulResults"><see cref="NumberOfSuccessfulResults"/></param>
    /// <param name="failedSnapshots"><see cref="FailedSnapshots"/></param>
    /// <param name="errorMessage"><see cref="ErrorMessage"/></param>
    public SnapshotHandlerEventArgs(int totalNumberOfResults, int numberOfSuccessfulResults, IEnumerable<string> failedSnapshots, string errorMessage)
    {
        // FailedSnapshots is the handler's own list, passed without a copy. ErrorMessage stays
        // null when no snapshot failed.
        TotalNumberOfResults = totalNumberOfResults;
        NumberOfSuccessfulResults = numberOfSuccessfulResults;
        FailedSnapshots = failedSnapshots;
        ErrorMessage = errorMessage;
    }
}
