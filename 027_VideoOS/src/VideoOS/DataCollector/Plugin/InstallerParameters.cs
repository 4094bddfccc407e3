/*
 * Key under which the service account name is read.
 */
namespace VideoOS.DataCollector.Plugin
{
    public static class InstallerParameters
    {
        public const string AccountName = "ACCOUNTNAME";
    }
}
