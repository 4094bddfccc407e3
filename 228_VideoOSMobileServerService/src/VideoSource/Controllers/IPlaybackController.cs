/*
 * Defines the public playback controller contract and the callbacks it uses. Clients register
 * StateChanged and TimeChanged callbacks, plus optional speed, frame and sequence callbacks, and
 * get back a Guid. They later pass that Guid to UnregisterClient and ClientTimeChanged. Playback
 * is driven by ChangeState, GoToTime and HandleCommand, while GetState reports the current state
 * and speed through out parameters.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Data;

using static VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackParamsHelper;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    public enum PlaybackState
    {
        Stopped,
        PlayingForward,
        PlayingBackward
    }

    public delegate void StateChanged (PlaybackState newState);
    public delegate void TimeChanged (DateTime utcTime, bool reset = false);
    public delegate void SpeedChanged (double newSpeed);
    public delegate JPEGData ObtainFrame(FrameMove frameMove);
    /// <summary>
    /// Given a UTC time and a seek type, returns the SequenceData entries to use for that position.
    /// </summary>
    public delegate IEnumerable<SequenceData> SequenceDataProvider(DateTime utcTime, SeekType SeekType);

    public interface IPlaybackController
    {
        Guid Id { get; }
        Guid? InvestigationId { get; set; }
        void ChangeState (PlaybackState newState, double speed = 0, bool autoLoop = false);
        void GetState (out PlaybackState newState, out double speed);
        /// <summary>
        /// Only stateChanged and timeChanged are required; the other callbacks default to null and
        /// clientProvidesFeedback defaults to true.
        /// </summary>
        Guid RegisterClient (
            StateChanged stateChanged,
            TimeChanged timeChanged,
            SpeedChanged speedChanged = null,
            ObtainFrame obtainFrame = null,
            bool clientProvidesFeedback = true,
            SequenceDataProvider sequenceDataProvider = null);
        void UnregisterClient (Guid clientId);
        void ClientTimeChanged(Guid clientId, PlaybackTimeInformationCustom clientTimeInformationData);
        int Fps { get; set; }
        bool HasExpired(TimeSpan timeout);
        int ClientsCount { get; }
        bool SupportsFrameMoves { get; }
        VideoChannel.TimeRange PlaybackRange { get; set; }
        void GoToTime (DateTime utcTime);
        DateTime GetPlaybackTime();
        void HandleCommand(SeekType seekType);

    }

    /// <summary>
    /// This is kept apart from IPlaybackController, so a controller exposes ChannelParams only when
    /// it also implements this interface.
    /// </summary>
    public interface IPlaybackControllerChannel
    {
        ChannelParams ChannelParams { get; set; }
    }
}
