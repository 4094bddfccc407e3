/*
 * Internal callback signatures for processed trigger events and device group membership changes.
 */
namespace VideoOS.Common.Integration.Rule
{
    internal delegate void EventProcessedCallback(TriggerEvent triggerEvent);

    internal delegate void DeviceGroupChangeEventHandler(object sender, DeviceGroupMemberChangeEventArgs e);
}
