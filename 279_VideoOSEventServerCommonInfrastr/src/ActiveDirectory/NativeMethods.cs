using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.EventServer.Common.Infrastructure.ActiveDirectory
{
    public static class NativeMethods
    {
        /// <summary>
        /// The SID_NAME_USE values of an account that the identity accessors read.
        /// </summary>
        public enum AccountType
        {
            SidTypeUser = 1,
            SidTypeGroup = 2,
            SidTypeWellKnownGroup = 5,
            SidTypeInvalid = 7,
        }

        [DllImport("advapi32.dll", EntryPoint = "LookupAccountSidW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string systemName, [MarshalAs(UnmanagedType.LPArray)] byte[] sid, StringBuilder accountName, ref uint accountNameLength, StringBuilder domainName, ref uint domainNameLength, out AccountType accountType);

        /// <summary>
        /// Resolves a binary SID on this machine to its account name, domain and account type;
        /// throws Win32Exception when the lookup fails.
        /// </summary>
        public static string SidToName(byte[] sid, out string domainName, out AccountType accountType)
        {
            uint accountNameLength = 512;
            uint domainNameLength = 512;
            var accountName = new StringBuilder((int)accountNameLength);
            var domain = new StringBuilder((int)domainNameLength);
            if (!LookupAccountSid(null, sid, accountName, ref accountNameLength, domain, ref domainNameLength, out accountType))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            domainName = domain.ToString();
            return accountName.ToString();
        }
    }
}
