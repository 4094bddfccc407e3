/*
 * Plays back recorded microphone audio from the VideoOS platform through SIPSorcery's audio source
 * interface. The constructor resolves the microphone, creates a RawSource through the factory and
 * records skip-gaps, speed and start time. It then binds the source to a playback controller,
 * either the one supplied or a newly generated one, before calling Init. StartAudio attaches the
 * sample and error handlers, starts the source and drives the controller with PlayStop, Goto and
 * PlayForward messages. Each packet's header gives big-endian length and duration fields, the
 * header is stripped and the payload is raised as an encoded sample; CloseAudio detaches the
 * handlers, closes the source and releases the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SIPSorceryMedia.Abstractions;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.WebRTC.Helpers;
using static VideoOS.Platform.Client.RawSource;

namespace VideoOS.WebRTC
{
    /// <summary>
    /// Wrapper for Playback source. Implements IAudioSource for SIPSorcery.
    /// </summary>
    public class PlaybackAudioSource : IAudioSource
    {
        /// <summary>Event fired when an encoded sample is ready for sending to remote peer</summary>
        public event EncodedSampleDelegate OnAudioSourceEncodedSample;

        /// <summary>Event fired when a raw sample is available from audio source.</summary>
        public event RawAudioSampleDelegate OnAudioSourceRawSample;

        /// <summary>Event fired when an error occurs in the audio source.</summary>
        public event SourceErrorDelegate OnAudioSourceError;

        /// <summary>
        /// Created once in the constructor; CloseAudio closes it but keeps the reference.
        /// </summary>
        private RawSource _rawAudioSource;
        private readonly List<AudioFormat> SupportedAudioFormats = new List<AudioFormat>
        {
            new(AudioCodecsEnum.PCMU, 0, 8000)
        };

        private readonly Item _microphoneItem;
        private ILogger<PlaybackAudioSource> _logger;
        private AudioFormat _selectedAudioFormat;
        /// <summary>
        /// Applied only to a controller generated in InitializePlaybackController; a supplied
        /// controller keeps its own setting.
        /// </summary>
        private bool _skipGaps = false;
        /// <summary>
        /// Defaults to 1 when no speed is given and is sent with the PlayForward command.
        /// </summary>
        private double _speed;
        /// <summary>
        /// Start position sent with the Goto command in StartAudio.
        /// </summary>
        private DateTime _requestedTime;
        private object _lock = new();
        /// <summary>
        /// Header length in bytes at the start of each packet; packets no longer than this are
        /// skipped, and the packet length field counts these bytes too.
        /// </summary>
        private static int prefixSize = 42;
        /// <summary>
        /// Holds either the caller's controller or one generated here; CloseAudio releases
        /// whichever it holds and clears it.
        /// </summary>
        private FQID _playbackControllerID = null;

        /// <summary>
        /// Initializes a new instance of PlaybackAudioSource.
        /// </summary>
        /// <param name="userContext">User context for the connection as returned from UserLogin API</param>
        /// <param name="microphoneId">GUID of microphone to associate with audio source</param>
        /// <param name="playbackTime">DateTime from where playback should start</param>
        /// <param name="skipGaps">If true, it will skip gaps during playback</param>
        /// <param name="speed">playback speed of playback</param>
        /// <param name="logger">logger to use</param>
        public PlaybackAudioSource(UserContext userContext, Guid microphoneId, DateTime playbackTime, bool? skipGaps,
            double? speed, ILogger<PlaybackAudioSource> logger, IStreamSourceFactory sourceFactory, FQID? playbackControllerID)
        {
            _logger = logger;
            // A missing microphone ends construction with InvalidParameterDRARIVELException, and
            // no source or controller is created.
            _microphoneItem = userContext.Configuration.GetItem(microphoneId, Kind.Microphone);

            if (_microphoneItem == null)
            {
                _logger.LogError("Cannot initialize PlaybackAudioSource. Microphone not found.");
                OnAudioSourceError?.Invoke("Cannot initialize PlaybackAudioSource. Microphone not found.");
                throw new InvalidParameterDRARIVELException("Cannot initialize PlaybackAudioSource. Microphone not found.");
            }
            _playbackControllerID = playbackControllerID;
            _rawAudioSource = sourceFactory.CreatePlaybackAudioSource(_microphoneItem);
            this._skipGaps = skipGaps.GetValueOrDefault();
            this._speed = speed.GetValueOrDefault(1);
            _requestedTime = playbackTime;
            // A DRARIVELException from controller setup or Init is logged and raised through
            // OnAudioSourceError rather than thrown, so construction still completes.
            InitalizePlaybackAudioSource();
        }

        internal RawSource RawAudioSourceInstance => _rawAudioSource;

        private void InitalizePlaybackAudioSource()
        {
            try
            {
                InitializePlaybackController();
                _rawAudioSource.Init();
            }
            catch (DRARIVELException e)
            {
                _logger.LogError("Cannot initialize PlaybackAudioSource.", e);
                OnAudioSourceError?.Invoke("Cannot initialize PlaybackAudioSource." + e.Message);
            }
        }

        private void InitializePlaybackController()
        {
            if (_playbackControllerID != null)
            {
                _rawAudioSource.PlaybackFQID = _playbackControllerID;
                return;
            }
            //User logout might release all playback controller, so generate one when none is given.
            _playbackControllerID = ClientControl.Instance.GeneratePlaybackController();
            // SkipGaps is set only when the generated controller can be looked up; the FQID is
            // assigned to the source either way.
            var controller = ClientControl.Instance.GetPlaybackController(_playbackControllerID);
            if (controller != null)
            {
                controller.SkipGaps = _skipGaps;
            }
            _rawAudioSource.PlaybackFQID = _playbackControllerID;
        }

        /// <summary>
        /// The field at bytes 2 to 5 holds the whole packet size, header included; for a value of
        /// 202 the payload is 202 - 42 = 160 bytes copied from offset 42.
        /// </summary>
        private static byte[] RemovePrefix(byte[] bytesReceived)
        {
            // Extract the prefix and calculate the length of the actual data
            int length = BitConverter.ToInt32(GetReversedSubarray(bytesReceived, 2, 4), 0) - prefixSize;

            // Create a new array to hold the data
            byte[] dataArray = new byte[length];

            // Copy the actual data from the source array to the destination array
            Buffer.BlockCopy(bytesReceived, prefixSize, dataArray, 0, length);

            return dataArray;
        }

        /// <summary>
        /// Reversing lets BitConverter, which follows host byte order, read the bytes as big-endian
        /// on a little-endian host; for example 00 00 00 CA becomes CA 00 00 00 and reads as 202.
        /// </summary>
        private static byte[] GetReversedSubarray(byte[] array, int start, int length)
        {
            return array.Skip(start)
                .Take(length)
                .Reverse()
                .ToArray();
        }
        /// <inheritdoc/>
        public Task PauseAudio()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public Task ResumeAudio()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public Task StartAudio()
        {
            lock (_lock)
            {
                try
                {
                    // Handlers are attached before PlaybackStart, so samples and errors produced
                    // once playback begins reach this instance.
                    _rawAudioSource.NewRawVideoSampleEvent += _audioSourceContentEvent;
                    _rawAudioSource.ErrorOccuredEvent += FireErrorEvent;
                    _rawAudioSource.PlaybackStart();
                    //Playback audio is not started until PlayStop message is sent:
                    EnvironmentManager.Instance.SendMessage(
                        new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData() { Command = "PlayStop" })
                        ,
                        _playbackControllerID);
                    // Goto then moves the controller to the requested start time, and PlayForward
                    // plays on at the configured speed; all three messages target only this
                    // source's controller.
                    EnvironmentManager.Instance.SendMessage(
                        new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData() { Command = "Goto", DateTime = _requestedTime }),
                        _playbackControllerID);

                    EnvironmentManager.Instance.SendMessage(
                        new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData() { Command = "PlayForward", Speed = _speed }),
                        _playbackControllerID);
                }
                catch (DRARIVELException e)
                {
                    _logger.LogError("Cannot start playback. PlaybackAudioSource returned error: ", e);
                    OnAudioSourceError?.Invoke("Cannot start playback. PlaybackAudioSource returned error: " +
                                               e?.ToString());
                }
            }

            return Task.CompletedTask;
        }

        private void _audioSourceContentEvent(DateTime timeStamp, byte[] sample, string privacyMask)
        {
            if (sample.Length > prefixSize) //Skip sending header information only packets 
            {
                // The duration is read as a big-endian 32-bit value from bytes 20 to 23 of the
                // header, before RemovePrefix cuts out the payload.
                var durationMilliseconds = BitConverter.ToUInt32(GetReversedSubarray(sample, 20, 4), 0);
                byte[] rtpPayload = RemovePrefix(sample);
                OnAudioSourceEncodedSample?.Invoke(durationMilliseconds, rtpPayload);
            }
        }

        /// <summary>
        /// Passes source error messages unchanged to OnAudioSourceError subscribers.
        /// </summary>
        private void FireErrorEvent(string message)
        {
            OnAudioSourceError?.Invoke( message);
        }

        /// <inheritdoc/>
        public Task CloseAudio()
        {
            lock (_lock)
            {
                // Handlers are removed before Close, so no samples or errors arrive while the
                // source shuts down.
                if (_rawAudioSource.IsInitialized)
                {
                    _rawAudioSource.NewRawVideoSampleEvent -= _audioSourceContentEvent;
                    _rawAudioSource.ErrorOccuredEvent -= FireErrorEvent;
                    _rawAudioSource.Close(false);
                    if (_playbackControllerID != null)
                    {
                        // The controller is released whether the caller supplied it or it was
                        // generated here, and the field is cleared so a later close does not
                        // release it again.
                        ClientControl.Instance.ReleasePlaybackController(_playbackControllerID);
                        _playbackControllerID = null;
                    }
                    _logger.LogDebug("PlaybackAudioSource stopped");
                }
            }
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public List<AudioFormat> GetAudioSourceFormats()
        {
            return SupportedAudioFormats;
        }

        /// <inheritdoc/>
        public void SetAudioSourceFormat(AudioFormat audioFormat)
        {
            _selectedAudioFormat = audioFormat;
        }

        /// <inheritdoc/>
        public void RestrictFormats(Func<AudioFormat, bool> filter)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public void ExternalAudioSourceRawSample(AudioSamplingRatesEnum samplingRate, uint durationMilliseconds, short[] sample)
        {
            throw new NotImplementedException();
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
    }
}
