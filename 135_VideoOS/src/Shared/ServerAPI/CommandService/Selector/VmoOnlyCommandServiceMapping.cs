/*
 * Routes every service name to the VMO command service; the versioned mappings fall back to it.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    internal class VmoOnlyCommandServiceMapping : ICommandServiceMapping
    {
        public virtual CommandServiceType GetCommandServiceType(string serviceName)
        {
            return CommandServiceType.VmoCommandService;
        }
    }
}
