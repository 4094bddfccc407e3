/*
 * Passes each input buffer unchanged to the callback, as an IAudioResampler that does no
 * conversion. Start, Stop and SetOutputSampleRate do nothing, so the output keeps the input's rate
 * and format.
 */
using System;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public class AudioSamplesRepeater : IAudioResampler, IControl, IDisposable
    {
        private bool _disposed;

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public Action<byte[]> OnTransformedData { get; set; }

        public void OnInputData(byte[] input)
        {
            // Output is the same array instance as the input, and nothing is sent when no callback
            // is set.
            OnTransformedData?.Invoke(input);
        }

        public void SetOutputSampleRate(int outputRate)
        {
        }

        ~AudioSamplesRepeater()
        {
            Dispose(true);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing the callback makes later OnInputData calls silent, because of the
        /// null-conditional invoke.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    OnTransformedData = null;
                }

                _disposed = true;
            }
        }
    }
}
