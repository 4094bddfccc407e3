/*
 * Flags enum that stores one device's notification configuration in a uint. The app's choices, the
 * user's VMS rights and the device's DRARIVEL state each keep their own bits, and the composite
 * members combine bits across all three groups. No member uses bits 24-31.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    /// <summary>
    /// One 32-bit word packs three groups: bits 0-11 hold app settings, bits 12-19 VMS user rights
    /// and bits 20-23 DRARIVEL device state.
    /// </summary>
    [Flags]
    public enum DeviceConfigEnum : uint
    {
        AppReceiveNotifications = 0x0001,
        AppReceiveAlarmNotifications = 0x0002,
        /// <summary>
        /// No CanSubscribe composite includes this bit, nor AppDenyInApp or AppDenyPush; only
        /// AllAppSettings covers them.
        /// </summary>
        AppReceiveOnlyMyAlarmsNotifications = 0x0004,
        AppReceiveAccessControlNotifications = 0x0008,
        AppDenyInApp = 0x0010,
        AppDenyPush = 0x0020,
        /// <summary>
        /// Reserved bits keep each group's width fixed, so the group masks cover them too.
        /// </summary>
        AppReservedBit6 = 0x0040,
        AppReservedBit7 = 0x0080,
        AppReservedBit8 = 0x0100,
        AppReservedBit9 = 0x0200,
        AppReservedBit10 = 0x0400,
        AppReservedBit11 = 0x0800,

        VmsUserCanReceiveNotifications = 0x1000,
        VmsUserCanReceiveAlarmNotifications = 0x2000,
        VmsUserCanViewAlarms = 0x4000,
        VmsUserCanReceiveAccessControlNotifications = 0x8000,
        VmsReservedBit16 = 0x10000,
        VmsReservedBit17 = 0x20000,
        VmsReservedBit18 = 0x40000,
        VmsReservedBit19 = 0x80000,

        DrarivelDeviceEnabled = 0x100000,
        DrarivelMarkedForDeletion = 0x200000,
        DrarivelReservedBit22 = 0x400000,
        DrarivelReservedBit23 = 0x800000,

        /// <summary>
        /// Takes one bit from each group: 0x1000 | 0x0001 | 0x100000 = 0x101001.
        /// </summary>
        CanSubscribeForNotifications = (VmsUserCanReceiveNotifications | AppReceiveNotifications | DrarivelDeviceEnabled),
        /// <summary>
        /// Adds the alarm rights and the alarm app setting: 0x1000 | 0x2000 | 0x4000 | 0x0001 |
        /// 0x0002 | 0x100000 = 0x107003.
        /// </summary>
        CanSubscribeForAlarms = (VmsUserCanReceiveNotifications | VmsUserCanReceiveAlarmNotifications | VmsUserCanViewAlarms | AppReceiveNotifications | AppReceiveAlarmNotifications | DrarivelDeviceEnabled),
        /// <summary>
        /// Uses the same bits as CanSubscribeForAlarms, so both names share the value 0x107003.
        /// </summary>
        CanSubscribeForAlarmAssignment = (VmsUserCanReceiveNotifications | VmsUserCanReceiveAlarmNotifications | VmsUserCanViewAlarms | AppReceiveNotifications | AppReceiveAlarmNotifications | DrarivelDeviceEnabled),
        /// <summary>
        /// 0x1000 | 0x8000 | 0x0001 | 0x0008 | 0x100000 = 0x109009.
        /// </summary>
        CanSubscribeForAccessRequests = (VmsUserCanReceiveNotifications | VmsUserCanReceiveAccessControlNotifications | AppReceiveNotifications | AppReceiveAccessControlNotifications | DrarivelDeviceEnabled),

        /// <summary>
        /// Unlike the CanSubscribe members, this includes DrarivelMarkedForDeletion: 0x1000 |
        /// 0x0001 | 0x100000 | 0x200000 = 0x301001.
        /// </summary>
        SyncConfigWithOnS = (VmsUserCanReceiveNotifications | AppReceiveNotifications | DrarivelDeviceEnabled | DrarivelMarkedForDeletion),
        /// <summary>
        /// Masks for each group: app settings are 0x000FFF, VMS rights 0x0FF000 and DRARIVEL settings
        /// 0xF00000.
        /// </summary>
        AllAppSettings = (AppReceiveNotifications | AppReceiveAlarmNotifications | AppReceiveOnlyMyAlarmsNotifications | AppReceiveAccessControlNotifications | AppDenyInApp | AppDenyPush | AppReservedBit6 | AppReservedBit7 | AppReservedBit8 | AppReservedBit9 | AppReservedBit10 | AppReservedBit11),
        AllVmsUserRights = (VmsUserCanReceiveNotifications | VmsUserCanReceiveAlarmNotifications | VmsUserCanViewAlarms | VmsUserCanReceiveAccessControlNotifications | VmsReservedBit16 | VmsReservedBit17 | VmsReservedBit18 | VmsReservedBit19),
        AllDrarivelSettings = (DrarivelDeviceEnabled | DrarivelMarkedForDeletion | DrarivelReservedBit22 | DrarivelReservedBit23)
    }
}
