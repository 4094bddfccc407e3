/*
 * Stands alone, tagging four names as Experimental and everything else as None. Unlike the
 * versioned mappings it has no VMO fallback, and GetVideoWallsAsync appears here as well as in
 * 2025R2.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    internal class CommandServiceMappingExperimental : ICommandServiceMapping
    {
        public CommandServiceType GetCommandServiceType(string serviceName)
        {
            switch (serviceName)
            {
                case "CreateConfigurationHelper":
                case "GetMasterSlaveStructureAsync":
                case "GetConfigurationAsync":
                case "GetVideoWallsAsync":
                    return CommandServiceType.Experimental;
                default:
                    return CommandServiceType.None;
            }
        }
    }
}
