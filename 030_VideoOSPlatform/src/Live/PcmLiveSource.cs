/*
 * Opens a live audio connection for a microphone or speaker item and raises each received chunk as
 * PCM content in an event. Changes to PcmSourceSettings only set a flag through the settings
 * callback. The next OnUpdateSettings call consumes that flag and pushes channels, sampling rate
 * and bits per sample to the media service for the current session. The first connection takes the
 * settings as they are when it connects.
 */
using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Live
{
    /// <summary>
    /// Represents an opened PCM audio connection from a camera. It is intended to play
    /// the audio with a VideoOS.Platform.Data.PcmPlayerClient.
    /// It is capable of sharing the connection with video streams (if offered) with a
    /// LiveView client video transfer protocol.
    /// User changes of the PCM stream configuration before VideoOS.Platform.Data.PcmPlayerClient connection
    /// will be used instead of default values.
    /// The default stream resolution is 8000 Hz, 8 bit
    /// </summary>
    public class PcmLiveSource : BaseLiveSource<LiveSourceContent, LiveContentPcmEventArgs>
    {
        /// <summary>
        /// Set by the settings callback and cleared in OnUpdateSettings, so several changes between
        /// updates cause a single push.
        /// </summary>
        private bool _settingsChanged = false;

        /// <summary>
        /// Defines PCM audio format
        /// </summary>
        public PcmSourceSettings PcmSourceSettings { get; private set; }

        public PcmLiveSource(Item item) : base(item, new[] { Kind.Microphone, Kind.Speaker }, false)
        {
            // Registers the callback so that any settings change marks the parameters for sending.
            PcmSourceSettings = new PcmSourceSettings(OnSettingsChange);
        }

        private void OnSettingsChange(PcmSourceSettings pcmSourceSettings)
        {
            _settingsChanged = true;
        }

        /// <summary>
        /// OnUpdateLiveStart will be called after the Live source has started, and allows for specialized functionality
        /// to be started.
        /// </summary>
        protected override void OnUpdateLiveStart()
        {
        }

        /// <summary>
        /// OnUpdateSettings will be called whenever the settings properties have changed (after any other property validation)
        /// </summary>
        protected override void OnUpdateSettings()
        {
            if (_settingsChanged)
            {
                // Cleared before the call, so if SetPcmParameters throws, the change is not sent
                // again until another settings change occurs.
                _settingsChanged = false;
                // Channels and BitsPerSample are cast to uint, while SamplingRate is passed
                // unchanged.
                InternalMediaService.Instance.SetPcmParameters(SessionId, (uint)PcmSourceSettings.Channels, PcmSourceSettings.SamplingRate, (uint)PcmSourceSettings.BitsPerSample);
            }
        }

        /// <summary>
        /// Handle incoming data on the LiveSourceSubscriber thread.
        /// </summary>
        /// <param name="data">The incoming data</param>
        protected override void HandleLiveDataContent(LiveSourceContent data)
        {
            // Null data raises no event and creates no content.
            if (data == null)
                return;

            var liveContentEventArgs = new LiveContentPcmEventArgs();
            liveContentEventArgs.LiveContent = new LiveSourcePcmContent();
            liveContentEventArgs.LiveContent.Content = data.Content;
            liveContentEventArgs.LiveContent.BeginTime = data.BeginTime;
            liveContentEventArgs.LiveContent.EndTime = data.EndTime;
            liveContentEventArgs.LiveContent.PcmLiveSource = this;
            // Times are corrected after they are copied and before any subscriber sees the
            // content.
            liveContentEventArgs.LiveContent.CorrectTimeStamps();

            // On a false result the content is disposed here; on true it is left undisposed for
            // the event's receivers.
            if (!OnLiveContentEvent(liveContentEventArgs))
                liveContentEventArgs.LiveContent.Dispose();
        }

        /// <summary>
        /// This function is a platform specific function to handle connecting to the outside world,
        /// in order for content to be accessible by the LiveSourceAdapter
        /// </summary>
        /// <param name="media">The specified media</param>
        /// <returns>A connection object required for the LiveSourceAdapter to access the camera</returns>
        protected override object ConnectLiveSource(string media)
        {
            // Connect parameters are built from the current PcmSourceSettings, plus the item's
            // FQID and the configured connect timeout.
            return InternalMediaService.Instance.LiveAudioConnect(new InternalMediaService.PcmAudioConnectParams(PcmSourceSettings) { DeviceFqid = Item.FQID, ConnectTimeout = ConnectTimeout });
        }

        internal override EventArgs CreateExceptionEventArgs(Exception ex)
        {
            // Errors use the same event-args type as content, carrying only the exception and no
            // LiveContent.
            return new LiveContentPcmEventArgs { Exception = ex };
        }
    }
}
