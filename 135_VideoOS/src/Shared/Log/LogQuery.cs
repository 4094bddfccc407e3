/*
 * Defines the enums that classify log entries: access result, audit kind, event generator,
 * severity, log category and source type.
 */
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Log
{
	#region Log Entry Classification Enumerations

	public enum AccessGranted
	{
		Default,
		Granted,
		Denied
	}

	public enum AuditType
	{
		Unknown,
		Login,
		Logout,
		ResourceAccess,
		DatabaseAccess,
		// Values the desktop client (240) writes in its audit log entries (sent by their display names)
		PrivacyMasking,
		CameraSnapshot,
		Export,
		MapControl,
		Print,
		PTZPresets,
		Search,
		VideoWallControl
	}

	public enum EventGeneratorType
	{
		Unknown,
		System,
		RecorderPlugin,
		Device,
		Recorder,
		Server,
		Timer,
		External
	}

	
	/// <summary>
	/// Severity values rise from Info at 1 to Error at 3, so a numeric test such as level &gt;=
	/// Warning matches both warnings and errors.
	/// </summary>
	public enum LogLevel
	{
		Undefined	=	0x00,
		Info		=	0x01,
		Warning		=	0x02,
		Error		=	0x03
	}
	
	public enum LogType
	{
		AuditLog,
		SystemLog,
		EventLog,
		AlertLog,
		RuleLog
	}

	public enum SourceType
	{
		Unknown,
		External,
		System,
		Server,
		Recorder,
		Device,
		Database
	}
	#endregion

}
