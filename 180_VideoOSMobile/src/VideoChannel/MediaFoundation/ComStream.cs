/*
 * Adapts a managed Stream to COM's IStream through explicit implementation. COM callers see only
 * IStream, while managed code uses the public Length, Position, Read and Flush members on the same
 * stream and position. The wrapped stream is never disposed here; its owner keeps it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace VideoOS.Mobile.VideoChannel.MediaFoundation
{
    /// <summary>
    /// A managed stream seen by COM as an IStream, so a Media Foundation byte stream can write
    /// into memory; the managed side reads it back through Length, Position and Read.
    /// </summary>
    public class ComStream : IStream
    {
        private const int STGTY_STREAM = 2;
        private readonly Stream _stream;

        public ComStream(Stream stream)
        {
            _stream = stream;
        }

        public long Length => _stream.Length;

        public long Position
        {
            get => _stream.Position;
            set => _stream.Position = value;
        }

        public int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

        public void Flush() => _stream.Flush();

        void IStream.Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            // COM may pass null for the count pointers, so each is written only when non-zero.
            // Write reports cb as written because Stream.Write either writes all bytes or throws.
            var read = _stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        void IStream.Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        void IStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The IStream origins SET, CUR and END are 0, 1 and 2, the same values as
            // SeekOrigin.Begin, Current and End, so the cast maps them directly.
            var position = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        void IStream.SetSize(long libNewSize) => _stream.SetLength(libNewSize);

        void IStream.Commit(int grfCommitFlags) => _stream.Flush();

        void IStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type and size are filled in; grfStatFlag is ignored.
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG { type = STGTY_STREAM, cbSize = _stream.Length };
        }

        /// <summary>
        /// Unsupported calls throw, and interop returns the exception to the COM caller as a failed
        /// HRESULT.
        /// </summary>
        void IStream.CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) => throw new NotSupportedException();

        void IStream.Clone(out IStream ppstm) => throw new NotSupportedException();

        void IStream.Revert() => throw new NotSupportedException();

        void IStream.LockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();

        void IStream.UnlockRegion(long libOffset, long cb, int dwLockType) => throw new NotSupportedException();
    }
}
