using System;

namespace VideoOS.Utilities.AviManager
{
    /// <summary>
    /// Summary description for AviStream.
    /// </summary>
    public abstract class AviStream
    {
        /// <summary>
        /// Stream pointer.
        /// </summary>
        protected IntPtr compressedStream = IntPtr.Zero;
        /// <summary>
        /// Pointer to the avi file.
        /// </summary>
        protected int aviFile;
        /// <summary>
        /// Pointer to the avi stream.
        /// </summary>
        protected IntPtr aviStream;
        /// <summary>
        /// True if stream is compressed.
        /// </summary>
        protected bool writeCompressed = false;
        /// <summary>
        /// Avi file pointer
        /// </summary>
        internal int FilePointer
        {
            get
            {
                return this.aviFile;
            }
        }
        /// <summary>
        ///  Avi stream pointer
        /// </summary>
        internal virtual IntPtr StreamPointer
        {
            get
            {
                return this.aviStream;
            }
        }
        /// <summary>
        /// True if stream is compressed.
        /// </summary>
        internal bool WriteCompressed
        {
            get
            {
                return this.writeCompressed;
            }
        }

        /// <summary>
        /// Closes the Avi Stream
        /// </summary>
        public virtual void Close()
        {
            // The compressed stream is released first, then the stream behind StreamPointer.
            if (this.writeCompressed)
            {
                // release compressed stream
                NativeMethods.AVIStreamRelease(this.compressedStream);
            }
            NativeMethods.AVIStreamRelease(this.StreamPointer);
        }
    }
}
