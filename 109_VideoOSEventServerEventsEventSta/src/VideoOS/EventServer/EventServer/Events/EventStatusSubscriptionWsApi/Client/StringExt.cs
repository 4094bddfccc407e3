/*
 * Shortens text for logs: strings longer than maxLength become maxLength characters plus "...",
 * while null and empty pass through.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    public static class StringExt
    {
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength) + "...";
        }
    }
}
