/*
 * Copies the valid bytes of a Media Foundation buffer into a new managed array.
 */
using SharpDX.MediaFoundation;

using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.VideoChannel.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class MediaBufferExtensions
    {
        public static byte[] CopyData(this MediaBuffer mediaBuffer)
        {
            var mfBuffer = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(mediaBuffer.NativePointer) as IMFMediaBuffer;
            mfBuffer.Lock(out var dataBegin, out var twiceMaxLength, out var currentLength);
            // Copies no more than the smaller of the two lengths the lock reports, so an empty
            // buffer yields an empty array. The buffer is unlocked after the copy.
            var minLength = (int)System.Math.Min(twiceMaxLength, currentLength);
            var dataBytes = new byte[minLength];
            System.Runtime.InteropServices.Marshal.Copy(dataBegin, dataBytes, 0, minLength);

            mediaBuffer.Unlock();
            return dataBytes;
        }
    }
}
