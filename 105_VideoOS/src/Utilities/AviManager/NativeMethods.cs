/*
 * Declares the Video for Windows and AVIFile functions, constants and structures that AVI writing
 * code calls. The IC functions find, open and message codecs. The AVIFile functions open a file,
 * add streams, set their format, wrap a stream for compression and write samples. AVIFileInit has
 * to run before the other AVIFile calls and be matched by AVIFileExit, and each file, stream and
 * codec handle needs its matching release call. The structures use sequential layout with Pack =
 * 1, so no padding is added and their fields map to the native structures in the order declared.
 */
namespace VideoOS.Utilities.AviManager
{
	/// <summary>
	/// Class containing the required p/invoke declares 
	/// </summary>
	public static class NativeMethods
	{
		//0x63646976L = "vidc"
		//0x63647561L = "audc"
		/// <summary>
		/// FourCC for video
		/// </summary>
		internal static readonly int ICTYPE_VIDEO = mmioFOURCC('v', 'i', 'd', 'c');

		/// <summary>
		/// FourCC for audio
		/// </summary>
		internal static readonly int ICTYPE_AUDIO = mmioFOURCC('a', 'u', 'd', 'c');

		internal const int OF_WRITE = 0x00000001;
		internal const int OF_READWRITE = 0x00000001;
		internal const int OF_SHARE_DENY_WRITE = 0x00000020;
		internal const int OF_CREATE = 0x00001000;

		/// <summary>
		/// Modes passed as wMode to ICOpen; they choose what the opened codec handle will be used
		/// for.
		/// </summary>
		internal const uint ICMODE_COMPRESS = 1;
		internal const uint ICMODE_DECOMPRESS = 2;
		internal const uint ICMODE_FASTDECOMPRESS = 3;
		internal const uint ICMODE_QUERY = 4;
		internal const uint ICMODE_FASTCOMPRESS = 5;
		internal const uint ICMODE_DRAW = 8;

		/// <summary>
		/// Private base values: DRV_USER is 0x4000, so ICM_USER is 0x4000 and ICM_RESERVED_LOW is
		/// 0x5000.
		/// </summary>
		const uint DRV_USER = 0x00004000;
		const uint ICM_USER = (DRV_USER+0x0000);

		const uint ICM_RESERVED_LOW = (DRV_USER+0x1000);
		const uint ICM_RESERVED = ICM_RESERVED_LOW;

		/// <summary>
		/// Message numbers for ICSendMessage, given as offsets from ICM_RESERVED. ICM_CONFIGURE,
		/// for example, is 0x5000 + 10 = 0x500A, and ICM_GETQUALITY is 0x5000 + 31 = 0x501F.
		/// </summary>
		internal const uint ICM_GETSTATE = (ICM_RESERVED + 0);
		internal const uint ICM_SETSTATE = (ICM_RESERVED + 1);
		internal const uint ICM_GETINFO = (ICM_RESERVED + 2);
		internal const uint ICM_CONFIGURE = (ICM_RESERVED + 10);
		internal const uint ICM_ABOUT = (ICM_RESERVED + 11);
		internal const uint ICM_GETERRORTEXT = (ICM_RESERVED + 12);
		internal const uint ICM_GETFORMATNAME = (ICM_RESERVED + 20);
		internal const uint ICM_ENUMFORMATS = (ICM_RESERVED + 21);
		internal const uint ICM_GETDEFAULTQUALITY = (ICM_RESERVED + 30);
		internal const uint ICM_GETQUALITY = (ICM_RESERVED + 31);
		internal const uint ICM_SETQUALITY = (ICM_RESERVED + 32);
		internal const uint ICM_SET = (ICM_RESERVED + 40);
		internal const uint ICM_GET = (ICM_RESERVED + 41);
		/// <summary>
		/// Based on ICM_USER rather than ICM_RESERVED, so its value is 0x4000 + 6 = 0x4006.
		/// </summary>
		internal const uint ICM_COMPRESS_QUERY = (ICM_USER + 6);


		/// <summary>
		/// Capability bits that a codec reports in ICINFO.dwFlags. Each is a single bit, so they
		/// are tested with a bitwise and.
		/// </summary>
		internal const int VIDCF_QUALITY = 0x0001;
		internal const int VIDCF_CRUNCH = 0x0002;
		internal const int VIDCF_TEMPORAL = 0x0004;
		internal const int VIDCF_COMPRESSFRAMES = 0x0008;
		internal const int VIDCF_DRAW = 0x0010;
		internal const int VIDCF_FASTTEMPORALC = 0x0020;
		internal const int VIDCF_FASTTEMPORALD = 0x0080;

		/// <summary>
		/// Bits for AVICOMPRESSOPTIONS.dwFlags. The interleave, data rate and key frame bits make
		/// dwInterleaveEvery, dwBytesPerSecond and dwKeyFrameEvery take effect, and
		/// AVICOMPRESSF_VALID marks the structure as filled in.
		/// </summary>
		internal const uint AVICOMPRESSF_INTERLEAVE = 0x00000001;
		internal const uint AVICOMPRESSF_DATARATE = 0x00000002;
		internal const uint AVICOMPRESSF_KEYFRAMES = 0x00000004;
		internal const uint AVICOMPRESSF_VALID = 0x00000008;

		// this frame is a key frame.
		internal const uint AVIIF_KEYFRAME = 0x00000010;

		/// <summary>
		/// Codec results: zero and these positive values are success statuses, and the negative
		/// values below are failures.
		/// </summary>
		internal const long ICERR_OK = 0L;
		internal const long ICERR_DONTDRAW = 1L;
		internal const long ICERR_NEWPALETTE = 2L;
		internal const long ICERR_GOTOKEYFRAME = 3L;
		internal const long ICERR_STOPDRAWING = 4L;

		internal const long ICERR_UNSUPPORTED = -1L;
		internal const long ICERR_BADFORMAT = -2L;
		internal const long ICERR_MEMORY = -3L;
		internal const long ICERR_INTERNAL = -4L;
		internal const long ICERR_BADFLAGS = -5L;
		internal const long ICERR_BADPARAM = -6L;
		internal const long ICERR_BADSIZE = -7L;
		internal const long ICERR_BADHANDLE = -8L;
		internal const long ICERR_CANTUPDATE = -9L;
		internal const long ICERR_ABORT = -10L;
		internal const long ICERR_ERROR = -100L;
		internal const long ICERR_BADBITDEPTH = -200L;
		internal const long ICERR_BADIMAGESIZE = -201L;
		internal const long ICERR_CUSTOM = -400L;

		internal const uint SEVERITY_ERROR = 1;
		internal const uint FACILITY_ITF = 4;
		/// <summary>
		/// HRESULT-style codes built from a severity bit, a facility and a code. AVIERR_UNSUPPORTED
		/// works out to 0x80000000 + 4 × 0x10000 + 101 = 0x80040065, and each later code adds its
		/// own number to the same base.
		/// </summary>
		internal const long AVIERR_UNSUPPORTED = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 101);
		internal const long AVIERR_BADFORMAT = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 102);
		internal const long AVIERR_MEMORY = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 103);
		internal const long AVIERR_INTERNAL = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 104);
		internal const long AVIERR_BADFLAGS = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 105);
		internal const long AVIERR_BADPARAM = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 106);
		internal const long AVIERR_BADSIZE = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 107);
		internal const long AVIERR_BADHANDLE = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 108);
		internal const long AVIERR_FILEREAD = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 109);
		internal const long AVIERR_FILEWRITE = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 110);
		internal const long AVIERR_FILEOPEN = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 111);
		internal const long AVIERR_COMPRESSOR = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 112);
		internal const long AVIERR_NOCOMPRESSOR = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 113);
		internal const long AVIERR_READONLY = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 114);
		internal const long AVIERR_NODATA = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 115);
		internal const long AVIERR_BUFFERTOOSMALL = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 116);
		internal const long AVIERR_CANTCOMPRESS = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 117);
		internal const long AVIERR_USERABORT = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 198);
		internal const long AVIERR_ERROR = (long)(SEVERITY_ERROR * 0x80000000L + FACILITY_ITF * 0x10000L + 199);

		/// <summary>
		/// The COM HRESULT for a class that is not registered.
		/// </summary>
		internal const long REGDB_E_CLASSNOTREG = (long)0x80040154L;

		/// <summary>
		/// Binds to the ANSI export, which matches the default ANSI string marshalling of
		/// DllImport.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint="mmioStringToFOURCCA")]
		internal static extern int mmioStringToFOURCC(string sz, int uFlags);


		/// <summary>
		/// Fills lpicinfo for the codec chosen by type and handler, and dwSize must be set first.
		/// The handler can also be a zero-based index, so a caller can list the installed codecs by
		/// counting up until the call returns false.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="ICInfo")]
		internal static extern bool ICInfo(int fccType, int fccHandler, ref ICINFO lpicinfo);

		/// <summary>
		/// Returns a codec handle, or IntPtr.Zero when none can be opened; every handle it returns
		/// has to be closed with ICClose.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="ICOpen")]
		internal static extern System.IntPtr ICOpen(int fccType, int fccHandler, uint wMode);

		[System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="ICClose")]
		internal static extern System.IntPtr ICClose(System.IntPtr hIC);

		/// <summary>
		/// cb is the byte size of the structure passed in, usually the marshalled size of ICINFO.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="ICGetInfo")]
		internal static extern System.IntPtr ICGetInfo(System.IntPtr hic, ref ICINFO lpicinfo, int cb);

		/// <summary>
		/// Sends one of the ICM_ messages above; what dw1, dw2 and the result mean depends on the
		/// message.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("msvfw32.dll", EntryPoint="ICSendMessage")]
		internal static extern System.IntPtr ICSendMessage(System.IntPtr hic, uint wMsg, System.IntPtr dw1, System.IntPtr dw2);

		/// <summary>
		/// Starts the AVIFile library; it must come before AVIFileOpen and be matched by
		/// AVIFileExit.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileInit")]
		internal static extern void AVIFileInit();

		/// <summary>
		/// Returns zero on success. The file handle comes back in ppfile and is then passed as
		/// pfile to AVIFileCreateStream and AVIFileRelease, and uMode takes OF_ flags such as
		/// OF_CREATE.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileOpen")]
		internal static extern int AVIFileOpen(ref int ppfile, string szFile, int uMode, int pclsidHandler);

		/// <summary>
		/// Adds a stream described by ptr_streaminfo and returns its handle in ppavi; that handle
		/// has to be freed with AVIStreamRelease.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileCreateStream")]
		internal static extern int AVIFileCreateStream(int pfile, out System.IntPtr ppavi, ref AVISTREAMINFO ptr_streaminfo);

		/// <summary>
		/// Writes lSamples samples, starting at sample lStart, from a buffer of cbBuffer bytes;
		/// dwFlags takes AVIIF_KEYFRAME when the sample is a key frame.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamWrite")]
		internal static extern int AVIStreamWrite(System.IntPtr aviStream, int lStart, int lSamples, System.IntPtr lpBuffer, int cbBuffer, int dwFlags, int dummy1, int dummy2);

		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamRelease")]
		internal static extern int AVIStreamRelease(System.IntPtr aviStream);

		/// <summary>
		/// Sets the stream format at position lPos, which has to happen before frames are written.
		/// cbFormat is the size of the header, which is 40 bytes for BITMAPINFOHEADER.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIStreamSetFormat")]
		internal static extern int AVIStreamSetFormat(System.IntPtr aviStream, int lPos, ref BITMAPINFOHEADER lpFormat, int cbFormat);

		/// <summary>
		/// Wraps aviStream in a compressing stream set up from ao. Samples written to ppsCompressed
		/// are compressed before they reach the file, and that stream needs its own
		/// AVIStreamRelease.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIMakeCompressedStream")]
		internal static extern int AVIMakeCompressedStream(out System.IntPtr ppsCompressed, System.IntPtr aviStream, ref AVICOMPRESSOPTIONS ao, int dummy);

		/// <summary>
		/// Releases the file opened by AVIFileOpen; the streams created from it should be released
		/// first.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileRelease")]
		internal static extern int AVIFileRelease(int pfile);

		/// <summary>
		/// Ends the use of the library that AVIFileInit started.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("avifil32.dll", EntryPoint="AVIFileExit")]
		internal static extern void AVIFileExit();

		/// <summary>
		/// Packs four characters into a FOURCC with ch0 in the lowest byte; the byte cast keeps
		/// only the low 8 bits of each character. For 'v', 'i', 'd', 'c' the bytes 0x76, 0x69, 0x64
		/// and 0x63 give 0x63646976.
		/// </summary>
		internal static int mmioFOURCC(char ch0, char ch1, char ch2, char ch3)
		{
			return ((int)(byte)(ch0) | ((int)(byte)(ch1) << 8) |
				((int)(byte)(ch2) << 16) | ((int)(byte)(ch3) << 24));
		}

		/// <summary>
		/// Passed by ref to AVIMakeCompressedStream. fccHandler chooses the codec, and dwQuality
		/// usually runs from 0 to 10000. lpFormat and lpParms point to unmanaged blocks whose byte
		/// sizes go in cbFormat and cbParms.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack = 1)]
		internal struct AVICOMPRESSOPTIONS
		{
			public int fccType;
			public int fccHandler;
			public uint dwKeyFrameEvery;
			public uint dwQuality;
			public uint dwBytesPerSecond;
			public uint dwFlags;
			public System.IntPtr lpFormat;
			public uint cbFormat;
			public System.IntPtr lpParms;
			public uint cbParms;
			public uint dwInterleaveEvery;
		};

		/// <summary>
		/// szFileType is an inline array of 64 characters whose width follows CharSet.Auto, which
		/// means Unicode on current Windows.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,CharSet = System.Runtime.InteropServices.CharSet.Auto,Pack = 1)]
		internal struct AVIFILEINFO
			{
			public int 		dwMaxBytesPerSecond;
			public int 		dwFlags;
			public int 		dwCaps;
			public int 		dwStreams;
			public int 		dwSuggestedBufferSize;
			public int 		dwWidth;
			public int 		dwHeight;
			public int 		dwScale;
			public int 		dwRate;
			public int 		dwLength;
			public int 		dwEditCount;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,SizeConst = 64)]
			public string 	szFileType;
		}

		/// <summary>
		/// Describes a new stream. dwRate divided by dwScale gives samples per second, so a dwRate
		/// of 25 with a dwScale of 1 means 25 frames per second, and rcFrame holds the frame
		/// rectangle.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,CharSet = System.Runtime.InteropServices.CharSet.Auto,Pack = 1)]
		internal struct AVISTREAMINFO 
		{
			public int fccType;
			public int fccHandler;
			public int dwFlags;
			public int dwCaps;
			public short wPriority;
			public short wLanguage;
			public int dwScale;
			public int dwRate;
			public int dwStart;
			public int dwLength;
			public int dwInitialFrames;
			public int dwSuggestedBufferSize;
			public int dwQuality;
			public int dwSampleSize;
			public RECT rcFrame;
			public int dwEditCount;
			public int dwFormatChangeCount;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,SizeConst = 64)]
			public string szName;
		}

		/// <summary>
		/// Four unsigned 32-bit edges, 16 bytes in all, stored inside AVISTREAMINFO.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack = 1)]
		internal struct RECT
		{
			public uint left;
			public uint top;
			public uint right;
			public uint bottom;
		}

		/// <summary>
		/// dwSize must hold the size of the structure before ICInfo or ICGetInfo is called; the
		/// three names are inline strings of 16, 128 and 128 characters.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,CharSet = System.Runtime.InteropServices.CharSet.Auto,Pack = 1)]
		internal struct ICINFO
		{ 
			public int dwSize; 
			public int fccType; 
			public int fccHandler; 
			public int dwFlags; 
			public int dwVersion; 
			public int dwVersionICM; 
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,SizeConst = 16)]
			public string szName;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,SizeConst = 128)]
			public string szDescription;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,SizeConst = 128)]
			public string szDriver;
		}

		/// <summary>
		/// Nine 4-byte fields and two 2-byte fields make 40 bytes, the value that biSize normally
		/// holds and the size passed as cbFormat; biCompression holds 0 for uncompressed data or a
		/// FOURCC.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack = 1)]
		internal struct BITMAPINFOHEADER
		{
			public int  biSize;
			public int   biWidth;
			public int   biHeight;
			public short   biPlanes;
			public short   biBitCount;
			public int  biCompression;
			public int  biSizeImage;
			public int   biXPelsPerMeter;
			public int   biYPelsPerMeter;
			public int  biClrUsed;
			public int  biClrImportant;
		}
	}
}
