using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace VideoOS.Utilities.AviManager
{
    /// <summary>
    /// Summary description for AviManager.
    /// </summary>
    public class AviManager : IDisposable
    {
        /// <summary>
        /// Pointer to the avi file.
        /// </summary>
        private int m_AviFile = 0;
        /// <summary>
        /// List of AviStreams
        /// </summary>
        private ArrayList m_Streams = new ArrayList();
        /// <summary>
        /// This is set only by Initialize. Until then Compressor is null and GetVideoStream throws.
        /// </summary>
        private AviCodec m_Codec;
        /// <summary>
        /// Compressor
        /// </summary>
        public AviCodec Compressor
        {
            get
            {
                return this.m_Codec;
            }
        }
        /// <summary>
        /// This handle is opened by Initialize and held until Close. Zero means Initialize has not
        /// succeeded.
        /// </summary>
        IntPtr m_hCompressor = IntPtr.Zero;
        private string m_FileName;
        /// <summary>
        /// Output file
        /// </summary>
        public string OutputFile
        {
            get
            {
                return this.m_FileName;
            }
            set
            {
                // AVIFileInit must run before AVIFileOpen; Close pairs it with AVIFileExit.
                NativeMethods.AVIFileInit();
                // OF_CREATE creates the file, or truncates an existing one to zero length.
                int res = NativeMethods.AVIFileOpen(ref this.m_AviFile, value, NativeMethods.OF_CREATE | NativeMethods.OF_WRITE, 0);
                // A nonzero HRESULT becomes an AviException, and OutputFile keeps its previous
                // value.
                if (res != 0)
                    throw new AviException(res);
                this.m_FileName = value;
            }
        }
        /// <summary>
        /// Returns a list of all installed Codecs
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetInstalledCodecs()
        {
            ArrayList lstResult = new ArrayList();
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            // ICInfo returns false once the index passes the last installed video compressor,
            // which ends the loop. The same info struct is overwritten on every pass.
            for (int i = 0; NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, i, ref info); i++)
            {
                // Drivers that cannot be opened in compress mode are left out of the list.
                IntPtr hCompressor = NativeMethods.ICOpen(info.fccType, info.fccHandler, NativeMethods.ICMODE_COMPRESS);
                if (hCompressor != IntPtr.Zero)
                {

                    // ICInfo supplies the type and handler needed to open the driver; ICGetInfo
                    // asks the opened driver for its name, description, flags and version.
                    NativeMethods.ICGetInfo(hCompressor, ref info, info.dwSize);
                    AviCodec codec = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);

                    lstResult.Add(codec);

                    // Each handle is closed as soon as its details are read, so the enumeration
                    // leaves no compressor open.
                    NativeMethods.ICClose(hCompressor);
                }
            }
            return lstResult;
        }
        /// <summary>
        /// Gets the compressor.
        /// </summary>
        /// <param name="handler">Handler for the requested compressor.</param>
        /// <returns></returns>
        public static AviCodec GetCompressor(int handler)
        {
            IntPtr hCompressor;
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            // handler selects the video compressor by its four-character code.
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                throw new AviException("Error intializing compressor");
            NativeMethods.ICGetInfo(hCompressor, ref info, Marshal.SizeOf(info));
            AviCodec codec = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);
            NativeMethods.ICClose(hCompressor);
            return codec;
        }
        /// <summary>
        /// Avi Manager.
        /// </summary>
        /// <param name="fileName">Destination Avi file.</param>
        public AviManager(string fileName)
        {
            // The file is opened here, so an open failure throws from the constructor.
            this.OutputFile = fileName;
        }

        /// <summary>
        /// Intialize the compressor.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        /// <param name="quality">Compressor quality.</param>
        /// <param name="keyFrameEnabled">Key frames enabled flag.</param>
        /// <param name="keyFrames">Frames between key frames.</param>
        /// <param name="dataRateEnabled">Data rate enabled flag.</param>
        /// <param name="dataRate">Data rate.</param>
        /// <param name="configData">Compressor configuration.</param>
        public void Initialize(int handler, uint quality, bool keyFrameEnabled, uint keyFrames, bool dataRateEnabled, uint dataRate, byte[] configData)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            NativeMethods.ICInfo(NativeMethods.ICTYPE_VIDEO, handler, ref info);
            this.m_hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, (int)handler, NativeMethods.ICMODE_COMPRESS);
            // A zero handle means no matching video compressor could be opened for compression.
            // The exception is thrown before m_Codec is set.
            if (this.m_hCompressor != IntPtr.Zero)
            {
                NativeMethods.ICGetInfo(this.m_hCompressor, ref info, info.dwSize);
                this.m_Codec = new AviCodec(info.fccType, info.fccHandler, (uint)info.dwFlags, info.szName, info.szDescription, info.szDriver, info.dwVersion);                
            }
            else
            {
                throw new AviException("Error intializing compressor");
            }
            // These settings travel with Compressor into every VideoStream created afterwards.
            this.m_Codec.Quality = quality;
            this.m_Codec.KeyFrameEnabled = keyFrameEnabled;
            this.m_Codec.KeyFrame = keyFrames;
            this.m_Codec.DataRateEnabled = dataRateEnabled;
            this.m_Codec.DataRate = dataRate;
            this.m_Codec.ConfigData = configData;
        }
        /// <summary>
        /// Checks if the handler has available compressor.
        /// </summary>
        /// <param name="handler">Codec to verify.</param>
        /// <returns>Availability result.</returns>
        public static bool HasCompressor(int handler)
        {
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            try
            {
                return hCompressor != IntPtr.Zero;
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }

        /// <summary>
        /// Checks if the handler support quality.
        /// </summary>
        /// <param name="handler">Codec to get information for.</param>
        /// <returns>Result</returns>
        public static bool SupportQuality(int handler)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                return false;
            try
            {
                info.dwSize = Marshal.SizeOf(info);
                if (NativeMethods.ICGetInfo(hCompressor, ref info, info.dwSize).ToInt64() == 0)
                    throw new InvalidOperationException("Error getting information");
                return (info.dwFlags & NativeMethods.VIDCF_QUALITY) == NativeMethods.VIDCF_QUALITY;
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }
        /// <summary>
        /// Checks if the handler supports keyframes.
        /// </summary>
        /// <param name="handler">Codec to fet information for.</param>
        /// <returns></returns>
        public static bool SupportKeyFrames(int handler)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                return false;
            try
            {
                info.dwSize = Marshal.SizeOf(info);
                if (NativeMethods.ICGetInfo(hCompressor, ref info, info.dwSize).ToInt64() == 0)
                    throw new InvalidOperationException("Error getting information");
                // A temporal compressor encodes frames relative to earlier ones, which is what
                // makes a key frame interval meaningful.
                return (info.dwFlags & (NativeMethods.VIDCF_TEMPORAL)) == (NativeMethods.VIDCF_TEMPORAL); /* compresses using temporal compression                            		*/
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }
        /// <summary>
        /// Checks if codec supports data rate.
        /// </summary>
        /// <param name="handler">Codec to get information for.</param>
        /// <returns></returns>
        public static bool SupportDataRate(int handler)
        {
            NativeMethods.ICINFO info = new NativeMethods.ICINFO();
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                return false;
            try
            {
                info.dwSize = Marshal.SizeOf(info);
                if (NativeMethods.ICGetInfo(hCompressor, ref info, info.dwSize).ToInt64() == 0)
                    throw new InvalidOperationException("Error getting information");
                // This requires both the quality and crunch flags. DataRateEnabled checks crunch
                // alone, so the two can disagree for a driver that sets crunch without quality.
                return (info.dwFlags & (NativeMethods.VIDCF_QUALITY | NativeMethods.VIDCF_CRUNCH)) == (NativeMethods.VIDCF_QUALITY | NativeMethods.VIDCF_CRUNCH);
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }

        /// <summary>
        /// Checks if codec has about dialg.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        /// <returns></returns>
        public static bool HasAboutDialog(int handler)
        {
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                return false;
            try
            {
                // Passing -1 as the window asks the driver whether it has the dialog without
                // showing it. A zero result means it has one.
                IntPtr result = NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_ABOUT, new IntPtr(-1), IntPtr.Zero);
                return result.ToInt64() == 0;
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }
        /// <summary>
        /// Checks if codec has configure dialog.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        /// <returns></returns>
        public static bool HasConfigureDialog(int handler)
        {
            IntPtr hCompressor;
            hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                return false;
            try
            {
                // Passing -1 as the window asks the driver whether it has the dialog without
                // showing it. A zero result means it has one.
                IntPtr result = NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_CONFIGURE, new IntPtr(-1), IntPtr.Zero);
                return result.ToInt64() == 0;
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }

        }
        /// <summary>
        /// Checks if codec has a keyframe property.
        /// </summary>
        /// <param name="flags">Flags to read.</param>
        /// <returns></returns>
        public static bool KeyFrameEnabled(uint flags)
        {
            // This reads flags already held by a codec object, and no driver is opened.
            return (flags & NativeMethods.VIDCF_TEMPORAL) == NativeMethods.VIDCF_TEMPORAL;
        }
        /// <summary>
        /// Checks if the codec has a data rate property.
        /// </summary>
        /// <param name="flags">Flags to read.</param>
        /// <returns></returns>
        public static bool DataRateEnabled(uint flags)
        {
            return (flags & NativeMethods.VIDCF_CRUNCH) == NativeMethods.VIDCF_CRUNCH;
        }
        /// <summary>
        /// Displays the about dialog as provided by the codec.
        /// </summary>
        /// <param name="handler">Codec handler.</param>
        /// <param name="handle">Window handle to be parent for the dialog.</param>
        public static void ShowAboutDialog(int handler, IntPtr handle)
        {
            IntPtr hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                throw new InvalidOperationException("Error initializing compressor");
            try
            {
                NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_ABOUT, handle, IntPtr.Zero);
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }
        /// <summary>
        /// Display the configure dialog as provided by the codec.
        /// </summary>
        /// <param name="handler">Codec handler.</param>
        /// <param name="handle">Window handle to be the parent for the dialog.</param>
        /// <param name="configData">Configuration data. Can be null if you want to start with the default values.</param>
        /// <returns></returns>
        public static byte[] ShowConfigDialog(int handler, IntPtr handle, byte[] configData)
        {
            IntPtr hCompressor = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hCompressor == IntPtr.Zero)
                throw new InvalidOperationException("Error initializing compressor");
            try
            {
                // Get the size of the configuration
                IntPtr result = NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_GETSTATE, IntPtr.Zero, IntPtr.Zero);
                // Alocate memory
                IntPtr mem = Marshal.AllocHGlobal(result);
                // If no configData we'll create a new one
                if (configData != null && result.ToInt64() == configData.Length)
                {
                    Marshal.Copy(configData, 0, mem, result.ToInt32());
                    NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_SETSTATE, mem, result).ToInt64();
                }
                else
                {
                    configData = new byte[result.ToInt64()];
                }
                // The dialog is parented to handle, and the state is read back after it closes. If
                // the user cancels, the result is the state the dialog started from.
                NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_CONFIGURE, handle, IntPtr.Zero);
                NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_GETSTATE, mem, result);
                // When the sizes matched, the caller's own array is overwritten in place and
                // returned.
                Marshal.Copy(mem, configData, 0, result.ToInt32());
                Marshal.FreeHGlobal(mem);
                return configData;
            }
            finally
            {
                NativeMethods.ICClose(hCompressor);
            }
        }

        /// <summary>
        /// Verify if compressor supports the image format.
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public bool VerifyCodec(Bitmap frame)
        {
            // This uses the handle opened by Initialize.
            return VideoStream.VerifyCodec(frame, m_hCompressor);
        }

        /// <summary>
        /// Gets a Video stream with the specified framerate and adding the first frame.
        /// Frames added should all be the same size as the first frame.
        /// </summary>
        /// <param name="frameRate">Frame rate of the avi file</param>
        /// <param name="firstFrame">The first frame</param>
        /// <returns>A videostream instance</returns>
        public VideoStream GetVideoStream(double frameRate, Bitmap firstFrame)
        {
            if(Compressor == null)
                throw new AviException("Compressor not configured");
            if(m_hCompressor == IntPtr.Zero)
                throw new AviException("Not initialized");
            // The stream writes into this manager's file and is tracked so that Close releases it.
            VideoStream vs = new VideoStream(m_AviFile, frameRate, firstFrame, Compressor);
            m_Streams.Add(vs);
            return vs;
        }

        /// <summary>
        /// Close the Avi file.
        /// </summary>
        public void Close()
        {
            if (m_AviFile == 0)
                return;
            // Streams are released before the file, and AVIFileExit comes last. The file is
            // finished only when the file and all its streams have been released.
            foreach (AviStream aviStream in m_Streams)
            {
                aviStream.Close();
            }
            NativeMethods.ICClose(m_hCompressor);
            NativeMethods.AVIFileRelease(m_AviFile);
            NativeMethods.AVIFileExit();
            m_Streams.Clear();
            m_hCompressor = IntPtr.Zero;
            m_AviFile = 0;
        }
        #region IDisposable Members
        /// <summary>
        /// Disposes the AviManager object.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }
        #endregion
    }
}
