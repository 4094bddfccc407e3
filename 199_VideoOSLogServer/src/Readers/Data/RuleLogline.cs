/*
 * Rule log line data: the shared fields plus event type, rule name and service name.
 */
namespace VideoOS.LogServer.Readers.Data
{
    internal class RuleLogline : LoglineBase
    {
        public string EventType { get; set; }

        public string RuleName { get; set; }

        public string ServiceName { get; set; }
    }
}
