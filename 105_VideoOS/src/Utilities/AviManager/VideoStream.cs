/*
 * Writes Windows bitmaps as frames of one AVI video stream through the native AVIFile and VCM
 * functions. The constructor fixes the stream's format from the first frame: its width, height,
 * bits per pixel and bytes per frame. It then creates the stream header, wraps it in a compressed
 * stream built from the codec settings, sets the bitmap format, and writes the first frame.
 * AddFrame must therefore only run after construction, and every later frame is assumed to share
 * the first frame's size and pixel format. VerifyCodec is a separate static check that asks a
 * compressor whether it can take a sample frame's format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Globalization;


namespace VideoOS.Utilities.AviManager
{
    /// <summary>
    /// A video stream inside an AVI file that frames are written to.
    /// </summary>
    public class VideoStream : AviStream
    {
        /// <summary>
        /// Index of the next sample to write; AddFrame raises it by one after each successful
        /// write.
        /// </summary>
        private int countFrames;

        private AviCodec codec;

        /// <summary>
        /// Bytes per frame, which is the row stride times the height, as measured from the first
        /// frame.
        /// </summary>
        private int frameSize;

        protected double frameRate;

        private int width;

        private int height;

        private short countBitsPerPixel;

        /// <summary>
        /// Size in bytes of one frame.
        /// </summary>
        public int FrameSize { get { return frameSize; } }

        /// <summary>
        /// Frames per second.
        /// </summary>
        public double FrameRate { get { return frameRate; } }

        /// <summary>
        /// Frame width in pixels.
        /// </summary>
        public int Width { get { return width; } }

        /// <summary>
        /// Frame height in pixels.
        /// </summary>
        public int Height { get { return height; } }

        /// <summary>
        /// Bits per pixel of the frames.
        /// </summary>
        public short CountBitsPerPixel { get { return countBitsPerPixel; } }

        /// <summary>
        /// Checks whether the compressor accepts the format of the given frame.
        /// </summary>
        /// <param name="frame">Sample frame</param>
        /// <param name="hCompressor">Handle of the compressor</param>
        /// <returns></returns>
        public static bool VerifyCodec(Bitmap frame, IntPtr hCompressor)
        {
            // Initialize struct
            NativeMethods.BITMAPINFOHEADER bitmapHdr = new NativeMethods.BITMAPINFOHEADER();
            // The header describes an uncompressed input frame; biSize must hold the struct's own
            // marshaled size.
            bitmapHdr.biSize = Marshal.SizeOf(bitmapHdr);
            bitmapHdr.biWidth = frame.Width;
            bitmapHdr.biHeight = frame.Height;
            bitmapHdr.biPlanes = 1;
            bitmapHdr.biBitCount = ConvertPixelFormatToBitCount(frame.PixelFormat);

            // Locking the bits yields the stride, which can include row padding, so biSizeImage is
            // stride times height rather than width times bytes per pixel.
            BitmapData data = frame.LockBits(new Rectangle(0, 0, frame.Width, frame.Height), ImageLockMode.ReadOnly, frame.PixelFormat);
            bitmapHdr.biSizeImage = data.Stride * data.Height;
            frame.UnlockBits(data);

            // The header is copied into unmanaged memory because ICSendMessage takes a raw
            // pointer.
            IntPtr format = Marshal.AllocHGlobal(bitmapHdr.biSize);
            Marshal.StructureToPtr(bitmapHdr, format, false);

            // ICM_COMPRESS_QUERY with a zero output format asks whether the compressor can take
            // this input format with any output.
            long verifyResult = NativeMethods.ICSendMessage(hCompressor, NativeMethods.ICM_COMPRESS_QUERY, format, (IntPtr)0).ToInt64();
            // The header is only needed during the query, so it is freed at once.
            Marshal.FreeHGlobal(format);

            return (verifyResult == NativeMethods.ICERR_OK);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aviFile">Handle of the AVI file</param>
        /// <param name="frameRate">Frames per second</param>
        /// <param name="firstFrame">First frame, which also defines the format</param>
        /// <param name="codec">Codec used for compression</param>
        public VideoStream(int aviFile, double frameRate, Bitmap firstFrame, AviCodec codec)
        {
            this.codec = codec;
            // Initialize must run before CreateStream, because the stream header and format are
            // built from the dimensions and frame size it records.
            Initialize(aviFile, true, frameRate, firstFrame);

            CreateStream();

            // The first frame is written as sample 0 and also sets the format, so the caller does
            // not add it again.
            AddFrame(firstFrame);
        }

        /// <summary>
        /// Reads the geometry from the first frame. For example, 640x480 at 24 bits gives a stride
        /// of 1920 and a frameSize of 921600.
        /// </summary>
        private void Initialize(int aviFile, bool writeCompressed, double frameRate, Bitmap firstFrame)
        {

            this.aviFile = aviFile;
            this.writeCompressed = writeCompressed;
            this.frameRate = frameRate;

            BitmapData data = firstFrame.LockBits(new Rectangle(0, 0, firstFrame.Width, firstFrame.Height), ImageLockMode.ReadOnly, firstFrame.PixelFormat);

            this.frameSize = data.Stride * data.Height;
            this.width = firstFrame.Width;
            this.height = firstFrame.Height;
            this.countBitsPerPixel = ConvertPixelFormatToBitCount(firstFrame.PixelFormat);

            firstFrame.UnlockBits(data);
        }

        /// <summary>
        /// Writes a frame to the stream.
        /// </summary>
        /// <param name="bmp">The frame</param>
        /// <exception cref="AviException">The frame could not be written</exception>
        public void AddFrame(Bitmap bmp)
        {
            // A positive biHeight marks a bottom-up bitmap, while GDI+ rows run top-down; a 180°
            // turn plus a horizontal flip equals a vertical flip. This changes the caller's bitmap
            // in place.
            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);

            // Writes one sample at position countFrames. It goes to the compressed stream when
            // compression is on, otherwise to the base stream.
            int err = NativeMethods.AVIStreamWrite(writeCompressed ? compressedStream : StreamPointer, countFrames, 1, data.Scan0, data.Stride * data.Height, 0, 0, 0);
            if (err != 0)
            {
                throw new AviException(err, "Exception in VideoStreamWrite");
            }
            bmp.UnlockBits(data);
            countFrames++;
        }

        private void CreateStream()
        {
            // The raw stream must exist first, since AVIMakeCompressedStream wraps it.
            CreateStreamWithoutFormat();

            if (writeCompressed)
            {
                CreateCompressedStream();
            }
            else
            {
                // Without compression the format goes straight onto the base stream; with it,
                // CreateCompressedStream sets it on the wrapper instead.
                SetFormat(this.aviStream);
            }
        }

        /// <exception cref="AviException">The stream could not be created</exception>
        private void CreateStreamWithoutFormat()
        {

            Double frameRate = this.frameRate;

            NativeMethods.AVISTREAMINFO streamHeader = new NativeMethods.AVISTREAMINFO();

            // "vids" marks this as a video stream in the AVI header.
            streamHeader.fccType = NativeMethods.mmioStringToFOURCC("vids", 0);
            streamHeader.fccHandler = NativeMethods.mmioStringToFOURCC("CVID", 0);
            streamHeader.dwFlags = 0;
            streamHeader.dwCaps = 0;
            streamHeader.wPriority = 0;
            streamHeader.wLanguage = 0;

            streamHeader.dwScale = 1000;
            // dwRate / dwScale gives frames per second. The rate is kept in thousandths, so 12.5
            // becomes 12500 / 1000 and 0.5 becomes 500 / 1000.
            streamHeader.dwRate = (int)Math.Round(frameRate * 1000);

            streamHeader.dwStart = 0;
            streamHeader.dwLength = 0;

            streamHeader.dwInitialFrames = 0;
            // One uncompressed frame is given as the suggested read buffer size.
            streamHeader.dwSuggestedBufferSize = this.frameSize;
            // A value of -1 asks for the driver's default quality.
            streamHeader.dwQuality = (int)-1;
            streamHeader.dwSampleSize = 0;

            streamHeader.rcFrame.top = 0;
            streamHeader.rcFrame.left = 0;
            // The frame rectangle spans the full image, from (0,0) to (width,height).
            streamHeader.rcFrame.bottom = (uint)this.height;
            streamHeader.rcFrame.right = (uint)this.width;

            streamHeader.dwEditCount = 0;
            streamHeader.dwFormatChangeCount = 0;

            streamHeader.szName = string.Empty;

            // On success aviStream holds the new stream, which later calls write through.
            int err = NativeMethods.AVIFileCreateStream(aviFile, out this.aviStream, ref streamHeader);
            if (err != 0)
            {
                throw new AviException(err, "Exception in AVIFileCreateStream");
            }
        }

        /// <exception cref="AviException">The compressed stream could not be created</exception>
        private void CreateCompressedStream()
        {
            // Create Compressed file
            NativeMethods.BITMAPINFOHEADER bitmapHeader = new NativeMethods.BITMAPINFOHEADER();
            bitmapHeader.biSize = Marshal.SizeOf(bitmapHeader);
            bitmapHeader.biWidth = this.width;
            bitmapHeader.biHeight = this.height;
            bitmapHeader.biPlanes = 1;
            bitmapHeader.biBitCount = this.countBitsPerPixel;
            bitmapHeader.biSizeImage = this.frameSize;

            NativeMethods.AVICOMPRESSOPTIONS opts = new NativeMethods.AVICOMPRESSOPTIONS();
            opts.fccType = NativeMethods.ICTYPE_VIDEO;
            // The codec's handler, key frame interval, data rate, quality and flags fill the
            // compression options.
            opts.fccHandler = codec.Handler;
            opts.dwKeyFrameEvery = codec.KeyFrame;
            opts.dwBytesPerSecond = codec.DataRate;
            opts.dwQuality = codec.Quality;

            opts.dwFlags = codec.CompressFlags;
            // The input format is given as an unmanaged BITMAPINFOHEADER copy, with cbFormat set
            // to its size.
            IntPtr format = Marshal.AllocHGlobal(bitmapHeader.biSize);
            Marshal.StructureToPtr(bitmapHeader, format, false);
            opts.lpFormat = format;
            opts.cbFormat = (uint)(Marshal.SizeOf(bitmapHeader));

            IntPtr parms;
            // Codec-specific state is copied into unmanaged memory when present; otherwise the
            // options carry no parameters.
            if (codec.ConfigData != null)
            {
                parms = Marshal.AllocHGlobal(codec.ConfigData.Length);
                Marshal.Copy(codec.ConfigData, 0, parms, codec.ConfigData.Length);
                opts.lpParms = parms;
                opts.cbParms = (uint)codec.ConfigData.Length;
            }
            else
            {
                opts.lpParms = new IntPtr(0);
                opts.cbParms = 0;
            }

            opts.dwInterleaveEvery = 0;

            // Get an open, compressed stream
            int err = NativeMethods.AVIMakeCompressedStream(out this.compressedStream, this.aviStream, ref opts, 0);
            if (err != 0)
            {
                throw new AviException(err, "Exception in AVIMakeCompressedStream");
            }
            // The format is set on the wrapper so the compressor knows the layout of the frames it
            // receives.
            SetFormat(this.compressedStream);
        }


        /// <exception cref="AviException">The format could not be set</exception>
        private void SetFormat(IntPtr aviStream)
        {
            // Format required for writing
            NativeMethods.BITMAPINFOHEADER bitmapHeader = new NativeMethods.BITMAPINFOHEADER();
            // Same header as the one given to the compressor, built from the first frame's values.
            bitmapHeader.biSize = Marshal.SizeOf(bitmapHeader);
            bitmapHeader.biWidth = this.width;
            bitmapHeader.biHeight = this.height;
            bitmapHeader.biPlanes = 1;
            bitmapHeader.biBitCount = this.countBitsPerPixel;
            bitmapHeader.biSizeImage = this.frameSize;

            // Make sure the header is accepted
            int err = NativeMethods.AVIStreamSetFormat(aviStream, 0, ref bitmapHeader, bitmapHeader.biSize);
            if (err != 0)
            {
                throw new AviException(err, "Error in VideoStreamSetFormat");
            }
        }

        /// <exception cref="AviException">The pixel format is unknown</exception>
        /// <exception cref="FormatException">The bit count could not be parsed</exception>
        private static short ConvertPixelFormatToBitCount(System.Drawing.Imaging.PixelFormat format)
        {
            //to get bits per pixels
            string str = format.ToString();
            // Relies on PixelFormat enum names such as Format24bppRgb; names that do not start
            // with "Format" are rejected.
            if (str.Substring(0, 6) != "Format")
            {
                throw new AviException(string.Format(CultureInfo.InvariantCulture, "Unknown pixel format: {0}", str));
            }
            // Takes the two characters after "Format". "Format24bppRgb" gives "24", and since the
            // second character is a digit the result is 24. "Format8bppIndexed" gives "8b", so
            // only the "8" is parsed.
            str = str.Substring(6, 2);
            short bits = 0;
            if (Char.IsNumber(str[1]))
                bits = short.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
            else bits = short.Parse(str[0].ToString(CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
            return bits;
        }
    }
}
