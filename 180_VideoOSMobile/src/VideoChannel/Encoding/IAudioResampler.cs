using System;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    /// <summary>
    /// Takes PCM audio in and hands it on at another sample rate through OnTransformedData.
    /// </summary>
    public interface IAudioResampler
    {
        Action<byte[]> OnTransformedData { get; set; }

        void OnInputData(byte[] input);

        void SetOutputSampleRate(int outputRate);
    }
}
