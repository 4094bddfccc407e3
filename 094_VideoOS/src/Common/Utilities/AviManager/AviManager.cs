/*
 * Writes compressed video to an AVI file through the Video for Windows APIs and queries or
 * configures the installed video compressors. The constructor opens the output file through the
 * OutputFile setter. Initialize must then open a compressor before GetVideoStream can create
 * streams on that file. The AviManager keeps the file handle, the compressor handle and every
 * stream it created, and Close releases them in turn. The static helpers each open a compressor by
 * its handler code, query or use it, and close it again, so they share no state with an instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;

namespace VideoOS.Common.Utilities.AviManager
{
    public class AviManager : IDisposable
    {
        /// <summary>
        /// Every VideoStream handed out by GetVideoStream, kept so Close can close them before the
        /// file they write into is released.
        /// </summary>
        private ArrayList m_Streams = new ArrayList();

        /// <summary>
        /// Handle filled by AVIFileOpen in the OutputFile setter; zero means no file is open, and
        /// Close returns early on zero.
        /// </summary>
        private int m_AviFile;
        /// <summary>
        /// Compressor opened by Initialize; stays zero until then, and GetVideoStream refuses to
        /// run while it is zero.
        /// </summary>
        private IntPtr m_hCompressor = IntPtr.Zero;
        /// <summary>
        /// Codec description plus the quality, key-frame, data-rate and config settings from
        /// Initialize; null until Initialize succeeds.
        /// </summary>
        private AviCodec m_Codec;
        /// <summary>
        /// Set only after AVIFileOpen succeeds, so a failed open leaves the previous name in place.
        /// </summary>
        private string m_FileName;

        #region Public Method
        /// <summary>
        /// Opening happens here through the setter, so a bad path or failed open throws
        /// AviException from the constructor.
        /// </summary>
        public AviManager(string fileName)
        {
            OutputFile = fileName;
        }

        /// <summary>
        /// Null until Initialize has run; GetVideoStream passes this codec and its settings to each
        /// new stream.
        /// </summary>
        public AviCodec Compressor
        {
            get
            {
                return m_Codec;
            }
        }
        #endregion

        #region Public Static Method
        /// <summary>
        /// Enumerates video compressors by index until ICInfo returns false. Drivers that cannot be
        /// opened in compress mode are skipped, so the list holds only codecs that opened.
        /// </summary>
        public static ArrayList GetInstalledCodecs()
        {
            ArrayList codecs = new ArrayList();
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();

            for (int i = 0; NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, i, ref icinfo); i++)
            {
                IntPtr icHandle = NativeMethods.ICOpen(icinfo.fccType, icinfo.fccHandler, NativeMethods.ICMODE_COMPRESS);
                if (icHandle != IntPtr.Zero)
                {
                    // Refreshes icinfo from the open driver, using the structure size that ICInfo
                    // filled in, so the names and flags come from the driver itself.
                    NativeMethods.ICGetInfo(icHandle, ref icinfo, icinfo.dwSize);
                    AviCodec codec = new AviCodec(icinfo.fccType, icinfo.fccHandler, (uint)icinfo.dwFlags, icinfo.szName, icinfo.szDescription, icinfo.szDriver, icinfo.dwVersion);
                    codecs.Add(codec);
                    NativeMethods.ICClose(icHandle);
                }
            }
            return codecs;
        }

        /// <summary>
        /// Opens the handler in compress mode, reads its info with a buffer sized by
        /// Marshal.SizeOf, builds an AviCodec and closes the handle again.
        /// </summary>
        public static AviCodec GetCompressor(int handler)
        {
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();
            NativeMethods.ICGetInfo(icHandle, ref icinfo, Marshal.SizeOf(icinfo));
            AviCodec codec = new AviCodec(icinfo.fccType, icinfo.fccHandler, (uint)icinfo.dwFlags, icinfo.szName, icinfo.szDescription, icinfo.szDriver, icinfo.dwVersion);
            NativeMethods.ICClose(icHandle);
            return codec;
        }

        /// <summary>
        /// Must run before GetVideoStream. It opens the compressor kept in m_hCompressor until
        /// Close, then stores the caller's settings on the codec. It throws AviException if the
        /// handler cannot be opened, and in that case no settings are applied.
        /// </summary>
        public void Initialize(int handler, UInt32 quality, bool keyFrameEnabled, UInt32 keyFrames, bool dataRateEnabled, UInt32 dataRate, Byte[] configData)
        {
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();
            NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, handler, ref icinfo);
            m_hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (m_hCompressor != IntPtr.Zero)
            {
                NativeMethods.ICGetInfo(m_hCompressor, ref icinfo, icinfo.dwSize);
                m_Codec = new AviCodec(icinfo.fccType, icinfo.fccHandler, (uint)icinfo.dwFlags, icinfo.szName, icinfo.szDescription, icinfo.szDriver, icinfo.dwVersion);

            }
            else
            {
                throw new AviException("Error intializing compressor");
            }
            m_Codec.Quality = quality;
            m_Codec.KeyFrameEnabled = keyFrameEnabled;
            m_Codec.KeyFrame = keyFrames;
            m_Codec.DataRateEnabled = dataRateEnabled;
            m_Codec.DataRate = dataRate;
            m_Codec.ConfigData = configData;
        }

        /// <summary>
        /// Reports whether the handler can be opened in compress mode; the test handle is closed in
        /// the finally block.
        /// </summary>
        public static bool HasCompressor(int handler)
        {
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            try
            {
                bool has = icHandle != IntPtr.Zero;
                return has;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Returns false when the handler cannot be opened, throws when ICGetInfo returns 0,
        /// otherwise tests bit 0x1 of the driver flags.
        /// </summary>
        public static bool SupportQuality(int handler)
        {
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                return false;
            try
            {
                icinfo.dwSize = Marshal.SizeOf(icinfo);
                long res = NativeMethods.ICGetInfo(icHandle, ref icinfo, icinfo.dwSize).ToInt64();
                if (res == 0)
                    throw new System.InvalidOperationException("Error getting information");

                // Example: flags 0x5 gives 0x5 & 0x1 = 0x1, so this returns true.
                bool supports = (icinfo.dwFlags & 0x1) == 0x1;
                return supports;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Same open, query and close pattern as SupportQuality, testing bit 0x4 instead.
        /// </summary>
        public static bool SupportKeyFrames(int handler)
        {
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();

            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                return false;
            try
            {
                icinfo.dwSize = Marshal.SizeOf(icinfo);
                long res = NativeMethods.ICGetInfo(icHandle, ref icinfo, icinfo.dwSize).ToInt64();
                if (res == 0)
                    throw new System.InvalidOperationException("Error getting information");
                bool supports = (icinfo.dwFlags & 0x4) == 0x4;
                return supports;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Same pattern, but the 0x3 mask needs both low bits set: flags 0x2 gives 0x2 &amp; 0x3 =
        /// 0x2, which is not 0x3, so the result is false.
        /// </summary>
        public static bool SupportDataRate(int handler)
        {
            NativeMethods.ICINFO icinfo = new NativeMethods.ICINFO();

            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                return false;
            try
            {
                icinfo.dwSize = Marshal.SizeOf(icinfo);
                long res = NativeMethods.ICGetInfo(icHandle, ref icinfo, icinfo.dwSize).ToInt64();
                if (res == 0)
                    throw new System.InvalidOperationException("Error getting information");
                bool supports = (icinfo.dwFlags & 0x3) == 0x3;
                return supports;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Sending ICM_ABOUT with QUERY asks whether the driver has an About box without showing
        /// it; ICERR_OK means yes.
        /// </summary>
        public static bool HasAboutDialog(int handler)
        {
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                return false;
            try
            {
                bool has = NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_ABOUT, new IntPtr(NativeMethods.QUERY), IntPtr.Zero).ToInt64() == NativeMethods.ICERR_OK;
                return has;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Same query as HasAboutDialog, but for the configuration dialog through ICM_CONFIGURE.
        /// </summary>
        public static bool HasConfigureDialog(int handler)
        {
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                return false;
            try
            {
                bool has = NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_CONFIGURE, new IntPtr(NativeMethods.QUERY), IntPtr.Zero).ToInt64() == NativeMethods.ICERR_OK;
                return has;
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Checks one bit of a codec flags value without opening a driver. Example: flags 0x6 gives
        /// 0x6 &amp; 0x4 = 0x4, so the result is true.
        /// </summary>
        public static Boolean KeyFrameEnabled(UInt32 flags)
        {
            bool isKeyFrame = (flags & 0x4u) == 0x4u;
            return isKeyFrame;
        }

        /// <summary>
        /// Checks bit 0x2 only. Example: flags 0x6 gives 0x2, so the result is true, and flags 0x4
        /// gives false.
        /// </summary>
        public static Boolean DataRateEnabled(UInt32 flags)
        {
            bool isDataRate = (flags & 0x2u) == 0x2u;
            return isDataRate;
        }

        /// <summary>
        /// Passing a real window handle instead of QUERY makes the driver show its About box owned
        /// by that window.
        /// </summary>
        public static void ShowAboutDialog(int handler, IntPtr handle)
        {
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (icHandle == IntPtr.Zero)
                throw new System.InvalidOperationException("Error intializing compressor");
            try
            {
                NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_ABOUT, handle, IntPtr.Zero);
            }
            finally
            {
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Shows the driver's configuration dialog and returns the driver state captured after the
        /// dialog closes, as a byte array.
        /// </summary>
        public static Byte[] ShowConfigDialog(int handler, IntPtr handle, Byte[] configData)
        {
            // Open.
            IntPtr icHandle = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            // Unlike the Has and Support queries, which return false here, this throws, because a
            // dialog cannot be shown without a driver.
            if (icHandle == IntPtr.Zero)
                throw new System.InvalidOperationException("Error intializing compressor");

            // The sequence runs in this order. ICM_GETSTATE with no buffer gives the state size,
            // and matching config data is pushed back with ICM_SETSTATE so the dialog opens on the
            // earlier settings. Example: a size of 64 with a 64-byte array restores it, while a
            // 60-byte array or null is replaced by a new 64-byte array.
            try
            {
                // Get size of config data.
                IntPtr size = NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_GETSTATE, IntPtr.Zero, IntPtr.Zero);

                // Alloc buffer to pass and get config data.
                IntPtr buffer = Marshal.AllocHGlobal(size);


                // Verify that the config data is of correct size.
                if (configData != null && size.ToInt64() == configData.Length)
                {
                    // Copy config data into pointer.
                    Marshal.Copy(configData, 0, buffer, size.ToInt32());
                    // Pass it to the configuration dialog.
                    long res = NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_SETSTATE, buffer, size).ToInt64();
                }
                else
                    configData = new Byte[size.ToInt64()];

                // Show configuration dialog.
                NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_CONFIGURE, handle, IntPtr.Zero);
                // Read back the config data.
                NativeMethods.ICSendMessage(icHandle, NativeMethods.ICM_GETSTATE, buffer, size);
                // Copy it to our array.
                Marshal.Copy(buffer, configData, 0, size.ToInt32());
                // Return config data.
                return configData;
            }
            finally
            {
                // Closes the driver whether the dialog and copies succeeded or threw.
                NativeMethods.ICClose(icHandle);
            }
        }

        /// <summary>
        /// Delegates to VideoStream with the instance compressor, which is still zero if Initialize
        /// has not run.
        /// </summary>
        public bool VerifyCodec(Bitmap frame)
        {
            return VideoStream.VerifyCodec(frame, m_hCompressor);
        }

        /// <summary>
        /// Both checks guard against a missing Initialize call. The new stream is bound to the open
        /// file and recorded so that Close shuts it down.
        /// </summary>
        public VideoStream GetVideoStream(double frameRate, Bitmap firstFrame)
        {
            if (this.Compressor == null)
                throw new AviException("Compressor not configured");

            if (m_hCompressor == IntPtr.Zero)
                throw new AviException("Not initialized");

            VideoStream vidStream = new VideoStream(m_AviFile, frameRate, firstFrame, this.Compressor);

            m_Streams.Add(vidStream);

            return vidStream;
        }

        /// <summary>
        /// Order matters: streams first, then the compressor, then the file, then AVIFileExit,
        /// which balances the AVIFileInit in the setter. Resetting the handles to zero makes a
        /// second Close, for example from Dispose, return at once.
        /// </summary>
        public void Close()
        {
            if (m_AviFile == 0)
                return;

            foreach (AviStream stream in m_Streams)
                stream.Close();
            m_Streams.Clear();

            NativeMethods.ICClose(m_hCompressor);
            m_hCompressor = IntPtr.Zero;
            NativeMethods.AVIFileRelease(m_AviFile);
            m_AviFile = 0;
            NativeMethods.AVIFileExit();
        }

        #endregion

        #region IDisposable Method
        /// <summary>
        /// Lets a using block release the file and compressor, with the same effect as calling
        /// Close.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

        #region public property

        /// <summary>
        /// Each assignment initialises the AVI library and opens or creates the named file for
        /// writing, storing the handle in m_AviFile.
        /// </summary>
        public string OutputFile
        {
            get
            {
                return m_FileName;
            }
            set
            {
                NativeMethods.AVIFileInit();

                int hr = NativeMethods.AVIFileOpen(
                    ref m_AviFile,
                    value,
                    NativeMethods.OF_WRITE | NativeMethods.OF_CREATE,
                    0);
                // A nonzero HRESULT is wrapped in AviException, and m_FileName stays unchanged.
                if (hr != 0)
                    throw new AviException(hr);

                m_FileName = value;

            }
        }
        #endregion

    }//end class AviManager
}
