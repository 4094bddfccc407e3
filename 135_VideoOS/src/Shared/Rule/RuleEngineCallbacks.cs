/*
 * Internal delegates for group membership changes and processed trigger events, and the reasons a
 * timer run can start.
 */
namespace VideoOS.Shared.Rule
{
	internal delegate void DeviceGroupChangeEventHandler(object sender, DeviceGroupMemberChangeEventArgs e);

	internal delegate void EventProcessedCallback(TriggerEvent triggerEvent);

	internal enum TimerReason
	{
		ManualRequest,
		TimerElapsed,
		SystemTimeChanged
	}
}
