using System;
using System.Data;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Groups of PatrollingProfiles.
	/// </summary>
	public class PatrollingProfileGroups : GroupsBase
	{
		/// <summary>
		/// Create PatrollingProfileGroups (constructor only called by ConfigurationManager.
		/// </summary>
		/// <param name="manager"></param>
		public PatrollingProfileGroups(ConfigurationManager manager) : base(manager, manager.Dataset.PatrollingProfileGroups)
		{ }

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{ return new PatrollingProfileGroup(manager, row as ConfigurationDataSet.PatrollingProfileGroupsRow); }

		/// <summary>
		/// Registers a new group with the configuration manager, but only locally until a Save is executed.
		/// </summary>
		/// <param name="ID">The ID of the new group</param>
		/// <param name="name">The name of the new group</param>
		/// <param name="parent">Parent group</param>
		/// <param name="description">A descriptive text of the new group</param>
		/// <param name="builtIn">Defines if the new group should be set as builtIn or not</param>
		/// <param name="autoInsertNew">Set this flag to true if new items should be automatically inserted into these group - when added in Config Changed Event.</param>
		/// <param name="isUserControlled">Set this flag to true if editing the group from the Administrative Application should be allowed - otherwise false</param>
		/// <returns>An ConfigurationGroup</returns>
		public PatrollingProfileGroup Add(Guid ID, string name, PatrollingProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent is stored as a null parent ID, which makes the new group a top-level
			// group.
			string IDParentGroup = parent == null ? null : parent.ID.ToString();
			// The row is stamped with the current UTC time and added to the local dataset only;
			// nothing reaches the server until the configuration is saved.
			PatrollingProfileGroup group = new PatrollingProfileGroup(_manager, _manager.Dataset.PatrollingProfileGroups.AddPatrollingProfileGroupsRow(DateTime.UtcNow , ID.ToString(), IDParentGroup, name, description, builtIn, autoInsertNew, isUserControlled));
			// Dictionary.Add throws on a duplicate key, so calling this twice with the same ID
			// fails after the dataset row has already been added.
			Dictionary.Add(group.ID, group);
			return group;
		}
		/// <summary>
		/// Get PatrollingProfileGroup with specific ID.
		/// </summary>
		public PatrollingProfileGroup this[Guid ID] { get { return base[ID] as PatrollingProfileGroup; } }
	}
}
