/*
 * Validates a service account in three steps, each gating the next. LookupAccountName resolves the
 * name to a SID and a domain, LogonUser proves the password with a network logon, and
 * AddServiceLogonRight grants the SID the service logon right through the local security policy.
 * Every failure is logged with its Win32 code and mapped to a ServiceAccountErrorString.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.ServiceAccountHelper
{
    /// <summary>
    /// Checks a user account that the services are to run as, through the Windows calls in
    /// Win32Api (Windows only).
    /// </summary>
    public static class Account
    {
        private const string ServiceLogonRight = "SeServiceLogonRight";
        private const int ErrorLogonFailure = 1326;

        /// <summary>
        /// The account ("DOMAIN\user" or "user") must exist, the password must log it on, and it is
        /// then given the right to log on as a service. The first step that fails gives the result.
        /// </summary>
        public static ServiceAccountErrorString ServiceAccountPasswordValidation(string account, string password)
        {
            uint sidSize = 0, domainSize = 0;
            Win32Api.SID_NAME_USE use;
            // This first call passes no buffers; it only reports the SID and domain sizes needed,
            // and its expected failure is ignored.
            Win32Api.LookupAccountName(null, account, null, ref sidSize, null, ref domainSize, out use);
            var sid = new byte[sidSize];
            var referencedDomain = new StringBuilder((int)domainSize);
            // A size of 0 means the first call found nothing, so the second call is skipped by
            // short-circuit. GetLastWin32Error then still holds the first call's error, for
            // example ERROR_NONE_MAPPED for an unknown name.
            if (sidSize == 0 || !Win32Api.LookupAccountName(null, account, sid, ref sidSize, referencedDomain, ref domainSize, out use))
            {
                int error = Marshal.GetLastWin32Error();
                LogManager.Write("Service account lookup of '" + account + "' failed: " + error);
                return error == Win32Api.Win32ErrorCodes.ERROR_NONE_MAPPED ? ServiceAccountErrorString.nameNotFound : ServiceAccountErrorString.unknownError;
            }

            // A name without a domain is looked for where LookupAccountName found it.
            int separator = account.IndexOf('\\');
            // For "DOM\svc", separator is 3, giving domain "DOM" and user "svc". For "svc",
            // separator is -1, so the domain comes from the lookup and Substring(0) keeps the
            // whole name as the user.
            string domain = separator < 0 ? referencedDomain.ToString() : account.Substring(0, separator);
            string user = account.Substring(separator + 1);
            IntPtr token = IntPtr.Zero;
            if (!Win32Api.LogonUser(user, domain, password, (int)Win32Api.LogonTypes.LOGON32_LOGON_NETWORK, (int)Win32Api.LogonTypes.LOGON32_PROVIDER_DEFAULT, ref token))
            {
                int error = Marshal.GetLastWin32Error();
                LogManager.Write("Logon of service account '" + account + "' failed: " + error);
                if (error == ErrorLogonFailure)
                    return ServiceAccountErrorString.passwordInvalid;
                return error == Win32Api.Win32ErrorCodes.ERROR_ACCESS_DENIED ? ServiceAccountErrorString.accessDenied : ServiceAccountErrorString.unknownError;
            }
            // The token only proves that the password works; wrapping it in SafeAccessTokenHandle
            // and disposing that closes it at once.
            new SafeAccessTokenHandle(token).Dispose();

            return AddServiceLogonRight(sid);
        }

        private static ServiceAccountErrorString AddServiceLogonRight(byte[] sid)
        {
            var systemName = new Win32Api.LSA_UNICODE_STRING();
            var attributes = new Win32Api.LSA_OBJECT_ATTRIBUTES { Length = Marshal.SizeOf(typeof(Win32Api.LSA_OBJECT_ATTRIBUTES)) };
            IntPtr policy;
            // An empty system name opens the local computer's policy, and the object attributes
            // must carry their own size.
            uint status = Win32Api.LsaOpenPolicy(ref systemName, ref attributes,
                (uint)(Win32Api.LSA_AccessPolicy.POLICY_CREATE_ACCOUNT | Win32Api.LSA_AccessPolicy.POLICY_LOOKUP_NAMES), out policy);
            if (status == 0)
            {
                var rights = new Win32Api.LSA_UNICODE_STRING[1];
                rights[0].SetTo(ServiceLogonRight);
                try
                {
                    status = Win32Api.LsaAddAccountRights(policy, sid, rights, 1);
                }
                finally
                {
                    // Runs whether or not LsaAddAccountRights throws, releasing the right's string
                    // and the policy handle opened above.
                    rights[0].Clean();
                    Win32Api.LsaClose(policy);
                }
            }
            // status holds either the failure of LsaOpenPolicy or the result of
            // LsaAddAccountRights, so one check covers both; 0 is success.
            if (status == 0)
                return ServiceAccountErrorString.SuccessMessage;

            // LSA calls return NTSTATUS values, which are converted to Win32 codes here so that
            // access denied can be told apart from other failures.
            uint error = Win32Api.LsaNtStatusToWinError(status);
            LogManager.Write("Adding " + ServiceLogonRight + " to the service account failed: " + error);
            return error == Win32Api.Win32ErrorCodes.ERROR_ACCESS_DENIED ? ServiceAccountErrorString.accessDenied : ServiceAccountErrorString.addAccountRightFailed;
        }
    }
}
