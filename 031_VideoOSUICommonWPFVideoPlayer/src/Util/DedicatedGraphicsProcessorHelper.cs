/*
 * Reads an integer flag under HKEY_LOCAL_MACHINE and, only when it is nonzero, loads the native
 * library that matches the process bitness. The VideoPlayer static constructor calls Init once per
 * process, and any failure in either step is swallowed so the player still starts.
 */
using System;
using Microsoft.Win32;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// Support for recommending and using a dedicated graphics processor in a multi-GPU setup (about Nvidia Optimus technology)
    /// </summary>
    internal static class DedicatedGraphicsProcessorHelper
    {
        public static void Init()
        {
            if (ReadForceDedicatedGraphicsProcessorSetting())
            {
                try
                {
                    // A process can only load native code of its own bitness, so the loader is
                    // picked from Environment.Is64BitProcess.
                    if (Environment.Is64BitProcess)
                    {
                        NativeMethods.LoadNvApi64();
                    }
                    else
                    {
                        NativeMethods.LoadNvApi32();
                    }
                }
                catch { }
            }
        }

        private static bool ReadForceDedicatedGraphicsProcessorSetting()
        {
            try
            {
                var baseKey = Registry.LocalMachine;
                var key = baseKey.OpenSubKey(@"SOFTWARE\VideoOS", false);
                if (key != null)
                {
                    var rawValue = key.GetValue("VideoPlayerForceDedicatedGraphicsProcessor");
                    // The value must be stored as a DWORD; a string "1", a missing value or a
                    // missing key all fall through to false.
                    if (rawValue is int && (int)rawValue != 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
