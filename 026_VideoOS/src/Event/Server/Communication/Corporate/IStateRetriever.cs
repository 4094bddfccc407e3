/*
 * Contract for fetching current server and camera states, filtered by event type and item ID, and
 * for disposing the resources used to fetch them.
 */
using VideoOS.Common.Integration.StateServiceRef;

namespace VideoOS.Event.Server.Communication.Corporate
{
    internal interface IStateRetriever : System.IDisposable
    {
        CurrentState[] GetCurrentServerStates(int[] eventTypes, System.Guid[] itemGuids);
        CurrentState[] GetCurrentCameraStates(int[] eventTypes, System.Guid[] itemGuids);
    }
}
