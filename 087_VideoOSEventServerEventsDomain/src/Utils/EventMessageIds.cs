/*
 * Defines fixed Guid identifiers for built-in event messages, one static readonly field per event,
 * created once when the class is first used. A Guid cannot be const, so these are readonly fields
 * parsed from text. EventMessageConverter maps event texts to many of these values, so changing a
 * value here changes what ConvertToMessageId returns for that text.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.Utils
{
    public static class EventMessageIds
    {
        public static readonly Guid Disabled = new Guid("2F593DC6-FFA3-4DCB-8269-E5DAEB1D8AE3");
        public static readonly Guid Enabled = new Guid("0A51EF93-444C-492E-B4E3-6D6995E1AFD2");
        /// <summary>
        /// This Guid is returned for "Not Responding", which is the text of both the device and
        /// hardware communication error constants in EventMessages.
        /// </summary>
        public static readonly Guid NotResponding = new Guid("43D059EC-3DB2-4ABC-8E5C-D7530793BF89");
        public static readonly Guid Responding = new Guid("AE192B19-C59C-4DE2-AFEC-E9B36E63BE08");

        public static readonly Guid MotionDetected = new Guid("0245BAFD-91F3-4845-AF29-8FC3461FA037");
        public static readonly Guid MotionEnd = new Guid("78E13AD7-623B-47F4-BACF-809F3E2E79FF");

        public static readonly Guid OutputActivated = new Guid("1E7AC881-0873-444B-94FF-8C6AAF5AFA12");
        public static readonly Guid OutputDeactivated = new Guid("9A8FF1B1-1CF0-4BB8-8AD2-16FE11761406");

        public static readonly Guid RunningOutOfDiskSpace = new Guid("ECD869C0-E1D4-4309-918A-5B94634920D9");
        public static readonly Guid ArchiveFailure = new Guid("4CB9B2DE-1AE1-47D7-A247-3DD471AB08F2");
        public static readonly Guid ServerNotResponding = new Guid("DD636680-CE65-4116-9973-F071B32FDF4A");
        public static readonly Guid ServerResponding = new Guid("3064D048-644A-49E1-B227-18E921251848");
        public static readonly Guid DatabaseBeingRepaired = new Guid("68990027-C402-4013-8ED3-80B8F0E381D4");
        public static readonly Guid ArchiveFailureDiskUnavailable = new Guid("6CFC58B8-42B0-43F3-BF7D-CC1CFC3C8ADB");
        public static readonly Guid ArchiveDiskAvailable = new Guid("A28FEAB8-A81F-465D-AD64-93D7CD6DEBF2");

        public static readonly Guid SettingsChanged = new Guid("64FE6B86-3259-4A20-8CD2-0A6B6EB92B29");
        public static readonly Guid SettingsChangedError = new Guid("4525F50A-7A3D-4EFF-AFFA-2A61E90303B8");

        /// <summary>
        /// No key in EventMessageConverter maps to the three audio Guids, so ConvertToMessageId
        /// never returns them.
        /// </summary>
        public static readonly Guid AudioRising = new Guid("101585E1-4EF9-4CAE-81FA-4B647EFE4AB4");
        public static readonly Guid AudioPassing = new Guid("E40754BE-E229-4B02-8F95-DF095E6CA991");
        public static readonly Guid AudioFalling = new Guid("EA78DDA3-4270-4F9E-A154-C09CA38795CD");

        public static readonly Guid InputActivated = new Guid("7DF3BB96-4442-4D7F-98F8-D253314C0EC4");
        public static readonly Guid InputDeactivated = new Guid("95B356D8-E89B-4AFC-87A7-64DCD310D2EF");

        public static readonly Guid ExternalEvent = new Guid("0FCB1955-0E80-4FD4-A78A-DB47EE89700C");

        public static readonly Guid DatabaseDiskUnavailable = new Guid("E46FCA8A-9C27-4D64-ADD3-7F7563B85835");
        public static readonly Guid DatabaseDiskAvailable = new Guid("C318BB3B-5098-447E-A74C-DDC90A46F897");

        public static readonly Guid ScheduledPasswordChangeStarted = new Guid("B08BFF9D-A4A4-4760-8C99-B3DA8C8B6A1B");
        public static readonly Guid ScheduledPasswordChangeCompletedSuccessfully = new Guid("C83A58A9-3272-4E30-BC6D-5A8393FB1DCE");
        public static readonly Guid ScheduledPasswordChangeCompletedWithErrors = new Guid("F0C89E43-4757-423A-A9E9-2426F228A2E5");
        
        public static readonly Guid ManagementServerFailoverNodeStarted = new Guid("FB78A562-B1F4-4C39-B68D-05B87488E858");

        /// <summary>
        /// These two have matching texts in EventMessages but no converter entry, so they are
        /// reachable only through these fields.
        /// </summary>
        public static readonly Guid SystemConfigurationChanged = new Guid("06C5010D-11F2-4D70-BD79-4CEC3A20D589");
        public static readonly Guid DrarivelItemPositionChanged = new Guid("A7255B28-D427-4B55-9109-CEEEFC4542B8");
        
        /// <summary>
        /// Also missing from the converter table, although EventMessages holds the matching "Device
        /// License Removed" text.
        /// </summary>
        public static readonly Guid DeviceLicenseRemoved = new Guid("65D84F0C-F671-4F99-A502-C0F470F72131");
    }
}
