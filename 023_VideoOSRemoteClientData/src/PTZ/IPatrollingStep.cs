using System;

namespace VideoOS.RemoteClient.Data.PTZ
{
    /// <summary>
    /// Patrolling step is an abstract profile used during patrolling process.
    /// <para>Each step is associated with a single clew preset position of specific PTZ camera,
    /// multiple steps may be chained into patrolling profile that creates complete logic that
    /// will be used by the camera while executing user's patrolling task.</para>
    /// </summary>
    public interface IPatrollingStep
    {
        /// <summary>
        /// Expresses patrolling step position (called "Number" in the server configuration).
        /// </summary>
        Int32 Position { get; set; }

        /// <summary>
        /// Expresses the time to wait in particular clew position (called "Dwell time" in the server configuration).
        /// </summary>
        Int32 WaitTime { get; set; }

        /// <summary>
        /// Expresses the expected time to get to the clew position.
        /// </summary>
        Int32 ExpectedTransitionTimeToPreset { get; set; }

        /// <summary>
        /// Defines speed of traveling to the clew position.
        /// </summary>
        Double Speed { get; set; }

        /// <summary>
        /// Expresses ID of PTZ preset (pattern) used in particular step (called "presetRef" in the server configuration). 
        /// </summary>
        String PatrollingPresetId { get; set; }
        
        /// <summary>
        /// Device ID of the video source that this patrolling profile should be associated with
        /// </summary>
        Guid DeviceId { get; set; }
     }
}
