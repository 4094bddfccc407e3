using System;
using System.Runtime.InteropServices;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// Loading the NVIDIA API library into the process makes a multi-GPU (Optimus) driver run the
    /// process on the dedicated graphics processor.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        public static IntPtr LoadNvApi64() => LoadLibrary("nvapi64.dll");

        public static IntPtr LoadNvApi32() => LoadLibrary("nvapi.dll");
    }
}
