namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// IPHardwareGroupMembers represents a collection of IPHardwares in a specific IPHardwareGroups.
	/// </summary>
	public class IPHardwareGroupMembers : GroupMembersBase
	{
		/// <summary>
		/// Create the GroupMembers collection object.
		/// </summary>
		/// <remarks>
		/// Generally called automatically through the <see cref="ConfigurationItems.GetMembers"/> method.
		/// </remarks>
		/// <param name="manager">Manager object associated with this collection</param>
		/// <param name="group">Configuration group object associated with this collection</param>
		/// <seealso cref="ConfigurationItems"/>
        public IPHardwareGroupMembers(ConfigurationManager manager, IConfigurationGroup group) : 
			base(group, manager.IPHardwareCollection, manager.Dataset.HardwareGroupMembers, "IDHardwareGroup", "IDHardware")
		{
		}
	}
}
