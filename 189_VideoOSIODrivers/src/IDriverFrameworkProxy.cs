/*
 * Declares the operations used on a plugin driver. They cover connecting to hardware, live,
 * speaker and playback streams, PTZ movement and presets, outputs, driver events and settings.
 * Most members take an int session id first, which is the same type ConnectToHardware returns. The
 * Create methods return Guid handles of the same type as the ids taken by the matching Destroy,
 * ReadData, MoveTo, Navigate, GetSequences and SendSpeakerFrame calls. Process state is exposed
 * through read-only flags and a settable per-process hardware limit.
 */
using System;
using System.Collections.Generic;
using VideoOS.IO.Drivers.DriverFrameworkShared;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Interface to be used when communicating with plugin drivers.
    /// Uses Log from the VideoOS.Diagnostics.Logging namespace if provided.
    /// </summary>
    public interface IDriverFrameworkProxy : IDisposable
    {
        bool HasActiveHardware { get; }

        bool IsDisposed { get; }

        Guid InstanceId { get; }

        bool HasActiveProcess { get; }

        bool ProcessMaxedOut { get; }

        /// <summary>
        /// The only settable property; it sits beside ProcessMaxedOut, which reports the process
        /// state.
        /// </summary>
        int MaxHardwarePerProcess { get; set; }

        string PluginDriverName { get; }

        void ActivatePreset(int sessionId, string deviceId, string name);

        void AddPreset(int sessionId, string deviceId, string name);

        ICollection<PluginDriverInformation> AllPluginDrivers(string path);

        void CenterAndZoomToRectangle(int sessionId, string deviceId, PtzRectangleData rectangleData);

        void CenterOnPositionInView(int sessionId, string deviceId, PtzCenterData centerData);

        /// <summary>
        /// Returns an int, the same type every session-based member takes as its first argument.
        /// </summary>
        int ConnectToHardware(Uri uri, string userName, string password, ICollection<HardwareSetting> hardwareSettings);

        Guid CreatePlayback(int sessionId, string deviceId);

        Guid CreateSpeakerStream(int sessionId, string deviceId);

        /// <summary>
        /// Takes a Guid streamId and returns another Guid, the type DestroyStream and GetLiveFrame
        /// take as the stream instance or session.
        /// </summary>
        Guid CreateStream(int sessionId, string deviceId, Guid streamId);

        void DeletePreset(int sessionId, string deviceId, string name);

        void DestroyPlayback(int sessionId, Guid playbackId);

        void DestroySpeakerStream(int sessionId, Guid streamInstance);

        void DestroyStream(int sessionId, Guid streamInstance);

        void DisconnectedFromHardware(int sessionId);

        void DisconnectFromHardware(int sessionId);

        string DriverCommand(int sessionId, string deviceId, string command, string parameters);

        ICollection<DriverEvent> FetchDriverEvents(int sessionId);

        PtzGetAbsoluteData GetAbsolutePosition(int sessionId, string deviceId);

        HardwareInfo GetHardwareInformation(int sessionId);

        /// <summary>
        /// The status is the return value and the frame buffer comes back through the out
        /// parameter, with the timeout bounding the wait.
        /// </summary>
        StreamLiveStatus GetLiveFrame(int sessionId, Guid streamSessionId, TimeSpan timeout, out ReadOnlySharedBuffer data);

        /// <summary>
        /// Nullable result, so there is a third answer besides activated and deactivated.
        /// </summary>
        bool? GetOutputState(int sessionId, string deviceId);

        PluginDriverInformation GetPluginDriverInformation();

        ICollection<string> GetPresets(int sessionId, string deviceId);

        ProductInformation GetProductInformation(int sessionId);

        /// <summary>
        /// Before and after the given time, the search is bounded both by a time span and by a
        /// maximum entry count.
        /// </summary>
        ICollection<SequenceEntry> GetSequences(int sessionId, Guid playbackId, SequenceType sequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);

        bool CheckIfAlive();

        void LensCommand(int sessionId, string deviceId, string command);

        void Move(int sessionId, string deviceId, string direction);

        void MoveAbsolute(int sessionId, string deviceId, PtzMoveAbsoluteData moveAbsoluteData);

        void MoveHome(int sessionId, string deviceId);

        void MoveRelative(int sessionId, string deviceId, string direction);

        void MoveStart(int sessionId, string deviceId, PtzMoveStartData data);

        void MoveStop(int sessionId, string deviceId);

        bool MoveTo(int sessionId, Guid playbackId, DateTime dateTime, MoveCriteria moveCriteria);

        bool Navigate(int sessionId, Guid playbackId, NavigateCriteria navigateCriteria);

        PlaybackReadResponse ReadData(int sessionId, Guid playbackId);

        bool SendSpeakerFrame(int sessionId, Guid streamInstance, byte[] data);

        void SetAux(int sessionId, string deviceId, int auxNumber, bool enabled);

        void SetOutputActivated(int sessionId, string deviceId, bool activated);

        bool StartProcess(string pluginDriverName);

        void StoreEventSubscription(int sessionId, HashSet<Guid> events);

        void TriggerOutput(int sessionId, string deviceId, int durationMs);

        void UpdatePreset(int sessionId, string deviceId, string name);

        void UpdateSettings(int sessionId, ICollection<HardwareSetting> hardwareSettings, ICollection<DeviceSetting> deviceSettings, ICollection<StreamSetting> streamSettings, ICollection<MetadataSetting> metadataSettings);
    }
}
