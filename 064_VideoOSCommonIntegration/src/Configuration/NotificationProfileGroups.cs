using System;
using VideoOS.Common.Integration;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Groups of NotificationProfiles.
	/// </summary>
	public class NotificationProfileGroups : GroupsBase
	{
		/// <summary>
		/// Create NotificationProfileGroups (constructor only called by ConfigurationManager).
		/// </summary>
		/// <param name="manager"></param>
		public NotificationProfileGroups(ConfigurationManager manager)
			: base(manager, manager.Dataset.NotificationProfileGroups)
		{ }

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{ return new NotificationProfileGroup(manager, row as ConfigurationDataSet.NotificationProfileGroupsRow); }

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
		public NotificationProfileGroup Add(Guid ID, string name, NotificationProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent is stored as a null parent ID, which makes the new group a top-level
			// group.
			string IDParentGroup = parent == null ? null : parent.ID.ToString();
			// The row is added to the local dataset with the current UTC time; it stays local
			// until the configuration is saved.
			NotificationProfileGroup group = new NotificationProfileGroup(_manager, _manager.Dataset.NotificationProfileGroups.AddNotificationProfileGroupsRow(DateTime.UtcNow , ID.ToString(), IDParentGroup, name, description, builtIn, autoInsertNew, isUserControlled));
			// A duplicate ID throws here after the dataset row has already been added.
			Dictionary.Add(group.ID, group);
			return group;
		}
		/// <summary>
		/// Get NotificationProfileGroup with specific ID.
		/// </summary>
		public NotificationProfileGroup this[Guid ID] { get { return base[ID] as NotificationProfileGroup; } }
	}
}
