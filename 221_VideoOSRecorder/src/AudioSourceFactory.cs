/*
 * Decodes WAV file contents into fixed-size audio packages and stores them by message id.
 * LoadSource reads the bytes with CSCore's WaveFileReader and cuts them into packages of one
 * twentieth of a second. It replaces any earlier entry for that id. If reading or converting
 * fails, the error is logged and the existing entry is left as it was. GetAudioSource returns a
 * new AudioSource with its own package list, so playback threads can iterate without holding the
 * lock. LoadSource, RemoveSource and GetAudioSource all lock the dictionary.
 */
using CSCore;
using CSCore.SoundOut;
using CSCore.Codecs.WAV;
using CSCore.DSP;
using CSCore.Streams.Effects;
using System;
using System.Collections.Generic;
using VideoOS.Recorder.Util;
using System.IO;
using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder
{
    internal sealed class AudioSourceFactory : IAudioSourceFactory
    {
        private ILogger _logger;

        private Dictionary<Guid, AudioSource> _audioSources = new Dictionary<Guid, AudioSource>();

        /// <summary>
        /// 20 packages per second, so each package holds 50 ms of audio.
        /// </summary>
        private int PackagesPrSecond = 20;

        public AudioSourceFactory(ILogger logger)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            _logger = logger;
        }

        public void LoadSource(Guid id, string fileName, byte[] fileContent)
        {
            // A null or empty name throws ArgumentNullException; otherwise the name is used only
            // in the log message.
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException(nameof(fileName));
            if (fileContent == null) throw new ArgumentNullException(nameof(fileContent));

            using (MemoryStream memoryStream = new MemoryStream(fileContent))
            {
                // Read file
                IWaveSource waveSource = null;
                try
                {
                    // WaveFileReader throws for content it cannot parse as WAV; the catch logs it
                    // and leaves waveSource null, so nothing is loaded.
                    waveSource = new WaveFileReader(memoryStream);
                }
                catch (Exception e)
                {
                    _logger.LogError(e.Message);
                    waveSource?.Dispose();
                    waveSource = null;
                }

                AudioSource newAudioSource = null;
                try
                {
                    if (waveSource != null)
                    {
                        // Creater packages
                        newAudioSource = ConvertToOutgoingPackages(waveSource);
                        waveSource.Dispose();
                        waveSource = null;
                    }
                }
                catch (Exception e)
                {
                    waveSource?.Dispose();
                    waveSource = null;
                    // A conversion failure is logged with the file name, and the stored sources
                    // are left unchanged.
                    _logger.LogError($"Audio message {fileName} could not be loaded, error: {e.Message}");
                }

                // A failed load keeps any source already stored for this id.
                if (newAudioSource != null)
                {
                    lock (_audioSources)
                    {
                        // Remove followed by Add works as a replace; Add alone would throw for an
                        // id that already exists.
                        _audioSources.Remove(id);
                        _audioSources.Add(id, newAudioSource);
                    }
                }
            } // MemoryStream
        }

        public void RemoveSource(Guid id)
        {
            lock (_audioSources)
            {
                _audioSources.Remove(id);
            }
        }

        private AudioSource ConvertToOutgoingPackages(IWaveSource waveSource)
        {
            List<byte[]> packages = new List<byte[]>();

            // For 44100 Hz 16-bit stereo, 176400 bytes per second / 20 = 8820 bytes per package.
            int bytesPerPackage = waveSource.WaveFormat.BytesPerSecond / PackagesPrSecond;
            // Rounds down to whole sample frames so no package splits a frame. For 22050 Hz 16-bit
            // mono, 44100 / 20 = 2205, and with a BlockAlign of 2 the result is 2204.
            bytesPerPackage -= bytesPerPackage % waveSource.WaveFormat.BlockAlign;
            int bytesRead = 0;
            do
            {
                byte[] data = new byte[bytesPerPackage];
                bytesRead = waveSource.Read(data, 0, bytesPerPackage);
                // A full read is kept as it is. A shorter read with data is copied into a trimmed
                // final package.
                if (bytesRead == bytesPerPackage)
                {
                    packages.Add(data);
                }
                else if (bytesRead > 0)
                {
                    byte[] data2 = new byte[bytesRead];
                    Buffer.BlockCopy(data, 0, data2, 0, bytesRead);
                    packages.Add(data2);
                }
            } while (bytesRead == bytesPerPackage);

            return new AudioSource(
                outgoingAudioWaveFormatSamplesPerSecond: waveSource.WaveFormat.SampleRate,
                outgoingWaveFormatBitsPerSample: waveSource.WaveFormat.BitsPerSample,
                outgoingWaveFormatChannels: waveSource.WaveFormat.Channels,
                packagesPrSecond: PackagesPrSecond,
                packages: packages
            );
        }

        /// <summary>
        /// Returns reference to AudioSource, should only be used temporarily
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AudioSource GetAudioSource(Guid id)
        {
            // Returns null for an unknown id.
            AudioSource newAudioSource = null;
            lock (_audioSources)
            {
                if (_audioSources.TryGetValue(id, out AudioSource audioSource))
                {
                    // The new list holds the same byte arrays, but later loads or removals cannot
                    // change the list the caller is iterating.
                    newAudioSource = new AudioSource(
                        outgoingAudioWaveFormatSamplesPerSecond: audioSource.OutgoingAudioWaveFormatSamplesPerSecond,
                        outgoingWaveFormatBitsPerSample: audioSource.OutgoingWaveFormatBitsPerSample,
                        outgoingWaveFormatChannels : audioSource.OutgoingWaveFormatChannels,
                        packagesPrSecond: audioSource.PackagesPrSecond,
                        packages: new List<byte[]>(audioSource.Packages)
                    );
                }
            }
            return newAudioSource;
        }
    }
}
