/*
 * Lower-cases only the first character, so AddSubscription becomes addSubscription; the input must
 * be non-empty.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public static class StringExtension
    {
        public static string ToCamelcase(this string original)
        {
            return char.ToLowerInvariant(original[0]) + original.Substring(1);
        }
    }
}
