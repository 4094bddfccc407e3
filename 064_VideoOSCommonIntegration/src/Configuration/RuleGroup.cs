using System.Data;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Group of Rules. Used to create logical groups of Rules.
	/// </summary>
	public class RuleGroup : GroupBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="configurationManager">The configuration manager.</param>
		/// <param name="row">The row.</param>
		public RuleGroup(ConfigurationManager configurationManager, DataRow row) : base(configurationManager, row, configurationManager.RuleGroups, "IDRuleGroup", "IDParentRuleGroup")
		{ }

		/// <summary>
		/// Gets a new instance of this subclass.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <returns>A new instance of this subclass.</returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{ return new RuleGroupMembers(manager, this); }
		/// <summary>
		/// Gets an array of the type managed by this subclass.
		/// </summary>
		/// <param name="count">Number of items in the array.</param>
		/// <returns>An array of the type managed by this subclass.</returns>
		protected override IConfigurationItem[] GetArray(int count)
		{ return new Rule[count]; }
		/// <summary>
		/// Gets an array of the type managed by this subclass.
		/// </summary>
		/// <param name="count">Number of items in the array.</param>
		/// <returns>An array of the type managed by this subclass.</returns>
		protected override IConfigurationGroup[] GetGroupArray(int count)
		{ return new RuleGroup[count]; }
		/// <summary>
		/// Gets a new instance of this subclass.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The data row containing the actual data.</param>
		/// <returns>A new instance of this subclass.</returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{ return new RuleGroup(manager, row); }
	}
}
