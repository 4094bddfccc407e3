/*
 * Adapts an AudioResampler to the IAudioResampler and IControl interfaces by forwarding every call
 * to it. The inner resampler holds the callback and the output rate, and disposal releases it.
 */
using System;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public class ResamplerWrapper : IAudioResampler, IControl, IDisposable
    {
        private AudioResampler _resampler;
        private bool _disposed;

        public ResamplerWrapper(IAudioSampleSettings sampleSettings)
        {

            // Whatever the input rate, output defaults to 8000 Hz (for example 48000 to 8000)
            // until SetOutputSampleRate changes it.
            _resampler = new AudioResampler(sampleSettings)
            {
                OutputSampleRate = 8000
            };
        }
        /// <summary>
        /// There is no separate field, so the callback lives on the inner resampler.
        /// </summary>
        public Action<byte[]> OnTransformedData
        {
            get => _resampler.OnTransformedData;
            set => _resampler.OnTransformedData = value;
        }

        public void OnInputData(byte[] input)
        {

            _resampler.OnInputData(input);
        }
        public void SetOutputSampleRate(int outputRate)
        {
            // A different rate makes the inner resampler rebuild its transform.
            _resampler.OutputSampleRate = outputRate;
        }

        public void Start()
        {

            _resampler.Start();
        }

        public void Stop()
        {
            _resampler.Stop();
        }

        ~ResamplerWrapper()
        {
            Dispose(true);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The callback is cleared first because its setter reaches through _resampler,
                    // before that member is released.
                    OnTransformedData = null;
                    Disposing.DisposeMember(ref _resampler);
                }

                _disposed = true;
            }
        }
    }
}
