using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <summary>
    /// P/Invoke declarations plus managed wrappers that the event server uses for computer names,
    /// icon handles and native assemblies beside it (the computer name wrappers as the database
    /// update tool holds them).
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetComputerNameEx([In] COMPUTER_NAME_FORMAT NameType, [Out] StringBuilder lpBuffer, ref uint lpnSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DnsHostnameToComputerName([In] string Hostname, StringBuilder ComputerName, [In, Out] ref int nSize);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string libname);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Returns null when the native call fails.
        /// </summary>
        public static string GetComputerNameEx(COMPUTER_NAME_FORMAT format)
        {
            StringBuilder buf = new StringBuilder(1024);
            uint u = (uint)buf.Capacity;
            return GetComputerNameEx(format, buf, ref u) != 0 ? buf.ToString() : null;
        }

        /// <summary>
        /// Returns null on failure, including when the 1024-character buffer is too small.
        /// </summary>
        public static string DnsHostnameToComputerName(String hostname)
        {
            StringBuilder buf = new StringBuilder(1024);
            int bufSize = buf.Capacity;
            return DnsHostnameToComputerName(hostname, buf, ref bufSize) ? buf.ToString() : null;
        }

        /// <summary>
        /// Loads the native assembly from the x64 or x86 folder under rootApplicationPath (the
        /// process's bitness); false when it cannot be loaded there, so that the system's own search
        /// finds it later.
        /// </summary>
        public static bool LoadNativeAssembly(string rootApplicationPath, string assemblyName)
        {
            string path = Path.Combine(rootApplicationPath, Environment.Is64BitProcess ? "x64" : "x86", assemblyName);
            try
            {
                return LoadLibrary(path) != IntPtr.Zero;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// The order matches the native enum, because the values are passed by position.
        /// </summary>
        public enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
            ComputerNameMax
        }
    }
}
