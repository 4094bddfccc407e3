/*
 * Decides which command service handles a named call for servers matched to the 2025R1 entry. The
 * twenty view, group, camera, microphone, input and output calls listed here go to the API
 * gateway. Every other name falls through to the VMO-only base, which returns the VMO command
 * service.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    internal class CommandServiceMapping2025R1 : VmoOnlyCommandServiceMapping
    {
        public override CommandServiceType GetCommandServiceType(string serviceName)
        {
            switch (serviceName)
            {
                case "VerifyApiGatewayUrlAsync":
                case "UpdateInputPositionAsync":
                case "GetViewGroupsRecursiveAsync":
                case "GetViewGroupAsync":
                case "GetGroupAsync":
                case "GetViewAsync":
                case "CreateGroupAsync":
                case "UpdateGroupAsync":
                case "DeleteGroupAsync":
                case "CreateViewAsync":
                case "UpdateViewAsync":
                case "DeleteViewAsync":
                case "UpdateCameraShortNameAsync":
                case "UpdateCameraPositionAsync":
                case "UpdateMicrophoneIconAsync":
                case "UpdateOutputPositionAsync":
                case "UpdateCameraIconAsync":
                case "UpdateOutputIconAsync":
                case "UpdateMicrophonePositionAsync":
                case "UpdateInputIconAsync":
                    // Adding a name here moves it to the gateway for this version and for every
                    // later mapping, since those classes derive from this one.
                    return CommandServiceType.ApiGatewayCommandService;
                default:
                    return base.GetCommandServiceType(serviceName);
            }
        }
    }
}
