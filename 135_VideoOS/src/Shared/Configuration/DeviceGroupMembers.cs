/*
 * Binds one DeviceGroup's members to the manager's Devices, stored in DeviceGroupMembers rows
 * linked by IDDeviceGroup and IDDevice.
 */
namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Members of device groups
	/// </summary>
	public class DeviceGroupMembers : GroupMembersBase
	{
		public DeviceGroupMembers(ConfigurationManager manager, DeviceGroup devicegroup) : 
			base (devicegroup, manager.Devices, manager.Dataset.DeviceGroupMembers,"IDDeviceGroup", "IDDevice")
		{
		}
	}
}
