/*
 * Enumerations of audit-log codes; the category and audit-type enums share the same seven names
 * and values, as do object-type and resource-type, so casting within each pair keeps the name.
 */
namespace VideoOS.Log.Log_en_US {
	public enum ueAccessGranted {
		Granted = 0,
		Denied = 1,
		Default = 2,
	}
	public enum uecategory {
		Management = 0,
		Map_Viewing = 1,
		View_alarm = 2,
		Edit_alarm = 3,
		Acknowledge_alarm = 4,
		Print_alarm = 5,
		View_alarm_list = 6,
	}
	public enum uegroup {
		Audit = 0,
	}
	public enum ueobjecttype {
		Map = 0,
		Alarms = 1,
		Alarm_time_profile = 2,
		Logging = 3,
		Alarm_cleanup = 4,
	}
	/// <summary>
	/// Severity and status each define just one member, numbered zero.
	/// </summary>
	public enum ueseverity {
		Info = 0,
	}
	public enum uestatus {
		Success = 0,
	}
	public enum ueAuditType {
		Management = 0,
		Map_Viewing = 1,
		View_alarm = 2,
		Edit_alarm = 3,
		Acknowledge_alarm = 4,
		Print_alarm = 5,
		View_alarm_list = 6,
	}
	public enum ueResourceType {
		Map = 0,
		Alarms = 1,
		Alarm_time_profile = 2,
		Logging = 3,
		Alarm_cleanup = 4,
	}
}
