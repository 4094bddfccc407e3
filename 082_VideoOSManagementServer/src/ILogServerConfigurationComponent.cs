/*
 * Reads and writes one LogRetentions value of a generated log-server service-reference type, and
 * both calls use that same type, so a read-modify-write round trip needs no conversion.
 */
namespace VideoOS.Management.Server
{
    internal interface ILogServerConfigurationComponent
    {
        VideoOS.LogServer.Communication.LogConfigurationServiceReference.LogRetentions QueryLogServerConfiguration();

        void UpdateLogServerConfiguration(VideoOS.LogServer.Communication.LogConfigurationServiceReference.LogRetentions logServerConfiguration);
    }
}
