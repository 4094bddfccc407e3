/*
 * Folds the states of a list of retrieval tasks into one summary state. The State flags of all
 * tasks are OR-ed together and then tested in a fixed order: failure wins, then cancellation, then
 * exact single-state or queued-plus-succeeded matches.
 */
using System.Collections.Generic;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Retrievals;

/// <summary>
/// Provides functionality for handling state.
/// </summary>
internal class StateResolver
{
    internal static EdgeRetrievalTaskStates ResolveState(List<RetrievalTaskDecorator> tasks)
    {
        var taskStates = EdgeRetrievalTaskStates.None;
        foreach (var task in tasks)
        {
            taskStates |= task.State;
        }

        if (taskStates.HasFlag(EdgeRetrievalTaskStates.Failed))
            return EdgeRetrievalTaskStates.Failed;

        var isInProgress = taskStates.HasFlag(EdgeRetrievalTaskStates.Waiting) || taskStates.HasFlag(EdgeRetrievalTaskStates.InProgress) || taskStates.HasFlag(EdgeRetrievalTaskStates.Failed);
        // A cancel alongside any task still waiting or running counts as failed; for example,
        // Canceled|InProgress gives Failed.
        if (taskStates.HasFlag(EdgeRetrievalTaskStates.Canceled) && isInProgress)
            return EdgeRetrievalTaskStates.Failed;

        if (taskStates.HasFlag(EdgeRetrievalTaskStates.Canceled))
            return EdgeRetrievalTaskStates.Canceled;

        if (taskStates.Equals(EdgeRetrievalTaskStates.Queued))
            return EdgeRetrievalTaskStates.Queued;
        if (taskStates.Equals(EdgeRetrievalTaskStates.Succeeded))
            return EdgeRetrievalTaskStates.Succeeded;
        // Only an exact mix of Queued and Succeeded maps to SucceededWithDeleteError.
        if (taskStates.Equals((EdgeRetrievalTaskStates.Queued | EdgeRetrievalTaskStates.Succeeded)))
            return EdgeRetrievalTaskStates.SucceededWithDeleteError;
        if (taskStates.Equals(EdgeRetrievalTaskStates.Waiting))
            return EdgeRetrievalTaskStates.Waiting;

        // Any combination not matched above resolves to InProgress.
        return EdgeRetrievalTaskStates.InProgress;
    }
}
