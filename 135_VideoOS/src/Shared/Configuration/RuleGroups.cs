using System;
using System.Data;
using System.DirectoryServices;

namespace VideoOS.Shared.Configuration
{
	public class RuleGroups : GroupsBase
	{
		public RuleGroups(ConfigurationManager manager) : base(manager, manager.Dataset.RuleGroups)
		{
		}

		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			// The row is cast with "as" to RuleGroupsRow, so a row of any other type reaches
			// the RuleGroup constructor as null.
			return new RuleGroup(manager, row as DataSet.ConfigurationDataSet.RuleGroupsRow);
		}

		public RuleGroup Add(Guid ID, string name, RuleGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A top-level group is stored with a null parent ID rather than an empty string.
			string dbParentID = (parent == null) ? null : parent.ID.ToString();

			RuleGroup item = new RuleGroup(_manager, 
				_manager.Dataset.RuleGroups.AddRuleGroupsRow(DateTime.UtcNow, ID.ToString(), dbParentID, 
				name, description, builtIn, autoInsertNew, isUserControlled));
			
			// The row is already in the dataset at this point, so a duplicate ID throws here and
			// leaves that row behind in the table.
			this.Dictionary.Add(item.ID, item);
			return item;
		}

		public new RuleGroup this[Guid ID]
		{
			get { return base[ID] as RuleGroup; }
		}
	}
}
