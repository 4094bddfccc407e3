/*
 * Plays one audio message on the speaker devices listed in the request. PlayUsingCurrentThread
 * reserves each started device with one reservation id and the request's priority. It then streams
 * the packages to every device that accepted and finally releases their reservations.
 * TramsmitAudio sends the first packages at once and paces the rest at the source's package rate.
 * Each package gets a header with an increasing sequence number. Devices that do not answer Ok are
 * dropped, and the loop ends when none remain or Stop is called.
 */
using System;
using System.Collections.Generic;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Util;

namespace VideoOS.Recorder
{
    internal sealed class AudioPlayerOnSpeaker : IAudioPlayerOnSpeaker
    {
        private IRecorderEnvironment _recorderEnvironment;
        private IDeviceProvider DeviceProvider => _recorderEnvironment.DeviceProvider;
        private PlayAudioMessageParameters _playAudioMessageParameters;
        private AudioSource _audioSource;
        /// <summary>
        /// One id per player, used to reserve, send frames and release on every device.
        /// </summary>
        private Guid _reservationId = Guid.NewGuid();
        /// <summary>
        /// A random GUID string stands in for the user SID, so no real account is tied to the
        /// reservation.
        /// </summary>
        private string _dummyUserSid = Guid.NewGuid().ToString();
        private Dictionary<Guid, IDevice> _devices = new Dictionary<Guid, IDevice>();

        private int _seqNumber = 0;
        /// <summary>
        /// Number of packages sent back to back before pacing starts, so the speakers get a lead of
        /// buffered audio.
        /// </summary>
        private int _bufferFactor = 2;
        /// <summary>
        /// Volatile because Stop runs on another thread while the transmit loop polls this flag.
        /// </summary>
        private volatile bool _stop = false;

        public AudioPlayerOnSpeaker(IRecorderEnvironment recorderEnvironment, PlayAudioMessageParameters playAudioMessageParameters, AudioSource audioSource)
        {
            _recorderEnvironment = recorderEnvironment;
            _playAudioMessageParameters = playAudioMessageParameters;
            _audioSource = audioSource;
        }

        public void Stop()
        {
            _stop = true;
        }

        public void PlayUsingCurrentThread()
        {
            foreach (Guid deviceId in _playAudioMessageParameters.DeviceIds)
            {
                IDevice device = DeviceProvider.GetStartedIDevice(deviceId);
                if (device != null && device.SpeakerHandler != null)
                {
                    // Only devices that grant the reservation join the playback; the others are
                    // skipped quietly.
                    bool deviceStarted = device.SpeakerHandler.ReserveReservation(_reservationId, _dummyUserSid, _playAudioMessageParameters.Priority);
                    if (deviceStarted)
                    {
                        _devices.Add(device.Id, device);
                    }
                }
            }
            if (_devices.Count > 0)
            {
                TramsmitAudio();
            }
            // Devices removed during transmission are no longer in _devices, so they are not
            // released again here.
            foreach (IDevice device in _devices.Values)
            {
                device.SpeakerHandler.ReleaseReservation(_reservationId);
            }
        }

        private void TramsmitAudio()
        {
            long packageTick = 0;
            // Time between packages in ticks. For example, 20 packages per second gives 1000 / 20
            // = 50 ms, which is 500,000 ticks.
            long tickPerPackage = Convert.ToInt64((1000.0 / _audioSource.PackagesPrSecond) * TimeSpan.TicksPerMillisecond);
            int packageCounter = 0;
            foreach (byte[] pkg in _audioSource.Packages)
            {
                if (_stop) break;

                // Packages 0 and 1 are sent at once, with no waiting.
                if (packageCounter < _bufferFactor)
                {
                    TramsmitAudioPackage(pkg);
                    packageTick = DateTime.UtcNow.Ticks;
                }
                else
                {
                    // At the first paced package the schedule restarts from the current time.
                    // Package 2 goes at T, package 3 at T+50 ms, package 4 at T+100 ms. Because
                    // packageTick moves forward by fixed steps, a slow send does not push later
                    // packages back, and a late package is sent without sleeping.
                    if (packageCounter == _bufferFactor) packageTick = DateTime.UtcNow.Ticks;
                    long timeNow = DateTime.UtcNow.Ticks;
                    // The sleep is cut down to whole milliseconds.
                    if (timeNow < packageTick) System.Threading.Thread.Sleep((int)((packageTick - timeNow) / TimeSpan.TicksPerMillisecond));
                    // Checked again after sleeping, so a Stop during the wait does not send one
                    // more package.
                    if (_stop) break;
                    TramsmitAudioPackage(pkg);
                    packageTick = packageTick + tickPerPackage;
                }
                packageCounter++;
            } // transmit loop
        }

        private void TramsmitAudioPackage(byte[] data)
        {
            // Counts sample frames. For 16-bit stereo, an 8820-byte package gives 8820 / (2 × 2) =
            // 2205 samples.
            int sampleCount = data.Length / ((_audioSource.OutgoingWaveFormatBitsPerSample / 8) * _audioSource.OutgoingWaveFormatChannels);
            // Pre-increment, so the first package has sequence number 1.
            byte[] genericByteData = GenericByteDataCreator.GenerateGenericByteData(++_seqNumber, data, sampleCount, _audioSource.OutgoingWaveFormatChannels, _audioSource.OutgoingWaveFormatBitsPerSample, _audioSource.OutgoingAudioWaveFormatSamplesPerSecond);
            TransmitAudioPackageToSpeakers(genericByteData);
        }

        private void TransmitAudioPackageToSpeakers(byte[] genericByteData)
        {
            List<IDevice> removeDevices = new List<IDevice>();
            foreach (IDevice device in _devices.Values)
            {
                // DeviceRejected is the starting value, so a DriverNotLoadedException is treated
                // as a rejection: the reservation is released and the device is dropped.
                ObjectModel.SpeakResult result = ObjectModel.SpeakResult.DeviceRejected;
                try
                {
                    result = device.SpeakerHandler.SendFrame(_reservationId, genericByteData);
                }
                catch (DriverNotLoadedException) { }
                switch (result)
                {
                    case ObjectModel.SpeakResult.Ok:
                        break;
                    case ObjectModel.SpeakResult.DeviceRejected:
                        device.SpeakerHandler.ReleaseReservation(_reservationId);
                        break;
                    // No reservation is held, so the device is dropped without a release call.
                    case ObjectModel.SpeakResult.NoReservation:
                        break;
                    default:
                        break;
                }
                if (result != ObjectModel.SpeakResult.Ok)
                {
                    removeDevices.Add(device);
                }
            }
            // Removal happens after the loop because the dictionary cannot change while its Values
            // are being enumerated.
            foreach (IDevice removeDevice in removeDevices)
            {
                _devices.Remove(removeDevice.Id);
            }
            if (_devices.Count == 0)
            {
                // With no devices left, the transmit loop ends at its next check.
                _stop = true;
            }
        }
    }
}
