/*
 * Two boolean flags named after the configuration and security DTOs.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class GetCompleteConfigurationModel
    {
        public bool ConfigDto { get; set; }
        public bool SecurityDto { get; set; }
    }
}
