using System;
using System.Runtime.InteropServices;

namespace VideoOS.AVIExporterClient
{
    public class ManagedWrapper
    {
        [DllImportAttribute("MWAVIExportClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int terminate();
        [DllImportAttribute("MWAVIExportClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int initialize();

        /// <summary>
        /// Returns 0 when initialize completes and 1 when it throws; the exception is written to the
        /// console and not rethrown, as in mterminate.
        /// </summary>
        public static int minitialize()
        {
            int ret = 0;
            try
            {
                initialize();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// Returns 0 when terminate completes and 1 when it throws; the exception is written to the
        /// console and not rethrown.
        /// </summary>
        public static int mterminate()
        {
            int ret = 0;
            try
            {
                // The native return value is discarded; only a thrown exception changes the
                // result.
                terminate();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                ret = 1;
            }
            return ret;
        }


    }
}
