/*
 * Immutable record of where a table is served: the recorder id, host name and port.
 */
namespace VideoOS.Recorder
{
    internal sealed class TableDistributionEntry
    {
        public string RecorderId { get; private set; }
        public string HostName { get; private set; }
        public int Port { get; private set; }

        public TableDistributionEntry(string recorderId, string hostName, int port)
        {
            RecorderId = recorderId;
            HostName = hostName;
            Port = port;
        }
    }
}
