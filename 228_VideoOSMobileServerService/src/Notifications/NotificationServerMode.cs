/*
 * Three notification server modes with explicit values 0, 1 and 2.
 */
namespace VideoOS.Mobile.Server.Service.Notifications
{
    public enum NotificationServerMode
    {
        Enabled = 0,
        DeviceRegistrationOnly = 1,
        Disabled = 2
    }
}
