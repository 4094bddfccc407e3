using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// The system metric that the telemetry reports as it is (GetSystemMetrics' int).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>GetSystemMetrics index: nonzero in a remote desktop session.</summary>
        internal const int SM_REMOTESESSION = 0x1000;

        [DllImport("user32.dll")]
        internal static extern int GetSystemMetrics(int nIndex);
    }
}
