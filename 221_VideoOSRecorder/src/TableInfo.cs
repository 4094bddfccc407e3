/*
 * Keeps the recording state of one device's writer table, its write settings and its performance
 * counters. ChangeState applies a fixed table of allowed state transitions and tracks the start
 * and stop times of the current recording sequence, throwing on any other transition. DateTime(0)
 * marks an unset time and DateTime.MaxValue an open-ended stop. Setting Fps also recomputes
 * DeltaTime, the time between frames. DevicePerformance creates, renames and disposes four
 * counters that share one instance name built from the device name, stream name and id.
 */
using System;
using System.Diagnostics;

using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder;

/// <summary>
/// Helper class for a device writer managing the one dedicated writer table.
/// </summary>
internal sealed class TableInfo
{
    internal sealed class DevicePerformance
    {
        private string _instanceName;

        public PerformanceCounterHelper Fps;
        public PerformanceCounterHelper Bps;
        public PerformanceCounterHelper AvgWriteTime;
        public PerformanceCounterHelper AvgWriteTimeBase;

        public void Create(string deviceName, Guid deviceId, string streamName)
        {
            // Locks on the instance so Create, Close and renaming do not interleave on the four
            // counter fields.
            lock (this)
            {
                _instanceName = CreateInstanceName(deviceName, deviceId, streamName);
                Fps = RecorderDatabasePerformance.CreateFpsCounter(_instanceName);
                Bps = RecorderDatabasePerformance.CreateBytesPerSecondCounter(_instanceName);
                AvgWriteTime = RecorderDatabasePerformance.CreateAverageGopWriteTimeCounter(_instanceName);
                AvgWriteTimeBase = RecorderDatabasePerformance.CreateAverageGopWriteTimeBase(_instanceName);
            }
        }

        private static string CreateInstanceName(string deviceName, Guid deviceId, string streamName)
        {
            // Example: device "Cam1" with stream "Video" gives "Cam1 [Video - id]"; with a null or
            // empty stream name it gives "Cam1 [id]".
            return string.IsNullOrEmpty(streamName)
                ? FormattableString.Invariant($"{deviceName} [{deviceId}]")
                : FormattableString.Invariant($"{deviceName} [{streamName} - {deviceId}]");
        }

        public void Close()
        {
            lock (this)
            {
                // Each counter is removed, disposed and nulled only if present, so a second Close
                // does nothing.
                if (Fps != null)
                {
                    TryClosePerformanceCounter(Fps);
                    Fps = null;
                }
                if (Bps != null)
                {
                    TryClosePerformanceCounter(Bps);
                    Bps = null;
                }
                if (AvgWriteTime != null)
                {
                    TryClosePerformanceCounter(AvgWriteTime);
                    AvgWriteTime = null;
                }
                if (AvgWriteTimeBase != null)
                {
                    TryClosePerformanceCounter(AvgWriteTimeBase);
                    AvgWriteTimeBase = null;
                }
            }
        }

        private static void TryClosePerformanceCounter(PerformanceCounterHelper counter)
        {
            counter.RemoveInstanceAndDispose();
        }

        public void UpdatePerformanceCounterInstanceNames(string deviceName, Guid deviceId, string streamName)
        {
            string newInstanceName = CreateInstanceName(deviceName, deviceId, streamName);
            // Returns early when the name is unchanged; the comparison runs outside the lock.
            if (string.Equals(_instanceName, newInstanceName))
                return;

            lock (this)
            {
                _instanceName = newInstanceName;

                Fps?.UpdateInstanceName(newInstanceName);
                Bps?.UpdateInstanceName(newInstanceName);
                AvgWriteTime?.UpdateInstanceName(newInstanceName);
                AvgWriteTimeBase?.UpdateInstanceName(newInstanceName);
            }
        }
    }


    /// <summary>
    /// Starts at 1.0 to match the one-second DeltaTime set in the constructor.
    /// </summary>
    private double _fps = 1.0;
    //--- members ---

    public TableInfo(Guid deviceId, bool installedAsFailover)
    {
        // All time fields start at DateTime(0), which ChangeState treats as unset through its
        // Ticks == 0 check.
        DeviceId = deviceId;
        InstalledAsFailover = installedAsFailover;
        PerformanceCounters = new DevicePerformance();

        RecordingState = RecordingState.RecordingStopped;
        RecordingSequenceStart = new DateTime(0);
        RecordingSequenceStop = new DateTime(0);
        LastCommit = new DateTime(0);
        PreviousTimestamp = new DateTime(0);
        DeltaTime = TimeSpan.FromSeconds(1.0);
        CurrentSequenceNumber = 0;
        FpsConfigured = 1;
    }

    //--- properties ---

    internal DevicePerformance PerformanceCounters { get; private set; }

    internal Guid DeviceId { get; private set; }

    internal RecordingState RecordingState { get; private set; }

    internal DateTime RecordingSequenceStart { get; private set; }

    internal DateTime RecordingSequenceStop { get; private set; }

    internal bool IsManualRecording { get; set; }

    internal bool IsRulesRecording { get; set; }

    internal DateTime LastCommit { get; set; }

    internal DateTime PreviousTimestamp { get; set; }

    internal bool InstalledAsFailover { get; private set; }

    internal bool FailoverLiveOnly { get; set; }

    internal bool IsWriteEnabled { get; set; }

    internal bool IsBufferWriteEnabled { get; set; }

    internal WriteTableCursorWithBuffering WriteCursor { get; set; }

    internal bool IsWriteEnabledResolved
    {
        // Writing is on only when IsWriteEnabled is set and the table is not a failover install
        // limited to live viewing.
        get { return IsWriteEnabled && (!InstalledAsFailover || !FailoverLiveOnly); }
    }

    public bool IsRecordingRecords 
    {
        // True only while writing is resolved as enabled and the state is start pending or in
        // progress.
        get { return IsWriteEnabledResolved && (RecordingState == RecordingState.RecordingStartPending || RecordingState == RecordingState.RecordingInProgress); }
    }

    internal ushort CurrentSequenceNumber { get; set; }

    internal TimeSpan DeltaTime { get; private set; }
    internal double FpsConfigured {get;set;}
    internal double Fps
    {
        [DebuggerStepThrough]
        get { return _fps; }
        set
        {
            _fps = value;
            // DeltaTime is 10,000,000 ticks (one second) divided by the rate; for example 25 fps
            // gives 400,000 ticks, or 40 ms.
            DeltaTime = TimeSpan.FromTicks((long)(10000000.0/_fps));
        }
    }

    internal bool RecordKeyframesOnly { get; set; }
        
    internal bool RulesRequestRecordAllFrames { get; set; }

    //--- methods ---

    internal void ChangeState(RecordingState newState, DateTime timeStamp)
    {
        // Each case accepts only the listed current states; any other pair falls through to the
        // exception below.
        switch (newState)
        {
            case RecordingState.RecordingStopped:
                if (RecordingState == RecordingState.RecordingStopPending || RecordingState == RecordingState.Initialized)
                {
                    RecordingState = newState;
                    // Stopping resets the sequence times and PreviousTimestamp to the unset value,
                    // so the next start records a fresh start time.
                    RecordingSequenceStart = new DateTime(0);
                    RecordingSequenceStop = new DateTime(0);
                    PreviousTimestamp = new DateTime(0);
                    return;
                }
                break;

            case RecordingState.RecordingStartPending:
                if (RecordingState == RecordingState.Initialized || RecordingState == RecordingState.RecordingStartPending || RecordingState == RecordingState.RecordingStopPending)
                {
                    RecordingState = newState;
                    // The start time only moves earlier, so repeated start calls keep the first
                    // timestamp; the stop time becomes MaxValue to mark the sequence as open.
                    if (RecordingSequenceStart.Ticks == 0 || timeStamp < RecordingSequenceStart)
                    {
                        RecordingSequenceStart = timeStamp;
                    }
                    RecordingSequenceStop = DateTime.MaxValue;
                    return;
                }
                break;

            case RecordingState.RecordingInProgress:
                if (RecordingState == RecordingState.RecordingStartPending || RecordingState == RecordingState.RecordingInProgress || RecordingState == RecordingState.RecordingStopPending)
                {
                    RecordingState = newState;
                    if (RecordingSequenceStart.Ticks == 0 || timeStamp < RecordingSequenceStart)
                    {
                        RecordingSequenceStart = timeStamp;
                    }
                    RecordingSequenceStop = DateTime.MaxValue;
                    return;
                }
                break;

            case RecordingState.RecordingStopPending:
                if (RecordingState == RecordingState.RecordingInProgress || RecordingState == RecordingState.RecordingStartPending || RecordingState == RecordingState.RecordingStopPending)
                {
                    RecordingState = newState;
                    // The stop time only moves earlier and never before the start. Example: start
                    // 10:00 and timestamp 10:05 give stop 10:05; a timestamp of 9:59 gives stop
                    // 9:59, which is then raised to 10:00.
                    if (timeStamp < RecordingSequenceStop)
                    {
                        RecordingSequenceStop = timeStamp;
                    }
                    if (RecordingSequenceStop < RecordingSequenceStart)
                    {
                        RecordingSequenceStop = RecordingSequenceStart;
                    }
                    return;
                }
                break;
        }

        throw new InvalidOperationException("Invalid state change from " + RecordingState + " to " + newState);
    }

    public void BreakSequence(DateTime newCommitTime)
    {
        // Begins a new sequence at the commit time and also records it as LastCommit, without
        // changing RecordingState or the stop time.
        RecordingSequenceStart = newCommitTime;
        LastCommit = newCommitTime;
    }
}
