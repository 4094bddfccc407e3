/*
 * Wraps the Video for Windows AVI file and codec functions in NativeMethods to write compressed
 * video. Constructing an instance opens the output file. Initialize then opens a compressor by its
 * handler code and stores its details and the caller's settings in an AviCodec. GetVideoStream
 * refuses to run until both steps are done, then creates VideoStream objects bound to that file
 * and codec. Close, also reached through Dispose, closes the streams it handed out, then the
 * compressor, then the file, and ends the AVI library session. The static members each open a
 * compressor by handler, query or drive it, and close it without touching instance state.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;

namespace VideoOS.Shared.Avi
{
    public class AviManager : IDisposable
    {
        /// <summary>
        /// Handle of the open AVI file, filled in through ref by AVIFileOpen and later passed to
        /// every VideoStream and to AVIFileRelease.
        /// </summary>
        int m_AviFile = 0;
        private AviCodec m_Codec;
        private string m_FileName;
        /// <summary>
        /// Every VideoStream returned by GetVideoStream, kept so that Close can close each one
        /// before the file is released.
        /// </summary>
        private ArrayList m_Streams = new ArrayList();
        /// <summary>
        /// Compressor opened by Initialize; it stays zero until then, which GetVideoStream checks.
        /// </summary>
        private IntPtr m_hCompressor = IntPtr.Zero;        

        public AviCodec Compressor
        {
            get { return m_Codec; }
        }

        public string OutputFile
        {
            get { return m_FileName; }
            set
            {
                // The AVI library must be initialized before AVIFileOpen; Close pairs this call
                // with AVIFileExit.
                NativeMethods.AVIFileInit();
                // Open an AVI file
                Int32 res = NativeMethods.AVIFileOpen(ref m_AviFile, value, NativeMethods.OF_WRITE | NativeMethods.OF_CREATE, 0);
                // A nonzero result is an error code, thrown as AviException; m_FileName then keeps
                // its previous value.
                if (res != 0)
                {
                    throw new AviException(res);
                }
                m_FileName = value;                
            }
        }

        public AviManager(string fileName)
        {
            // Because construction goes through the setter, the constructor opens the file and
            // throws if it cannot.
            OutputFile = fileName;
        }

        public static ArrayList GetInstalledCodecs()
        {
            ArrayList codecs = new ArrayList();
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            // ICInfo fills info for installed video codec number i and returns false past the last
            // one, which ends the loop.
            for (int i = 0; NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, i, ref info); ++i)
            {
                // Codecs that fail to open for compression are skipped, so the list holds only
                // compressors that can be opened.
                IntPtr hic = NativeMethods.ICOpen(info.fccType, info.fccHandler, NativeMethods.ICMODE_COMPRESS);
                if (hic != IntPtr.Zero)
                {
                    // ICGetInfo refreshes info with the driver's own name, description and flags
                    // before they are copied into the AviCodec.
                    NativeMethods.ICGetInfo(hic, ref info, info.dwSize);

                    AviCodec c = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);
                    codecs.Add(c);
                    
                    NativeMethods.ICClose(hic);
                }
            }
            return codecs;
        }

        [Obsolete("What is this actually used for?")]
        public static AviCodec GetCompressor(int handler)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
			NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            NativeMethods.ICGetInfo(hic, ref info, Marshal.SizeOf(info));
            AviCodec c = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);
            return c;
        }

        public void Initialize(int handler, uint quality, bool keyFrameEnabled, uint keyFrames, bool dataRateEnabled, uint dataRate, byte[] configData)
        {
            // Initialize the compressor
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, handler, ref info);

            // This handle stays open in m_hCompressor for VerifyCodec and is closed only by Close.
            m_hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (m_hCompressor != IntPtr.Zero)
            {
                NativeMethods.ICGetInfo(m_hCompressor, ref info, info.dwSize);
                m_Codec = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);
            }
            else
            {
                // With no open compressor, no AviCodec is created and the settings below are never
                // applied.
                throw new AviException("Error intializing compressor");
            }

            // These settings stay on the AviCodec that GetVideoStream passes to each new
            // VideoStream.
            m_Codec.Quality = quality;
            m_Codec.KeyFrameEnabled = keyFrameEnabled;
            m_Codec.KeyFrame = keyFrames;
            m_Codec.DataRateEnabled = dataRateEnabled;
            m_Codec.DataRate = dataRate;
            m_Codec.ConfigData = configData;
        }

        public static bool HasCompressor(int handler)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            try
            {
                // Only tests whether the handler opens for compression; the finally block closes
                // the handle either way.
                return hic != IntPtr.Zero;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public static bool SupportQuality(int handler)
		{
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();

			IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                return false;
            }
			try
            {
                // dwSize must hold the structure size before ICGetInfo. A zero return is reported
                // as an exception, not as false.
                info.dwSize = Marshal.SizeOf(info);
                int retVal = NativeMethods.ICGetInfo(hic, ref info, info.dwSize);
				if (retVal == 0)
				{
					throw new InvalidOperationException("Error getting information");
				}
				// Bit 0x1 of the driver flags marks quality support. For example, flags 0x5 give
				// true here and also true from SupportKeyFrames through bit 0x4.
				return (info.dwFlags & 0x1) == 1;
			}
			finally
			{
				NativeMethods.ICClose(hic);
			}
		}

        public static bool SupportKeyFrames(int handler)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();

            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                return false;
            }
            try
            {
                info.dwSize = Marshal.SizeOf(info);
                int retVal = NativeMethods.ICGetInfo(hic, ref info, info.dwSize);
                if (retVal == 0)
                {
                    throw new InvalidOperationException("Error getting information");
                }
                // Same query as SupportQuality, testing bit 0x4, the bit that KeyFrameEnabled
                // tests on flags already read.
                return (info.dwFlags & 0x4) == 0x4;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public static bool SupportDataRate(int handler)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();

            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                return false;
            }
            try
            {
                info.dwSize = Marshal.SizeOf(info);
                int retVal = NativeMethods.ICGetInfo(hic, ref info, info.dwSize);
                if (retVal == 0)
                {
                    throw new InvalidOperationException("Error getting information");
                }
                // Tests bit 0x2, matching DataRateEnabled; flags 0x5 give false here.
                return (info.dwFlags & 0x2) == 0x2;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public static bool HasAboutDialog(int handler)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                return false; // Don't throw here 
            }
            try
            {
                // Sending ICM_ABOUT with -1 in place of a window only asks whether the driver has
                // an about box, and 0 means it has one; no dialog appears.
                return NativeMethods.ICSendMessage(hic, NativeMethods.ICM_ABOUT, new IntPtr(-1), IntPtr.Zero) == 0;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public static bool HasConfigureDialog(int handler)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                return false; // Don't throw here 
            }
            try
            {
                // Same query convention as HasAboutDialog, applied to the configuration dialog.
                return NativeMethods.ICSendMessage(hic, NativeMethods.ICM_CONFIGURE, new IntPtr(-1), IntPtr.Zero) == 0;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        /// <summary>
        /// Works on flags already read, for example from an AviCodec, without opening the driver.
        /// </summary>
        public static bool KeyFrameEnabled(uint flags)
        {
            return ((flags & 0x4) == 0x4);
        }

        public static bool DataRateEnabled(uint flags)
        {
            return ((flags & 0x2) == 0x2);
        }

        public static void ShowAboutDialog(int handler, IntPtr handle)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                throw new InvalidOperationException("Error intializing compressor");
            }
            try
            {
                // A real owner window is passed here, so the driver shows its about box.
                NativeMethods.ICSendMessage(hic, NativeMethods.ICM_ABOUT, handle, IntPtr.Zero);
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public static byte[] ShowConfigDialog(int handler, IntPtr handle, byte[] configData)
        {
            IntPtr hic = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hic == IntPtr.Zero)
            {
                throw new InvalidOperationException("Error intializing compressor");
            }
            try
            {
                // ICM_GETSTATE with a null buffer returns the size in bytes of the driver's state,
                // and that size is used for both buffers below.
                int configDataSize = NativeMethods.ICSendMessage(hic, NativeMethods.ICM_GETSTATE, IntPtr.Zero, IntPtr.Zero);
                IntPtr data = Marshal.AllocHGlobal(configDataSize);
                // Saved state is loaded into the driver only when its length equals the current
                // state size; otherwise a fresh array receives the result. For example, with a
                // 40-byte state, 40 saved bytes are restored and 32 are ignored.
                if (configData != null && configDataSize == configData.Length)
                {
                    Marshal.Copy(configData, 0, data, configDataSize);
                    NativeMethods.ICSendMessage(hic, NativeMethods.ICM_SETSTATE, data, new IntPtr(configDataSize));
                }
                else
                {
                    configData = new byte[configDataSize];
                }

                // The dialog edits the driver's state, so reading the state afterwards captures
                // what the user chose.
                NativeMethods.ICSendMessage(hic, NativeMethods.ICM_CONFIGURE, handle, IntPtr.Zero);

                NativeMethods.ICSendMessage(hic, NativeMethods.ICM_GETSTATE, data, new IntPtr(configDataSize));
                // The returned array is the caller's configData when its length matched, otherwise
                // a new array.
                Marshal.Copy(data, configData, 0, configDataSize);

                return configData;
            }
            finally
            {
                NativeMethods.ICClose(hic);
            }
        }

        public bool VerifyCodec(Bitmap frame)
        {
            // Checks the frame against the compressor that Initialize opened.
            return VideoStream.VerifyCodec(frame, m_hCompressor);
        }

        public VideoStream GetVideoStream(double frameRate, Bitmap firstFrame)
        {
            // Both checks fail until Initialize has succeeded.
            if (Compressor == null)
            {
                throw new AviException("Compressor not configured");
            }
            if (m_hCompressor == IntPtr.Zero)
            {
                throw new AviException("Not initialized");
            }

            // Each stream writes into this manager's open file using the shared codec settings.
            VideoStream s = new VideoStream(m_AviFile, frameRate, firstFrame, Compressor);
            m_Streams.Add(s);
            return s;
        }

        public void Close()
        {
            // Streams are closed first, while the file they write into is still open.
            foreach (AviStream s in m_Streams)
            {
                s.Close();
            }

            // Close compressor
            NativeMethods.ICClose(m_hCompressor);

            // Release File
            NativeMethods.AVIFileRelease(m_AviFile);
            // Ends the library session started in the OutputFile setter.
            NativeMethods.AVIFileExit();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
