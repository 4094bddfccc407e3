/*
 * Holds the mobile server's audit message IDs as string constants, each equal to its own name, and
 * EnumerateAll lists every one of them. A new message needs both a constant and an entry in
 * EnumerateAll, because nothing checks that the two agree. Renaming a value changes the name under
 * which its text is looked up.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.AuditLog
{
	/// <summary>
	/// The audit messages of the mobile server. A message ID is also the name of its text in Resources.
	/// </summary>
	internal static class AuditLogConstants
	{
		internal static class MessageIDs
		{
			public const string ConfigExport = "ConfigExport";
			public const string DeviceDeleted = "DeviceDeleted";
			public const string ExportCreated = "ExportCreated";
			public const string ExportDeleted = "ExportDeleted";
			public const string ExportDownloaded = "ExportDownloaded";
			public const string InvestigationCreated = "InvestigationCreated";
			public const string InvestigationDeleted = "InvestigationDeleted";
			public const string InvestigationUpdated = "InvestigationUpdated";
			public const string ItemAdded = "ItemAdded";
			public const string ItemRemoved = "ItemRemoved";
			public const string ItemUpdated = "ItemUpdated";
			public const string SettingChanged = "SettingChanged";
			public const string TwoStepCodeSent = "TwoStepCodeSent";
			public const string TwoStepCorrectCodeEntered = "TwoStepCorrectCodeEntered";
			public const string TwoStepIncorrectCodeEntered = "TwoStepIncorrectCodeEntered";
			public const string TwoStepUserNotAllowed = "TwoStepUserNotAllowed";
			public const string VideoPlayback = "VideoPlayback";
			public const string VideoPushStarted = "VideoPushStarted";
			public const string VideoPushStopped = "VideoPushStopped";

			/// <summary>
			/// Every message ID, for registering the messages.
			/// </summary>
			public static readonly IEnumerable<string> EnumerateAll = new[]
			{
				ConfigExport,
				DeviceDeleted,
				ExportCreated,
				ExportDeleted,
				ExportDownloaded,
				InvestigationCreated,
				InvestigationDeleted,
				InvestigationUpdated,
				ItemAdded,
				ItemRemoved,
				ItemUpdated,
				SettingChanged,
				TwoStepCodeSent,
				TwoStepCorrectCodeEntered,
				TwoStepIncorrectCodeEntered,
				TwoStepUserNotAllowed,
				VideoPlayback,
				VideoPushStarted,
				VideoPushStopped,
			};
		}
	}
}
