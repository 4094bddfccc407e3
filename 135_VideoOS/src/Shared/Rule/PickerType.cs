/*
 * Lists the picker kinds; values are implicit from 0, so NotDefined is 19, and inserting a member
 * changes every later value.
 */
using System;

namespace VideoOS.Shared.Rule
{
	public enum PickerType
	{
		Event,
		TimeOfDay,
		DayOfWeek,
		RelativeTime,
		LogEntry,
		Notification,
		Devices,
		DevicesEventDependent,
		StateOnOff,
		PatrollingProfile,
		Preset,
		TimeProfile,
		AlertTypes,
		DeviceSettings,
		Recorder,
		Plugins,
		Framerate,
		Matrix,
		String,
		NotDefined
	}
}
