/*
 * Holds three 64-bit version counters: configuration, security and token.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class CurrentConfigurationVersionsModel
    {
        public long ConfigVersion { get; set; }
        public long SecurityVersion { get; set; }
        public long TokenVersion { get; set; }
    }
}
