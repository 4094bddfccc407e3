/*
 * Turns a PCM live stream for a microphone item into AudioData events for subscribers.
 * CreateRsChannel opens a PcmLiveSource and pairs it with a content corrector chosen by
 * StreamSourceSettingsHelper. Each PCM chunk from the live source is counted by QualityMeter and
 * handed to that corrector, and whatever the corrector emits reaches the abstract OnPcmData.
 * Subclasses decide what OnPcmData does and call NotifySubscribers to publish bytes. Errors
 * carried by content events are logged and forwarded through LiveSourceContentExceptionEvent, and
 * CloseRsChannel drops both the live source and the corrector until the next CreateRsChannel
 * rebuilds them.
 */
using System;
using System.Linq;
using VideoOS.Mobile.AudioSource.Pcm;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.AudioSource.LiveSource
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public abstract class BasePcmLiveAudioSource : LiveStreamSource<AudioData>
    {
        protected PcmSourceSettings PcmSourceSettings { get; private set; }

        /// <summary>
        /// Null after CloseRsChannel until the next CreateRsChannel, so SetPcmSourceSettings does
        /// nothing in between.
        /// </summary>
        private PcmLiveSource _pcmLiveSource;

        private IOverlappingPcmContentCorrector _contentCorrector;

        private readonly IStreamSourceSettings _streamSourceSettings;

        protected BasePcmLiveAudioSource(Item microphone,
                                         PcmSourceSettings pcmSourceSettings,
                                         IStreamSourceSettings streamSourceSettings) : base(microphone)
        {
            PcmSourceSettings = pcmSourceSettings;
            // The base constructor has already called CreateRsChannel, so this copies the settings
            // into the live source it made.
            SetPcmSourceSettings();
            _streamSourceSettings = streamSourceSettings;
            // CreateRsChannel ran before _streamSourceSettings was set, so the corrector is built
            // again here; a reopened channel gets a new one from CreateRsChannel.
            _contentCorrector = StreamSourceSettingsHelper.CreatePcmContentCorrector(_streamSourceSettings, _pcmLiveSource?.PcmSourceSettings);
            _contentCorrector.OnCorrectedPcmContent += OnCorrectedPcmContent;
        }

        protected void NotifySubscribers(byte[] byteData)
        {
            // Both timestamps are the moment of delivery, not times carried by the PCM content, so
            // each emitted AudioData has zero duration.
            var signalPresentTime = DateTime.UtcNow;
            // For Handlers:
            OnData?.Invoke(new[]
            {
                new AudioData
                {
                    BeginTimeUtc = signalPresentTime,
                    EndTimeUtc = signalPresentTime,
                    Content = byteData,
                    StreamType = StreamParamsHelper.StreamType.Transcoded,
                    Disposer = null
                }
            });
        }

        private void SetPcmSourceSettings()
        {
            if (_pcmLiveSource != null && PcmSourceSettings != null)
            {
                _pcmLiveSource.PcmSourceSettings.BitsPerSample = PcmSourceSettings.BitsPerSample;
                _pcmLiveSource.PcmSourceSettings.Channels = PcmSourceSettings.Channels;
                _pcmLiveSource.PcmSourceSettings.SamplingRate = PcmSourceSettings.SamplingRate;
            }
        }

        public override bool CreateRsChannel()
        {
            _pcmLiveSource = new PcmLiveSource(Item);
            _pcmLiveSource.ConnectTimeout = LiveSourceConfiguration.Instance.ToolkitConnectTimeout;
            SetPcmSourceSettings();
            // The old corrector is detached first so it can no longer call OnCorrectedPcmContent.
            // The settings are copied before the new corrector is made, so it gets the live
            // source's settings with the configured format already set.
            CloseContentCorrector();
            _contentCorrector = StreamSourceSettingsHelper.CreatePcmContentCorrector(_streamSourceSettings, _pcmLiveSource.PcmSourceSettings);
            _contentCorrector.OnCorrectedPcmContent += OnCorrectedPcmContent;
            LiveSource = _pcmLiveSource;
            return LiveSource != null;
        }

        /// <summary>
        /// The corrector is detached and cleared; CreateRsChannel builds a new one when the channel
        /// is opened again.
        /// </summary>
        public override bool CloseRsChannel()
        {
            _pcmLiveSource = null;
            var success = base.CloseRsChannel();
            CloseContentCorrector();
            return success;
        }

        private void CloseContentCorrector()
        {
            if (_contentCorrector != null)
            {
                _contentCorrector.OnCorrectedPcmContent -= OnCorrectedPcmContent;
            }

            _contentCorrector = null;
        }

        protected override void LiveSourceContentEventHandler(object sender, EventArgs e) // To Client
        {
            // The PCM case is tested first. Any other LiveContentEventArgs is handled only when it
            // carries an exception, and all other events are ignored.
            switch (e)
            {
                case LiveContentPcmEventArgs content: // overrides the base
                {
                    if (content.LiveContent != null)
                    {
                        // QualityMeter is credited with the byte count as received, before any
                        // overlap correction changes it.
                        QualityMeter.OnDataReceived((ulong)content.LiveContent.Content.Count(), true);
                        _contentCorrector.OnPcmContent(content.LiveContent);
                    }
                    else
                    {
                        // A PCM event with neither content nor an exception is dropped.
                        if (content.Exception != null)
                        {
                            Log.Exception(content.Exception);
                            LiveSourceContentExceptionEvent(this, content.Exception);
                        }
                    }

                    break;
                }
                case LiveContentEventArgs content when content.Exception != null:
                {
                    Log.Exception(content.Exception);
                    LiveSourceContentExceptionEvent(this, content.Exception);
                    break;
                }
            }
        }

        private void OnCorrectedPcmContent(LiveSourcePcmContent liveSourcePcmContent)
        {
            if (liveSourcePcmContent == null)
            {
                return;
            }

            // OnPcmData runs to completion before the content object is disposed.
            OnPcmData(liveSourcePcmContent.Content);
            liveSourcePcmContent.Dispose();
        }

        protected abstract void OnPcmData(byte[] pcmData);
    }
}
