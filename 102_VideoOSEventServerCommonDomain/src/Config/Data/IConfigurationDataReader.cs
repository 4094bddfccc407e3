/*
 * Exposes the next configuration data item and a settable close flag.
 */
namespace VideoOS.EventServer.Common.Domain.Config.Data
{
    public interface IConfigurationDataReader
    {
        ConfigurationData NextConfigurationData { get; }

        bool Close { get; set; }
    }
}
