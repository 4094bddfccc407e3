/*
 * Drives a PTZ camera round the edges of a patrolling schema as a small state machine on
 * MoveState, with every step run as a scheduler task. A TransitionTask moves the camera to the
 * next edge's start preset and schedules a PositionTask after the expected transition time; the
 * PositionTask marks arrival and schedules the next TransitionTask after the position's wait time,
 * so the cycle repeats. Each public call cancels the pending task, and the id of each newly
 * scheduled task is kept in ProcessorState; each Do method returns early unless its task id
 * matches that stored id and the state is the one it expects, so cancelled or stale tasks do
 * nothing. Motion detection is paused while the camera moves and resumed on arrival, stop or
 * pause. Moving to the end position runs MoveToEndPositionTask and then ReachedEndPositionTask,
 * which calls back through the PTZ controller and finally notifies the session.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Interfaces.Scheduler;
using IScheduler = VideoOS.Common.Interfaces.Scheduler.IScheduler;
using ISchedulable = VideoOS.Common.Interfaces.Scheduler.ISchedulable;
using VideoOS.Management.Common;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Controls the patrollingProcessor (IPatrollingProcessor)
    /// </summary>
    internal sealed class PatrollingController : IPatrollingController
    {
        /// <summary>
        /// A negative span of one tick, passed as the timeout to every session PTZ request sent
        /// from this class.
        /// </summary>
        private readonly TimeSpan _requestTimeout = new TimeSpan(-1L);

        /// <summary>
        /// Creates a controller running a patrolling schema within a session
        /// </summary>
        /// <param name="session">The session that enables running a patrolling schema</param>
        /// <param name="schema">The Patrolling Profile schema</param>

        internal PatrollingController(PtzPatrollingSessionBase session, PatrollingSchema schema)
        {
            // The scheduler and logger come from the controller's provider; ProcessorState starts
            // as Stopped at edge 0 with the initial-transition flag set, and then gets the schema.
            _session = session;
            _ptzController = _session.PtzController;
            _scheduler = _ptzController.PtzProvider.Scheduler;
            _logger = _ptzController.PtzProvider.Logger;
            _state = new ProcessorState();
            _state.Schema = schema;
        }

        public Guid ProfileId
        {
            get { return _state.Schema.Id; }
        }

        public PatrollingSchema Profile
        {
            get { return _state.Schema; }
        }

        /// <summary>
        /// Start the patrolling schema
        /// </summary>
        public void StartPatrolling()
        {
            // All state changes and the scheduled Do methods synchronise on this instance, so a
            // task callback cannot interleave with a start, stop or pause.
            lock (this)
            {
                // Cancelling first stops an older task from also driving the camera. AtPosition is
                // the state DoTransitionTask requires, and a zero delay makes the first move run
                // at once; after a stop the initial-transition flag is set, so that move uses the
                // schema's InitialTransition.
                CancelPendingTask();
                ReenableMotionDetection();
                _state.MoveState = MoveState.AtPosition;
                _state.CurrentSchedulerTaskId = ScheduleTask(new TransitionTask(this), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Stop the patrolling schema. Will end in position IdlePosition.
        /// </summary>
        public void StopPatrolling()
        {
            lock (this)
            {
                if (_state.MoveState == MoveState.Stopped)
                {
                    // Redundant call
                    return;
                }

                // The previous state tells whether the camera is moving and therefore needs a
                // MoveStop.
                MoveState prevMoveState = _state.MoveState;
                _state.MoveState = MoveState.Stopped;
                // Resetting the index and the initial flag makes the next start head for edge 0's
                // start position through the InitialTransition.
                _state.CurrentEdgeIndex = 0;
                _state.IsInitialTransition = true;
                CancelPendingTask();

                // A failed MoveStop is only logged, so the controller still ends Stopped with
                // motion detection restored; OutOfMemoryException is rethrown.
                if (prevMoveState == MoveState.InTransition)
                {
                    try
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new MoveStopPtzRequest(_session.Priority), _requestTimeout);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning("PatrollingProcessor: Error executing MoveStop, exception={Exception}", ex);
                    }
                }
                ReenableMotionDetection();
            }
        }

        /// <summary>
        /// Pause the patrolling schema.
        /// </summary>
        public void PausePatrolling()
        {
            lock (this)
            {
                if (_state.MoveState == MoveState.Paused)
                {
                    // Redundant call
                    return;
                }

                // While paused, any late task callback fails the MoveState check even if it still
                // matched the cancelled id.
                MoveState prevMoveState = _state.MoveState;
                _state.MoveState = MoveState.Paused;
                CancelPendingTask();

                // If MoveStop is sent while movement to a preset, then
                // we will eventually go to a position determined by estimation of relative time.
                if (prevMoveState == MoveState.InTransition)
                {
                    // How far is the target preset so that when Resume is called
                    // we also move there.
                    _state.CurrentEdgeIndex--;
                    // DoTransitionTask has already advanced the index to the target edge, so
                    // stepping back lets the next transition advance to the same target again.
                    // Example for a regular transition with 3 edges moving from edge 2 to edge 0:
                    // the index 0 becomes -1 and wraps to 2; on resume it advances to 3, wraps to
                    // 0 and targets edge 0 again.
                    if (_state.CurrentEdgeIndex < 0)
                    {
                        _state.CurrentEdgeIndex = _state.Schema.Edges.Count - 1;
                    }

                    try
                    {
                        // MoveStop
                        _ptzController.ExecuteSessionPtzRequest(_session, new MoveStopPtzRequest(_session.Priority), _requestTimeout);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning("PatrollingProcessor: Error executing MoveStop, exception={Exception}", ex);
                    }
                }
                ReenableMotionDetection();
            }
        }
        /// <summary>
        /// Resumes patrolling after a pause.
        /// </summary>
        /// <param name="deviceHasBeenMoved">Is true if the device is moved between PausePatroling and ResumePatrolling. 
        /// The device is expected to be at a position when resume is called</param>
        public void ResumePatrolling(bool deviceHasBeenMoved)
        {
            lock (this)
            {
                // Resume is only valid from Paused; any other state throws PtzException with
                // WrongSessionState.
                if (_state.MoveState != MoveState.Paused)
                {
                    throw new PtzException("Cannot resume patrolling when not paused, deviceId=" + _ptzController.DeviceId.ToString(), PtzErrorDetail.WrongSessionState);
                }


                _state.MoveState = MoveState.AtPosition;

                // With the flag set, the next DoTransitionTask goes to the start of the current
                // edge through the schema's InitialTransition without advancing the index, instead
                // of continuing along the edge it was on.
                if (deviceHasBeenMoved)
                {
                    // Go to first position
                    // Do not log this transition
                    _state.IsInitialTransition = true;
                }
                _state.CurrentSchedulerTaskId = ScheduleTask(new TransitionTask(this), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Stops patrolling and moves to the End Position. If no end position is specified
        /// the function returns after calling StopPatrolling.
        /// </summary>
        public void StopAndMoveToEndPosition()
        {
            // The flag is read under the lock and the lock is released before StopPatrolling,
            // which takes the lock itself; the state can change between the two locked blocks.
            bool hasEndPosition;
            lock (this)
            {
                hasEndPosition = _state.Schema.HasEndPosition;
            }

            if (!hasEndPosition)
            {
                // Without an end position the session is told the end is reached at once, outside
                // the lock.
                StopPatrolling();
                _session.OnEndPositionReached();
                return;
            }

            lock (this)
            {
                MoveState prevMoveState = _state.MoveState;
                // MovingToEndPosition is the state both DoMoveToEndPositionTask and
                // DoReachedEndPositionTask check for, so any other state makes those tasks no-ops.
                _state.MoveState = MoveState.MovingToEndPosition;
                _state.CurrentEdgeIndex = 0;
                _state.IsInitialTransition = true;
                CancelPendingTask();

                if (prevMoveState == MoveState.InTransition)
                {
                    // MoveStop
                    try
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new MoveStopPtzRequest(_session.Priority), _requestTimeout);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning("PatrollingProcessor: Error executing MoveStop, exception={Exception}", ex);
                    }
                }
                // Motion detection is resumed here and paused again by DoMoveToEndPositionTask
                // just before the move is sent.
                ReenableMotionDetection();
                _state.CurrentSchedulerTaskId = ScheduleTask(new MoveToEndPositionTask(this), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Runs when a transition's expected time has elapsed and turns the camera's arrival into
        /// the next scheduled transition. The stopwatch measures time spent inside this method so
        /// that the wait is counted from the arrival.
        /// </summary>
        internal void DoPositionTask(Guid taskId)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            lock (this)
            {
                if (taskId != _state.CurrentSchedulerTaskId)
                {
                    // We have previously canceled, the task anyway.
                    return;
                }
                // Only an in-flight transition can arrive; after a pause, stop or end-position
                // move the task ends here.
                if (_state.MoveState != MoveState.InTransition)
                {
                    return;
                }

                _state.MoveState = MoveState.AtPosition;

                // Once cleared, later transitions use each edge's own transition and advance the
                // index.
                if (_state.IsInitialTransition)
                {
                    _state.IsInitialTransition = false;
                }
                ReenableMotionDetection();



                // DoTransitionTask left the index on the edge whose start position was just
                // reached, so that position's wait time applies. Example: WaitTime 10 s and 5 ms
                // spent here gives a delay of 9.995 s.
                PatrollingEdge currentEdge = ((PatrollingEdge)_state.Schema.Edges[_state.CurrentEdgeIndex]);
                TimeSpan timeSpent = watch.Elapsed;
                TimeSpan scheduleDelay = currentEdge.StartPosition.WaitTime.Subtract(timeSpent);

                _state.CurrentSchedulerTaskId = ScheduleTask(new TransitionTask(this), scheduleDelay);
            }
        }

        /// <summary>
        /// Works in three phases: under the device lock and then this lock it checks the task,
        /// picks the target and prepares the preset; outside both locks it sends the move request;
        /// then under this lock again it schedules the PositionTask. The locks are taken device
        /// first, then this instance.
        /// </summary>
        internal void DoTransitionTask(Guid taskId)
        {
            PtzPreset preset = null;
            TimeSpan timeSpent = new TimeSpan(0);

            Stopwatch watch = new Stopwatch();
            watch.Start();

            // Lock the device so we can let MotionDetection be disabled immediately in case the device is busy doing other ptz things.
            // Heavy locking in complex processors should maybe be prevented by some optimistic mechanism
            // instead controlling eachother more loosely
            lock (_ptzController.Device)
            {
                lock (this)
                {
                    if (taskId != _state.CurrentSchedulerTaskId)
                    {
                        // Canceled before it ran.
                        return;
                    }
                    // Only AtPosition may start a transition, so a second TransitionTask for the
                    // same step cannot move the camera twice.
                    if (_state.MoveState != MoveState.AtPosition)
                    {
                        return;
                    }

                    _state.MoveState = MoveState.InTransition;

                    // General info for the transition task
                    PatrollingTransition transition;
                    PatrollingPosition targetPosition;

                    // Do things different if it is the first transition.
                    PatrollingEdge currentEdge;
                    // The initial transition does not advance: it targets the current edge's own
                    // start position and uses the schema's InitialTransition.
                    if (_state.IsInitialTransition)
                    {
                        currentEdge = ((PatrollingEdge)_state.Schema.Edges[_state.CurrentEdgeIndex]);
                        transition = _state.Schema.InitialTransition;
                        targetPosition = currentEdge.StartPosition;
                    }
                    else
                    {
                        // A regular transition uses the current edge's transition and advances
                        // with wraparound; with 3 edges, index 2 becomes 3, wraps to 0, and the
                        // target is edge 0's start position.
                        currentEdge = ((PatrollingEdge)_state.Schema.Edges[_state.CurrentEdgeIndex]);
                        transition = currentEdge.Transition;
                        ++_state.CurrentEdgeIndex;
                        if (_state.CurrentEdgeIndex >= _state.Schema.Edges.Count)
                        {
                            _state.CurrentEdgeIndex = 0;
                        }
                        PatrollingEdge nextEdge = ((PatrollingEdge)_state.Schema.Edges[_state.CurrentEdgeIndex]);
                        targetPosition = nextEdge.StartPosition;
                    }

                    // Disable Motion while cruising
                    DisableMotionDetection();
                    // As we are in a lock, we need to verify we did not pause
                    PtzPreset currentPreset = _ptzController.GetPresetFromDevice(targetPosition.Preset.Key);
                    if (currentPreset != null)
                    {
                        preset = currentPreset.Clone();
                    }

                    // When the preset is not found, timeSpent stays zero and no move is sent, so
                    // the PositionTask is scheduled with no delay and the patrol continues from
                    // that position.
                    if (preset != null)
                    {
                        timeSpent = transition.ExpectedTransitionTime;
                        // Speed overrides apply only to non-device presets, which are sent as
                        // absolute moves with PtzArgs; device presets are recalled by id.
                        if (!preset.IsDevicePreset)
                        {
                            if (transition.IsPanSpeedAvailable)
                            {
                                preset.PtzArgs.PanSpeed = transition.PanSpeed;
                            }
                            if (transition.IsTiltSpeedAvailable)
                            {
                                preset.PtzArgs.TiltSpeed = transition.TiltSpeed;
                            }
                            if (transition.IsZoomSpeedAvailable)
                            {
                                preset.PtzArgs.ZoomSpeed = transition.ZoomSpeed;
                            }
                        }
                    }
                }
            }

            // The request is sent outside both locks, so a slow PTZ call does not block stop or
            // pause; a failed move is logged and the PositionTask is still scheduled.
            if (preset != null)
            {
                try
                {
                    if (preset.IsDevicePreset)
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new GotoPresetPtzRequest(_session.Priority, preset.Id.ToString()), _requestTimeout);
                    }
                    else
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new MoveAbsolutePtzRequest(_session.Priority, preset.PtzArgs), _requestTimeout);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("PatrollingProcessor: Error going to preset, exception={Exception}", ex);
                }
            }

            // Schedule position notification in timeSpent ms.
            lock (this)
            {
                // If a stop, pause or restart replaced the task id while the move was being sent,
                // no PositionTask is scheduled.
                if (_state.CurrentSchedulerTaskId == taskId)
                {
                    TimeSpan elapseTime = watch.Elapsed;
                    // Example: an expected transition time of 4 s with 1.2 s already spent gives a
                    // delay of 2.8 s; a negative result is clamped to zero by ScheduleTask.
                    TimeSpan scheduleDelay = timeSpent.Subtract(elapseTime);
                    _state.CurrentSchedulerTaskId = ScheduleTask(new PositionTask(this), scheduleDelay);
                }
            }
        }

        /// <summary>
        /// Mirrors DoTransitionTask for the schema's EndPosition, but it keeps the state at
        /// MovingToEndPosition and ends by scheduling a ReachedEndPositionTask instead of a
        /// PositionTask.
        /// </summary>
        internal void DoMoveToEndPositionTask(Guid taskId)
        {
            PtzPreset preset = null;
            TimeSpan timeSpent = new TimeSpan(0);

            Stopwatch watch = new Stopwatch();
            watch.Start();

            // Lock the device so we can let MotionDetection be disabled immediately in case the device is busy doing other ptz things.
            // Heavy locking in complex processors should maybe be prevented by some optimistic mechanism
            // instead controlling each-other more loosely
            lock (_ptzController.Device)
            {
                lock (this)
                {
                    if (taskId != _state.CurrentSchedulerTaskId)
                    {
                        // Canceled before it ran.
                        return;
                    }
                    if (_state.MoveState != MoveState.MovingToEndPosition)
                    {
                        return;
                    }

                    DisableMotionDetection();

                    // As we are in a lock, we need to verify we did not pause
                    PtzPreset currentPreset = _ptzController.GetPresetFromDevice(_state.Schema.EndPosition.StartPosition.Preset.Key);
                    if (currentPreset != null)
                    {
                        preset = currentPreset.Clone();
                    }

                    if (preset != null)
                    {
                        timeSpent = _state.Schema.EndPosition.Transition.ExpectedTransitionTime;
                        if (!preset.IsDevicePreset)
                        {
                            if (_state.Schema.EndPosition.Transition.IsPanSpeedAvailable)
                            {
                                preset.PtzArgs.PanSpeed = _state.Schema.EndPosition.Transition.PanSpeed;
                            }
                            if (_state.Schema.EndPosition.Transition.IsTiltSpeedAvailable)
                            {
                                preset.PtzArgs.TiltSpeed = _state.Schema.EndPosition.Transition.TiltSpeed;
                            }
                            if (_state.Schema.EndPosition.Transition.IsZoomSpeedAvailable)
                            {
                                preset.PtzArgs.ZoomSpeed = _state.Schema.EndPosition.Transition.ZoomSpeed;
                            }
                        }
                    }
                }
            }

            // When the end preset is missing, no move is sent and the ReachedEndPositionTask runs
            // with no delay.
            if (preset != null)
            {
                try
                {
                    if (preset.IsDevicePreset)
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new GotoPresetPtzRequest(_session.Priority, preset.Id.ToString()), _requestTimeout);
                    }
                    else
                    {
                        _ptzController.ExecuteSessionPtzRequest(_session, new MoveAbsolutePtzRequest(_session.Priority, preset.PtzArgs), _requestTimeout);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("PatrollingProcessor: Error going to EndPosition preset, exception={Exception}", ex);
                }
            }

            // Schedule position notification in timeSpent ms.
            lock (this)
            {
                if (_state.CurrentSchedulerTaskId == taskId)
                {
                    TimeSpan elapseTime = watch.Elapsed;
                    TimeSpan scheduleDelay = timeSpent.Subtract(elapseTime);
                    // This task holds the PTZ controller rather than this instance and reaches
                    // DoReachedEndPositionTask through GetLockAndDoReachedEndPositionTask.
                    _state.CurrentSchedulerTaskId = ScheduleTask(new ReachedEndPositionTask(_ptzController), scheduleDelay);
                }
            }
        }


        /// <summary>
        /// This can be called from the proper scheduler task to do the task :)
        /// </summary>
        /// <param name="taskId"></param>
        public void DoReachedEndPositionTask(Guid taskId)
        {
            // Final step of the end-position path: after the id and state checks it sets Stopped,
            // resumes motion detection and notifies the session while still holding the lock.
            lock (this)
            {
                if (taskId != _state.CurrentSchedulerTaskId)
                {
                    // Canceled before it ran.
                    return;
                }
                if (_state.MoveState != MoveState.MovingToEndPosition)
                {
                    return;
                }

                _state.MoveState = MoveState.Stopped;
                ReenableMotionDetection();

                _session.OnEndPositionReached();
            }
        }

        /// <summary>
        /// A negative delay means the expected time has already been used up, so it is clamped to
        /// run immediately; for example a 2 s wait with 2.5 s spent gives -0.5 s, scheduled as
        /// zero.
        /// </summary>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay)
        {
            if (delay < TimeSpan.Zero)
            {
                return _scheduler.ScheduleTask(task, TimeSpan.Zero);
            }
            return _scheduler.ScheduleTask(task, delay);
        }

        /// <summary>
        /// Guid.Empty marks "no pending task". Clearing the id also makes any callback of the
        /// cancelled task fail its id check.
        /// </summary>
        private void CancelPendingTask()
        {
            if (_state.CurrentSchedulerTaskId != Guid.Empty)
            {
                _scheduler.CancelTask(_state.CurrentSchedulerTaskId);
                _state.CurrentSchedulerTaskId = Guid.Empty;
            }
        }

        private void DisableMotionDetection()
        {
            try
            {
                // Only the motion plugin is paused. Its id is recorded in DisabledPlugins even
                // when no device instance is found, so a later resume tries that plugin again.
                Guid[] pluginsToDisable =
                    new Guid[] {WellKnownPluginIds.MotionPluginId};
                Device device = _ptzController.PtzProvider.RecorderEnvironment.DeviceProvider.GetDeviceInstance(_ptzController.DeviceId);
                if (device != null)
                {
                    device.MediaStreamHandler.PausePlugins(pluginsToDisable, true);
                }
                _state.DisabledPlugins = pluginsToDisable;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike resuming, a failure here is rethrown, which ends the calling task.
                _logger.LogWarning("PatrollingProcessor: EnablePlugins exception={Exception}", ex);
                throw;
            }
        }

        private void ReenableMotionDetection()
        {
            // Does nothing when nothing was recorded, so the repeated calls from start, stop,
            // pause and arrival are harmless. The record is cleared only after success, so a
            // failed resume is tried again on the next call.
            if (_state.DisabledPlugins != null)
            {
                try
                {
                    Device device = _ptzController.PtzProvider.RecorderEnvironment.DeviceProvider.GetDeviceInstance(_ptzController.DeviceId);
                    if (device != null)
                    {
                        device.MediaStreamHandler.PausePlugins(_state.DisabledPlugins, false);
                    }
                    _state.DisabledPlugins = null;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning("PatrollingProcessor: EnablePlugins exception={Exception}", ex);
                }
            }


        }

        /// <summary>
        /// Replaces the schema; the edge index is reset to 0 if the new schema has too few edges.
        /// </summary>
        public void SetSchema(PatrollingSchema schema)
        {
            lock (this)
            {
                _state.Schema = schema;
                // A null schema is stored as is and the index is left unchanged; an index past the
                // end is reset, for example index 4 with a new 3-edge schema becomes 0.
                if (schema != null && _state.CurrentEdgeIndex >= schema.Edges.Count)
                {
                    _state.CurrentEdgeIndex = 0;
                }
            }
        }

        private PtzPatrollingSessionBase _session;
        private IPtzController _ptzController;
        private IScheduler _scheduler;
        private ILogger _logger;
        private ProcessorState _state;
    }

    /// <summary>
    /// Scheduler adapter: passes the task id given by the scheduler to DoPositionTask, which
    /// compares it with the stored id.
    /// </summary>
    internal sealed class PositionTask : ISchedulable
    {
        private PatrollingController _patrollingController;

        internal PositionTask(PatrollingController patrollingController)
        {
            _patrollingController = patrollingController;
        }

        public void ProcessTask(Guid taskId)
        {
            _patrollingController.DoPositionTask(taskId);
        }
    }

    /// <summary>
    /// Scheduler adapter for DoTransitionTask; the same id check applies there.
    /// </summary>
    internal sealed class TransitionTask : ISchedulable
    {
        private PatrollingController _patrollingController;

        internal TransitionTask(PatrollingController patrollingController)
        {
            _patrollingController = patrollingController;
        }

        public void ProcessTask(Guid taskId)
        {
            _patrollingController.DoTransitionTask(taskId);
        }
    }

    /// <summary>
    /// Scheduler adapter for DoMoveToEndPositionTask.
    /// </summary>
    internal sealed class MoveToEndPositionTask : ISchedulable
    {
        private PatrollingController _patrollingController;

        internal MoveToEndPositionTask(PatrollingController patrollingController)
        {
            _patrollingController = patrollingController;
        }

        public void ProcessTask(Guid taskId)
        {
            _patrollingController.DoMoveToEndPositionTask(taskId);
        }
    }

    /// <summary>
    /// Holds the PTZ controller instead of the patrolling controller, so the final end-position
    /// step is routed through the controller's own locking method.
    /// </summary>
    internal sealed class ReachedEndPositionTask : ISchedulable
    {
        private IPtzController _ptzController;

        internal ReachedEndPositionTask(IPtzController ptzController)
        {
            _ptzController = ptzController;
        }

        public void ProcessTask(Guid taskId)
        {
            _ptzController.GetLockAndDoReachedEndPositionTask(taskId);
        }
    }
    /// <summary>
    /// Mutable progress of one patrolling controller, read and written by the controller under its
    /// lock in the methods that change it.
    /// </summary>
    internal sealed class ProcessorState
    {
        private bool _isInitialTransition;
        private MoveState _moveState;
        private int _currentEdgeIndex;
        private PatrollingSchema _schema;
        private Guid _currentSchedulerTaskId;
        /// <summary>
        /// Null means this controller currently has no plugins paused.
        /// </summary>
        private Guid[] _disabledPlugins;

        internal ProcessorState()
        {
            Reset();
        }

        /// <summary>
        /// Defaults: Stopped, edge 0, initial transition pending, no schema, no pending task and no
        /// paused plugins.
        /// </summary>
        internal void Reset()
        {
            _isInitialTransition = true;
            _moveState = MoveState.Stopped;
            _currentEdgeIndex = 0;
            _schema = null;
            _currentSchedulerTaskId = Guid.Empty;
            _disabledPlugins = null;
        }

        internal bool IsInitialTransition 
        { 
            get { return _isInitialTransition; }
            set { _isInitialTransition = value; }
        }
 
        internal PatrollingSchema Schema 
        { 
            get { return _schema; }
            set { _schema = value; }
        }

        internal MoveState MoveState 
        {
            get 
            { 
                return _moveState; 
            }

            set 
            { 
                _moveState = value; 
            } 
        }

        internal int CurrentEdgeIndex 
        { 
            get { return _currentEdgeIndex; }
            set { _currentEdgeIndex = value; }
        }

        internal Guid CurrentSchedulerTaskId
        {
            get { return _currentSchedulerTaskId; }
            set { _currentSchedulerTaskId = value; }
        }

        internal Guid[] DisabledPlugins
        {
            get { return _disabledPlugins; }
            set { _disabledPlugins = value; }
        }
    }
}
