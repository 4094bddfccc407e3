/*
 * Resolves a binary SID to an account name, domain name and account type through the Win32
 * LookupAccountSidW call on the local system; a null system name means the local machine.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace VideoOS.Common.UserAuthentication
{
    internal static class NativeMethods
    {
        [DllImport("advapi32.dll", EntryPoint = "LookupAccountSidW", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern bool LookupAccountSid(string systemName, [MarshalAs(UnmanagedType.LPArray)] byte[] psid, StringBuilder accountName, ref uint nameLength, StringBuilder domainName, ref uint domainLength, out AccountType accountType);

        internal static string SidToName(byte[] sid, out string domainName, out AccountType accountType)
        {
            // Both buffers start at 512 characters and the call is made only once. Any failure,
            // including a buffer that is too small, surfaces as a Win32Exception carrying the last
            // Win32 error code.
            const uint SIZE = 512;

            uint length = SIZE;
            uint length1 = SIZE;
            StringBuilder name = new StringBuilder((int)length);
            StringBuilder domain = new StringBuilder((int)length1);

            if (!LookupAccountSid(null, sid, name, ref length, domain, ref length1, out accountType))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            domainName = domain.ToString();
            return name.ToString();
        }
    }
}
