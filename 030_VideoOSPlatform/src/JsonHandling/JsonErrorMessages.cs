/*
 * Holds an internal message format whose {0} placeholder receives the key that was not found.
 */
namespace VideoOS.Platform.JsonHandling
{
    internal static class JsonErrorMessages
    {
        public const string KeyNotFoundWithKey = "Key not found: {0}";
    }
}
