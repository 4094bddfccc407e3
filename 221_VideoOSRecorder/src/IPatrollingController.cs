/*
 * Contract for controlling device patrolling under a PatrollingSchema profile: start, stop, pause,
 * and resume told whether the device has been moved. It can also stop at the end position, replace
 * the schema and run a task by id on reaching the end position.
 */
using System;

using VideoOS.Management.Common;
using PatrollingSchema = VideoOS.Common.Integration.PatrollingSchema;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface marking classes as containing device patrolling control
    /// </summary>
    internal interface IPatrollingController
    {
        Guid ProfileId { get; }
        PatrollingSchema Profile { get; }
        void StopAndMoveToEndPosition();
        void ResumePatrolling(bool deviceHasBeenMoved);
        void StartPatrolling();
        void StopPatrolling();
        void PausePatrolling();
        void SetSchema(PatrollingSchema schema);
        void DoReachedEndPositionTask(Guid taskId);
    }
}
