/*
 * Adapts an asynchronous browse controller to the PlaybackController contract and connects it to
 * the platform message bus. Init subscribes to four browse controller events and registers six
 * message receivers, and Close removes both, so each Init needs a matching Close. Incoming
 * messages pass through DestForMe against this controller's FQID and then become browse controller
 * calls. Browse controller changes go back out as indication messages, sent with _fqid as the
 * source, and are also raised as this class's own events. Most time values are converted to UTC on
 * the way in, but not every path does this.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCPlaybackController : PlaybackController
    {
        /// <summary>
        /// Holds the real playback state. Nearly every property and command here forwards to it,
        /// and it is the source of the four events hooked in RegisterEvents.
        /// </summary>
        [NotNull] private IBrowseController _browseControllerForAsyncPlayback;
        /// <summary>
        /// Used as the sender on every message this class sends, and through DestForMe to decide
        /// which incoming messages it acts on. The FQID setter can replace it after Init, after
        /// which messages are matched against the new ObjectId.
        /// </summary>
        [NotNull] private FQID _fqid;
        /// <summary>
        /// Tokens returned by RegisterReceiver in InitializeEvent. UnInitializeEvent hands each one
        /// back to UnRegisterReceiver and then empties the list, so a second Close unregisters
        /// nothing.
        /// </summary>
        private readonly List<object> _receiverObjects = new List<object>();
        private readonly bool _belongsToWorkroom;

        [NotNull]
        public IWorkroom Workroom { get; }

        /// <summary>
        /// All three reference arguments are null-checked before any field is assigned. No events
        /// or receivers are hooked here; Init does that.
        /// </summary>
        internal SCPlaybackController([NotNull] IWorkroom workroom, [NotNull] FQID fqid,
            [NotNull] IBrowseController browseControllerForAsyncPlayback, bool belongsToWorkroom)
        {
            workroom.NullCheck();
            fqid.NullCheck();
            browseControllerForAsyncPlayback.NullCheck();

            Workroom = workroom;
            _browseControllerForAsyncPlayback = browseControllerForAsyncPlayback;
            _fqid = fqid;
            _belongsToWorkroom = belongsToWorkroom;
        }

        /// <summary>
        /// Yields null when the injected controller is a different IBrowseController
        /// implementation, because the as-cast fails quietly instead of throwing.
        /// </summary>
        internal BrowseControllerForAsyncPlayback GetBrowseControllerForAsyncPlayback()
        {
            return _browseControllerForAsyncPlayback as BrowseControllerForAsyncPlayback;
        }

        internal IBrowseController GetBrowseController()
        {
            return _browseControllerForAsyncPlayback;
        }

        internal bool BelongsToWorkroom => _belongsToWorkroom;

        /// <summary>
        /// Subscriptions and receivers are in place before the mode is forced to Stop. The
        /// PlaybackMode setter only acts when the browse controller is not already stopped; when it
        /// does act, it stops the controller and broadcasts a PlayStop indication. Calling Init
        /// twice would double both the subscriptions and the receivers.
        /// </summary>
        public override void Init()
        {
            RegisterEvents();
            InitializeEvent();

            PlaybackMode = PlaybackModeType.Stop;
        }

        /// <summary>
        /// Undoes Init in reverse order: message receivers first, then the browse controller event
        /// handlers.
        /// </summary>
        public override void Close()
        {
            UnInitializeEvent();
            UnRegisterEvents();
        }

        private void RegisterEvents()
        {
            _browseControllerForAsyncPlayback.BrowseGotoEvent +=
                BrowseControllerForAsyncPlayback_BrowseGotoEvent;
            _browseControllerForAsyncPlayback.BrowseTimeChangedEvent +=
                BrowseControllerForAsyncPlayback_BrowseTimeChangedEvent;
            _browseControllerForAsyncPlayback.PlaybackModeChangedEvent +=
                BrowseControllerForAsyncPlayback_PlaybackModeChangedEvent;
            _browseControllerForAsyncPlayback.PlaybackSpeedChangedEvent +=
                BrowseControllerForAsyncPlayback_PlaybackSpeedChangedEvent;
        }

        private void UnRegisterEvents()
        {
            _browseControllerForAsyncPlayback.BrowseGotoEvent -=
                BrowseControllerForAsyncPlayback_BrowseGotoEvent;
            _browseControllerForAsyncPlayback.BrowseTimeChangedEvent -=
                BrowseControllerForAsyncPlayback_BrowseTimeChangedEvent;
            _browseControllerForAsyncPlayback.PlaybackModeChangedEvent -=
                BrowseControllerForAsyncPlayback_PlaybackModeChangedEvent;
            _browseControllerForAsyncPlayback.PlaybackSpeedChangedEvent -=
                BrowseControllerForAsyncPlayback_PlaybackSpeedChangedEvent;
        }

        public override VideoOS.Platform.FQID FQID
        {
            get => _fqid;
            set => _fqid = value;
        }

        /// <summary>
        /// Passes the range unchanged to SetPlaybackLoopInterval. Unlike the browse time paths, no
        /// UTC conversion happens here or in SetPlaybackLoopInterval.
        /// </summary>
        public override void SetSequence(DateTime startTime, DateTime endTime)
        {
            SetPlaybackLoopInterval(startTime, endTime);
        }

        /// <summary>
        /// Raises this class's PlaybackSpeedChangedEvent first. It then broadcasts a "Speed"
        /// playback indication that carries the new speed value.
        /// </summary>
        private void BrowseControllerForAsyncPlayback_PlaybackSpeedChangedEvent(object sender,
            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            FirePlaybackSpeedChangedEvent(e.Speed);
            PlaybackCommandData data = new PlaybackCommandData { Command = "Speed", Speed = e.Speed };
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", data), null,
                _fqid);
        }

        private void BrowseControllerForAsyncPlayback_PlaybackModeChangedEvent(object sender,
            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeEventArgs e)
        {
            // The browse controller's mode is translated before the base class hears about it, so
            // subscribers only see this namespace's PlaybackModeType.
            OnPlaybackModeChangedEvent(ToDRARIVELMode(e.PlaybackMode));
        }

        /// <summary>
        /// Maps Forward, Reverse and Custom by name. Every other browse mode, Stop included,
        /// becomes Stop. The PlaybackMode getter repeats this same mapping inline.
        /// </summary>
        private static PlaybackModeType ToDRARIVELMode(VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType browseMode)
        {
            switch (browseMode)
            {
                case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward:
                    return PlaybackModeType.Forward;
                case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Reverse:
                    return PlaybackModeType.Reverse;
                case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Custom:
                    return PlaybackModeType.Custom;
                default:
                    return PlaybackModeType.Stop;
            }
        }

        /// <summary>
        /// Values whose Kind is Local or Unspecified go through ToUniversalTime, which treats
        /// Unspecified as local time. For example, an Unspecified 12:00 on a machine at UTC+2
        /// becomes 10:00 with Kind Utc. Values already in Utc are returned unchanged.
        /// </summary>
        private static DateTime EnsureUtcTime(DateTime time)
        {
            if (time.Kind != DateTimeKind.Utc)
            {
                return time.ToUniversalTime();
            }

            return time;
        }

        /// <summary>
        /// The current-time indication goes out before the base class is notified. Both use the
        /// same UTC value.
        /// </summary>
        private void BrowseControllerForAsyncPlayback_BrowseTimeChangedEvent(object sender,
            VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            DateTime utcTime = EnsureUtcTime(e.Time);
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCurrentTimeIndication", utcTime), null, _fqid);
            OnPlaybackTimeChanged(utcTime);
        }

        /// <summary>
        /// Sends the same current-time broadcast as a time change, but then raises this class's
        /// BrowseGotoEvent instead of OnPlaybackTimeChanged.
        /// </summary>
        private void BrowseControllerForAsyncPlayback_BrowseGotoEvent(object sender,
            VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            DateTime utcTime = EnsureUtcTime(e.Time);
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCurrentTimeIndication", utcTime), null, _fqid);
            FireBrowseGotoEvent(utcTime);
        }

        protected void FireBrowseGotoEvent(DateTime gotoDateTime)
        {
            if (BrowseGotoEvent != null)
            {
                BrowseGotoEvent(this, new TimeEventArgs(gotoDateTime));
            }
        }

        /// <summary>
        /// The custom accessors pass handlers straight to the browse controller, and nothing is
        /// stored here. That controller invokes them with whatever sender it supplies. The other
        /// forwarded Browse events below work the same way.
        /// </summary>
        public event EventHandler BrowseBeginEvent
        {
            add => _browseControllerForAsyncPlayback.BrowseBeginEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowseBeginEvent -= value;
        }

        /// <summary>
        /// Unlike the forwarded browse events, this is a field-like event owned by this class. It
        /// is raised only from FireBrowseGotoEvent, with a time already converted to UTC.
        /// </summary>
        public event BrowseGotoChangedEventHandler BrowseGotoEvent;

        public event EventHandler BrowseEndEvent
        {
            add => _browseControllerForAsyncPlayback.BrowseEndEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowseEndEvent -= value;
        }

        public event EventHandler BrowseNextEvent
        {
            add => _browseControllerForAsyncPlayback.BrowseNextEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowseNextEvent -= value;
        }

        public event EventHandler BrowseNextSequenceEvent
        {
            add => _browseControllerForAsyncPlayback.BrowseNextSequenceEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowseNextSequenceEvent -= value;
        }

        public event EventHandler BrowsePreviousEvent
        {
            add => _browseControllerForAsyncPlayback.BrowsePreviousEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowsePreviousEvent -= value;
        }

        public event EventHandler BrowsePreviousSequenceEvent
        {
            add => _browseControllerForAsyncPlayback.BrowsePreviousSequenceEvent += value;
            remove => _browseControllerForAsyncPlayback.BrowsePreviousSequenceEvent -= value;
        }

        /// <summary>
        /// Assigning goes through SetBrowseTime with stopPlayback false. The value is therefore
        /// converted to UTC and does not ask the browse controller to stop playback.
        /// </summary>
        public DateTime BrowseTime
        {
            get => _browseControllerForAsyncPlayback.BrowseTime;
            set => SetBrowseTime(value, false);
        }

        /// <summary>
        /// CustomIgnoreSkip, SkipGaps and SkipGapsWhenPlaying all read and write the same browse
        /// controller flag.
        /// </summary>
        public bool CustomIgnoreSkip
        {
            get => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying;
            set => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying = value;
        }

        public event EventHandler CustomIgnoreSkipValueChangedEvent;

        protected void FireCustomIgnoreSkipValueChangedEvent()
        {
            if (CustomIgnoreSkipValueChangedEvent != null)
            {
                CustomIgnoreSkipValueChangedEvent(this, new EventArgs());
            }
        }

        public override PlaybackModeType PlaybackMode
        {
            get
            {
                switch (_browseControllerForAsyncPlayback.PlaybackMode)
                {
                    case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward:
                        return PlaybackModeType.Forward;
                    case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Reverse:
                        return PlaybackModeType.Reverse;
                    case VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Custom:
                        return PlaybackModeType.Custom;
                    default:
                        return PlaybackModeType.Stop;
                }
            }
            set
            {
                // Assigning the current mode returns here, so neither SetPlaybackMode nor an
                // indication is sent.
                if (PlaybackMode == value)
                {
                    return;
                }

                // Stop keeps this default and Custom sets it explicitly, so both announce
                // "PlayStop". A value outside the four cases calls no SetPlaybackMode but still
                // broadcasts "PlayStop".
                string command = "PlayStop";
                switch (value)
                {
                    case PlaybackModeType.Forward:
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward,
                            true);
                        command = "PlayForward";
                        break;
                    case PlaybackModeType.Reverse:
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Reverse,
                            true);
                        command = "PlayReverse";
                        break;
                    case PlaybackModeType.Stop:
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop,
                            true);
                        break;
                    case PlaybackModeType.Custom:
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Custom,
                            true);
                        command = "PlayStop";
                        break;
                }

                // Sent after the browse controller has been switched. Only Command is filled in;
                // Speed keeps its default.
                EnvironmentManager.Instance.SendMessage(
                    new Message("SmartClient.PlaybackIndication", new PlaybackCommandData { Command = command }),
                    null, _fqid);
            }
        }

        public override double PlaybackSpeed
        {
            get => _browseControllerForAsyncPlayback.PlaybackSpeed;
            // Writes are forwarded to SetPlaybackSpeed with true, like the other forwarded
            // setters. The value is not checked here.
            set => _browseControllerForAsyncPlayback.SetPlaybackSpeed(value, true);
        }

        /// <summary>
        /// Alias for BrowseTime, so writes are converted to UTC and do not stop playback.
        /// </summary>
        public override DateTime PlaybackTime
        {
            get => BrowseTime;
            set => BrowseTime = value;
        }

        public override bool SkipGaps
        {
            get => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying;
            set => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying = value;
        }

        public event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChangedEvent;

        protected void FirePlaybackSpeedChangedEvent(double speed)
        {
            if (PlaybackSpeedChangedEvent != null)
            {
                PlaybackSpeedChangedEvent(this, new PlaybackSpeedEventArgs(speed));
            }
        }

        public void SetBrowseImageTime(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime)
        {
            // All three neighbouring frame times are converted to UTC before the browse controller
            // receives them.
            _browseControllerForAsyncPlayback.SetBrowseImageTime(deviceId, EnsureUtcTime(previousTime), EnsureUtcTime(currentTime), EnsureUtcTime(nextTime));
        }

        /// <summary>
        /// Converts to UTC and forwards stopPlayback. The fixed third argument, true, matches the
        /// other forwarded calls in this class.
        /// </summary>
        public void SetBrowseTime(DateTime browseTime, bool stopPlayback)
        {
            DateTime utcBrowseTime = EnsureUtcTime(browseTime);
            _browseControllerForAsyncPlayback.SetBrowseTime(utcBrowseTime, stopPlayback, true);
        }

        public bool SkipGapsWhenPlaying
        {
            get => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying;
            set => _browseControllerForAsyncPlayback.SkipGapsWhenPlaying = value;
        }

        /// <summary>
        /// Each Browse step method moves the browse controller first and then broadcasts an
        /// indication named after the step. These names are the same strings PlaybackCommandHandler
        /// accepts; for example, BrowseNext sends "Next".
        /// </summary>
        public void BrowseBegin()
        {
            _browseControllerForAsyncPlayback.BrowseBegin();
            SendPlaybackIndication("Begin");
        }

        public void BrowseEnd()
        {
            _browseControllerForAsyncPlayback.BrowseEnd();
            SendPlaybackIndication("End");
        }

        public void BrowsePreviousSequence()
        {
            _browseControllerForAsyncPlayback.BrowsePreviousSequence();
            SendPlaybackIndication("PreviousSequence");
        }

        public void BrowsePrevious()
        {
            _browseControllerForAsyncPlayback.BrowsePrevious();
            SendPlaybackIndication("Previous");
        }

        public void BrowseNext()
        {
            _browseControllerForAsyncPlayback.BrowseNext();
            SendPlaybackIndication("Next");
        }

        public void BrowseNextSequence()
        {
            _browseControllerForAsyncPlayback.BrowseNextSequence();
            SendPlaybackIndication("NextSequence");
        }

        public void ClearPlaybackLoopInterval()
        {
            _browseControllerForAsyncPlayback.ClearPlaybackLoopInterval();
        }

        public void SetPlaybackLoopInterval(DateTime start, DateTime end)
        {
            _browseControllerForAsyncPlayback.SetPlaybackLoopInterval(start, end);
        }

        /// <summary>
        /// The filters select by message id only. Each handler therefore checks DestForMe itself,
        /// except that receivers return null for messages addressed to other controllers.
        /// </summary>
        private void InitializeEvent()
        {
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(PlaybackCommandHandler,
                new MessageIdFilter("SmartClient.PlaybackCommand")));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(GetCurrentPlaybackTimeHandler,
                new MessageIdFilter("SmartClient.GetCurrentPlaybackTimeRequest")));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(ModeChangeCommandHandler,
                new MessageIdFilter(MessageId.System.ModeChangeCommand)));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(SkipModeChangeCommandHandler,
                new MessageIdFilter("SmartClient.PlaybackSkipModeCommand")));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(PlaybackTimeInformationHandler,
                new MessageIdFilter("SmartClient.PlaybackDeviceInformation")));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(GetTimelineSelectedIntervalHandler,
                new MessageIdFilter("SmartClient.GetTimelineSelectedIntervalRequest")));
        }

        private void UnInitializeEvent()
        {
            foreach (object receiverObject in _receiverObjects)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(receiverObject);
            }

            _receiverObjects.Clear();
        }

        /// <summary>
        /// Data is cast directly, so it must hold a PlaybackSkipModeData. Noskip and
        /// StopAtSequenceEnd both clear the flag, Skip sets it, and any other value leaves it
        /// unchanged. A tracking event then records the mode's name.
        /// </summary>
        private object SkipModeChangeCommandHandler(Message message, FQID dest, FQID sender)
        {
            if (!DestForMe(dest))
            {
                return null;
            }

            var playbackSkipModeData = (PlaybackSkipModeData)message.Data;
            switch (playbackSkipModeData)
            {
                case PlaybackSkipModeData.Noskip:
                    SkipGapsWhenPlaying = false;
                    break;
                case PlaybackSkipModeData.Skip:
                    SkipGapsWhenPlaying = true;
                    break;
                // Stopping at the sequence end plays through gaps just like Noskip as far as this
                // controller is concerned.
                case PlaybackSkipModeData.StopAtSequenceEnd:
                    SkipGapsWhenPlaying = false;
                    break;
            }

            new TrackEventData("SmartClient.PlaybackSkipModeCommand", false,
                message.Data is PlaybackSkipModeData ? ((PlaybackSkipModeData)(message.Data)).ToString() : null).Send(false);

            return null;
        }

        /// <summary>
        /// Data must hold a Mode. Only ClientSetup stops playback. Every mode that reaches here is
        /// tracked and then re-broadcast as ModeChangedIndication with this controller's FQID.
        /// </summary>
        private object ModeChangeCommandHandler(Message message, FQID dest, FQID sender)
        {
            if (!DestForMe(dest))
            {
                return null;
            }

            Mode desiredMode = (Mode)message.Data;
            if (desiredMode == Mode.ClientSetup)
            {
                PlaybackMode = PlaybackModeType.Stop;
            }

            new TrackEventData(MessageId.System.ModeChangeCommand, false, null).Send(false);

            EnvironmentManager.Instance.SendMessage(
                new Message(MessageId.System.ModeChangedIndication, desiredMode), null, _fqid);

            return null;
        }

        /// <summary>
        /// Data that is not PlaybackCommandData is ignored completely: no action, no tracking and
        /// no indication. An unrecognized command string does nothing, but it is still tracked and
        /// echoed.
        /// </summary>
        private object PlaybackCommandHandler(Message message, FQID dest, FQID sender)
        {
            if (!DestForMe(dest))
            {
                return null;
            }

            if (message.Data is PlaybackCommandData playbackCommandData)
            {
                switch (playbackCommandData.Command)
                {
                    case "Begin":
                        BrowseBegin();
                        break;
                    case "End":
                        BrowseEnd();
                        break;
                    case "Next":
                        BrowseNext();
                        break;
                    case "Previous":
                        BrowsePrevious();
                        break;
                    case "NextSequence":
                        BrowseNextSequence();
                        break;
                    case "PreviousSequence":
                        BrowsePreviousSequence();
                        break;
                    case "Play":
                        // A Speed of zero means keep the current speed. For example, Speed 2
                        // switches to double speed before playing, while Speed 0 plays at whatever
                        // speed was set before.
                        if (playbackCommandData.Speed != 0)
                        {
                            PlaybackSpeed = playbackCommandData.Speed;
                        }

                        // When the mode actually changes, the PlaybackMode setter already calls
                        // SetPlaybackMode and sends its own indication. The explicit call then
                        // reapplies Forward even when the mode was already Forward.
                        PlaybackMode = PlaybackModeType.Forward;
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward, true);
                        break;
                    case "PlayForward":
                        if (playbackCommandData.Speed != 0)
                        {
                            PlaybackSpeed = playbackCommandData.Speed;
                        }

                        // Same effect as "Play", but the browse controller is switched first. The
                        // setter therefore often finds Forward already set and sends no extra
                        // indication.
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward, true);
                        PlaybackMode = PlaybackModeType.Forward;
                        break;
                    case "PlayReverse":
                        if (playbackCommandData.Speed != 0)
                        {
                            PlaybackSpeed = playbackCommandData.Speed;
                        }

                        PlaybackMode = PlaybackModeType.Reverse;
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Reverse, true);
                        break;
                    case "PlayStop":
                        // Stopping resets the speed to 1 first, so the next play without a Speed
                        // starts at normal speed.
                        PlaybackSpeed = 1;
                        PlaybackMode = PlaybackModeType.Stop;
                        _browseControllerForAsyncPlayback.SetPlaybackMode(
                            VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop, true);
                        break;
                    case "Goto":
                        // Jumps to the UTC-converted time without asking the browse controller to
                        // stop playback.
                        _browseControllerForAsyncPlayback.SetBrowseTime(EnsureUtcTime(playbackCommandData.DateTime), false,
                            true);
                        break;
                }

                // The original command data is echoed unchanged as an indication. Because the
                // PlaybackMode setter may already have sent its own, one play or stop command can
                // produce two indications.
                new TrackEventData("SmartClient.PlaybackCommand", false, message.Data is PlaybackCommandData ? ((PlaybackCommandData)(message.Data)).Command : null).Send(false);
                EnvironmentManager.Instance.SendMessage(
                    new Message("SmartClient.PlaybackIndication", playbackCommandData), null, _fqid);
            }

            return null;
        }

        private void SendPlaybackIndication(string command)
        {
            PlaybackCommandData commandData = new PlaybackCommandData { Command = command };
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackIndication", commandData), null,
                _fqid);
        }

        /// <summary>
        /// The requester id is the sender's ObjectId when a sender is given, otherwise the device's
        /// own ObjectId. The three times are forwarded as received, without EnsureUtcTime, and
        /// info.Item must not be null.
        /// </summary>
        private object PlaybackTimeInformationHandler(Message message, FQID dest, FQID sender)
        {
            if (DestForMe(dest))
            {
                if (message.Data is PlaybackTimeInformationData info)
                {
                    Guid sendRequestFrom = (sender != null) ? sender.ObjectId : info.Item.ObjectId;
                    _browseControllerForAsyncPlayback.RegisterDeviceInstanceCheck(info.Item.ObjectId, sendRequestFrom);
                    _browseControllerForAsyncPlayback.SetBrowseImageTime(info.Item.ObjectId, info.PreviousTime, info.CurrentTime,
                        info.NextTime);
                }
            }

            return null;
        }

        /// <summary>
        /// The reply is the browse controller's current time. A null reply means the request was
        /// addressed to another controller.
        /// </summary>
        private object GetCurrentPlaybackTimeHandler(Message message, FQID dest, FQID sender)
        {
            if (DestForMe(dest))
            {
                return _browseControllerForAsyncPlayback.BrowseTime;
            }

            return null;
        }

        /// <summary>
        /// Reads the timeline through the browse controller's own Workroom, not this class's
        /// Workroom property. When nothing is selected, it replies with TimeInterval.Zero rather
        /// than null, so null still means "not for me". A selected interval is copied into the
        /// platform TimeInterval type, begin and end.
        /// </summary>
        private object GetTimelineSelectedIntervalHandler(Message message, FQID destination, FQID sender)
        {
            if (DestForMe(destination))
            {
                VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval timelineSelectedInterval = _browseControllerForAsyncPlayback.Workroom.TimelineState.Interval;
                return timelineSelectedInterval == null
                    ? VideoOS.Platform.Util.TimeInterval.Zero
                    : new VideoOS.Platform.Util.TimeInterval(timelineSelectedInterval.BeginTime,
                        timelineSelectedInterval.EndTime);
            }

            return null;
        }

        /// <summary>
        /// A null destination matches only when this controller has no FQID. Otherwise only
        /// ObjectId is compared, and the other FQID parts are ignored. For example, a null dest
        /// while _fqid is set gives false, and two FQIDs with equal ObjectIds give true.
        /// </summary>
        private bool DestForMe(FQID dest)
        {
            if (dest == null && _fqid == null)
            {
                return true;
            }

            if (dest == null || _fqid == null)
            {
                return false;
            }

            if (dest.ObjectId == _fqid.ObjectId)
            {
                return true;
            }

            return false;
        }
    }
}
