/*
 * Exposes NotificationProfileGroups rows as NotificationProfileGroup items keyed by ID, creating
 * new groups with an optional parent.
 */
using System;
using System.Data;
using System.DirectoryServices;

namespace VideoOS.Shared.Configuration
{
	public class NotificationProfileGroups : GroupsBase
	{
		public NotificationProfileGroups(ConfigurationManager manager) : base(manager, manager.Dataset.NotificationProfileGroups)
		{
		}

		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			// This casts to NotificationProfileGroupsRow; a row of another type arrives as null.
			return new NotificationProfileGroup(manager, row as DataSet.ConfigurationDataSet.NotificationProfileGroupsRow);
		}

		public NotificationProfileGroup Add(Guid ID, string name, NotificationProfileGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent is stored as a null parent ID column.
			string dbParentID = (parent == null) ? null : parent.ID.ToString();

			NotificationProfileGroup item = new NotificationProfileGroup(_manager, 
				_manager.Dataset.NotificationProfileGroups.AddNotificationProfileGroupsRow(DateTime.UtcNow, ID.ToString(), dbParentID, 
				name, description, builtIn, autoInsertNew, isUserControlled));
			
			// The item goes straight into the dictionary, so no auto-insert step runs; a duplicate
			// ID throws after the row has already been added to the table.
			this.Dictionary.Add(item.ID, item);
			return item;
		}

		public new NotificationProfileGroup this[Guid ID]
		{
			get { return base[ID] as NotificationProfileGroup; }
		}
	}
}
