/*
 * Base for AVI stream wrappers that hold native stream and file handles. Close releases the
 * compressed stream when writeCompressed is set, then the main stream.
 */
using System;

namespace VideoOS.Shared.Avi
{
	/// <summary>
	/// Summary description for AviStream.
	/// </summary>
	public abstract class AviStream
	{
		protected IntPtr compressedStream;//PAVISTREAM	  
		protected int aviFile;//PAVIFILE		
		protected IntPtr aviStream;//PAVISTREAM	  
		protected bool writeCompressed;		
		internal int FilePointer
		{
			get 
			{
				return aviFile;
			}
		}
        internal virtual IntPtr StreamPointer
        {
            get
            {
                return aviStream;
            }
        }
        internal bool WriteCompressed
		{
			get 
			{
				return writeCompressed;
			}
		}

        public virtual void Close()
		{
			if (writeCompressed)
			{
				NativeMethods.AVIStreamRelease(compressedStream);
			}
            // Goes through the virtual StreamPointer, so a subclass that overrides it decides
            // which handle is released here.
            NativeMethods.AVIStreamRelease(StreamPointer);
		}
	}
}
