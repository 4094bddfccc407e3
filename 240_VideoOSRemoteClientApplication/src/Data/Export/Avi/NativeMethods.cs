/*
 * Declares the Video for Windows compressor entry points in msvfw32.dll, the message ids passed to
 * ICSendMessage, and a helper that packs four characters into the integer codes that ICOpen
 * expects.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Application.Data.Export.Avi
{
    public static class NativeMethods
    {
        internal const uint ICMODE_COMPRESS = 1u;
        internal const uint ICM_GETSTATE = 20480;
        internal const uint ICM_SETSTATE = 20481;
        internal const uint ICM_CONFIGURE = 20490;

        [DllImport("msvfw32.dll")]
        internal static extern IntPtr ICOpen(int fccType, int fccHandler, uint wMode);

        [DllImport("msvfw32.dll")]
        internal static extern IntPtr ICClose(IntPtr hIC);

        [DllImport("msvfw32.dll")]
        internal static extern IntPtr ICSendMessage(IntPtr hic, uint wMsg, IntPtr dw1, IntPtr dw2);

        /// <summary>
        /// Each character is truncated to a byte, and the first character lands in the lowest byte.
        /// </summary>
        internal static int mmioFOURCC(char ch0, char ch1, char ch2, char ch3)
        {
            return ( (byte) (ch0) | ( (byte) (ch1) << 8 ) | ( (byte) (ch2) << 16 ) | ( (byte) (ch3) << 24 ) );
        }

        internal static readonly int ICTYPE_VIDEO = mmioFOURCC('v', 'i', 'd', 'c');
    }
}
