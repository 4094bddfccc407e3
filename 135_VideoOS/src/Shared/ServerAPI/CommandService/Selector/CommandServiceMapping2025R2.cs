/*
 * Extends the 2025R1 routing with edge retrieval, video wall, monitor, preset and time-based
 * permission calls, all sent to the API gateway. Names not listed here fall through to the 2025R1
 * switch and then to the VMO-only base, so the gateway set grows with each version.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    internal class CommandServiceMapping2025R2: CommandServiceMapping2025R1
    {
        public override CommandServiceType GetCommandServiceType(string serviceName)
        {
            switch (serviceName)
            {
                case "CreateEdgeRetrievalTaskAsync":
                case "GetEdgeRetrievalTaskAsync":
                case "SetViewItemOnMonitorAsync":
                case "StopEdgeRetrievalTaskAsync":
                case "UpdateVideoWallPresetAsync":
                case "GetAllEdgeRetrievalTasksAsync":
                case "GetVideoWallsAsync":
                case "UpdateMonitorAsync":
                case "ClearViewItemAsync":
                case "GetVideoWallAsync":
                case "GetVideoWallMonitorAsync":
                case "GetVideoWallPresetAsync":
                case "UpdateVideoWallAsync":
                case "SetMonitorStateAsync":
                case "UpdateMonitorViewAndStateAsync":
                case "ActivatePresetAsync":
                case "SetViewAsync":
                case "ClearViewAsync":
                case "ChangeViewLayoutAsync":
                case "IsPermittedTimeBasedActionAsync":
                    return CommandServiceType.ApiGatewayCommandService;
                default:
                    // For example, GetViewAsync misses this switch, matches in 2025R1 and goes to
                    // the gateway, while an unlisted name ends at VmoCommandService.
                    return base.GetCommandServiceType(serviceName);
            }
        }
    }
}
