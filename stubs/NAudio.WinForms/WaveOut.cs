// Stand-in for NAudio.WinForms (NAudio.Wave.WaveOut): the number of wave output devices, which the
// waveOut API of NAudio.WinMM reports, and playback, handed on to NAudio.WinMM's WaveOutEvent (the
// same waveOut device, with event instead of window callbacks).
using System;

namespace NAudio.Wave
{
    public class WaveOut : IDisposable
    {
        private readonly WaveOutEvent _waveOut = new WaveOutEvent();

        /// <summary>
        /// The number of wave output devices of the system.
        /// </summary>
        public static int DeviceCount => WaveInterop.waveOutGetNumDevs();

        public event EventHandler<StoppedEventArgs> PlaybackStopped
        {
            add { _waveOut.PlaybackStopped += value; }
            remove { _waveOut.PlaybackStopped -= value; }
        }

        public int DesiredLatency
        {
            get { return _waveOut.DesiredLatency; }
            set { _waveOut.DesiredLatency = value; }
        }

        public void Init(IWaveProvider waveProvider) => _waveOut.Init(waveProvider);

        public void Play() => _waveOut.Play();

        public void Stop() => _waveOut.Stop();

        public void Dispose() => _waveOut.Dispose();
    }
}
