/*
 * Copies managed frame bytes into native Media Foundation buffers. The IMFMediaBuffer path
 * allocates a buffer sized exactly to the bytes written and marks that size as its current length.
 * PutDataIntoMediaBuffer fills an existing SharpDX MediaBuffer instead.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SharpDX.MediaFoundation;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.VideoChannel.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Muxing.MediaFoundation.Classes
{
    public static class MediaBufferHelper
    {
        /// <summary>
        /// Wraps the whole array, so begin is 0 and the length written equals pFrame.Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IMFMediaBuffer CreateMediaBuffer(byte[] pFrame) => CreateMediaBuffer(new ByteBuffer(pFrame, 0, pFrame.Length));

        public static IMFMediaBuffer CreateMediaBuffer(ByteBuffer frameBuffer)
        {
            var mediaBuffer = MFHelper.MFCreateMemoryBuffer((uint)frameBuffer.lenWritten);
            mediaBuffer.Lock(out var data, out var max, out var current);
            // Copies lenWritten bytes starting at begin; for example, begin 16 and lenWritten 1000
            // copy data[16..1015] to the start of the native buffer.
            Marshal.Copy(frameBuffer.data, frameBuffer.begin, data, frameBuffer.lenWritten);
            mediaBuffer.Unlock();
            // Without this the buffer reports zero valid bytes and the sample carries no payload.
            mediaBuffer.SetCurrentLength((uint)frameBuffer.lenWritten);

            return mediaBuffer;
        }

        /// <summary>
        /// The buffer's capacity must be at least dataBytes.Length, because the copy is not limited
        /// by maxLength.
        /// </summary>
        public static void PutDataIntoMediaBuffer(MediaBuffer mediaBuffer, byte[] dataBytes)
        {
            int maxLength, currentLength;
            var bufferPointer = mediaBuffer.Lock(out maxLength, out currentLength);

            Marshal.Copy(dataBytes, 0, bufferPointer, dataBytes.Length);
            mediaBuffer.CurrentLength = dataBytes.Length;
            mediaBuffer.Unlock();
        }
    }
}
