/*
 * Message identifiers for starting and stopping forwarding, each built from the shared prefix; for
 * example, StartForwarding equals "UFilter.StartForwarding".
 */
namespace UFilterCommon
{
    public static class UFilterConstant
    {
        public const string MessageIdPrefix = "UFilter.";
        public const string StartForwarding = MessageIdPrefix + "StartForwarding";
        public const string StopForwarding = MessageIdPrefix + "StopForwarding";
    }
}
