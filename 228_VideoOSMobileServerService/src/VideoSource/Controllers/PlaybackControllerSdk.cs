using System;
using VideoOS.Mobile.Server.Service.VideoSegmentation.Playback;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    /// <summary>
    /// Provides access to the C# SDK implementation of the playback server
    /// </summary>
    class PlaybackControllerSdk : PlaybackControllerBase
    {
        public PlaybackControllerSdk() : base(new SdkPlaybackControllerImplementer(), null)
        {
        }
    }

    class SdkPlaybackControllerImplementer : IControllerInternal
    {
        private readonly VideoOS.Platform.FQID _playbackFqid;

        private PlaybackState _state;

        private double _speed;

        public SdkPlaybackControllerImplementer()
        {
            // Each instance gets its own playback controller id, used both to address commands and
            // to filter incoming messages.
            _playbackFqid = VideoOS.Platform.ClientControl.Instance.GeneratePlaybackController();
            //Callback delegate for notifying clients that playback time changed
            VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(PlaybackTimeChangedHandler, new VideoOS.Platform.Messaging.MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication"));
            //Callback delegate for notifying clients that playback state changed
            VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(PlaybackStateChangedHandler, new VideoOS.Platform.Messaging.MessageIdFilter("SmartClient.PlaybackIndication"));
        }

        /// <summary>
        /// delegate for State Change
        /// </summary>
        public StateChangedInternal StateChanged { get; set; }

        /// <summary>
        /// delegate for time change
        /// </summary>
        public TimeChanged TimeChanged { get; set; }

        /// <summary>
        /// iterator for clients
        /// </summary>
        public ClientsIterator Iterator { get; set; }

        /// <summary>
        /// Gets the Playback Id of this playback controller
        /// </summary>
        public Guid Id
        {
            get { return _playbackFqid.ObjectId; }
        }

        /// <summary>
        /// changes state of the playback
        /// </summary>
        /// <param name="newState"></param>
        /// <param name="speed"></param>
        public void ChangeState(PlaybackState newState, double speed = 0)
        {
            // Direction comes from newState, so only the magnitude of speed is sent.
            _speed = Math.Abs(speed);

            var command = new VideoOS.Platform.Messaging.PlaybackCommandData() { Speed = _speed};
            // A state outside these three sends a command with no Command name.
            switch (newState)
            {
                case PlaybackState.Stopped:
                    command.Command = "PlayStop";
                    break;
                case PlaybackState.PlayingForward:
                    command.Command = "PlayForward";
                    break;
                case PlaybackState.PlayingBackward:
                    command.Command = "PlayReverse";
                    break;
            }

            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.SmartClient.PlaybackCommand, command), _playbackFqid);
        }

        public void ClientTimeChanged(Guid clientId, PlaybackTimeInformationCustom clientTimeInformationData)
        {
            // Passes client time information through to the platform playback controller
            // unchanged.
            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackDeviceInformation", clientTimeInformationData), _playbackFqid);
        }

        public int Fps
        {
            get;
            set;
        }

        /// <summary>
        /// Sets playback time to a requested time (before and after will depend on previous playback mode (play, reverse)
        /// </summary>
        /// <param name="utcTime">The target time</param>
        public void GoToTime(DateTime utcTime)
        {
            var command = new VideoOS.Platform.Messaging.PlaybackCommandData() { Command = "Goto", DateTime = utcTime };
            VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.SmartClient.PlaybackCommand, command), _playbackFqid);
        }

        /// <summary>
        /// Callback method for playback state changed
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dest"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        private object PlaybackStateChangedHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID sender)
        {
            //Check ID
            try
            {
                // Registration is global, so messages from other playback controllers are ignored
                // here.
                if (_playbackFqid.EqualGuids(sender))
                {
                    var data = (VideoOS.Platform.Messaging.PlaybackCommandData)message.Data;
                    ProcessPlaybackCommand(data.Command);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Sets the current state of the playback
        /// </summary>
        /// <param name="command">The state to set playback to</param>
        private void ProcessPlaybackCommand(string command)
        {
            switch (command)
            {
                case "Play":
                case "PlayForward":
                    _state = PlaybackState.PlayingForward;
                    break;
                case "PlayReverse":
                    _state = PlaybackState.PlayingBackward;
                    break;
                case "PlayStop":
                    _state = PlaybackState.Stopped;
                    break;
            }

            // Unknown commands keep the previous state but still raise StateChanged. Without a
            // StateChanged handler this throws and is caught by the caller.
            StateChanged(_state, 0);
        }

        private object PlaybackTimeChangedHandler(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID sender)
        {
            //Check ID
            try
            {
                if (_playbackFqid.EqualGuids(sender))
                {
                    // A non-DateTime payload throws InvalidCastException, which is caught and
                    // ignored.
                    var data = (DateTime)message.Data;

                    TimeChanged(data);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
