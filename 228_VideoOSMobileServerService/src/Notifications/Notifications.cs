/*
 * PermissionMask is a flags set, so both rights together are 3 (1 | 2); NotificationSourceType
 * names four notification origins.
 */
using System;
using VideoOS.Mobile.Portable;
using PermFlags = VideoOS.Mobile.Server.Service.Notifications.PermissionMask;


namespace VideoOS.Mobile.Server.Service.Notifications
{
    [Flags]
    internal enum PermissionMask : uint
    {
        None = 0u,
        ReceiveNotifications = 1u,
        ViewAlarms = 2u
    }

    internal enum NotificationSourceType
    {
        Alarm,
        Event,
        AlarmAssignment,
        CustomEvent
    }
}
