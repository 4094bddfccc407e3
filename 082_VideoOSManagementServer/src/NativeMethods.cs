using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The Windows calls of the server: account names of SIDs, the calling thread's id and the
    /// process's processor time.
    /// </summary>
    internal static class NativeMethods
    {
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string systemName, byte[] sid, StringBuilder name, ref int nameLength,
            StringBuilder referencedDomainName, ref int referencedDomainNameLength, out AccountType use);

        [DllImport("kernel32.dll")]
        internal static extern uint GetCurrentThreadId();

        /// <summary>
        /// The account name of a binary SID on this machine, with its domain and account type; a SID
        /// that cannot be looked up throws a <see cref="Win32Exception"/> with the system's error code.
        /// </summary>
        internal static string SidToName(byte[] sid, out string domainName, out AccountType accountType)
        {
            int nameLength = 256;
            int domainLength = 256;
            while (true)
            {
                var name = new StringBuilder(nameLength);
                var domain = new StringBuilder(domainLength);
                if (LookupAccountSid(null, sid, name, ref nameLength, domain, ref domainLength, out accountType))
                {
                    domainName = domain.ToString();
                    return name.ToString();
                }
                int error = Marshal.GetLastWin32Error();
                if (error != ERROR_INSUFFICIENT_BUFFER)
                {
                    throw new Win32Exception(error);
                }
            }
        }

        /// <summary>
        /// The processor time that the process has used so far, in ticks.
        /// </summary>
        internal static long GetCPUTime()
        {
            return Process.GetCurrentProcess().TotalProcessorTime.Ticks;
        }
    }
}
