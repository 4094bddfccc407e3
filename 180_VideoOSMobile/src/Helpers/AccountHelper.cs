using Microsoft.Win32;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// The account of a Windows service, as the service control manager keeps it under the service's key.
    /// </summary>
    public static class AccountHelper
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";
        private const string AccountValueName = "ObjectName";

        /// <summary>
        /// The account that the named service logs on as (e.g. "NT AUTHORITY\NetworkService" or "DOMAIN\user"),
        /// or null where no such service is installed.
        /// </summary>
        public static string GetAccountNameUnderWhichServiceRuns(string serviceName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ServicesKey + serviceName))
            {
                return key?.GetValue(AccountValueName) as string;
            }
        }
    }
}
