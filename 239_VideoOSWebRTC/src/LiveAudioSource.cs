/*
 * Feeds live microphone audio from the VideoOS platform into a SIPSorcery media pipeline as PCMU.
 * The constructor looks up the microphone item, asks the factory for a PcmLiveSource and
 * initializes it. StartAudio then subscribes to the source's content and status events and
 * switches live mode on. Each content event converts 16-bit little-endian PCM to mu-law bytes and
 * raises OnAudioSourceEncodedSample with a sample count taken from the content's time span.
 * CloseAudio detaches the handlers, closes the source and drops the reference, and the status
 * handler calls it when the connection is reported lost; a shared lock serializes initialization,
 * start and close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SIPSorceryMedia.Abstractions;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.WebRTC.Core.Media;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.WebRTC
{
    /// <summary>
    /// Wrapper for PcmLiveSource. Implements IAudioSource for SIPSorcery.
    /// </summary>
    public class LiveAudioSource : IAudioSource
    {
        /// <summary>Event fired when an encoded sample is ready for sending to remote peer</summary>
        public event EncodedSampleDelegate OnAudioSourceEncodedSample;

        /// <summary>Event fired when a raw sample is available from audio source.</summary>
        public event RawAudioSampleDelegate OnAudioSourceRawSample;

        /// <summary>Event fired when an error occurs in the audio source.</summary>
        public event SourceErrorDelegate OnAudioSourceError;

        /// <summary>
        /// Only one format is offered: PCMU with payload type 0 at 8000 Hz, which matches the
        /// mu-law bytes produced by MuLawEncode.
        /// </summary>
        private readonly List<AudioFormat> SupportedAudioFormats = new List<AudioFormat>
        {
            new(AudioCodecsEnum.PCMU, 0, 8000)
        };

        private AudioFormat _selectedAudioFormat;
        /// <summary>
        /// CloseAudio sets this to null, so after a close StartAudio only reports an error instead
        /// of reattaching handlers.
        /// </summary>
        private PcmLiveSource _liveAudioSource;
        private Guid _microphoneId;
        private readonly Item _microphoneItem;
        private ILogger<LiveAudioSource> _logger;
        /// <summary>
        /// Guards _liveAudioSource across InitializeAudioSource, StartAudio and CloseAudio, so a
        /// close cannot interleave with a start.
        /// </summary>
        private readonly object _lock = new();

        /// <summary>
        /// Initializes a new instance of LiveAudioSource.
        /// </summary>
        /// <param name="userContext">User context for the connection as returned from UserLogin API</param>
        /// <param name="microphoneId">GUID of microphone to associate with audio source</param>
        /// <param name="logger">Logger to use</param>
        public LiveAudioSource(UserContext userContext, Guid microphoneId, ILogger<LiveAudioSource> logger, IStreamSourceFactory sourceFactory)
        {
            _logger = logger;
            _microphoneId = microphoneId;
            // The microphone must exist in the user's configuration; a missing item ends
            // construction with InvalidParameterDRARIVELException before any source is created.
            _microphoneItem = userContext.Configuration.GetItem(_microphoneId, Kind.Microphone);

            if (_microphoneItem == null)
            {
                _logger.LogError("Cannot initialize AudioSource. Microphone not found.");
                throw new InvalidParameterDRARIVELException("Cannot initialize AudioSource. Microphone not found.");
            }
            
            _liveAudioSource = sourceFactory.CreateLiveAudioSource(_microphoneItem);

            // A DRARIVELException from Init is logged and raised through OnAudioSourceError rather
            // than thrown, so construction still completes in that case.
            InitializeAudioSource();
        }
        /// <summary>
        /// Exposes the wrapped source inside the assembly; it reads null once CloseAudio has run.
        /// </summary>
        internal PcmLiveSource LiveAudioSourceInstance => _liveAudioSource;

        private bool InitializeAudioSource()
        {
            lock (_lock)
            {
                // Only DRARIVELException is caught here, so the InvalidOperationException for a null
                // source escapes to the caller.
                try
                {
                    if (_liveAudioSource == null)
                    {
                        throw new InvalidOperationException("LiveAudioSource is null");
                    }

                    _liveAudioSource.Init();
                }
                catch (DRARIVELException e)
                {
                    string errorString = e.Message;
                    OnAudioSourceError?.Invoke("Cannot initialize LiveAudioSource. Source returned error: " + errorString);
                    _logger.LogError("Cannot initialize LiveAudioSource. Source returned error: " + errorString, e);
                    return false;
                }

                return true;
            }
        }

        /// <inheritdoc/>
        public Task CloseAudio()
        {
            lock (_lock)
            {
                // Teardown happens only for an initialized source, and because the reference is
                // cleared afterwards, a second call does nothing.
                if (_liveAudioSource != null && _liveAudioSource.IsInitialized)
                {
                    // Handlers are removed before Close, so no content or status event reaches
                    // this instance while the source shuts down.
                    _liveAudioSource.LiveContentEvent -= _audioSourceLiveContentEvent;
                    _liveAudioSource.LiveStatusEvent -= _audioSourceLiveStatusEvent;
                    _liveAudioSource.LiveModeStart = false;
                    _liveAudioSource.Close();
                    _liveAudioSource = null;
                    _logger.LogDebug("Live audio source stopped");
                }
            }
            
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public void ExternalAudioSourceRawSample(AudioSamplingRatesEnum samplingRate, uint durationMilliseconds, short[] sample)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public List<AudioFormat> GetAudioSourceFormats()
        {
            return SupportedAudioFormats;
        }

        /// <inheritdoc/>
        public bool HasEncodedAudioSubscribers()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public bool IsAudioSourcePaused()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public Task PauseAudio()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void RestrictFormats(Func<AudioFormat, bool> filter)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public Task ResumeAudio()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void SetAudioSourceFormat(AudioFormat audioFormat)
        {
            _selectedAudioFormat = audioFormat;
        }

        /// <inheritdoc/>
        public Task StartAudio()
        {
            lock (_lock)
            {
                try
                {
                    // This catches a source already cleared by CloseAudio; this exception and any
                    // thrown by the source are caught below and turned into an OnAudioSourceError
                    // event plus a log entry, so StartAudio does not throw.
                    if (_liveAudioSource == null)
                    {
                        throw new InvalidOperationException("LiveAudioSource is null");
                    }

                    _liveAudioSource.LiveContentEvent += _audioSourceLiveContentEvent;
                    _liveAudioSource.LiveStatusEvent += _audioSourceLiveStatusEvent;
                    // Both handlers are attached before live mode is switched on, so content
                    // arriving right after the switch already has a subscriber.
                    _liveAudioSource.LiveModeStart = true;
                }
                catch (Exception e)
                {
                    string errorString = e.Message;
                    OnAudioSourceError?.Invoke("Cannot start LiveAudioSource. Source returned error: " + errorString);
                    _logger.LogError("Cannot start LiveAudioSource. Source returned error: " + errorString, e);
                }
            }

            return Task.CompletedTask;
        }

        private void _audioSourceLiveContentEvent(object sender, EventArgs e)
        {
            LiveContentPcmEventArgs liveContentEventArgs = e as LiveContentPcmEventArgs;
            // Arguments of any other type are ignored, and when content is present it is sent even
            // if an exception is also set.
            if (liveContentEventArgs != null)
            {
                if (liveContentEventArgs.LiveContent != null)
                {
                    byte[] encodedSample = MuLawEncode(liveContentEventArgs.LiveContent.Content);
                    // The first argument of OnAudioSourceEncodedSample is the sample count
                    // returned here, for example 160 for 20 ms of content at 8000 Hz.
                    var durationMilliSeconds = CalculateAudioSamplingRate(liveContentEventArgs.LiveContent);

                    OnAudioSourceEncodedSample?.Invoke(durationMilliSeconds, encodedSample);
                }
                else if (liveContentEventArgs.Exception != null)
                {
                    OnAudioSourceError?.Invoke(liveContentEventArgs.Exception.Message);
                }
            }
        }

        /// <summary>
        /// Returns a count of samples, not milliseconds: samplingRate / 1000 is integer division,
        /// so 8000 Hz gives 8 samples per millisecond and a 20 ms span gives 160, while 44100 Hz
        /// gives 44 per millisecond.
        /// </summary>
        private uint CalculateAudioSamplingRate(LiveSourcePcmContent liveContent)
        {
           // Falls back to 8000 Hz when the source is null or has no PCM settings.
           uint samplingRate = 8000; // Default sampling rate
            if (_liveAudioSource?.PcmSourceSettings != null)
            {
                samplingRate = _liveAudioSource.PcmSourceSettings.SamplingRate;
            }

            // Calculate duration in milliseconds using TimeSpan difference
            var durationMs = (liveContent.EndTime - liveContent.BeginTime).TotalMilliseconds;

            // Convert duration to samples: (samples/sec) * (duration_ms/1000) = duration in samples
            var samples = (uint)((samplingRate / 1000) * durationMs);

            return samples;
        }
        
        /// <summary>
        /// Produces one mu-law byte per 16-bit sample; an odd trailing byte is dropped, so 5 input
        /// bytes yield 2 output bytes.
        /// </summary>
        private static byte[] MuLawEncode(byte[] data)
        {
            int length = data.Length / 2;
            byte[] reencoded = new byte[length];

            for (int i = 0; i < length; ++i)
            {
                // Little-endian pairs: bytes 0x34 then 0x12 form the sample 0x1234.
                short sample = (short)((data[2 * i + 1] << 8) | data[2 * i]); // Ensure correct byte order for PCM_S16
                reencoded[i] = MuLawEncoder.LinearToMuLawSample(sample);
            }

            return reencoded;
        }

        private void _audioSourceLiveStatusEvent(object sender, EventArgs e)
        {
            LiveStatusEventArgs liveContentStatusEventArgs = e as LiveStatusEventArgs;
            if (liveContentStatusEventArgs != null)
            {
                // Invalid connection settings and an offline source both count as a lost
                // connection: the error is raised and the source is closed, after which the
                // reference is null and StartAudio only reports an error.
                if (liveContentStatusEventArgs.CurrentStatusFlags.HasFlag(
                        StatusFlags.InvalidLiveSourceSecificConnectionSettings)
                    || liveContentStatusEventArgs.CurrentStatusFlags.HasFlag(StatusFlags.VideoSourceOffline))
                {
                    OnAudioSourceError?.Invoke("Camera connection lost");
                    CloseAudio();
                }
            }
        }
    }
}
