using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// A mobile device registered for notifications, as the mobile server item stores it
    /// ("NotifiedDevicesConfig.{DeviceId}.{name}", see NotifiedDeviceDbHelper).
    /// </summary>
    public class NotifiedDevice
    {
        public Guid DeviceId { get; set; }

        /// <summary>
        /// The SID of the device's VMS user.
        /// </summary>
        public string UserIdentity { get; set; }

        public string UserName { get; set; }

        public string DeviceName { get; set; }

        public DeviceState State { get; set; }

        /// <summary>
        /// When State last changed (UTC).
        /// </summary>
        public DateTime LastEditDeviceState { get; set; }

        public NotificationSettings NotificationSettings { get; } = new NotificationSettings();

        public DeviceConfigEnum Settings => NotificationSettings.Settings;
    }
}
