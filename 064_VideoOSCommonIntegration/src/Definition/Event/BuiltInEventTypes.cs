using System;
using System.Collections.Generic;

using VideoOS.Platform.Administration;
using System.Collections;

namespace VideoOS.Common.Integration.Definition.Event
{
	/// <summary>
	/// Definition of built-in event types for use with EventType class.
	/// </summary>
	public sealed class BuiltInEventTypes
	{		
		/// <summary>
		/// Returns a list of event Ids for recorder events. 
		/// </summary>
		public static IEnumerable RecorderEventIds()
		{
			// A new list is built on every call, so a caller that casts the result back to
			// List<Guid> and changes it cannot affect later callers or the other list.
			List<Guid> recorderEventIdList = new List<Guid>()
			{
				BuiltInEventTypes.EventIDs.PtzManualSessionStarted,
				BuiltInEventTypes.EventIDs.PtzManualSessionStopped,
				BuiltInEventTypes.EventIDs.LiveClientFeedRequested,
				BuiltInEventTypes.EventIDs.LiveClientFeedTerminated,

				BuiltInEventTypes.EventIDs.MotionStarted,
				BuiltInEventTypes.EventIDs.MotionStopped,
				BuiltInEventTypes.EventIDs.BookmarkReferenceRequested,
				BuiltInEventTypes.EventIDs.MarkedDataReferenceRequested,
				BuiltInEventTypes.EventIDs.RecordingStarted,
				BuiltInEventTypes.EventIDs.RecordingStopped,
				BuiltInEventTypes.EventIDs.DatabaseRepair,
				BuiltInEventTypes.EventIDs.DatabaseDiskFull,
				BuiltInEventTypes.EventIDs.DatabaseDiskUnavailable,
				BuiltInEventTypes.EventIDs.DatabaseDiskAvailable,
				BuiltInEventTypes.EventIDs.ArchiveDiskUnavailable,
				BuiltInEventTypes.EventIDs.ArchiveDiskAvailable,
				BuiltInEventTypes.EventIDs.DatabaseFullAutoArchive,
				BuiltInEventTypes.EventIDs.ArchiveNotFinished,
				BuiltInEventTypes.EventIDs.ManualRecordingStarted,
				BuiltInEventTypes.EventIDs.ManualRecordingStopped,
				BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchive,
				BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTime,
				BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSize,
				BuiltInEventTypes.EventIDs.HardwareSettingsChanged,
				BuiltInEventTypes.EventIDs.HardwareSettingsChangedError,

				BuiltInEventTypes.EventIDs.InputActivated,
				BuiltInEventTypes.EventIDs.InputDeactivated,
				BuiltInEventTypes.EventIDs.InputChanged,
				BuiltInEventTypes.EventIDs.InputSensor,
				BuiltInEventTypes.EventIDs.OutputActivated,
				BuiltInEventTypes.EventIDs.OutputDeactivated,
				BuiltInEventTypes.EventIDs.OutputChanged,
				BuiltInEventTypes.EventIDs.FeedOverflowStarted,
				BuiltInEventTypes.EventIDs.FeedOverflowStopped,
				BuiltInEventTypes.EventIDs.CommunicationError,
				BuiltInEventTypes.EventIDs.CommunicationStarted,
				BuiltInEventTypes.EventIDs.CommunicationStopped,
				BuiltInEventTypes.EventIDs.DeviceSettingsChanged,
				BuiltInEventTypes.EventIDs.DeviceSettingsChangedError,

				//Driver events
				BuiltInEventTypes.EventIDs.MotionStartedDriver,
				BuiltInEventTypes.EventIDs.MotionStoppedDriver,
				BuiltInEventTypes.EventIDs.ArchivingFailedDriver,
				BuiltInEventTypes.EventIDs.DiskSpaceLowDriver,
				BuiltInEventTypes.EventIDs.DeviceWriteFailedDriver,
				BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver,
				BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver,
				BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver,
				BuiltInEventTypes.EventIDs.CommunicationErrorDriver,
				BuiltInEventTypes.EventIDs.CommunicationStartedDriver,
				BuiltInEventTypes.EventIDs.CommunicationStoppedDriver,
				BuiltInEventTypes.EventIDs.HardwareCommunicationError,
				BuiltInEventTypes.EventIDs.HardwareCommunicationStarted,
				BuiltInEventTypes.EventIDs.HardwareCommunicationStopped,
				BuiltInEventTypes.EventIDs.DatabaseDiskAvailableDriver,
				BuiltInEventTypes.EventIDs.DatabaseDiskUnavailableDriver,
				BuiltInEventTypes.EventIDs.ArchiveDiskAvailableDriver,
				BuiltInEventTypes.EventIDs.ArchiveDiskUnavailableDriver,
				BuiltInEventTypes.EventIDs.DatabaseDiskFullDriver,
				BuiltInEventTypes.EventIDs.DatabaseFullAutoArchiveDriver,
				BuiltInEventTypes.EventIDs.DatabaseDiskFullAutoArchiveDriver,
				BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionTimeDriver,
				BuiltInEventTypes.EventIDs.DatabaseDeleteBeforeSetRetentionSizeDriver,

				BuiltInEventTypes.EventIDs.ResetDeviceConnection,
				BuiltInEventTypes.EventIDs.DeviceLicenseRemoved
			};
			// The return type is the non-generic IEnumerable, so each Guid comes out boxed as
			// object. Callers must cast or unbox each item, or use Cast<Guid>(), before comparing
			// it with a Guid field.
			return recorderEventIdList;
		}

		/// <summary>
		/// Returns a list of event Ids for web server and management server events.
		/// </summary>
		public static IEnumerable WebServiceEventIds()
		{
			// This holds the timer, server-health, failover, license activation, scheduled
			// password change, configuration and smart wall ids. Each health measure has a
			// Critical, Normal, Warning and Undefined member.
			List<Guid> webserverEventIdList = new List<Guid>()
			{
				BuiltInEventTypes.EventIDs.RelativeTimerEvent,
				BuiltInEventTypes.EventIDs.PeriodicTimerEvent,

				BuiltInEventTypes.EventIDs.CPUUsageCritical,
				BuiltInEventTypes.EventIDs.CPUUsageNormal,
				BuiltInEventTypes.EventIDs.CPUUsageWarning,
				BuiltInEventTypes.EventIDs.CPUUsageUndefined,
				BuiltInEventTypes.EventIDs.FreeSpaceCritical,
				BuiltInEventTypes.EventIDs.FreeSpaceNormal,
				BuiltInEventTypes.EventIDs.FreeSpaceWarning,
				BuiltInEventTypes.EventIDs.FreeSpaceUndefined,
				BuiltInEventTypes.EventIDs.LiveFPSCritical,
				BuiltInEventTypes.EventIDs.LiveFPSNormal,
				BuiltInEventTypes.EventIDs.LiveFPSWarning,
				BuiltInEventTypes.EventIDs.LiveFpsUndefined,
				BuiltInEventTypes.EventIDs.MemoryUsageCritical,
				BuiltInEventTypes.EventIDs.MemoryUsageNormal,
				BuiltInEventTypes.EventIDs.MemoryUsageWarning,
				BuiltInEventTypes.EventIDs.MemoryUsageUndefined,
				BuiltInEventTypes.EventIDs.RecordingFPSCritical,
				BuiltInEventTypes.EventIDs.RecordingFPSNormal,
				BuiltInEventTypes.EventIDs.RecordingFPSWarning,
				BuiltInEventTypes.EventIDs.RecordingFPSUndefined,
				BuiltInEventTypes.EventIDs.RetentionTimeCritical,
				BuiltInEventTypes.EventIDs.RetentionTimeNormal,
				BuiltInEventTypes.EventIDs.RetentionTimeWarning,
				BuiltInEventTypes.EventIDs.RetentionTimeUndefined,
				BuiltInEventTypes.EventIDs.UsedSpaceCritical,
				BuiltInEventTypes.EventIDs.UsedSpaceNormal,
				BuiltInEventTypes.EventIDs.UsedSpaceWarning,
				BuiltInEventTypes.EventIDs.UsedSpaceUndefined,
				BuiltInEventTypes.EventIDs.ServiceAvailableCritical,
				BuiltInEventTypes.EventIDs.ServiceAvailableNormal,
				BuiltInEventTypes.EventIDs.ServiceAvailableUndefined,
				BuiltInEventTypes.EventIDs.GPUDecodingCritical,
				BuiltInEventTypes.EventIDs.GPUDecodingWarning,
				BuiltInEventTypes.EventIDs.GPUDecodingNormal,
				BuiltInEventTypes.EventIDs.GPUDecodingUndefined,
				BuiltInEventTypes.EventIDs.GPURenderingCritical,
				BuiltInEventTypes.EventIDs.GPURenderingWarning,
				BuiltInEventTypes.EventIDs.GPURenderingNormal,
				BuiltInEventTypes.EventIDs.GPURenderingUndefined,
				BuiltInEventTypes.EventIDs.GPUMemoryCritical,
				BuiltInEventTypes.EventIDs.GPUMemoryWarning,
				BuiltInEventTypes.EventIDs.GPUMemoryNormal,
				BuiltInEventTypes.EventIDs.GPUMemoryUndefined,
				BuiltInEventTypes.EventIDs.FailoverStarted,
				BuiltInEventTypes.EventIDs.FailoverStopped,
				BuiltInEventTypes.EventIDs.AutomaticActivationFailed,
				BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted,
				BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted,
				BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully,
				BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors,
				BuiltInEventTypes.EventIDs.SystemConfigurationChanged,
				BuiltInEventTypes.EventIDs.SmartWallChanged
			};
			// The result is returned as non-generic IEnumerable with boxed Guid items, the same
			// shape as RecorderEventIds, so both lists can be handled by the same consuming code.
			return webserverEventIdList;
		}

		/// <summary>
		/// State group alphabetical reference.
		/// </summary>
		public sealed class StateGroupIDs
		{
			/// <summary>
			/// ("435FAFBE-3A5B-4A90-A02D-69008740B0C7")
			///<para>The state group is identifying the Communication state to hardware. Event types in this group is associated with 
			///hardware devices and can be used with the state service." </para>
			///</summary>
			public static readonly Guid HardwareCommunicationStateGroup = new Guid("435FAFBE-3A5B-4A90-A02D-69008740B0C7"); // {435FAFBE-3A5B-4A90-A02D-69008740B0C7}
			
			/// <summary>
			/// ("53B40C77-CF48-42A2-A432-DB65AE3AFC7A")
			///<para>The state group is identifying the device communication state.  Event types in this group is associated with
			///  devices, and can be used when setting the device state via the state service. It is internal system events.  </para>
			///</summary>
			public static readonly Guid DeviceCommunicationStateGroup = new Guid("53B40C77-CF48-42A2-A432-DB65AE3AFC7A"); // {53B40C77-CF48-42A2-A432-DB65AE3AFC7A}

			/// <summary>
			/// Constructor
			/// </summary>
			public StateGroupIDs() { }
		}
		/// <summary>
		/// Event id alphabetical reference.
		/// </summary>
		public sealed class EventIDs
		{
			/// <summary>
			/// Constructor
			/// </summary>
			public EventIDs() { }

			/// <summary>
			/// ("2EEB582A-1506-4D73-96C9-AD356ACF85FB")
			///<para>The event is generated when a manual PTZ session is activeted for a device. This event is typically enabled.
			///The event has a device source associated. A PTZ session stopped event is also supported.</para>
			///</summary>
			public static readonly Guid PtzManualSessionStarted = new Guid("2EEB582A-1506-4D73-96C9-AD356ACF85FB");

			/// <summary>
			/// ("EED47283-694F-4683-9E4D-18E7D93CF796")
			///<para>The event is generated when a manual PTZ session is stopped for a device.</para>
			///</summary>
			public static readonly Guid PtzManualSessionStopped = new Guid("EED47283-694F-4683-9E4D-18E7D93CF796");

			/// <summary>
			/// ("EEDA47FF-4F3D-459E-8143-69896C7C74AD")
			///<para>This event is generated when a user requests a live feed from a device. This event contains a camera source and optional timestamp.
			/// The timestamp specifies if the live request is outdated.</para>
			///</summary>
			public static readonly Guid LiveClientFeedRequested = new Guid("EEDA47FF-4F3D-459E-8143-69896C7C74AD");

			/// <summary>
			/// ("66BDD008-B856-44B6-B385-B1F6C3F76F1B")
			///<para>This event is generated when a live feed of a camera terminates (no longer appears live).</para>
			///</summary>
			public static readonly Guid LiveClientFeedTerminated = new Guid("66BDD008-B856-44B6-B385-B1F6C3F76F1B");

			/// <summary>
			/// ("6EB95DD6-7CCC-4BCE-99F8-AF0D0B582D77")
			///<para>This event type is associated with motion on devices.  It has an event sink enabling external drivers and tools to use the information.
			///  This event is enabled by default.</para>
			///</summary>
			public static readonly Guid MotionStarted = new Guid("6EB95DD6-7CCC-4BCE-99F8-AF0D0B582D77"); // {6EB95DD6-7CCC-4BCE-99F8-AF0D0B582D77}

			/// <summary>
			/// ("6F55A7A7-D21C-4629-AC18-AF1975E395A2")
			///<para>This event type is associated with motion on devices. It has an event sink enabling external drivers and tools to use the information.
			///This event is enabled by default.</para>
			///</summary>
			public static readonly Guid MotionStopped = new Guid("6F55A7A7-D21C-4629-AC18-AF1975E395A2");

			/// <summary>
			/// ("7CFC6709-2C16-405f-9182-0BDB6F9F7E43")
			///<para>This event is generated in response to an external driver asking for bookmark references. The event is enabled by default.</para>
			///<para>The external driver can access the reference information via the event sink.</para>
			///</summary>
			public static readonly Guid BookmarkReferenceRequested = new Guid("7CFC6709-2C16-405f-9182-0BDB6F9F7E43");

			/// <summary>
			/// ("3A82E9B3-9FFF-4BA1-9593-9927B0821076")
			///<para>This event is generated in response to an external driver asking for marked data references. The event is enabled by default.</para>
			///<para>The external driver can access the reference information via the event sink.</para>
			///</summary>
			public static readonly Guid MarkedDataReferenceRequested = new Guid("3A82E9B3-9FFF-4BA1-9593-9927B0821076");

			/// <summary>
			/// ("54DC549C-A007-47BD-8060-87BBAE9497B0")
			///<para>This event is generated when recordings that belong to a device are evidence locked.</para>
			///</summary>
			public static readonly Guid RecordingsEvidenceLocked = new Guid("54DC549C-A007-47BD-8060-87BBAE9497B0");

			/// <summary>
			/// ("3334B3E9-A135-497A-A0B9-9036533C2173")
			///<para>This event is generated when a recording that belongs to a device is unlocked.</para>
			///</summary>
			public static readonly Guid RecordingsEvidenceUnlocked = new Guid("3334B3E9-A135-497A-A0B9-9036533C2173");

			/// <summary>
			/// ("6EAB8BA5-6CAC-4636-BB2E-0A03875DF41A")
			/// <para>This event is generated when the recording lock status of a recording that belongs to a device</para>
			/// <para>is changed.</para>
			/// </summary>
			public static readonly Guid EvidenceLockChanged = new Guid("6EAB8BA5-6CAC-4636-BB2E-0A03875DF41A");

			/// <summary>
			/// ("6A00FD9A-A7F1-446C-ABC2-29639CECD595")
			///<para>This event is generated at start time of a relative type time- and event driven rule.</para>
			///<para>The event is Webserver-based and has no source. It is enabled by default.</para>
			///</summary>
			public static readonly Guid RelativeTimerEvent = new Guid("6A00FD9A-A7F1-446C-ABC2-29639CECD595");

			/// <summary>
			/// ("F07AC0E3-9662-4781-9176-EC9E488AA494")
			///<para>This event is generated every fifth minute if a periodic type time- and event driven rule is active.</para>
			///<para>The event is Webserver-based and has no source. It is enabled by default.</para>
			///</summary>
			public static readonly Guid PeriodicTimerEvent = new Guid("F07AC0E3-9662-4781-9176-EC9E488AA494");

			/// <summary>
			/// ("4577F552-765A-438c-BC7D-E5FF1F754BC3")
			///<para>This event of kind "external" is published when a manual or schedule recording is started for a device.</para>
			///<para>The external recording feature tells whether the recording is manual or schedule recording.</para>
			///<para>External parties can subscribe to this event via the web interface.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid RecordingStarted = new Guid("4577F552-765A-438C-BC7D-E5FF1F754BC3");

			/// <summary>
			/// ("79A94F89-92DE-4fca-8A43-5561D407423D")
			///<para>This event of kind "external" is published when a manual or schedule recording is stopped for a device. Information about whether the recording is manual or schedule is attached, as is the case with recording started event.</para>
			///<para>External parties can subscribe to this event via the web interface.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid RecordingStopped = new Guid("79A94F89-92DE-4FCA-8A43-5561D407423D");

			/// <summary>
			/// ("B6C4B695-7404-414D-A229-33BF83FFE255")
			///<para>This event occurs when the database on the recording server has been repaired.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseRepair = new Guid("B6C4B695-7404-414D-A229-33BF83FFE255");

			/// <summary>
			/// ("A4935AA3-C4B6-42A3-B4C5-6D4C20B043CF")
			///<para>This event occurs when the database on the recording server is deemed as being full (less than 5 GB available, approximately).</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskFull = new Guid("A4935AA3-C4B6-42A3-B4C5-6D4C20B043CF");

			/// <summary>
			/// ("29986AA1-924B-4c8d-AAC7-A876883DC82C")
			///<para>This event occurs when the connection to the database has been lost (the database is unavailable).</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskUnavailable = new Guid("29986AA1-924B-4c8d-AAC7-A876883DC82C");

			/// <summary>
			/// ("FAB03C4D-0589-48c8-9328-E28B76C95AF0")
			///<para>This event occurs when the database has come back online.</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskAvailable = new Guid("FAB03C4D-0589-48c8-9328-E28B76C95AF0");

			/// <summary>
			/// ("72C29AAE-DDB2-46df-B6FD-7F728A85F292")
			///<para>This event occurs when the local connection to an archiving drive has been lost (the archiving drive is unavailable).</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ArchiveDiskUnavailable = new Guid("72C29AAE-DDB2-46df-B6FD-7F728A85F292");

			/// <summary>
			/// ("B7F0003B-1392-450e-B6CC-9BBE6E7DF065")
			///<para>This event occurs when the attached archive drive has come back online.</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ArchiveDiskAvailable = new Guid("B7F0003B-1392-450e-B6CC-9BBE6E7DF065");

			/// <summary>
			/// ("1FDE8231-F0E4-4919-AED1-B2B142D11E54")
			///<para>This event occurs when the database is full and the system automatically archives</para>
			///<para>the database to the first connected archive location on the recording server.</para>
			///<para>All recordings are automatically routed to the first archive</para>
			///<para>location when the database is full. It is not possible to calculate the exact</para>
			///<para>time this event occurs.</para><para></para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseFullAutoArchive = new Guid("1FDE8231-F0E4-4919-AED1-B2B142D11E54");

			/// <summary>
			/// ("4DA7CFF5-BF0D-46D9-8B35-85F3288904F4")
			/// <para>This event occurs when the archiving process has not finished before the next </para>
			/// <para>archiving is scheduled to start. If this event is triggered regularly, archive </para>
			/// <para>schedule should be adjusted. </para>
			/// <para>This event is enabled by default. </para>
			/// </summary>
			public static readonly Guid ArchiveNotFinished = new Guid("4DA7CFF5-BF0D-46D9-8B35-85F3288904F4");

			/// <summary>
			/// ("D740951A-984D-4049-99B5-25F5CBABD21F")
			///<para>This event occurs when the manual recording process is started.</para><para></para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid ManualRecordingStarted = new Guid("D740951A-984D-4049-99B5-25F5CBABD21F");

			/// <summary>
			/// ("A9C1F6FA-ADD6-4BF4-BA2D-A0CEDDB73C51")
			///<para>This event occurs when the manual recording process is stopped.</para><para></para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid ManualRecordingStopped = new Guid("A9C1F6FA-ADD6-4BF4-BA2D-A0CEDDB73C51");

			/// <summary>
			/// ("59ED52FD-A07D-4EDD-8BD6-24D0420CEA34")
			///<para>This event occurs as a result of archiving of the database.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskFullAutoArchive = new Guid("59ED52FD-A07D-4EDD-8BD6-24D0420CEA34");

			/// <summary>
			/// ("1DD4F1AB-3CDA-4F5C-93D7-B0C78D2BC6AD")
			///<para>This event occurs when the automatic deletion of recordings older than the retention time</para>
			///<para>set for the database has been activated.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDeleteBeforeSetRetentionTime = new Guid("1DD4F1AB-3CDA-4F5C-93D7-B0C78D2BC6AD");

			/// <summary>
			/// ("023D4D8D-5848-43CF-8F94-4F7F230966EF")
			///<para>This event occurs when the automatic deletion of recordings has been activated to protect against system</para>
			///<para>database size being set too low, which would hinder allocating the reserved disk space</para>
			///<para>to the system database.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDeleteBeforeSetRetentionSize = new Guid("023D4D8D-5848-43CF-8F94-4F7F230966EF");
			
			/// <summary>
			/// ("06C5010D-11F2-4D70-BD79-4CEC3A20D589")
			///<para>This event occurs when administrators are changing configuration like</para>
			///<para>adding/editing/removing entries with properties in the Administration plugin.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid SystemConfigurationChanged = new Guid("06C5010D-11F2-4D70-BD79-4CEC3A20D589");

			/// <summary>
			/// ("A7255B28-D427-4B55-9109-CEEEFC4542B8")
			///<para>[obsolete] This event occurs when a DRARIVEL plugin has moved a smart wall item on a smart wall monitor.</para>
			///</summary>
			public static readonly Guid DrarivelItemPositionChanged = new Guid("A7255B28-D427-4B55-9109-CEEEFC4542B8");

			/// <summary>
			/// ("629405da-f906-44d6-a3d1-57d3de1d1eb8")
			///<para>This event occurs when the smart wall has been changed by either a smart wall operator or through MeltaLio Smart Client.</para>
			///</summary>
			public static readonly Guid SmartWallChanged = new Guid("629405da-f906-44d6-a3d1-57d3de1d1eb8");

			/// <summary>
			/// ("15DBDA42-9746-4356-A2AF-876122E27E2A")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>The event may occur when a supervised input is closed.</para>
			///</summary>
			public static readonly Guid SupervisedInputClosed = new Guid("15DBDA42-9746-4356-A2AF-876122E27E2A");

			/// <summary>
			/// ("F9AE9826-7B52-4A2C-BE77-CE0472BBAC83")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>The event may occur when a supervised input is open.</para>
			///</summary>
			public static readonly Guid SupervisedInputOpen = new Guid("F9AE9826-7B52-4A2C-BE77-CE0472BBAC83");

			/// <summary>
			/// ("98058100-E1B6-4B17-939E-4A3686AA2D6F")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>The event may occur when a supervised input is shorted.</para>
			///</summary>
			public static readonly Guid SupervisedInputShorted = new Guid("98058100-E1B6-4B17-939E-4A3686AA2D6F");

			/// <summary>
			/// ("D09035B3-898E-494E-B419-EC71A239BA1C")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>The event may occur when a supervised input is cut.</para>
			///</summary>
			public static readonly Guid SupervisedInputCut = new Guid("D09035B3-898E-494E-B419-EC71A239BA1C");

			/// <summary>
			/// ("A600C492-11C8-4D65-92DB-6D46209CE9EA")
			///<para>This event is generated when hardware settings are changed on a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid HardwareSettingsChanged = new Guid("A600C492-11C8-4D65-92DB-6D46209CE9EA");

			/// <summary>
			/// ("829A93AB-1AC0-4AEB-BDA0-ED8F6D8F514B")
			///<para>This event is generated as an internal system event by setup on errors.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid HardwareSettingsChangedError = new Guid("829A93AB-1AC0-4AEB-BDA0-ED8F6D8F514B");

			/// <summary>
			/// ("836CA458-A833-4742-8EE0-64B2380984BD")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid InputActivated = new Guid("836CA458-A833-4742-8EE0-64B2380984BD");

			/// <summary>
			/// ("8666E3DC-57A7-4F38-9611-51D774EE7358")
			///<para>This event is generated as result of an input event.</para>
			///<para>The event origin is an input module associated with a device.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid InputDeactivated = new Guid("8666E3DC-57A7-4F38-9611-51D774EE7358");

			/// <summary>
			/// ("FDA121B3-2070-4F31-A086-9F74E16580C0")
			///<para>[obsolete] use different events for supervised input</para>
			///</summary>
			public static readonly Guid InputChanged = new Guid("FDA121B3-2070-4F31-A086-9F74E16580C0");

			/// <summary>
			/// ("F84C8443-BFE3-4ECA-B69B-07DAEBC63A02")
			///<para>[obsolete] use different events for supervised input</para>
			///</summary>
			public static readonly Guid InputSensor = new Guid("F84C8443-BFE3-4ECA-B69B-07DAEBC63A02");

			/// <summary>
			/// ("7A78F5BB-D8C3-4997-89B7-CAE72713B7DB")
			///<para>This event is generated as result of an output event.</para>
			///<para>The event origin is an output module associated with a device.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid OutputActivated = new Guid("7A78F5BB-D8C3-4997-89B7-CAE72713B7DB");

			/// <summary>
			/// ("35742498-BCC5-4F0A-9800-827C9388D1CD")
			///<para>This event is generated as result of an output event, which is relived by the rule deactivation event.</para>
			///<para>The event origin is an output module associated with a device. </para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid OutputDeactivated = new Guid("35742498-BCC5-4F0A-9800-827C9388D1CD");

			/// <summary>
			/// ("672F9F80-55FE-496F-BEE4-6C870BAB5064")
			///<para>This event is generated as result of an output event.</para>
			///<para>The event origin is an output module associated with a device.</para>
			///<para>This event is disabled by default.</para>
			///</summary>
			public static readonly Guid OutputChanged = new Guid("672F9F80-55FE-496F-BEE4-6C870BAB5064");

			/// <summary>
			/// ("536AD730-05AE-42CD-B14C-07B07C293E79")
			///<para>This event is generated when a feed overflow has occurred on a device.</para>
			///<para>The event origin is the device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FeedOverflowStarted = new Guid("536AD730-05AE-42CD-B14C-07B07C293E79");

			/// <summary>
			/// ("247FEF11-15DB-4C99-99DB-DE5475EAE443")
			///<para>This event is used as a signal to successfully terminate an overflow period.</para>
			///<para>The event origin is device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FeedOverflowStopped = new Guid("247FEF11-15DB-4C99-99DB-DE5475EAE443");

			/// <summary>
			/// ("A334AF1C-4B4B-4957-9E5F-AB8CA07FEAB6")
			///<para>This is an internal system event to indicate there was a communication error in a communication activity.</para>
			///<para>The event origin is device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationError = new Guid("A334AF1C-4B4B-4957-9E5F-AB8CA07FEAB6");

			/// <summary>
			/// ("DD3E6464-7DC0-405A-A92F-6150587563E8")
			///<para>This is an internal system event to indicate a communication activity has started.</para>
			///<para>The event origin is device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationStarted = new Guid("DD3E6464-7DC0-405A-A92F-6150587563E8");

			/// <summary>
			/// ("0EE90664-2924-42A0-A816-4129D0ECABDC")
			///<para>This is an internal system event to indicate a communication activity has stopped.</para>
			///<para>The event origin is device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationStopped = new Guid("0EE90664-2924-42A0-A816-4129D0ECABDC");

			/// <summary>
			/// ("4C8BE5ED-80FA-43E7-BF5B-4E7570AD0025")
			///<para>This event is generated when device settings are changed on a device.</para>
			///<para>This event is enabled by default. It is an internal system event to notify system configuration has been changed.</para>
			///</summary>
			public static readonly Guid DeviceSettingsChanged = new Guid("4C8BE5ED-80FA-43E7-BF5B-4E7570AD0025");

			/// <summary>
			/// ("87BE2A0D-C33B-4B5F-AE1F-AFA6770A2497")
			///<para>This is an internal system event to indicate there is configuration error on a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DeviceSettingsChangedError = new Guid("87BE2A0D-C33B-4B5F-AE1F-AFA6770A2497");

			/// <summary>
			/// ("A7BD4B94-6EB0-4B5D-92D9-23F69BD23824")
			///<para>This event is generated when motion is started on a device.</para>
			///<para>The event origin may be a camera or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid MotionStartedDriver = new Guid("A7BD4B94-6EB0-4B5D-92D9-23F69BD23824");

			/// <summary>
			/// ("E3DD8ED6-CF93-410D-818A-6C474414D885")
			///<para>This event is generated when motion is stopped on a device.</para>
			///<para>The event origin may be a camera or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid MotionStoppedDriver = new Guid("E3DD8ED6-CF93-410D-818A-6C474414D885");

			/// <summary>
			/// ("036EE274-0E74-49CE-AC16-7410D4A6D9C5")
			///<para>This event is generated when archiving of media has failed on a device.</para>
			///<para>The event origin may be a camera or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ArchivingFailedDriver = new Guid("036EE274-0E74-49CE-AC16-7410D4A6D9C5");

			/// <summary>
			/// ("37517225-05C8-44A2-A478-5B28B6BE0E07")
			///<para>This event is generated when disk space is low on a drive with media.</para>
			///<para>The event origin may be a drive belonging to a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DiskSpaceLowDriver = new Guid("37517225-05C8-44A2-A478-5B28B6BE0E07");

			/// <summary>
			/// ("28666A13-4181-4DDC-B63D-F677A60566C6")
			///<para>This event is generated when writing of media to disk has failed.</para>
			///<para>The event origin may be a camera or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DeviceWriteFailedDriver = new Guid("28666A13-4181-4DDC-B63D-F677A60566C6");

			/// <summary>
			/// ("3F437517-EE1B-4BF3-AEC0-2A6C890C1F31")
			///<para>This event is generated when an overflow occurs for a device.</para>
			///<para>The event origin is the device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FeedOverflowStartedDriver = new Guid("3F437517-EE1B-4BF3-AEC0-2A6C890C1F31");

			/// <summary>
			/// ("1CF31257-D98F-4854-9396-34BC61EFCA9C")
			///<para>This event is used as a signal to successfully terminate an overflow period.</para>
			///<para>The event origin is the device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FeedOverflowStoppedDriver = new Guid("1CF31257-D98F-4854-9396-34BC61EFCA9C");

			/// <summary>
			/// ("DDEF0EEB-DD6E-49F4-A37D-1314877D3BCE")
			///<para>This is an internal system event to indicate parameter setting changed on a device.
			///Settings changed on a driver level will be communicated using this event.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DeviceSettingsChangedDriver = new Guid("DDEF0EEB-DD6E-49F4-A37D-1314877D3BCE");

			/// <summary>
			/// ("13D423D4-22FE-48C5-B02E-0EBE87A58075")
			///<para>This is an internal system event to indicate communication activity has started on a device.
			///Communication started on a driver level will be communicated using this event.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationStartedDriver = new Guid("13D423D4-22FE-48C5-B02E-0EBE87A58075");

			/// <summary>
			/// ("21CD9F40-B0C6-4BE3-9DBE-BD920BAD84EC")
			///<para>This is an internal system event to indicate a communication activity has stopped on a device.
			///Communication stopped on a driver level will be communicated using this event.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationStoppedDriver = new Guid("21CD9F40-B0C6-4BE3-9DBE-BD920BAD84EC");

			/// <summary>
			/// ("90068CF3-EE96-448C-977B-38770DEC8DCC")
			///<para>This is an internal system event to indicate there was a communication error in a communication activity.
			///Communication errors on a driver level will be communicated using this event.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid CommunicationErrorDriver = new Guid("90068CF3-EE96-448C-977B-38770DEC8DCC");

			/// <summary>
			/// ("6BAAD64B-C395-4F52-B6A3-DD1B64AA2F0F")
			///<para>This is an internal system event to indicate there is a communication error on a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid HardwareCommunicationError = new Guid("6BAAD64B-C395-4F52-B6A3-DD1B64AA2F0F");

			/// <summary>
			/// ("0553C396-5E16-4C22-B3D1-F548E42DFBB4")
			///<para>This is an internal system event to indicate communication started to a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid HardwareCommunicationStarted = new Guid("0553C396-5E16-4C22-B3D1-F548E42DFBB4");

			/// <summary>
			/// ("63EA1F06-5A83-4F39-9FAB-49959FDE7B66")
			///<para>This is an internal system event to indicate communication stopped to a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid HardwareCommunicationStopped = new Guid("63EA1F06-5A83-4F39-9FAB-49959FDE7B66");

			/// <summary>
			/// ("6B64E7EB-CC17-4309-95A1-5A75C441DF61")
			///<para>This event is generated when database has come back online.</para>
			///<para>The event origin is a device or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskAvailableDriver = new Guid("6B64E7EB-CC17-4309-95A1-5A75C441DF61");

			/// <summary>
			/// ("9D4EC252-152B-4050-A6D5-BF2499DD32A1")
			///<para>This event is generated when the connection to the database has been lost (the database is unavailable).</para>
			///<para>The event origin may be a device or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskUnavailableDriver = new Guid("9D4EC252-152B-4050-A6D5-BF2499DD32A1");

			/// <summary>
			/// ("B9AB9D96-8AB2-4A92-B502-37FE7C229A73")
			///<para>This event is generated when the attached archive drive has come back online.</para>
			///<para>The event origin may be a drive belonging to a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ArchiveDiskAvailableDriver = new Guid("B9AB9D96-8AB2-4A92-B502-37FE7C229A73");

			/// <summary>
			/// ("68C7E212-DC02-4F4A-B193-32CBAE96C182")
			///<para>This event is generated when the local connection to an archiving drive has been lost (the archiving drive is unavailable).</para>
			///<para>The event origin may be a drive belonging to a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ArchiveDiskUnavailableDriver = new Guid("68C7E212-DC02-4F4A-B193-32CBAE96C182");

			/// <summary>
			/// ("9A57EBBE-16DD-4D0E-82A7-AAAB302FB027")
			///<para>This event is generated when the database is full (less than 5 GB available, approximately).</para>
			///<para>The event origin may be a device or a child device associated with a device.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseDiskFullDriver = new Guid("9A57EBBE-16DD-4D0E-82A7-AAAB302FB027");

			/// <summary>
			/// ("03C07623-2064-4A18-882E-F839071CC0B3")
			///<para>This event is generated when the database is full and the system automatically archives the database</para>
			///<para>to the first connected archive location on the recording server.  All recordings are automatically routed</para>
			///<para>to the first archive location when the database is full. It is not possible to calculate the exact time this event occurs.</para>
			///<para>Event origin may be a device or a child device associated with a device. This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DatabaseFullAutoArchiveDriver = new Guid("03C07623-2064-4A18-882E-F839071CC0B3");

			/// <summary>
			/// ("BF7FAA15-06E3-47FD-A450-913853D74F5F")
			///<para>This event is generated as a result of archiving of the database.</para>
			///</summary>
			public static readonly Guid DatabaseDiskFullAutoArchiveDriver = new Guid("BF7FAA15-06E3-47FD-A450-913853D74F5F");

			/// <summary>
			/// ("6A59A380-B037-43FA-A783-A57C80BCE4A6")
			///<para>This event is generated when the automatic deletion of recordings older than the retention time set for the database has been activated.</para>
			///</summary>
			public static readonly Guid DatabaseDeleteBeforeSetRetentionTimeDriver = new Guid("6A59A380-B037-43FA-A783-A57C80BCE4A6");

			/// <summary>
			/// ("60CA79ED-D482-4EA1-AC62-DBC12526E734")
			///<para>This event is generated when the automatic deletion of recordings to protect system database size from going below the level set for the database has been activated.</para>
			///</summary>
			public static readonly Guid DatabaseDeleteBeforeSetRetentionSizeDriver = new Guid("60CA79ED-D482-4EA1-AC62-DBC12526E734");

			/// <summary>
			/// ("F951B1F0-2FED-48F7-88D3-49EB5999C923")
			///<para>This event is generated when the failover is started for a recording server.</para>
			///<para>Event origin may be a device or a child device associated with a device. This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FailoverStarted = new Guid("F951B1F0-2FED-48F7-88D3-49EB5999C923");

			/// <summary>
			/// ("C7B9227A-8E11-451B-BC9C-8EA659731012")
			///<para>This event is generated when the failover is stopped for a recording server.</para>
			///<para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid FailoverStopped = new Guid("C7B9227A-8E11-451B-BC9C-8EA659731012");

			/// <summary>
			/// ("9826E6DA-C34E-475E-958F-93925A3324BC")
			///<para>[obsolete] Not used any longer</para>
			///</summary>
			public static readonly Guid FailoverEncryptedCommunicationError = new Guid("9826E6DA-C34E-475E-958F-93925A3324BC");

			/// <summary>
			/// ("D7940922-5CB4-40E4-AC62-7CE361DA8298")
			///<para>[obsolete] Not used any longer</para>
			///</summary>
			public static readonly Guid FailoverAuthorizationError = new Guid("D7940922-5CB4-40E4-AC62-7CE361DA8298");

			/// <summary>
			/// ("6F26B774-1757-4914-A278-3975E5EA4EAB")
			///<para>This event is an internal system event used for resetting connection.</para>
			///</summary>
			public static readonly Guid ResetDeviceConnection = new Guid("6F26B774-1757-4914-A278-3975E5EA4EAB");

			/// <summary>
			/// ("1B36A57E-B656-402E-81E2-E4B873201F06")
			///<para>This event is generated when the CPU usage on a server is critical.</para>
			///</summary>
			public static readonly Guid CPUUsageCritical = new Guid("1B36A57E-B656-402E-81E2-E4B873201F06");

			/// <summary>
			/// ("727A8D92-75FD-424F-A2D7-EDDBBBC84305")
			///<para>This event is generated when the CPU usage on a server enters the 'normal' state.</para>
			///</summary>
			public static readonly Guid CPUUsageNormal = new Guid("727A8D92-75FD-424F-A2D7-EDDBBBC84305");

			/// <summary>
			/// ("8E98B3E2-D0EA-4608-AD4D-66FCBB422A62")
			///<para>This event is generated when the CPU usage on a server enters the 'warning' state.</para>
			///</summary>
			public static readonly Guid CPUUsageWarning = new Guid("8E98B3E2-D0EA-4608-AD4D-66FCBB422A62");

			/// <summary>
			/// ("D003BAE9-0E12-413F-A57B-673A83C56D1A")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid CPUUsageUndefined = new Guid("D003BAE9-0E12-413F-A57B-673A83C56D1A");

			/// <summary>
			/// ("F80AF822-6A89-4C2F-AB38-B55D0D2CD13A")
			///<para>This event is generated when the disk space left on a drive is critical.</para>
			///</summary>
			public static readonly Guid FreeSpaceCritical = new Guid("F80AF822-6A89-4C2F-AB38-B55D0D2CD13A");

			/// <summary>
			/// ("C9FFDF1E-3766-49C8-BC84-91E95C2E5225")
			///<para>This event is generated when the 'free disk space' enters the 'normal' state.</para>
			///</summary>
			public static readonly Guid FreeSpaceNormal = new Guid("C9FFDF1E-3766-49C8-BC84-91E95C2E5225");

			/// <summary>
			/// ("B3862572-A265-4A2D-B847-1BE7AFE5610E")
			///<para>This event is generated when the disk space left on a drive is approaching a threshold value.</para>
			///</summary>
			public static readonly Guid FreeSpaceWarning = new Guid("B3862572-A265-4A2D-B847-1BE7AFE5610E");

			/// <summary>
			/// ("07EEFA87-32B9-49B2-883F-05B75B11877A")
			///<para>[obsolete] Not used any longer.</para>
			///<para> This event is generated when it has been determined that the amount of disk space left on a drive is not defined.</para>
			///</summary>
			public static readonly Guid FreeSpaceUndefined = new Guid("07EEFA87-32B9-49B2-883F-05B75B11877A");

			/// <summary>
			/// ("A4CC82CE-B91D-4CC3-96B0-75B527C5F8F4")
			///<para>This event is generated when the average number of frames per second received from devices is critical.</para>
			///</summary>
			public static readonly Guid LiveFPSCritical = new Guid("A4CC82CE-B91D-4CC3-96B0-75B527C5F8F4");

			/// <summary>
			/// ("E14E849F-7355-4D03-97FE-77C292FE01C7")
			///<para>This event is generated when the average number of frames per second received from devices enters the 'normal' state.</para>
			///</summary>
			public static readonly Guid LiveFPSNormal = new Guid("E14E849F-7355-4D03-97FE-77C292FE01C7");

			/// <summary>
			/// ("54CDA1C8-FB7F-4DAB-B506-B0AD707F2B86")
			///<para>This event is generated when the average number of frames per second received from devices enters the 'warning' state.</para>
			///</summary>
			public static readonly Guid LiveFPSWarning = new Guid("54CDA1C8-FB7F-4DAB-B506-B0AD707F2B86");

			/// <summary>
			/// ("FE3D0779-1F51-486E-AAB3-1D12A4FCB23C")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid LiveFpsUndefined = new Guid("FE3D0779-1F51-486E-AAB3-1D12A4FCB23C");

			/// <summary>
			/// ("363741CF-4D7A-426D-9FE2-A201C4DB51C0")
			///<para>This event is generated when the memory usage on a management or recording server is critical.</para>
			///</summary>
			public static readonly Guid MemoryUsageCritical = new Guid("363741CF-4D7A-426D-9FE2-A201C4DB51C0");

			/// <summary>
			/// ("2457EF7A-5742-4550-9948-AD5CC51D0645")
			///<para>This event is generated when the memory usage on a management or recording server enters the 'normal' state (it is below the set threshold).</para>
			///</summary>
			public static readonly Guid MemoryUsageNormal = new Guid("2457EF7A-5742-4550-9948-AD5CC51D0645");

			/// <summary>
			/// ("0C5B3A2D-F60F-4CF0-A99C-1D62DCAEE5B4")
			///<para>This event is generated when the memory usage on a server enters the 'warning' state.</para>
			///</summary>
			public static readonly Guid MemoryUsageWarning = new Guid("0C5B3A2D-F60F-4CF0-A99C-1D62DCAEE5B4");

			/// <summary>
			/// ("2C3F82DC-1D15-4A60-9EAB-EB517592861D")
			///<para>This event is generated when it has been determined that the memory usage on a management or recording server state is not defined.</para>
			///</summary>
			public static readonly Guid MemoryUsageUndefined = new Guid("2C3F82DC-1D15-4A60-9EAB-EB517592861D");

			/// <summary>
			/// ("7A60A969-E2B9-4F47-84E7-A2F6D07C56FD")
			///<para>This event is generated when the average number of recorded frames per second on a recording server is critical.</para>
			///</summary>
			public static readonly Guid RecordingFPSCritical = new Guid("7A60A969-E2B9-4F47-84E7-A2F6D07C56FD");

			/// <summary>
			/// ("839754E6-82AF-44FC-9E2F-437413D602D6")
			///<para>This event is generated when the average number of recorded frames per second on a recording server is below threshold or has recovered from a critical state.</para>
			///</summary>
			public static readonly Guid RecordingFPSNormal = new Guid("839754E6-82AF-44FC-9E2F-437413D602D6");

			/// <summary>
			/// ("C93E7128-BD54-43AA-9FB2-971E7926D14B")
			///<para>This event is generated when the average number of recorded frames per second on a recording server enters the 'warning' state.</para>
			///</summary>
			public static readonly Guid RecordingFPSWarning = new Guid("C93E7128-BD54-43AA-9FB2-971E7926D14B");

			/// <summary>
			/// ("C39716BF-9501-4FC4-98D6-CD4CA1EA11BD")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid RecordingFPSUndefined = new Guid("C39716BF-9501-4FC4-98D6-CD4CA1EA11BD");

			/// <summary>
			/// ("D1603FBE-4BB8-49EB-9928-0E8EB3C736CE")
			///<para>This event is generated when the retention time on a recording server is critical.</para>
			///</summary>
			public static readonly Guid RetentionTimeCritical = new Guid("D1603FBE-4BB8-49EB-9928-0E8EB3C736CE");

			/// <summary>
			/// ("11C329C1-B36E-4F3F-9AB9-9B3A462DC0DA")
			///<para>This event is generated when the retention time on a recording server enters the 'normal' state.</para>
			///</summary>
			public static readonly Guid RetentionTimeNormal = new Guid("11C329C1-B36E-4F3F-9AB9-9B3A462DC0DA");

			/// <summary>
			/// ("5851E907-35CD-480D-9198-669E9BD8610A")
			///<para>This event is generated when the retention time on a recording server enters the 'warning' state.</para>
			///</summary>
			public static readonly Guid RetentionTimeWarning = new Guid("5851E907-35CD-480D-9198-669E9BD8610A");

			/// <summary>
			/// ("5AA16452-3CB3-4986-BB8C-87BF77C2AC11")
			///<para>This event is generated when it has been determined that the retention time on a recording server is not defined.</para>
			///</summary>
			public static readonly Guid RetentionTimeUndefined = new Guid("5AA16452-3CB3-4986-BB8C-87BF77C2AC11");

			/// <summary>
			/// ("766CF688-F3E2-4D2F-8D08-012193783739")
			///<para>This event is generated when the amount of disk space used on a drive is critical.</para>
			///</summary>
			public static readonly Guid UsedSpaceCritical = new Guid("766CF688-F3E2-4D2F-8D08-012193783739");

			/// <summary>
			/// ("C8E0A296-43C7-48CC-825D-74B90B6CBDE6")
			///<para>This event is generated when the amount of disk space used on a drive enters the 'normal' state.</para>
			///</summary>
			public static readonly Guid UsedSpaceNormal = new Guid("C8E0A296-43C7-48CC-825D-74B90B6CBDE6");

			/// <summary>
			/// ("E68C0857-8D86-4190-B528-96AF21BE0F62")
			///<para>This event is generated when the amount of disk space used on a drive is approaching a threshold value.</para>
			///</summary>
			public static readonly Guid UsedSpaceWarning = new Guid("E68C0857-8D86-4190-B528-96AF21BE0F62");

			/// <summary>
			/// ("0DD65A18-DFD1-493A-BA6A-F15D37FFE037")
			/// <para>[obsolete] Not used anymore. Except when the service starts up before receiving server settings.</para>
			/// </summary>
			public static readonly Guid UsedSpaceUndefined = new Guid("0DD65A18-DFD1-493A-BA6A-F15D37FFE037");

			/// <summary>
			/// ("2FE3A39D-7ACF-436C-9552-67FDF9978A69")
			///<para>Indicating a service was unavailable.</para>
			///</summary>
			public static readonly Guid ServiceAvailableCritical = new Guid("2FE3A39D-7ACF-436C-9552-67FDF9978A69");

			/// <summary>
			/// ("6EF169EC-4B56-48E4-A8AA-65A07D0C35DC")
			///<para>Indicating a service is available.</para>
			///</summary>
			public static readonly Guid ServiceAvailableNormal = new Guid("6EF169EC-4B56-48E4-A8AA-65A07D0C35DC");

			/// <summary>
			/// ("1254477F-6650-491B-A204-DC463FF75F4E")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid ServiceAvailableUndefined = new Guid("1254477F-6650-491B-A204-DC463FF75F4E");

			/// <summary>
			/// ("B4D94AFC-9EFE-4083-89AF-078E6AB871E4")
			///<para>This event is generated when video decoding on the GPU is critical.</para>
			///</summary>
			public static readonly Guid GPUDecodingCritical = new Guid("B4D94AFC-9EFE-4083-89AF-078E6AB871E4");

			/// <summary>
			/// ("3526491F-9CAC-47FB-BEC2-F9C016C26CD5")
			///<para>This event is generated when video decoding on the GPU enters the warning state.</para>
			///</summary>
			public static readonly Guid GPUDecodingWarning = new Guid("3526491F-9CAC-47FB-BEC2-F9C016C26CD5");

			/// <summary>
			/// ("94831D23-3267-46E2-811F-D1DA115D63CB")
			///<para>This event is generated when video decoding on the GPU enters the normal state.</para>
			///</summary>
			public static readonly Guid GPUDecodingNormal = new Guid("94831D23-3267-46E2-811F-D1DA115D63CB");

			/// <summary>
			/// ("E4E414A7-2788-4F76-B2D9-A67B73929453")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid GPUDecodingUndefined = new Guid("E4E414A7-2788-4F76-B2D9-A67B73929453");

			/// <summary>
			/// ("CED4736D-B018-4116-A9F6-1E679741CD77")
			///<para>This event is generated when rendering on the GPU is critical.</para>
			///</summary>
			public static readonly Guid GPURenderingCritical = new Guid("CED4736D-B018-4116-A9F6-1E679741CD77");

			/// <summary>
			/// ("2FEBE17F-CB67-4A44-B6D5-D3C5828BF770")
			///<para>This event is generated when rendering on the GPU enters the warning state.</para>
			///</summary>
			public static readonly Guid GPURenderingWarning = new Guid("2FEBE17F-CB67-4A44-B6D5-D3C5828BF770");

			/// <summary>
			/// ("BDC4E2BB-C011-4094-994A-AAA9861163D4")
			///<para>This event is generated when rendering on the GPU enters the normal state.</para>
			///</summary>
			public static readonly Guid GPURenderingNormal = new Guid("BDC4E2BB-C011-4094-994A-AAA9861163D4");

			/// <summary>
			/// ("44ECFD80-C265-4545-896A-BAFC0403FA94")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid GPURenderingUndefined = new Guid("44ECFD80-C265-4545-896A-BAFC0403FA94");

			/// <summary>
			/// ("CBE4E664-8AD6-404F-9EA3-63633EBB1273")
			///<para>This event is generated when the GPU memory usage is critical.</para>
			///</summary>
			public static readonly Guid GPUMemoryCritical = new Guid("CBE4E664-8AD6-404F-9EA3-63633EBB1273");

			/// <summary>
			/// ("48248FDA-AE5B-40BA-99EA-A02B7F39235B")
			///<para>This event is generated when the GPU memory usage enters the warning state.</para>
			///</summary>
			public static readonly Guid GPUMemoryWarning = new Guid("48248FDA-AE5B-40BA-99EA-A02B7F39235B");

			/// <summary>
			/// ("CB218E23-934F-4E65-A0A6-11F1822C0F99")
			///<para>This event is generated when the GPU memory usage enters the normal state.</para>
			///</summary>
			public static readonly Guid GPUMemoryNormal = new Guid("CB218E23-934F-4E65-A0A6-11F1822C0F99");

			/// <summary>
			/// ("21704364-3869-4A2C-AED9-C5C99FE6FCAB")
			/// <para>Internal system event not for external use.</para>
			/// </summary>
			public static readonly Guid GPUMemoryUndefined = new Guid("21704364-3869-4A2C-AED9-C5C99FE6FCAB");

			/// <summary>
			/// ("D85E2670-F19E-4932-B217-D8AAFFAFF4A3")
			///<para>When automatic activation of licenses fails, this event is generated.</para>
			///</summary>
			public static readonly Guid AutomaticActivationFailed = new Guid("D85E2670-F19E-4932-B217-D8AAFFAFF4A3");

			/// <summary>
			/// ("B08BFF9D-A4A4-4760-8C99-B3DA8C8B6A1B")
			///<para>This event is generated when a scheduled hardware device password change is started.</para>
			/// <para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ScheduledPasswordChangeStarted = new Guid("B08BFF9D-A4A4-4760-8C99-B3DA8C8B6A1B");

			/// <summary>
			/// ("C83A58A9-3272-4E30-BC6D-5A8393FB1DCE")
			///<para>This event is generated when a scheduled hardware device password change successfully completed.</para>
			/// <para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ScheduledPasswordChangeCompletedSuccessfully = new Guid("C83A58A9-3272-4E30-BC6D-5A8393FB1DCE");

			/// <summary>
			/// ("F0C89E43-4757-423A-A9E9-2426F228A2E5")
			///<para>This event is generated when a scheduled hardware device password change completed with errors on one</para> 
			///<para>or more hardware devices.</para>
			/// <para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid ScheduledPasswordChangeCompletedWithErrors = new Guid("F0C89E43-4757-423A-A9E9-2426F228A2E5");

			/// <summary>
			/// ("FB78A562-B1F4-4C39-B68D-05B87488E858")
			///<para>This event is generated when the failover management server is started.</para>
			///</summary>
			public static readonly Guid ManagementServerFailoverNodeStarted = new Guid("FB78A562-B1F4-4C39-B68D-05B87488E858");

			/// <summary>
			/// ("65D84F0C-F671-4F99-A502-C0F470F72131")
			///<para>This event is generated when a device license cannot be found anymore. The reason may be that the device has</para> 
			///<para>been disabled or disappeared from the hardware database</para>
			/// <para>This event is enabled by default.</para>
			///</summary>
			public static readonly Guid DeviceLicenseRemoved = new Guid("65D84F0C-F671-4F99-A502-C0F470F72131");
		}
	}

}
