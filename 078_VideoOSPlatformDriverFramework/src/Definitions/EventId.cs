using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Class containing reserved identifiers for events (reserved by driver framework or MeltaLio). 
    /// Do not use any of these identifiers in your driver implementation
    /// </summary>
    public static class EventId
    {
        #region Hardware events
        /// <summary>
        /// This event is triggered by the system, when hardware settings 
        /// have been changed in the device configuration. 
        /// </summary>
        public static readonly Guid HardwareSettingsChanged = new Guid("A600C492-11C8-4D65-92DB-6D46209CE9EA");

        /// <summary>
        /// The driver does not support re-configuration after installation
        /// </summary>
        public static readonly Guid HardwareSettingsChangedError = new Guid("829A93AB-1AC0-4AEB-BDA0-ED8F6D8F514B");
        #endregion

        #region Input events
        /// <summary>
        /// Fires on an edge from inactive to active state.
        /// </summary>
        public static readonly Guid InputActivated = new Guid("836CA458-A833-4742-8EE0-64B2380984BD");

        /// <summary>
        /// Fires on an edge from active to inactive state.
        /// </summary>
        public static readonly Guid InputDeactivated = new Guid("8666E3DC-57A7-4F38-9611-51D774EE7358");

        /// <summary>
        /// Fires whenever an Input goes into active state.
        /// </summary>
        public static readonly Guid InputCurrentlyActivated = new Guid("04FF7F04-E0CA-4749-B558-C7D340B140C3");

        /// <summary>
        /// Fires whenever an Input goes into inactive state.
        /// </summary>
        public static readonly Guid InputCurrentlyDeactivated = new Guid("0FB72736-0AFC-44B3-A817-6E208393BAAB");

        /// <summary>
        /// Fires on both an edge from inactive to active state and an edge from active to inactive state.
        /// </summary>
        public static readonly Guid InputChanged = new Guid("FDA121B3-2070-4F31-A086-9F74E16580C0");

        /// <summary>
        /// Fires on any state change on an input that is connected to a ONVIF vendor extension input.
        /// </summary>
        public static readonly Guid InputSensor = new Guid("F84C8443-BFE3-4ECA-B69B-07DAEBC63A02");
        #endregion

        #region Output events
        /// <summary>
        /// Fires on an edge from inactive to active state.
        /// </summary>
        public static readonly Guid OutputActivated = new Guid("7A78F5BB-D8C3-4997-89B7-CAE72713B7DB");

        /// <summary>
        /// Fires on an edge from active to inactive state.
        /// </summary>
        public static readonly Guid OutputDeactivated = new Guid("35742498-BCC5-4F0A-9800-827C9388D1CD");

        /// <summary>
        /// Fires whenever an Output goes into active state.
        /// </summary>
        public static readonly Guid OutputCurrentlyActivated = new Guid("24909497-40DE-4119-96FE-F84324ACC0BE");

        /// <summary>
        /// Fires whenever an Output goes into inactive state.
        /// </summary>
        public static readonly Guid OutputCurrentlyDeactivated = new Guid("74587251-EBC7-4481-9D6E-C821893AF04D");

        /// <summary>
        /// Fires on both an edge from inactive to active state and an edge from active to inactive state.
        /// </summary>
        public static readonly Guid OutputChanged = new Guid("672F9F80-55FE-496F-BEE4-6C870BAB5064");
        #endregion

        #region Communication events
        /// <summary>
        /// This event is triggered by the system, when device data can no longer be 
        /// transported from the device to the Recording Server.
        /// </summary>
        public static readonly Guid FeedOverflowStarted = new Guid("536AD730-05AE-42CD-B14C-07B07C293E79");

        /// <summary>
        /// This event is triggered by the system, when device data can again be 
        /// transported from the device to the Recording Server after a 
        /// FeedOverflowStarted event.
        /// </summary>
        public static readonly Guid FeedOverflowStopped = new Guid("247FEF11-15DB-4C99-99DB-DE5475EAE443");

        /// <summary>
        /// This event is triggered by the driver when it is no longer able to communicate 
        /// with the hardware.
        /// </summary>
        public static readonly Guid CommunicationError = new Guid("A334AF1C-4B4B-4957-9E5F-AB8CA07FEAB6");

        /// <summary>
        /// This event is triggered by the driver when it can again communicate with the 
        /// hardware after a CommunicationError.
        /// </summary>
        public static readonly Guid CommunicationStarted = new Guid("DD3E6464-7DC0-405A-A92F-6150587563E8");

        /// <summary>
        /// This fires when the communication with the device is stopped. Typically
        /// That would be as a result of the remote device port not open or
        /// never sending packets.  
        /// </summary>
        public static readonly Guid CommunicationStopped = new Guid("0EE90664-2924-42A0-A816-4129D0ECABDC");
        #endregion

        #region Import events
        /// <summary>
        /// This event is triggered by the system, when device settings 
        /// have been changed in the device configuration. 
        /// </summary>
        public static readonly Guid DeviceSettingsChanged = new Guid("4C8BE5ED-80FA-43E7-BF5B-4E7570AD0025");

        /// <summary>
        /// The driver does not support re-configuration after installation
        /// </summary>
        public static readonly Guid DeviceSettingsChangedError = new Guid("87BE2A0D-C33B-4B5F-AE1F-AFA6770A2497");
        #endregion

        #region MeltaLio driver plug-in events
        /// <summary>
        /// Event for motion started. Admins can create rules to react on motion events 
        /// sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid MotionStartedDriver = new Guid("A7BD4B94-6EB0-4B5D-92D9-23F69BD23824");
        
        /// <summary>
        /// Event for motion stopped. Admins can create rules to react on motion events
        /// sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid MotionStoppedDriver = new Guid("E3DD8ED6-CF93-410D-818A-6C474414D885");
        
        /// <summary>
        /// Event for archive failed. Admins can create rules to react on failed archive events
        /// sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid ArchivingFailedDriver = new Guid("036EE274-0E74-49CE-AC16-7410D4A6D9C5");

        /// <summary>
        /// Event for disk space low. Admins can create rules to react on low disk space events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DiskSpaceLowDriver = new Guid("37517225-05C8-44A2-A478-5B28B6BE0E07");

        /// <summary>
        /// Event for device write failed. Admins can create rules to react on device write failed events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DeviceWriteFailedDriver = new Guid("28666A13-4181-4DDC-B63D-F677A60566C6");

        /// <summary>
        /// Event for feed overflow started. Admins can create rules to react on feed overflow started events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid FeedOverflowStartedDriver = new Guid("3F437517-EE1B-4BF3-AEC0-2A6C890C1F31");

        /// <summary>
        /// Event for feed overflow stopped. Admins can create rules to react on feed overflow stopped events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid FeedOverflowStoppedDriver = new Guid("1CF31257-D98F-4854-9396-34BC61EFCA9C");

        /// <summary>
        /// Event for device settings changed. Admins can create rules to react on device settings changed events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DeviceSettingsChangedDriver = new Guid("DDEF0EEB-DD6E-49F4-A37D-1314877D3BCE");

        /// <summary>
        /// Event for hardware communication error. Admins can create rules to react on hardware communication error events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid HardwareCommunicationError = new Guid("6BAAD64B-C395-4F52-B6A3-DD1B64AA2F0F");
        
        /// <summary>
        /// Event for hardware communication started. Admins can create rules to react on hardware communication started events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid HardwareCommunicationStarted = new Guid("0553C396-5E16-4C22-B3D1-F548E42DFBB4");
        
        /// <summary>
        /// Event for hardware communication stopped. Admins can create rules to react on hardware communication stopped events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid HardwareCommunicationStopped = new Guid("63EA1F06-5A83-4F39-9FAB-49959FDE7B66");

        /// <summary>
        /// Event for database disk available. Admins can create rules to react on database disk available events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDiskAvailableDriver = new Guid("6B64E7EB-CC17-4309-95A1-5A75C441DF61");

        /// <summary>
        /// Event for database disk unavailable. Admins can create rules to react on database disk unavailable events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDiskUnavailableDriver = new Guid("9D4EC252-152B-4050-A6D5-BF2499DD32A1");

        /// <summary>
        /// Event for archive disk available. Admins can create rules to react on archive disk available events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid ArchiveDiskAvailableDriver = new Guid("B9AB9D96-8AB2-4A92-B502-37FE7C229A73");

        /// <summary>
        /// Event for archive disk unavailable. Admins can create rules to react on archive disk unavailable events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid ArchiveDiskUnavailableDriver = new Guid("68C7E212-DC02-4F4A-B193-32CBAE96C182");

        /// <summary>
        /// Event for database disk full. Admins can create rules to react on database disk full events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDiskFullDriver = new Guid("9A57EBBE-16DD-4D0E-82A7-AAAB302FB027");

        /// <summary>
        /// Event for database disk full auto archive. Admins can create rules to react on database disk full auto archive events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseFullAutoArchiveDriver = new Guid("03C07623-2064-4A18-882E-F839071CC0B3");

        /// <summary>
        /// Event for database disk full auto archive. Admins can create rules to react on database disk full auto archive events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDiskFullAutoArchiveDriver = new Guid("BF7FAA15-06E3-47FD-A450-913853D74F5F");
        
        /// <summary>
        /// Event for database delete before set retention time. Admins can create rules to react on database delete before set retention time events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDeleteBeforeSetRetentionTimeDriver = new Guid("6A59A380-B037-43FA-A783-A57C80BCE4A6");
        
        /// <summary>
        /// Event for database delete before set retention size. Admins can create rules to react on database delete before set retention size events sent to the MeltaLio system.
        /// </summary>
        public static readonly Guid DatabaseDeleteBeforeSetRetentionSizeDriver = new Guid("60CA79ED-D482-4EA1-AC62-DBC12526E734");
        #endregion
    }
}
