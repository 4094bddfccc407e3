/*
 * Defines read-only static string keys naming bank metadata (name, path, id) and a webserver
 * connection id.
 */
namespace VideoOS.Recorder
{
    internal static class KnownMetaDataNames
    {
        public static readonly string BankName = "BankName";
        public static readonly string BankPath = "BankPath";
        public static readonly string BankId = "BankId";
        public static readonly string WebserverConnectionId = "WebserverConnectionId";
    }
}
