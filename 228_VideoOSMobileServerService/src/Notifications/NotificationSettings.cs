namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// The notification settings word of a device (DeviceConfigEnum): the app's settings, the VMS user's
    /// rights and the device's state in the mobile server item.
    /// </summary>
    public class NotificationSettings
    {
        public DeviceConfigEnum Settings { get; set; }

        /// <summary>
        /// Replaces the VMS user rights bits with the given ones (the watchers' DeviceConfigEnum bits).
        /// </summary>
        public void SetAllVmsUserRights(uint rights)
        {
            Settings = (Settings & ~DeviceConfigEnum.AllVmsUserRights) | ((DeviceConfigEnum)rights & DeviceConfigEnum.AllVmsUserRights);
        }
    }
}
