using System;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;

#pragma warning disable 612

namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    /// <summary>
    /// The playback direction. Custom covers modes that are neither plain forward nor plain
    /// reverse.
    /// </summary>
    public enum PlaybackModeType
    {
        Forward,
        Stop,
        Reverse,
        Custom
    }

    /// <summary>
    /// Controls live and playback browsing for one workroom. Linked controllers are registered so
    /// they stay synchronized.
    /// </summary>
    public interface IBrowseController:IBrowseTimeChangedProvider, ILifetimeControl
    {
        /// <summary>
        /// Raised on every time change, including rapid ones during playback. Keep handlers light.
        /// </summary>
        event EventHandler<TimeEventArgs> HighFrequencyBrowseTimeChangedEvent;
        event EventHandler<TimeEventArgs> BrowseGotoEvent;
        event EventHandler BrowseNextEvent;
        event EventHandler BrowsePreviousEvent;
        event EventHandler BrowseNextSequenceEvent;
        event EventHandler BrowsePreviousSequenceEvent;
        event EventHandler BrowseBeginEvent;
        event EventHandler BrowseEndEvent;
        event EventHandler<PlaybackModeEventArgs> PlaybackModeChangedEvent;
        event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChangedEvent;
        event EventHandler<PlaybackSpeedEventArgs> PlaybackPrimaryNavigationSpeedChangedEvent;
        event EventHandler<EventArgs> TimeSelection;

        /// <summary>
        /// Live and playback are separate modes. SetBrowseTime has an effect only in playback.
        /// </summary>
        bool IsLive { get; }
        bool IsPlayback { get; }
        PlaybackModeType PlaybackMode { get; }
        /// <summary>
        /// The playback speed as a multiplier, so 2.0 means double speed.
        /// </summary>
        double PlaybackSpeed { get; set; }
        double PlaybackPrimaryNavigationSpeed { get; set; }
        bool SkipGapsWhenPlaying { get; set; }

        bool IsBrowseTimerEnabled { get; }

        [NotNull]
        IWorkroom Workroom { get; }

        void EnableBrowseTimer();
        void DisableBrowseTimer();
        /// <summary>
        /// isFromLocalSource tells a change made here apart from one relayed from a linked
        /// controller.
        /// </summary>
        void SetPlaybackSpeed(double playbackSpeed, bool isFromLocalSource = true);
        void SetPlaybackMode(PlaybackModeType playbackMode, bool isFromLocalSource = true);

        /// <summary>
        /// Try setting browse time, but only if this BrowseController instance is in Playback mode.
        /// </summary>
        /// <param name="browseTime"></param>
        /// <param name="stopPlayback"></param>
        /// <param name="isFromLocalSource"></param>
        void SetBrowseTime(DateTime browseTime, bool stopPlayback, bool isFromLocalSource = true);

        /// <summary>
        /// Move browsing to next motion segment
        /// </summary>
        void BrowseNext();

        /// <summary>
        /// Moves browsing to the previous motion segment.
        /// </summary>
        void BrowsePrevious();

        /// <summary>
        /// Moves browsing to the next or previous sequence.
        /// </summary>
        void BrowseNextSequence();
        void BrowsePreviousSequence();

        /// <summary>
        /// Moves to the start of the recordings.
        /// </summary>
        void BrowseBegin();

        /// <summary>
        /// Moves to the end of the recordings.
        /// </summary>
        void BrowseEnd();

        /// <summary>
        /// Clears the image times recorded for each device.
        /// </summary>
        void ClearBrowseImageTimes();

        /// <summary>
        /// Records, for one device, the times of its previous, current and next images.
        /// </summary>
        void SetBrowseImageTime(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime);

        /// <summary>
        /// Set loop interval to be played in Playback-Loop
        /// </summary>
        void SetPlaybackLoopInterval(DateTime fromTime, DateTime toTime);

        /// <summary>
        /// Set playback stop times. When reaching these times, playback will stop (dependent on extraCameraModeActive set in application state manager)
        /// </summary>
        void SetPlaybackStopTimes(DateTime reversePlaybackStopTime, DateTime forwardPlaybackStopTime);

        /// <summary>
        /// Clear playback loop interval.
        /// Loop interval will only be cleared during Playback-Loop playback or forward playback without extra camera running.
        /// </summary>
        void ClearPlaybackLoopInterval();

        /// <summary>
        /// Register to make sure that Camera's are synchronized
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="instanceId"></param>
        void RegisterDeviceInstanceCheck(Guid deviceId, Guid instanceId);

        /// <summary>
        /// Register to make sure Camera's can prepare classes needed for synchronization
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="instanceId"></param>
        void RegisterDeviceInstance(Guid deviceId, Guid instanceId);

        /// <summary>
        /// Unregister to clean up - called when Camera is no longer used
        /// </summary>
        /// <param name="instanceId"></param>
        void UnRegisterDeviceInstance(Guid instanceId);

        /// <summary>
        /// Links another controller so that it is kept in step with this one.
        /// </summary>
        void RegisterBrowseController(IBrowseController linkedBrowseController);

        /// <summary>
        /// Removes a controller that was linked with RegisterBrowseController.
        /// </summary>
        void UnregisterBrowseController(IBrowseController linkedBrowseController);
    }
}
