using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Represents a collection of <see cref="EventTypeGroup"/>s.
	/// </summary>
	public class EventTypeGroups : GroupsBase
	{

		/// <summary>
		/// Create a EventTypeGroups collection object.
		/// </summary>
		/// <param name="manager">Manager object associated with this <see cref="EventTypeGroups"/> collection</param>
		public EventTypeGroups(ConfigurationManager manager)
			: base(manager, manager.Dataset.EventTypeGroups)
		{
		}


		/// <summary>
		/// Get an instance of an IConfigurationItem object.
		/// Called by the internal mechanism of the base class.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			// The row is cast to EventTypeGroupsRow; if the cast fails, a
			// null row is passed on to the group.
			return new EventTypeGroup(manager, row as ConfigurationDataSet.EventTypeGroupsRow);
		}

		/// <summary>
		/// Add an EventType group
		/// </summary>
		/// <param name="ID">ID of this group</param>
		/// <param name="name">Name of this group</param>
		/// <param name="parent">parent group of this group</param>
		/// <param name="description">the description of this group</param>
		/// <param name="builtIn">Is the group is built in</param>
		/// <param name="autoInsertNew">autoInsertNew mark </param>
		/// <param name="isUserControlled">is user controlled</param>
		/// <returns></returns>
		public EventTypeGroup Add(Guid ID, string name, EventTypeGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent gives a top-level group, stored with a null parent ID.
			string parentRow = parent == null ? null : parent.ID.ToString();
			EventTypeGroup result = new EventTypeGroup(_manager, _manager.Dataset.EventTypeGroups.AddEventTypeGroupsRow(System.DateTime.UtcNow, ID.ToString(), parentRow,
																						 name, description, builtIn, autoInsertNew, isUserControlled));
			// Throws on a duplicate ID after the row has already been added to the dataset.
			this.Dictionary.Add(result.ID, result);
			return result;
		}

		/// <summary>
		/// Return the EventType group that corresponds to the ID that represents this object-class.
		/// </summary>
		public new EventTypeGroup this[Guid ID]
		{
			get
			{
				// Returns null for an unknown ID or for an item of a different type.
				return base[ID] as EventTypeGroup;
			}
		}
	}
}
