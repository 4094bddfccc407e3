using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Common.UserAuthenticationCache.Interop
{
    internal static class NativeMethods
    {
        /// <summary>
        /// The SID_NAME_USE values that LookupAccountSid reports for an account.
        /// </summary>
        internal enum AccountType
        {
            SidTypeUser = 1,
            SidTypeGroup = 2,
            SidTypeWellKnownGroup = 5,
            SidTypeInvalid = 7,
        }

        [DllImport("advapi32.dll", EntryPoint = "LookupAccountSidW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string systemName, [MarshalAs(UnmanagedType.LPArray)] byte[] sid, StringBuilder accountName, ref uint accountNameLength, StringBuilder domainName, ref uint domainNameLength, out AccountType accountType);

        /// <summary>
        /// Resolves a binary SID on the local machine to its account name, domain and account type.
        /// Throws Win32Exception when the lookup fails (1332 when the SID maps to no account).
        /// </summary>
        internal static string SidToName(byte[] sid, out string domainName, out AccountType accountType)
        {
            const uint Size = 512;
            uint accountNameLength = Size;
            uint domainNameLength = Size;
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
