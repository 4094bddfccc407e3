/*
 * Adds the two audit log calls to the gateway set for 2026R1 servers and otherwise defers to the
 * 2025R2 chain, so all earlier gateway names stay routed to the gateway.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    internal class CommandServiceMapping2026R1: CommandServiceMapping2025R2
    {
        public override CommandServiceType GetCommandServiceType(string serviceName)
        {
            switch (serviceName)
            {
                case "WriteAuditLogAsync":
                case "GetAuditLogSettingsAsync":
                    return CommandServiceType.ApiGatewayCommandService;
                default:
                    return base.GetCommandServiceType(serviceName);
            }
        }
    }
}
