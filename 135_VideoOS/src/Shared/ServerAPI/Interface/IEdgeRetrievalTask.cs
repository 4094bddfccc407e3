using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary> 
    /// Interface containing state information of previously submitted edge storage retrieval task.
    /// </summary>
    public interface IEdgeRetrievalTask
    {
        /// <summary> 
        /// Device Id.
        /// </summary>
        Guid DeviceId { get; }

        /// <summary> 
        /// Device metadata.
        /// </summary>
        string Metadata { get; }

        /// <summary> 
        /// Task progress (range from 0 to 100)
        /// </summary>
        int Progress { get; }

        /// <summary> 
        /// Time stamp when work to complete task was started.
        /// </summary>
        DateTime StartTime { get; }

        /// <summary> 
        /// Time stamp when task was completed.
        /// </summary>
        DateTime EndTime { get; }

        /// <summary> 
        /// State of this task.
        /// </summary>
        EdgeRetrievalTaskStates State { get; }

        /// <summary> 
        /// Task Id on Edge storage device.
        /// </summary>
        long TaskId { get; }
    }
}
