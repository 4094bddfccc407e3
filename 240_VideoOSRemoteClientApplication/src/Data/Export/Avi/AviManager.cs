/*
 * Shows and checks a Video for Windows compressor's configuration dialog and moves the driver's
 * opaque state data in and out as a byte array. Each method opens the compressor for a handler
 * code in compress mode and closes it in a finally block, so the handle is released even when a
 * send fails.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Application.Data.Export.Avi
{

    public static class AviManager
    {
        public static bool HasConfigureDialog(int handler)
        {
            // The handler is a packed four-character code such as the ones mmioFOURCC produces.
            IntPtr hIC = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hIC == IntPtr.Zero)
            {
                return false;
            }

            try
            {
                // Query whether the driver supports a configuration dialog
                IntPtr result = NativeMethods.ICSendMessage(hIC, NativeMethods.ICM_CONFIGURE, new IntPtr(-1), IntPtr.Zero);
                // The driver answers this query with zero when it has a configuration dialog.
                return result.ToInt64() == 0;
            }
            finally
            {
                NativeMethods.ICClose(hIC);
            }
        }

        public static byte[] ShowConfigDialog(int handler, IntPtr handle, byte[] configData)
        {
            IntPtr hIC = NativeMethods.ICOpen(NativeMethods.ICTYPE_VIDEO, handler, NativeMethods.ICMODE_COMPRESS);
            if (hIC == IntPtr.Zero)
            {
                // Unlike HasConfigureDialog, a compressor that cannot be opened is treated as an
                // error.
                throw new InvalidOperationException("Error initializing compressor");
            }

            try
            {
                // With a zero buffer pointer, GETSTATE returns the size of the driver's state in
                // bytes, which sizes the buffer.
                IntPtr result = NativeMethods.ICSendMessage(hIC, (uint)NativeMethods.ICM_GETSTATE, IntPtr.Zero, IntPtr.Zero);
                IntPtr bufferptr = Marshal.AllocHGlobal(result);

                // Saved data is applied only when its length matches the driver's size; for
                // example, a 64-byte state with 32 bytes of saved data starts from a new 64-byte
                // array, and the driver keeps its current settings.
                if ((configData != null) && (result.ToInt64() == configData.Length))
                {
                    Marshal.Copy(configData, 0, bufferptr, result.ToInt32());
                    NativeMethods.ICSendMessage(hIC, (uint)NativeMethods.ICM_SETSTATE, bufferptr, result).ToInt64();
                }
                else
                {
                    configData = new byte[result.ToInt64()];
                }
                // Configure driver
                NativeMethods.ICSendMessage(hIC, (uint)NativeMethods.ICM_CONFIGURE, handle, IntPtr.Zero);

                // Take the chance to query the new settings
                NativeMethods.ICSendMessage(hIC, (uint)NativeMethods.ICM_GETSTATE, bufferptr, result);
                // Copy the new settings back
                Marshal.Copy(bufferptr, configData, 0, result.ToInt32());
                Marshal.FreeHGlobal(bufferptr);
                // The returned array holds the settings read back after the dialog closed.
                return configData;
            }
            finally
            {
                NativeMethods.ICClose(hIC);
            }
        }
    }
}
