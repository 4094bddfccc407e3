/*
 * Routes multicast log lines to EnvironmentManager: debug lines only when the MULTICASTLOG option
 * exists, error lines always.
 */
namespace VideoOS.Platform.SDK.Multicast
{
    internal static class MulticastLogger
    {
        public static void LogDebug(string where, string tx)
        {
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("MULTICASTLOG"))
            {
                EnvironmentManager.Instance.Log(false, where, tx);
            }
        }

        public static void LogError(string where, string tx)
        {
            EnvironmentManager.Instance.Log(true, where, tx);
        }
    }
}
