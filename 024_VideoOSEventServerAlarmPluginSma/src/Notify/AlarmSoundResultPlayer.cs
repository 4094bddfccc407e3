/*
 * Plays WAV bytes held in a SoundResult through an NAudio WaveOut, either once or in an endless
 * loop. PlayLooping and Play each wrap the bytes in a WaveFileReader and decode ADPCM to PCM. They
 * then hand the stream to InitializeAndStartPlayer, which sets the latency to the clip length and
 * starts output. IsSoundOngoing follows the output: it is set on start and cleared by Stop or by
 * the PlaybackStopped event. Playback reads _soundResult and _player, and only the SoundResult
 * constructor sets them.
 */
using VideoOS.Platform;
using System;
using System.IO;
using System.Media;
using NAudio.Wave;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public class AlarmSoundResultPlayer : AlarmSoundPlayer
    {
        private readonly SoundResult _soundResult;
        private WaveOut _player;
        private bool _isSoundOngoing;

        public AlarmSoundResultPlayer(SoundPlayer soundPlayer) : base(soundPlayer)
        {
        }

        public AlarmSoundResultPlayer(SoundResult soundResult)
        {
            _soundResult = soundResult;
            try
            {
                SoundPlayer = new SoundPlayer();
                _player = new WaveOut();
            }
            catch (Exception exception)
            {
                // Creation errors are only logged, so the object is still built, with the failed
                // fields left null.
                EnvironmentManager.Instance.Log("AlarmSoundResultPlayer", true, string.Empty, "Failed to create the player: " + exception.Message);
            }
        }

        /// <summary>
        /// Reports the WaveOut state kept in _isSoundOngoing instead of the base auto-property, so
        /// callers cannot set it.
        /// </summary>
        public override bool IsSoundOngoing
        {
            get { return _isSoundOngoing; }
        }

        public override void PlayOnce()
        {
            Play(SoundPlayer.Play);
        }

        public override void PlayLooping()
        {
            // The stream is read-only and reads the SoundBytes array in place.
            var soundBytesStream = new MemoryStream(_soundResult.SoundBytes, 0, _soundResult.SoundBytes.Length, false, false);
            var waveFileStream = new WaveFileReader(soundBytesStream);

            // ADPCM data is decoded to PCM first, and any other encoding is passed on unchanged.
            if (waveFileStream.WaveFormat.Encoding == WaveFormatEncoding.Adpcm)
            {
                var pcmWaveFormatConversionStream = WaveFormatConversionStream.CreatePcmStream(waveFileStream);
                // LoopStream rewinds the source whenever it runs out, so the sound repeats until
                // Stop.
                LoopStream loopStream = new LoopStream(pcmWaveFormatConversionStream);
                // Latency equals the clip length in whole milliseconds; for example, a 1.5 s clip
                // gives 1500.
                var desiredLatency = (int)pcmWaveFormatConversionStream.TotalTime.TotalMilliseconds;
                InitializeAndStartPlayer(loopStream, desiredLatency);
            }
            else
            {
                LoopStream loopStream = new LoopStream(waveFileStream);
                var desiredLatency = (int)waveFileStream.TotalTime.TotalMilliseconds;
                InitializeAndStartPlayer(loopStream, desiredLatency);
            }
        }

        /// <summary>
        /// Same decoding as PlayLooping but without LoopStream, so output ends when the clip ends.
        /// </summary>
        private void Play(Action action)
        {
            // These streams stay open after this method returns, because WaveOut keeps
            // reading from them.
            var soundBytesStream = new MemoryStream(_soundResult.SoundBytes, 0, _soundResult.SoundBytes.Length, false, false);
            var waveFileStream = new WaveFileReader(soundBytesStream);
            {
                if (waveFileStream.WaveFormat.Encoding == WaveFormatEncoding.Adpcm)
                {
                    var pcmWaveFormatConversionStream = WaveFormatConversionStream.CreatePcmStream(waveFileStream);
                    {
                        var desiredLatency = (int)pcmWaveFormatConversionStream.TotalTime.TotalMilliseconds;
                        InitializeAndStartPlayer(pcmWaveFormatConversionStream, desiredLatency);
                    }
                }
                else
                {
                    var desiredLatency = (int)waveFileStream.TotalTime.TotalMilliseconds;

                    InitializeAndStartPlayer(waveFileStream, desiredLatency);
                }
            }
        }

        private void InitializeAndStartPlayer(IWaveProvider provider, int desiredLatency)
        {
            _player.PlaybackStopped += Player_PlaybackStopped;
            _player.DesiredLatency = desiredLatency;
            // Init must bind the provider before Play. The flag is set only after output has
            // started.
            _player.Init(provider);
            _player.Play();
            _isSoundOngoing = true;
        }

        /// <summary>
        /// Raised when a single play reaches its end or output is stopped, so the flag drops
        /// without a Stop call.
        /// </summary>
        private void Player_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            _isSoundOngoing = false;
        }

        public override void Stop()
        {
            _player.Stop();
            // Cleared right away rather than waiting for PlaybackStopped.
            _isSoundOngoing = false;
        }
    }
}
