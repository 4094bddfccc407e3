/*
 * Declares the Windows IP Helper SendARP import, which resolves an IPv4 address to a MAC address
 * in a caller-supplied buffer.
 */
namespace VideoOS.Recorder
{
    internal static class NativeMethods
    {
        #region SendArp fncs
        [System.Runtime.InteropServices.DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        internal static extern int SendArp(int destIpAddress, int srcIpAddress, byte[] macAddress, ref int macAddressLength);
        #endregion SendArp fncs
    }
}
