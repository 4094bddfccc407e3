/*
 * Shared constant naming the relative folder used for tray controller logs.
 */
namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    public class Constants
    {
        public const string EventServerTrayControllerLogDirectory = "logs";
    }
}
